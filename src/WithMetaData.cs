/*
 * Pairs an export with its metadata attribute for imports.
 */
namespace SymeVan.Plugin.Framework
{
    public class WithMetaData<T, TMetaData>
    {
        public T Value { get; set; }

        public TMetaData MetaData { get; set; }

        public WithMetaData(T value, TMetaData metaData)
        {
            Value = value;
            MetaData = metaData;
        }

        /// <summary>
        /// GetInstance calls this, then sets Value and MetaData by name.
        /// </summary>
        public WithMetaData() { }
    }
}
