/*
 * Runs the stand-in for the maker's update web service, which can't be had. Usage:
 * UpdateStandIn.exe [port] [serial=id:code ...], port 8732 by default, the port of the
 * BrainUpdateSoap endpoint in the program's App.config. Each serial=id:code queues one command:
 * serial as the program's title shows it (16 hex digits, e.g. 0016000000001234), id a number, code
 * "15" (factory reset), "200" (reset the flight counters) or the name of a unit command. It serves
 * until Enter is pressed or standard input closes.
 */
using System;
using System.Globalization;

namespace UpdateStandIn
{
    internal static class Program
    {
        private const int DefaultPort = 8732;

        /// <summary>
        /// Returns 1 for a port that is not a number from 1 to 65535 or a command not of the form
        /// serial=id:code, else 0 after the service has stopped.
        /// </summary>
        private static int Main(string[] args)
        {
            int port = DefaultPort;
            int first = 0;
            if (args.Length > 0 && !args[0].Contains("="))
            {
                if (!int.TryParse(args[0], out port) || port < 1 || port > 65535)
                {
                    Console.Error.WriteLine("UpdateStandIn: not a port number: " + args[0]);
                    return 1;
                }
                first = 1;
            }

            using (var server = new UpdateServer(port))
            {
                for (int i = first; i < args.Length; i++)
                {
                    string[] serialAndCommand = args[i].Split(new[] {'='}, 2);
                    string[] idAndCode = serialAndCommand.Length == 2 ? serialAndCommand[1].Split(new[] {':'}, 2) : new string[0];
                    if (idAndCode.Length != 2
                        || !ulong.TryParse(serialAndCommand[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ulong serial)
                        || !int.TryParse(idAndCode[0], out int id))
                    {
                        Console.Error.WriteLine("UpdateStandIn: not serial=id:code: " + args[i]);
                        return 1;
                    }
                    server.AddCommand(serial, id, idAndCode[1]);
                }

                server.Start();
                Console.WriteLine("UpdateStandIn listens at " + server.Address);
                // Returns on Enter, or with null once standard input is closed.
                Console.ReadLine();
            }
            return 0;
        }
    }
}
