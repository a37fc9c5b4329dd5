/*
 * Recorded import: the imported interface, whose TypeName finds its registry entry, plus the
 * target property's name and type.
 */
using System;
using System.Reflection;

namespace SymeVan.Plugin.Framework
{
    public class ImportedType : PluginType
    {
        public Type[] GenericListArgs { get; private set; }

        public ImportType ImportType { get; set; }

        public Type GenericListType { get; set; }

        public Type PropertyType { get; private set; }

        public String PropertyName { get; private set; }

        public ImportedType(Type importedInterface, ImportType importType, PropertyInfo pi)
            : base(importedInterface)
        {
            ImportType = importType;
            PropertyName = pi.Name;
            PropertyType = pi.PropertyType;
            // E.g. IList<IFoo> gives args [IFoo] and List<IFoo>; a property with no type arguments
            // or two makes MakeGenericType throw. Both stay null for One.
            if (importType != ImportType.One)
            {
                GenericListArgs = pi.PropertyType.GetGenericArguments();
                GenericListType = typeof(System.Collections.Generic.List<>).MakeGenericType(pi.PropertyType.GetGenericArguments());
            }
        }
    }
}
