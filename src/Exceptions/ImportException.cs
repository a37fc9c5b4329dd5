/*
 * Import failure: Type is "ImportException", Message is empty, and CustomMessage holds the
 * caller's text.
 */
namespace SymeVan.Plugin.Framework.Exceptions
{
    public class ImportException : CompositionException
    {
        public ImportException(string customMessage)
            : base("ImportException", string.Empty, customMessage)
        { }
    }
}
