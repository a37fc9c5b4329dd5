using System;
using SymeVan.Plugin.Framework.Exceptions;

namespace SymeVan.Plugin.Framework.Tests
{
    public static class Program
    {
        /// <summary>
        /// Starts composition with the config file named by the first argument and prints how the
        /// setup failed.
        /// </summary>
        public static void Main(string[] args)
        {
            AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", args[0]);
            try
            {
                Composable.SatifyAll();
            }
            catch (TypeInitializationException ex)
            {
                var c = (CompositionException)ex.InnerException;
                Console.Write(c.Type + "|" + c.CustomMessage);
            }
        }
    }
}
