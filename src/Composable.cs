/*
 * Keeps static plugin registries and fills marked properties of objects by reflection. On first
 * use, the static constructor loads the assemblies that match the configured folder and file
 * patterns, then runs SatifyAll. SatifyExports registers Export classes in ExportedTypes by
 * interface name, and SatifyImports records ImportOne and ImportMany properties in ImportsPerType.
 * Compose then sets each recorded property from the value GetInstance resolves against
 * ExportedTypes, so exports must be registered before an object is composed. GetExport and
 * GetExports create instances directly from ExportedTypes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Configuration;
using SymeVan.Plugin.Framework.Attributes;
using SymeVan.Plugin.Framework.Exceptions;
using SymeVan.Plugin.Framework.Globals;
using SymeVan.Plugin.Framework.Helpers;

namespace SymeVan.Plugin.Framework
{
    public class Composable
    {
        /// <summary>
        /// Keyed by the declaring type's GUID, then by property name; Compose looks up the runtime
        /// type of the object it is given.
        /// </summary>
        public static IDictionary<Guid, IDictionary<string, ImportedType>> ImportsPerType = new Dictionary<Guid, IDictionary<string, ImportedType>>();

        public static IList<ExportedType> ExportedTypes { get; private set; }

        /// <summary>
        /// Full names of the assemblies SatifyImports has already scanned, so repeated calls record
        /// imports only from new assemblies, while SatifyExports rescans all of them.
        /// </summary>
        public static IList<string> LoadedAssemblies { get; private set; }

        private static List<string> Filters = new List<string>();

        private static List<string> Locations = new List<string>();

        private static List<Assembly> Assemblies = new List<Assembly>();

        /// <summary>
        /// Any failure becomes CompositionException, for example a missing setting that makes Split
        /// or bool.Parse throw. Thrown from a static constructor, it reaches callers as
        /// TypeInitializationException and leaves the class unusable.
        /// </summary>
        static Composable()
        {
            try
            {
                ExportedTypes = new List<ExportedType>();
                LoadedAssemblies = new List<string>();
                // E.g. "*.dll,*.exe" gives two patterns, each passed unchanged to
                // Directory.GetFiles; a space after a comma stays in the pattern.
                Filters.AddRange(ConfigurationManager.AppSettings.Get(Contants.Configuration.PluginFilter).Split(','));

                //Add the locations that are relative to bin
                var relative = bool.Parse(ConfigurationManager.AppSettings.Get(Contants.Configuration.PluginCatalogIsRelative));
                // E.g. the bin directory plus "..\plugins" gives the full path of a plugins folder
                // beside bin.
                if (relative)
                {
                    var s = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                                         ConfigurationManager.AppSettings.Get(Contants.Configuration.PluginCatalog));
                    s = Path.GetFullPath(s);
                    AddLocation(s);
                }
                else
                {
                    AddLocation(ConfigurationManager.AppSettings.Get(Contants.Configuration.PluginCatalog));
                }

                SatifyAll();

            }
            catch (Exception ex)
            {
                throw new CompositionException(ex, "An exception occured while setting up composition configuration, verify your configuration settings");
            }
        }

        /// <summary>
        /// Loads each file in the folder that matches any filter, without checking assemblies
        /// already listed; a missing folder throws. Nothing is composed until SatifyAll runs again.
        /// </summary>
        public static void AddLocation(string assemblyLocation)
        {
            Locations.Add(assemblyLocation);
            foreach (var f in Filters.SelectMany(fi => Directory.GetFiles(assemblyLocation, fi)))
            {
                Assemblies.Add(Assembly.LoadFile(f));
            }
        }

        public static void AddAssembly(Assembly assembly)
        {
            if (Assemblies.Count(p => p.FullName == assembly.FullName) == 0)
                Assemblies.Add(assembly);
        }


        /// <summary>
        /// Only assemblies with at least one public Export class are scanned, but then all of their
        /// types are walked, non-public ones included. Per interface, the first export creates the
        /// entry, a later rewritable one is skipped, and a later plain one either replaces a
        /// rewritable entry or joins a plain one. E.g. rewritable A then plain B, or B then A, both
        /// leave only B; two plain exports both stay, in scan order.
        /// </summary>
        public static void SatifyExports()
        {
            try
            {
                foreach (var type in Assemblies.Where(a => a.GetExportedTypes().Any(p => p.GetCustomAttributes(typeof(Export), false).Length > 0)).SelectMany(p => p.GetTypes()))
                {
                    var a = type.GetCustomAttributes(typeof(Export), false).FirstOrDefault() as Export;
                    if (a == null) continue;

                    var ma = type.GetCustomAttributes(typeof(MetadataExportAttribute), false).FirstOrDefault() as MetadataExportAttribute;

                    var pluginType = new PluginType(type, ma);

                    if (ExportedTypes.Count(p => p.TypeName == a.TypeExportName) == 0)
                    {
                        //The exported interface is not registred so we register it and ad the export.
                        var export = new ExportedType(a.TypeExport, a.InstancePolicy, a.Rewritable, type);
                        export.AddExport(pluginType);
                        ExportedTypes.Add(export);

                    }
                    else
                    {
                        //If already added, a rewritable export does not replace the registered one
                        if (a.Rewritable == Rewritable.Yes && ExportedTypes.Any(p => p.TypeName == a.TypeExportName))
                            continue;

                        if (ExportedTypes.Any(p => p.TypeName == a.TypeExportName && p.Rewritable == Rewritable.Yes))
                        {
                            //The previous added type is rewritable - rewrite it

                            //Remove existing
                            var exRemove = ExportedTypes.Single(p => p.TypeName == a.TypeExportName && p.Rewritable == Rewritable.Yes);
                            // A rewritable entry only ever holds the export it was created with,
                            // since later rewritable ones are skipped, so removing it drops
                            // nothing else.
                            ExportedTypes.Remove(exRemove);

                            //Write new
                            var export = new ExportedType(a.TypeExport, a.InstancePolicy, a.Rewritable, type);
                            export.AddExport(pluginType);
                            ExportedTypes.Add(export);
                        }
                        else
                        {
                            //We had a exportinterface but not rewritable - add multiple exports.
                            ExportedTypes.Single(p => p.TypeName == a.TypeExportName).AddExport(pluginType);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw new ExportException("An exception occured while satifying all exports");
            }
        }

        /// <summary>
        /// Resolves nothing: it only records marked properties of public types in unscanned
        /// assemblies. A property carrying both attributes counts as ImportOne.
        /// </summary>
        public static void SatifyImports()
        {
            try
            {
                foreach (Assembly a in Assemblies.Where(assembly => !LoadedAssemblies.Contains(assembly.FullName)))
                {
                    foreach (Type type in a.GetExportedTypes())
                    {
                        IEnumerable<PropertyInfo> properties = type.GetPropertiesWithAttributeOfType<ImportOne, ImportMany>();
                        foreach (PropertyInfo pi in properties)
                        {
                            ImportOne i1 = PluginHelpers.GetAttributeOfType<ImportOne>(pi);
                            if (i1 != null)
                            {
                                if (!ImportsPerType.ContainsKey(type.GUID))
                                    ImportsPerType.Add(type.GUID, new Dictionary<string, ImportedType>());
                                // A property name recorded twice for one type makes Add throw,
                                // which ends the scan with ImportException.
                                ImportsPerType[type.GUID].Add(pi.Name, new ImportedType(i1.TypeImport, ImportType.One, pi));
                            }
                            else
                            {
                                ImportMany im = pi.GetAttributeOfType<ImportMany>();
                                if (im != null)
                                {
                                    if (!ImportsPerType.ContainsKey(type.GUID))
                                        ImportsPerType.Add(type.GUID, new Dictionary<string, ImportedType>());
                                    ImportsPerType[type.GUID].Add(pi.Name, new ImportedType(im.TypeImport, ImportType.Many, pi));
                                }
                            }
                        }
                    }
                    // Added only after all of its types succeed, so an assembly that failed is
                    // scanned again on the next call.
                    LoadedAssemblies.Add(a.FullName);
                }
            }
            catch (Exception)
            {
                throw new ImportException("An exception occured while satifying all imports, are you missing an export?");
            }
        }

        public static void SatifyAll()
        {
            //Order of calls matter
            SatifyExports();
            SatifyImports();
        }

        static void VerifyComposition()
        {
        }

        /// <summary>
        /// TA's own type argument builds the List, so TA must have exactly one, like IList&lt;T&gt;
        /// or List&lt;T&gt;. Each export gets a new instance whatever its InstancePolicy. Single
        /// throws unless exactly one entry has Interface equal to typeof(T).
        /// </summary>
        public static TA GetExports<T, TA>() where TA : IList<T>
        {
            Type genericListType = typeof(List<>).MakeGenericType(typeof(TA).GetGenericArguments());
            var l = (TA)Activator.CreateInstance(genericListType);

            IList<PluginType> types = ExportedTypes.Single(p => p.Interface == typeof(T)).GetExports();
            foreach (PluginType pt in types)
            {
                l.Add((T)Activator.CreateInstance(pt.Type));
            }

            return l;
        }
        /// <summary>
        /// Creates a new instance of the first export registered for T, even when the entry is
        /// Shared.
        /// </summary>
        public static T GetExport<T>()
        {
            return (T)Activator.CreateInstance(ExportedTypes.Single(p => p.Interface == typeof(T)).GetExport().Type);
        }
        /// <summary>
        /// Objects whose runtime type has no recorded imports are left untouched, and T only names
        /// the type in the error text. A failure in GetInstance, such as no export for an imported
        /// interface, becomes CompositionException.
        /// </summary>
        public static void Compose<T>(T obj)
        {
            try
            {
                if (!ImportsPerType.ContainsKey(obj.GetType().GUID))
                    return;

                //type of the current instance
                var myType = obj.GetType();

                foreach (ImportedType property in ImportsPerType[obj.GetType().GUID].Values)
                {

                    // The value must be assignable to the property, e.g. a List<IFoo> for an
                    // IList<IFoo> property.
                    myType.GetProperty(property.PropertyName).SetValue(obj, property.GetInstance(), null);
                }
            }
            catch (Exception ex)
            {
                throw new CompositionException(ex, "An exception occured while setting a property for type " + typeof(T).FullName);
            }
        }
    }
}
