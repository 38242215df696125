/*
 * Runs the stand-in for the flight-control unit (a device), which speaks the frames of
 * Communication/Packet.cs over TCP on 127.0.0.1. Usage: UnitStandIn.exe [port], port 1234 by
 * default, the program's own tcpPort default. It serves until Enter is pressed or standard input
 * closes.
 */
using System;

namespace UnitStandIn
{
    internal static class Program
    {
        private const int DefaultPort = 1234;

        /// <summary>
        /// Returns 1 for a port argument that is not a number from 1 to 65535, else 0 after the
        /// server has stopped.
        /// </summary>
        private static int Main(string[] args)
        {
            int port = DefaultPort;
            if (args.Length > 0 && (!int.TryParse(args[0], out port) || port < 1 || port > 65535))
            {
                Console.Error.WriteLine("UnitStandIn: not a port number: " + args[0]);
                return 1;
            }

            using (var server = new UnitServer(port))
            {
                server.Start();
                Console.WriteLine("UnitStandIn listens on 127.0.0.1:" + port);
                // Returns on Enter, or with null once standard input is closed.
                Console.ReadLine();
            }
            return 0;
        }
    }
}
