using System;
using SymeVan.Plugin.Framework.Attributes;

namespace Example.Contracts
{
    /// <summary>
    /// The contract that the host imports and the plug-in exports.
    /// </summary>
    public interface IGreeter
    {
        string Greet(string name);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class GreeterAttribute : MetadataExportAttribute
    {
        public string Language { get; set; }

        public GreeterAttribute(string language)
        {
            Language = language;
        }
    }
}
