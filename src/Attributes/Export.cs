/*
 * Marks a class as a plugin exporting the given interface; Composable registers it under that
 * interface's full name.
 */
using System;

namespace SymeVan.Plugin.Framework.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class Export : Attribute
    {
        public Type TypeExport { get; set; }

        public InstancePolicy InstancePolicy { get; set; }

        public Rewritable Rewritable { get; set; }

        public string TypeExportName { get; set; }

        /// <summary>
        /// Defaults give a non-rewritable export and a new instance per request; a null typeExport
        /// throws when FullName is read.
        /// </summary>
        public Export(Type typeExport, Rewritable rewritable = Rewritable.No, InstancePolicy instancePolicy = InstancePolicy.NewInstance)
        {
            TypeExport = typeExport;
            TypeExportName = typeExport.FullName;
            InstancePolicy = instancePolicy;
            Rewritable = rewritable;
        }
    }
}
