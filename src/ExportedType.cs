/*
 * Registry entry for one exported interface, holding the plugin classes that export it, its
 * instance policy and rewritability, and a lazily built shared instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SymeVan.Plugin.Framework
{
    public class ExportedType
    {
        /// <summary>
        /// The class of the Export that created the entry; it is also the first plugin, so
        /// Singleton and GetExport agree.
        /// </summary>
        private Type ExportType;

        public Type Interface { get; set; }
        public string TypeName { get; set; }

        public InstancePolicy InstancePolicy { get; set; }

        public Rewritable Rewritable { get; set; }

        private object _singleton;
        public object Singleton
        {
            get
            {
                // Built once via the parameterless constructor on first read, then reused.
                return _singleton ?? (_singleton = Activator.CreateInstance(ExportType));
            }
        }

        private IList<PluginType> Exports { get; set; }

        public ExportedType(Type exportInterface, InstancePolicy instancePolicy, Rewritable rewritable, Type exportedType)
        {
            Exports = new List<PluginType>();
            Interface = exportInterface;
            TypeName = exportInterface.FullName;
            InstancePolicy = instancePolicy;
            ExportType = exportedType;
            Rewritable = rewritable;
        }

        public void AddExport(PluginType pluginType)
        {
            // A plugin whose full type name is already listed is ignored.
            if (!Exports.Any(p => p.TypeName == pluginType.TypeName))
                Exports.Add(pluginType);
        }

        public IList<PluginType> GetExports()
        {
            // Returns the stored list itself, so changes made by callers alter this entry.
            return Exports;
        }
        public PluginType GetExport()
        {
            return Exports.FirstOrDefault();
        }
    }
}
