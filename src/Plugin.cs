/*
 * Replaces the Airhorn's near and far sounds with a pair of mp3 files chosen from the mod's sound
 * folder. Awake installs the Harmony postfixes. The StartOfRound.Start postfix loads a pair with
 * seed 0, and the RoundManager.GenerateNewLevelClientRpc postfix loads a new pair from the level's
 * seed. The chosen clips sit in the static fields RegularClip and FarClip, which the
 * GrabbableObject.Update postfix copies into each airhorn every frame.
 */
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace RandomHorn
{
    [BepInPlugin(PluginInfo.PLUGIN_GUID, PluginInfo.PLUGIN_NAME, PluginInfo.PLUGIN_VERSION)]
    public class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// LoadRandomAudioClip writes these fields and AudioPatch reads them each frame; they stay
        /// null until a pair has loaded.
        /// </summary>
        public static AudioClip RegularClip;
        public static AudioClip FarClip;
        public static System.Random Rand;
        public static ManualLogSource logger;

        private void Awake()
        {
            logger = Logger;
            Patches.logger = Logger;
            Rand = new System.Random(0);
            Harmony.CreateAndPatchAll(typeof(Patches));
            logger.LogInfo("MelmenoHorn Plugin loaded");
        }

        public static void LoadRandomAudioClip(string path, int seed)
        {
            // A fresh generator from the level seed gives every client the same pick, as long as
            // each client has the same files.
            Rand = new System.Random(seed);
            string[] files = Directory.GetFiles(path, "*.mp3");
            // The ordinal sort fixes the file order whatever order GetFiles returns, so the same
            // seed maps to the same files. Files pair up as (regular, far) at indices 0 and 1, 2
            // and 3, and so on.
            System.Array.Sort(files, System.StringComparer.Ordinal);
            // With fewer than two files, the current clips stay as they are.
            if (files.Length >= 2)
            {
                // Only even indices are chosen, so randomIndex + 1 is always in range. With 5
                // files, Length / 2 is 2, so the index is 0 or 2 and the fifth file is never used.
                int randomIndex = Rand.Next(files.Length / 2) * 2;
                RegularClip = Patches.LoadAudioClip(files[randomIndex]);
                FarClip = Patches.LoadAudioClip(files[randomIndex + 1]);
            }
        }
    }

    internal static class Patches
    {
        public static ManualLogSource logger;

        [HarmonyPatch(typeof(StartOfRound), "Start")]
        [HarmonyPostfix]
        static void StartPatch()
        {
            string path = Path.Combine(Paths.PluginPath, "Melmeno-LorbeNix", "sounds");
            // Falls back to a nested plugins folder, then to the mod folder itself.
            if (!Directory.Exists(path)) path = Path.Combine(Paths.PluginPath, "Melmeno-LorbeNix", "plugins", "sounds");
            if (!Directory.Exists(path)) path = Path.Combine(Paths.PluginPath, "Melmeno-LorbeNix");
            Plugin.LoadRandomAudioClip(path, 0);
        }

        [HarmonyPatch(typeof(RoundManager), "GenerateNewLevelClientRpc")]
        [HarmonyPostfix]
        static void GenerateNewLevelClientRpcPatch(int randomSeed)
        {
            string path = Path.Combine(Paths.PluginPath, "Melmeno-LorbeNix", "sounds");
            if (!Directory.Exists(path)) path = Path.Combine(Paths.PluginPath, "Melmeno-LorbeNix", "plugins", "sounds");
            if (!Directory.Exists(path)) path = Path.Combine(Paths.PluginPath, "Melmeno-LorbeNix");
            Plugin.LoadRandomAudioClip(path, randomSeed);
        }

        public static AudioClip LoadAudioClip(string filepath)
        {
            using var audioRequest = UnityWebRequestMultimedia.GetAudioClip(filepath, AudioType.MPEG);

            var asyncOperation = audioRequest.SendWebRequest();

            // Blocks until the request finishes so the clip can be returned directly.
            while (!asyncOperation.isDone) { }

            if (audioRequest.result != UnityWebRequest.Result.Success)
            {
                logger.LogError($"Error loading sound: {filepath} - {audioRequest.error}");
                return null;
            }

            var clip = DownloadHandlerAudioClip.GetContent(audioRequest);
            // Failures return null, and the horn then keeps the clips it has.
            if (clip == null || clip.loadState != AudioDataLoadState.Loaded)
            {
                logger.LogError($"Failed to load audio clip: {filepath}");
                return null;
            }

            clip.name = Path.GetFileName(filepath);

            return clip;
        }

        [HarmonyPatch(typeof(GrabbableObject), "Update")]
        [HarmonyPostfix]
        private static void AudioPatch(GrabbableObject __instance)
        {
            // Items are matched by their properties' name, checked every frame for each grabbable
            // object.
            if (__instance.itemProperties.name == "Airhorn")
            {
                NoisemakerProp noisemakerProp = __instance.GetComponent<NoisemakerProp>();

                // Both clips must be present so the near and far sounds stay a matching pair.
                if (noisemakerProp != null && Plugin.RegularClip != null && Plugin.FarClip != null)
                {
                    noisemakerProp.noiseSFX[0] = Plugin.RegularClip;
                    noisemakerProp.noiseSFXFar[0] = Plugin.FarClip;
                }
            }
        }
    }
}
