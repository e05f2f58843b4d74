// Stands in for the loader and the game.
using System;
using System.Reflection;
using BepInEx;
using RandomHorn;
using UnityEngine;

// Plays loader and game: args[0] becomes the plug-in folder, Awake runs by reflection, and the
// airhorn's clip names print after round start and after each seed that follows.
Paths.PluginPath = args[0];
typeof(Plugin).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Plugin(), null);
var horn = new NoisemakerProp { itemProperties = new Item { name = "Airhorn" }, noiseSFX = new AudioClip[1], noiseSFXFar = new AudioClip[1] };
new StartOfRound().Start();
Print("start");
foreach (string seed in args[1..])
{
    new RoundManager().GenerateNewLevelClientRpc(int.Parse(seed));
    Print($"seed {seed}");
}

void Print(string when)
{
    // Update is where the clips get swapped in; a slot left null prints blank.
    horn.Update();
    Console.WriteLine($"{when}: {horn.noiseSFX[0]?.name} {horn.noiseSFXFar[0]?.name}");
}
