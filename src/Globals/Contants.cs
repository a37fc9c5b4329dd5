/*
 * appSettings keys read by Composable's static constructor: the plugin folder, comma-separated
 * file patterns, and a true/false relative-path flag.
 */
namespace SymeVan.Plugin.Framework.Globals
{
    public static class Contants
    {
        public static class Configuration
        {
            public const string PluginCatalog = "SymeVan.PluginCatalog";
            public const string PluginFilter = "SymeVan.PluginFilter";
            public const string PluginCatalogIsRelative = "SymeVan.PluginCatalogIsRelative";
        }
    }
}
