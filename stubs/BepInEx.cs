// Stand-in for the BepInEx plug-in loader.
using System;
using System.Reflection;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version) => this.Name = Name;

        public string Name { get; }
    }

    public abstract class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        protected BaseUnityPlugin() => Logger = new(GetType().GetCustomAttribute<BepInPlugin>().Name);

        protected Logging.ManualLogSource Logger { get; }
    }

    public static class Paths
    {
        public static string PluginPath { get; set; }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource(string sourceName)
    {
        /// <summary>
        /// Messages go straight to the console here; BepInEx's ManualLogSource instead raises log
        /// events for its listeners.
        /// </summary>
        public void LogInfo(object data) => Console.WriteLine($"[Info: {sourceName}] {data}");

        public void LogError(object data) => Console.WriteLine($"[Error: {sourceName}] {data}");
    }
}
