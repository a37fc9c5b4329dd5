/*
 * Yes lets a later plain export of the same interface replace this one.
 */
namespace SymeVan.Plugin.Framework
{
    public enum Rewritable
    {
        No,
        Yes
    }
}
