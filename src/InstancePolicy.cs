namespace SymeVan.Plugin.Framework
{
    /// <summary>
    /// Shared applies only to single imports resolved through GetInstance.
    /// </summary>
    public enum InstancePolicy
    {
        NewInstance, //For exporting unique for each call
        Shared //For setting only one instance
    }
}
