/*
 * Provides one shared command-line interface built from the service provider instance.
 */
using TeltaVia.CommandLine;

namespace TeltaVia
{
    public class Interfaces
    {
        public static readonly CommandLineInterface CommandLine = new CommandLineInterface(ServiceProvider.Instance);
    }
}
