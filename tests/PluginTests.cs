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

    private static string[] Sounds(string layout, params string[] files)
    {
        Paths.PluginPath = Directory.CreateTempSubdirectory().FullName;
        string sounds = Directory.CreateDirectory(Path.Combine(Paths.PluginPath, "Melmeno-LorbeNix", layout)).FullName;
        foreach (string file in files)
            File.Copy(Path.Combine(AppContext.BaseDirectory, "sounds", file), Path.Combine(sounds, file));
        return Directory.GetFiles(sounds, "*.mp3");
    }

    private static void AssertPair(string[] files, int seed)
    {
        int index = new System.Random(seed).Next(files.Length / 2) * 2;
        Assert.Equal(Path.GetFileName(files[index]), Plugin.RegularClip.name);
        Assert.Equal(Path.GetFileName(files[index + 1]), Plugin.FarClip.name);
    }

    [Theory]
    [InlineData("sounds")]
    [InlineData("plugins/sounds")]
    [InlineData("")]
    public void RoundStartGivesTheAirhornAPair(string layout)
    {
        string[] files = Sounds(layout, "horn1.mp3", "horn1far.mp3");
        new StartOfRound().Start();
        AssertPair(files, 0);
        var horn = new NoisemakerProp { itemProperties = new Item { name = "Clownhorn" }, noiseSFX = new AudioClip[1], noiseSFXFar = new AudioClip[1] };
        horn.Update();
        Assert.Null(horn.noiseSFX[0]);
        horn.itemProperties.name = "Airhorn";
        horn.Update();
        Assert.Same(Plugin.RegularClip, horn.noiseSFX[0]);
        Assert.Same(Plugin.FarClip, horn.noiseSFXFar[0]);
    }

    [Fact]
    public void LevelSeedPicksThePair()
    {
        string[] files = Sounds("sounds", "horn1.mp3", "horn1far.mp3", "horn2.mp3", "horn2far.mp3");
        // Seeds 0 and 1 pick different pairs.
        new StartOfRound().Start();
        AssertPair(files, 0);
        new RoundManager().GenerateNewLevelClientRpc(1);
        AssertPair(files, 1);
    }

    [Fact]
    public void TooFewOrBadFilesKeepOrNullTheClips()
    {
        Sounds("sounds", "horn1.mp3", "horn1far.mp3");
        new StartOfRound().Start();
        AudioClip regular = Plugin.RegularClip;
        string[] files = Sounds("sounds", "horn2.mp3");
        new RoundManager().GenerateNewLevelClientRpc(1);
        Assert.Same(regular, Plugin.RegularClip);

        File.WriteAllText(files[0].Replace("horn2", "horn0"), "no sound");
        var log = new StringWriter();
        Console.SetOut(log);
        new StartOfRound().Start();
        Assert.Contains("Failed to load audio clip", log.ToString());
        Assert.Single(new[] { Plugin.RegularClip, Plugin.FarClip }, clip => clip == null);
    }
}
