/*
 * Registers the host's own assembly with the static composition registry and runs SatifyAll, then
 * fills a Greetings object's imports and prints each imported greeter's language and greeting,
 * followed by the single ImportOne greeting.
 */
using System;
using System.Collections.Generic;
using Example.Contracts;
using SymeVan.Plugin.Framework;
using SymeVan.Plugin.Framework.Attributes;
using SymeVan.Plugin.Framework.Helpers;

namespace Example.Host
{
    public class Greetings
    {
        [ImportOne(typeof(IGreeter))]
        public IGreeter First { get; set; }

        [ImportMany(typeof(IGreeter))]
        public IList<WithMetaData<IGreeter, GreeterAttribute>> All { get; set; }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            // The plug-in folder is loaded on first use; the host's own imports are added here.
            Composable.AddAssembly(typeof(Program).Assembly);
            Composable.SatifyAll();

            var greetings = new Greetings();
            greetings.ComposeMe();

            // args[0] is the name greeted, so the host needs at least one argument.
            foreach (var greeter in greetings.All)
                Console.WriteLine(greeter.MetaData.Language + ": " + greeter.Value.Greet(args[0]));
            Console.WriteLine("ImportOne: " + greetings.First.Greet(args[0]));
        }
    }
}
