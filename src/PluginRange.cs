namespace SymeVan.Plugin.Framework
{
    /// <summary>
    /// Not read by the composition code.
    /// </summary>
    public enum PluginRange
    {
        Public,
        Internal
    }
}
