/*
 * Constants that BepInPlugin uses for the plugin's id, name and version.
 */
namespace RandomHorn
{
    public static class PluginInfo
    {
        public const string PLUGIN_GUID = "Melmeno.LorbeNix";
        public const string PLUGIN_NAME = "LorbeNix";
        public const string PLUGIN_VERSION = "1.0.0";
    }
}
