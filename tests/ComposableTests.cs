/*
 * Exercises the static composition registry through its public calls: loading from the configured
 * plug-in folder, lookups that create instances, filling of import properties, sharing policy and
 * the wrapping of failures in CompositionException. Because the registry is process-wide, each
 * test sees everything earlier tests registered. Configuration failures are checked in a child
 * process that runs this assembly's Main.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Example.Contracts;
using SymeVan.Plugin.Framework.Exceptions;
using SymeVan.Plugin.Framework.Helpers;
using Xunit;

namespace SymeVan.Plugin.Framework.Tests
{
    /// <summary>
    /// The registry is static, so all tests share the configured start of App.config and run in
    /// this one class, one after another.
    /// </summary>
    public class ComposableTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so this registration runs
        /// before every test, and the registry must accept the same assembly being added
        /// repeatedly.
        /// </summary>
        public ComposableTests()
        {
            Composable.AddAssembly(typeof(ComposableTests).Assembly);
            Composable.SatifyAll();
        }

        [Fact]
        public void ConfiguredStartLoadsThePluginFolder()
        {
            var greeters = Composable.ExportedTypes.Single(p => p.Interface == typeof(IGreeter)).GetExports();

            Assert.Equal(new[] { "Example.Plugin.EnglishGreeter", "Example.Plugin.FrenchGreeter" }, greeters.Select(p => p.TypeName));
            // The greeters' assembly must be plugins/Plugin.dll under the base directory, which
            // shows they came from the configured folder and not from the test assembly.
            Assert.All(greeters, p => Assert.Equal(Path.Combine(AppContext.BaseDirectory, "plugins", "Plugin.dll"), p.Type.Assembly.Location));
        }

        /// <summary>
        /// Each case runs in its own process because configuration is read in the registry's type
        /// initialiser, which runs once per process; the first case lacks a filter setting and the
        /// second gives "yes" as the relative flag.
        /// </summary>
        [Theory]
        [InlineData("<add key=\"SymeVan.PluginCatalogIsRelative\" value=\"true\" />", "System.NullReferenceException")]
        [InlineData("<add key=\"SymeVan.PluginFilter\" value=\"*.dll\" /><add key=\"SymeVan.PluginCatalogIsRelative\" value=\"yes\" />", "System.FormatException")]
        public void BadConfigurationEndsInCompositionException(string settings, string cause)
        {
            var config = Path.GetTempFileName();
            File.WriteAllText(config, "<configuration><appSettings>" + settings + "</appSettings></configuration>");
            // dotnet exec starts this assembly's Main with the temporary config path as args[0],
            // and standard output is redirected so its "Type|CustomMessage" line can be captured.
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(typeof(Program).Assembly.Location);
            start.ArgumentList.Add(config);

            using var process = Process.Start(start);
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            File.Delete(config);

            Assert.Equal(cause + "|An exception occured while setting up composition configuration, verify your configuration settings", output);
        }

        [Fact]
        public void AssemblyAddedAgainIsRegisteredOnce()
        {
            Composable.AddAssembly(typeof(ComposableTests).Assembly);
            Composable.SatifyAll();

            Assert.Single(Composable.ExportedTypes, p => p.Interface == typeof(ICounter));
            Assert.Single(Composable.LoadedAssemblies, p => p == typeof(ComposableTests).Assembly.FullName);
            // Importer has six import properties, so six entries are expected; registering the
            // assembly again must not raise that to twelve.
            Assert.Equal(6, Composable.ImportsPerType[typeof(Importer).GUID].Count);
        }

        [Fact]
        public void RewritableRegistrationIsReplacedAndLaterRewritableExportSkipped()
        {
            // RewritableDefault is replaced by Replacement, so exactly one Replacement is created
            // for IRewritten.
            Assert.IsType<Replacement>(Assert.Single(Composable.GetExports<IRewritten, IList<IRewritten>>()));
            Assert.DoesNotContain(Composable.GetExports<IGreeter, IList<IGreeter>>(), p => p is SkippedGreeter);
        }

        [Fact]
        public void GetExportsCreatesNewInstancesOfAllImplementations()
        {
            var first = Composable.GetExports<IGreeter, List<IGreeter>>();
            var second = Composable.GetExports<IGreeter, List<IGreeter>>();

            Assert.Equal(new[] { "Hello, Ann", "Bonjour, Ann" }, first.Select(p => p.Greet("Ann")));
            // A separate call must build a new object and not hand back the one from the first
            // call.
            Assert.NotSame(first[0], second[0]);
        }

        [Fact]
        public void GetExportCreatesTheFirstImplementationAndUnregisteredContractsThrow()
        {
            Assert.Equal("Hello, Ann", Composable.GetExport<IGreeter>().Greet("Ann"));
            // A contract with no export throws InvalidOperationException for both single and list
            // lookups, rather than yielding null or an empty list.
            Assert.Throws<InvalidOperationException>(() => Composable.GetExport<IMissing>());
            Assert.Throws<InvalidOperationException>(() => Composable.GetExports<IMissing, IList<IMissing>>());
        }

        [Fact]
        public void ComposeFillsImportsWithInstancesAndMetadata()
        {
            var importer = new Importer();
            importer.ComposeMe();

            Assert.Equal("Hello, Ann", importer.One.Greet("Ann"));
            Assert.Equal("English", importer.OneWithMetaData.MetaData.Language);
            Assert.Equal("Hello, Ann", importer.OneWithMetaData.Value.Greet("Ann"));
            Assert.Equal(new[] { "Hello, Ann", "Bonjour, Ann" }, importer.Many.Select(p => p.Greet("Ann")));
            Assert.Equal(new[] { "English: Hello, Ann", "French: Bonjour, Ann" },
                         importer.ManyWithMetaData.Select(p => p.MetaData.Language + ": " + p.Value.Greet("Ann")));
        }

        [Fact]
        public void SharedExportGivesOneInstanceAndNewInstanceExportsNewOnes()
        {
            var first = new Importer();
            var second = new Importer();
            Composable.Compose(first);
            Composable.Compose(second);

            Assert.IsType<SharedCounter>(first.Counter);
            // SharedCounter is exported with InstancePolicy.Shared, so both importers and the
            // metadata wrapper hold one object, while the greeter export, which sets no policy,
            // gives each importer its own.
            Assert.Same(first.Counter, second.Counter);
            Assert.Same(first.Counter, second.CounterWithMetaData.Value);
            Assert.NotSame(first.One, second.One);
        }

        [Fact]
        public void TypeWithoutImportsIsLeftUntouched()
        {
            var plain = new Plain { Name = "kept" };
            plain.ComposeMe();

            Assert.Equal("kept", plain.Name);
        }

        [Fact]
        public void FailedImportKeepsCauseAndNamesTheImportingType()
        {
            // With no IMissing export the import fails; the exception records the cause only by
            // type name, keeps no InnerException, and names the importing type in CustomMessage.
            var missing = Assert.Throws<CompositionException>(() => new MissingImporter().ComposeMe());
            Assert.Equal("System.InvalidOperationException", missing.Type);
            Assert.Null(missing.InnerException);
            Assert.Equal("An exception occured while setting a property for type " + typeof(MissingImporter).FullName, missing.CustomMessage);

            // The constructor's throw arrives as a TargetInvocationException, and its
            // InvalidOperationException is kept one level down with the message "broken".
            var broken = Assert.Throws<CompositionException>(() => new BrokenImporter().ComposeMe());
            Assert.Equal("System.Reflection.TargetInvocationException", broken.Type);
            Assert.Equal("System.InvalidOperationException", broken.InnerException.Type);
            Assert.Equal("broken", broken.InnerException.Message);
            Assert.EndsWith(typeof(BrokenImporter).FullName, broken.CustomMessage);
        }
    }
}
