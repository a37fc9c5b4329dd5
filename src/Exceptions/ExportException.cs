/*
 * Export failure: Type is "ExportException", Message is empty, and CustomMessage holds the
 * caller's text.
 */
namespace SymeVan.Plugin.Framework.Exceptions
{
    public class ExportException : CompositionException
    {
        public ExportException(string customMessage)
            : base("ExportException", string.Empty, customMessage)
        { }
    }
}
