/*
 * Runs the stand-in for the maker's firmware web service, which can't be had. Usage:
 * FirmwareStandIn.exe folder [port], port 8731 by default, the port of the BrainCustomer endpoint
 * in the program's App.config. The folder holds one subfolder per category and one file per
 * firmware. It serves until Enter is pressed or standard input closes.
 */
using System;

namespace FirmwareStandIn
{
    internal static class Program
    {
        private const int DefaultPort = 8731;

        /// <summary>
        /// Returns 1 without a folder or for a port argument that is not a number from 1 to 65535,
        /// else 0 after the service has stopped.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: FirmwareStandIn folder [port]");
                return 1;
            }
            int port = DefaultPort;
            if (args.Length > 1 && (!int.TryParse(args[1], out port) || port < 1 || port > 65535))
            {
                Console.Error.WriteLine("FirmwareStandIn: not a port number: " + args[1]);
                return 1;
            }

            using (var server = new FirmwareServer(args[0], port))
            {
                server.Start();
                Console.WriteLine("FirmwareStandIn serves " + args[0] + " at " + server.Address);
                // Returns on Enter, or with null once standard input is closed.
                Console.ReadLine();
            }
            return 0;
        }
    }
}
