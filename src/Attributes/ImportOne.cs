/*
 * Marks a property to receive the first export of the given interface, following its instance
 * policy.
 */
using System;

namespace SymeVan.Plugin.Framework.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ImportOne : Attribute
    {
        public Type TypeImport { get; set; }

        public ImportOne(Type typeImport)
        {
            TypeImport = typeImport;
        }
    }
}
