/*
 * Reflection helpers for composition: they find import-marked properties and their attributes, and
 * GetInstance builds the value that Compose assigns to a recorded property.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SymeVan.Plugin.Framework.Helpers
{
    public static class PluginHelpers
    {
        public static void ComposeMe<T>(this T o) where T : class
        {
            Composable.Compose(o);
        }

        /// <summary>
        /// Single throws unless exactly one entry has the import's interface name. One gives the
        /// first export, as the Singleton when Shared or else a new instance. Many gives a List
        /// with a new instance of every export, Shared or not.
        /// </summary>
        public static object GetInstance(this ImportedType importedType)
        {
            if (importedType.ImportType == ImportType.One)
            {
                //Export stuff
                ExportedType existingExport = Composable.ExportedTypes.Single(p => p.TypeName == importedType.TypeName);
                var existing = existingExport.GetExport();

                // Compares only the simple name WithMetaData`2, so any two-argument generic with
                // that name matches. The wrapper needs a parameterless constructor and is filled
                // by property name.
                if (importedType.PropertyType.Name == typeof(WithMetaData<,>).Name)
                {
                    //New instance
                    var instance = Activator.CreateInstance(importedType.PropertyType);

                    //Set the metadata
                    instance.GetType().GetProperty("MetaData").SetValue(instance, existing.MetaData, null);

                    //Set the export
                    instance.GetType().GetProperty("Value").SetValue(instance, existingExport.InstancePolicy == InstancePolicy.Shared ? existingExport.Singleton : Activator.CreateInstance(existing.Type), null);

                    return instance;
                }

                if (existingExport.InstancePolicy == InstancePolicy.Shared)
                    return existingExport.Singleton;

                return Activator.CreateInstance(Composable.ExportedTypes.Single(p => p.TypeName == importedType.TypeName).GetExport().Type);
            }
            else
            {
                // GenericListType is List<X> for the property's type argument X, so the property
                // must accept a List<X>.
                IList l = (IList)Activator.CreateInstance(importedType.GenericListType);

                //WithMetadata
                if (importedType.GenericListArgs[0].Name == typeof(WithMetaData<,>).Name)
                {
                    foreach (PluginType pt in Composable.ExportedTypes.Single(p => p.TypeName == importedType.TypeName).GetExports())
                    {
                        var instance = Activator.CreateInstance(importedType.GenericListArgs[0]);

                        //Set the metadata
                        instance.GetType().GetProperty("MetaData").SetValue(instance, pt.MetaData, null);

                        //Set the export
                        instance.GetType().GetProperty("Value").SetValue(instance, Activator.CreateInstance(pt.Type), null);

                        l.Add(instance);
                    }

                    //Return List<WithMetaData>
                    return l;
                }

                //No metadata
                foreach (PluginType pt in Composable.ExportedTypes.Single(p => p.TypeName == importedType.TypeName).GetExports())
                {
                    l.Add(Activator.CreateInstance(pt.Type));
                }

                //Return List<T> 
                return l;
            }

        }

        /// <summary>
        /// Returns the first attribute of type T on the property, or null when there is none.
        /// </summary>
        public static T GetAttributeOfType<T>(this PropertyInfo pp)
        {
            return (T)pp.GetCustomAttributes(typeof(T), false).FirstOrDefault();
        }

        public static IEnumerable<PropertyInfo> GetPropertiesWithAttributeOfType<T>(this Type type)
        {
            return type.GetProperties().Where(p => p.GetCustomAttributes(typeof(T), false).Length > 0);
        }

        /// <summary>
        /// Returns all public properties, static ones included, that carry T or TA.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetPropertiesWithAttributeOfType<T, TA>(this Type type)
        {
            return type.GetProperties().Where(p => p.GetCustomAttributes(typeof(T), false).Length > 0 || p.GetCustomAttributes(typeof(TA), false).Length > 0);
        }
    }
}
