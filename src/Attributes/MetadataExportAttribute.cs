/*
 * Base for plugin metadata attributes; SatifyExports keeps the first one found on an exported
 * class.
 */
using System;

namespace SymeVan.Plugin.Framework.Attributes
{
    public abstract class MetadataExportAttribute : Attribute
    {
        protected MetadataExportAttribute()
        {
        }
    }
}
