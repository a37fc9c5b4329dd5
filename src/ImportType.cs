/*
 * Set by SatifyImports: One for ImportOne properties, Many for ImportMany.
 */
namespace SymeVan.Plugin.Framework
{
    public enum ImportType
    {
        One,
        Many
    }
}
