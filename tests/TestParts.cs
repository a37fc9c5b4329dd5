/*
 * Declares the contracts, exports and importers that the tests compose against. The exports cover
 * replacement of a rewritable registration, a shared instance and a constructor that throws.
 * Importer gathers every import shape, single or many, plain or with metadata, for IGreeter and
 * ICounter.
 */
using System;
using System.Collections.Generic;
using Example.Contracts;
using SymeVan.Plugin.Framework.Attributes;

namespace SymeVan.Plugin.Framework.Tests
{
    // Exports and imports that only the tests need; the plug-in folder holds the example's greeters.

    public interface IRewritten { }

    /// <summary>
    /// Rewritable.Yes lets the later plain export of IRewritten take this registration's place.
    /// </summary>
    [Export(typeof(IRewritten), Rewritable.Yes)]
    public class RewritableDefault : IRewritten { }

    [Export(typeof(IRewritten))]
    public class Replacement : IRewritten { }

    /// <summary>Comes after the plug-in's registration of IGreeter, so it is skipped.</summary>
    [Export(typeof(IGreeter), Rewritable.Yes)]
    public class SkippedGreeter : IGreeter
    {
        public string Greet(string name)
        {
            return name;
        }
    }

    public interface ICounter { }

    /// <summary>
    /// Under the shared policy, every import of ICounter is expected to receive this one object.
    /// </summary>
    [Export(typeof(ICounter), instancePolicy: InstancePolicy.Shared)]
    public class SharedCounter : ICounter { }

    public interface IBroken { }

    [Export(typeof(IBroken))]
    public class Broken : IBroken
    {
        public Broken()
        {
            // Throwing on every construction makes any import of IBroken fail.
            throw new InvalidOperationException("broken");
        }
    }

    /// <summary>
    /// No export of IMissing is declared here, and the tests expect every lookup of it to throw.
    /// </summary>
    public interface IMissing { }

    public class Importer
    {
        [ImportOne(typeof(IGreeter))]
        public IGreeter One { get; set; }

        [ImportOne(typeof(IGreeter))]
        public WithMetaData<IGreeter, GreeterAttribute> OneWithMetaData { get; set; }

        [ImportMany(typeof(IGreeter))]
        public IList<IGreeter> Many { get; set; }

        [ImportMany(typeof(IGreeter))]
        public List<WithMetaData<IGreeter, GreeterAttribute>> ManyWithMetaData { get; set; }

        [ImportOne(typeof(ICounter))]
        public ICounter Counter { get; set; }

        [ImportOne(typeof(ICounter))]
        public WithMetaData<ICounter, MetadataExportAttribute> CounterWithMetaData { get; set; }
    }

    public class BrokenImporter
    {
        [ImportOne(typeof(IBroken))]
        public IBroken Part { get; set; }
    }

    public class MissingImporter
    {
        [ImportMany(typeof(IMissing))]
        public IList<IMissing> Parts { get; set; }
    }

    public class Plain
    {
        public string Name { get; set; }
    }
}
