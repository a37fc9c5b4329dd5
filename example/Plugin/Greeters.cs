/*
 * Two IGreeter implementations, each exported under that contract and tagged with a
 * GreeterAttribute whose Language the host prints next to its greeting.
 */
using Example.Contracts;
using SymeVan.Plugin.Framework.Attributes;

namespace Example.Plugin
{
    [Export(typeof(IGreeter))]
    [Greeter("English")]
    public class EnglishGreeter : IGreeter
    {
        public string Greet(string name)
        {
            return "Hello, " + name;
        }
    }

    [Export(typeof(IGreeter))]
    [Greeter("French")]
    public class FrenchGreeter : IGreeter
    {
        public string Greet(string name)
        {
            return "Bonjour, " + name;
        }
    }
}
