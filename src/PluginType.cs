/*
 * One plugin class, with the full name used for matching and its optional metadata attribute.
 */
using System;

namespace SymeVan.Plugin.Framework
{
    public class PluginType
    {
        public Type Type { get; set; }

        public string TypeName { get; set; }

        public Type MetaDataType { get; set; }

        public object MetaData { get; set; }

        public PluginType(Type type)
        {
            Type = type;
            TypeName = type.FullName;
        }
        public PluginType(Type type, object metaData)
            : this(type)
        {
            // Null metadata leaves MetaData and MetaDataType null.
            if (metaData != null)
            {
                MetaDataType = metaData.GetType();
                MetaData = metaData;
            }
        }
    }
}
