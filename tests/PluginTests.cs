/*
 * Drives the plug-in through its game hooks: each test lays out sound files in a fresh plug-in
 * folder, calls StartOfRound.Start or the level-seed RPC, then checks the static Plugin clips and
 * what an airhorn prop takes on Update. Clips and patches are shared, so each test loads its own
 * before asserting.
 */
using System;
using System.IO;
using System.Reflection;
using BepInEx;
using RandomHorn;
using UnityEngine;
using Xunit;

public class PluginTests
{
    // Once, as the loader does: each call patches the game again.
    static PluginTests() => typeof(Plugin).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Plugin(), null);

    /// <summary>
    /// Each call makes a new temp folder and repoints PluginPath there, so files from earlier calls
    /// drop out; copies come from the sounds folder beside the test binaries.
    /// </summary>
    private static string Sounds(string layout, params string[] files)
    {
        Paths.PluginPath = Directory.CreateTempSubdirectory().FullName;
        string sounds = Directory.CreateDirectory(Path.Combine(Paths.PluginPath, "Melmeno-LorbeNix", layout)).FullName;
        foreach (string file in files)
            File.Copy(Path.Combine(AppContext.BaseDirectory, "sounds", file), Path.Combine(sounds, file));
        return sounds;
    }

    private static string Pair() => $"{Plugin.RegularClip.name} {Plugin.FarClip.name}";

    [Theory]
    [InlineData("sounds")]
    [InlineData("plugins/sounds")]
    [InlineData("")]
    public void RoundStartGivesTheAirhornAPair(string layout)
    {
        Sounds(layout, "horn1.mp3", "horn1far.mp3");
        new StartOfRound().Start();
        Assert.Equal("horn1.mp3 horn1far.mp3", Pair());
        var horn = new NoisemakerProp { itemProperties = new Item { name = "Clownhorn" }, noiseSFX = new AudioClip[1], noiseSFXFar = new AudioClip[1] };
        horn.Update();
        // Only an item named Airhorn gets the clips.
        Assert.Null(horn.noiseSFX[0]);
        horn.itemProperties.name = "Airhorn";
        horn.Update();
        Assert.Same(Plugin.RegularClip, horn.noiseSFX[0]);
        Assert.Same(Plugin.FarClip, horn.noiseSFXFar[0]);
    }

    [Fact]
    public void LevelSeedPicksThePair()
    {
        Sounds("sounds", "horn1.mp3", "horn1far.mp3", "horn2.mp3", "horn2far.mp3");
        new StartOfRound().Start();
        Assert.Equal("horn2.mp3 horn2far.mp3", Pair());
        new RoundManager().GenerateNewLevelClientRpc(1);
        Assert.Equal("horn1.mp3 horn1far.mp3", Pair());
    }

    [Fact]
    public void TooFewOrBadFilesKeepOrNullTheClips()
    {
        Sounds("sounds", "horn1.mp3", "horn1far.mp3");
        new StartOfRound().Start();
        AudioClip regular = Plugin.RegularClip;
        // The new folder has a regular file without its far partner, and reloading on seed 1 keeps
        // the old clip.
        string sounds = Sounds("sounds", "horn2.mp3");
        new RoundManager().GenerateNewLevelClientRpc(1);
        Assert.Same(regular, Plugin.RegularClip);

        File.WriteAllText(Path.Combine(sounds, "horn0.mp3"), "no sound");
        var log = new StringWriter();
        Console.SetOut(log);
        new StartOfRound().Start();
        Assert.Contains("Failed to load audio clip", log.ToString());
        Assert.Single(new[] { Plugin.RegularClip, Plugin.FarClip }, clip => clip == null);
    }
}
