/*
 * Marks a property to receive a list with an instance of every export of the given interface.
 */
using System;

namespace SymeVan.Plugin.Framework.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ImportMany : Attribute
    {
        public Type TypeImport { get; set; }

        public ImportMany(Type typeImport)
        {
            TypeImport = typeImport;
        }
    }
}
