namespace SymeVan.Plugin.Framework
{
    /// <summary>
    /// Not read by the composition code shown here.
    /// </summary>
    public enum PluginRange
    {
        Public,
        Internal
    }
}
