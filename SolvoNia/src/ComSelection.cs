/*
 * Finds the serial port a unit answers on, while MainWindow shows PortScanning. The saved port is
 * tried first, then the others the system lists; each is opened through a SerialChannel and asked
 * for its units. selectedCom is the first port with exactly one unit, or null when none answers,
 * which leads to demo mode.
 */
using System.IO.Ports;
using System.Linq;
using SolvoNia.Communication;

namespace SolvoNia
{
    public class ComSelection
    {
        public static string selectedCom;

        public ComSelection(string preferredPort)
        {
            selectedCom = null;

            var ports = SerialPort.GetPortNames().ToList();
            if (!string.IsNullOrEmpty(preferredPort) && ports.Remove(preferredPort))
                ports.Insert(0, preferredPort);

            foreach (var port in ports)
            {
                // Disposing the manager closes the port, so MainWindow can open it again.
                using (var unitManager = new UnitManager(new SerialChannel(port)))
                {
                    unitManager.RefreshConnections();
                    if (unitManager.UnitCount == 1)
                    {
                        selectedCom = port;
                        break;
                    }
                }
            }
        }
    }
}
