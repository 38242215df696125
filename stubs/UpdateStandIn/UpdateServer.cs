/*
 * Stand-in for the maker's update web service, which can't be had. It hosts the program's own
 * BrainUpdateSoap contract (BrainService2/BrainUpdateSoapClient.cs) with WCF and basicHttpBinding
 * at http://127.0.0.1:<port>/BrainUpdate. It holds, per serial, the commands given to it, in the
 * order given: GetCommand hands out the first one still pending as [id, code] (empty when none
 * is left) and SetCommand marks one done by dropping it. The statistics and the firmware update
 * record are written to the console and accepted. GetFirstActivation answers the time the serial
 * was first seen by any call, and GetIPAddress the caller's address.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using SolvoNia.BrainService2;

namespace UpdateStandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class UpdateServer : BrainUpdateSoap, IDisposable
    {
        private readonly ServiceHost _host;
        private readonly Dictionary<ulong, List<KeyValuePair<int, string>>> _commands = new Dictionary<ulong, List<KeyValuePair<int, string>>>();
        private readonly Dictionary<ulong, DateTime> _firstSeen = new Dictionary<ulong, DateTime>();

        public UpdateServer(int port)
        {
            Address = new Uri("http://127.0.0.1:" + port + "/BrainUpdate");
            _host = new ServiceHost(this, Address);
            var binding = new BasicHttpBinding {HostNameComparisonMode = HostNameComparisonMode.Exact};
            _host.AddServiceEndpoint(typeof(BrainUpdateSoap), binding, "");
        }

        public Uri Address { get; }

        /// <summary>
        /// Queues a command for the serial. The code is what MainWindow acts on: "15" a factory
        /// reset, "200" the reset of the flight counters, anything else the name of a Command sent
        /// to the unit.
        /// </summary>
        public void AddCommand(ulong serial, int id, string code)
        {
            lock (_commands)
            {
                if (!_commands.TryGetValue(serial, out var list))
                {
                    _commands[serial] = list = new List<KeyValuePair<int, string>>();
                }
                list.Add(new KeyValuePair<int, string>(id, code));
            }
        }

        public void Start()
        {
            _host.Open();
        }

        public void Dispose()
        {
            if (_host.State == CommunicationState.Opened)
            {
                _host.Close();
            }
            else
            {
                _host.Abort();
            }
        }

        public ArrayOfString GetCommand(ulong serial)
        {
            Seen(serial);
            var result = new ArrayOfString();
            lock (_commands)
            {
                if (_commands.TryGetValue(serial, out var list) && list.Count > 0)
                {
                    result.Add(list[0].Key.ToString());
                    result.Add(list[0].Value);
                }
            }
            Console.WriteLine("GetCommand " + serial.ToString("X16") + ": " + string.Join(":", result));
            return result;
        }

        public void SetCommand(ulong serial, int commandId)
        {
            Seen(serial);
            lock (_commands)
            {
                if (_commands.TryGetValue(serial, out var list))
                {
                    list.RemoveAll(command => command.Key == commandId);
                }
            }
            Console.WriteLine("SetCommand " + serial.ToString("X16") + ": " + commandId + " done");
        }

        public bool SetStatistics7(ulong serial, int rxType, ushort flightCount, ushort bladeSizeIcon, ushort modelDescription,
            ushort cyclicServoType, ushort tailServoType, ushort batteryType, ushort motorType, ushort escType,
            ushort bladesType, ushort tailBladeType, ushort transmitterType, int modelType, string culture,
            ushort transmitterModeType, string gyroType, bool isElectric, ushort flightTimeLow, ushort flightTimeHigh)
        {
            Seen(serial);
            Console.WriteLine("SetStatistics7 " + serial.ToString("X16") + ": rxType " + rxType + ", flights " + flightCount
                              + ", bladeSize " + bladeSizeIcon + ", model " + modelDescription + ", cyclicServo " + cyclicServoType
                              + ", tailServo " + tailServoType + ", battery " + batteryType + ", motor " + motorType
                              + ", esc " + escType + ", blades " + bladesType + ", tailBlades " + tailBladeType
                              + ", transmitter " + transmitterType + ", modelType " + modelType + ", culture " + culture
                              + ", transmitterMode " + transmitterModeType + ", gyro " + gyroType + ", electric " + isElectric
                              + ", flight time " + ((flightTimeHigh << 16) | flightTimeLow));
            return true;
        }

        public bool SetFirmwareUpdate(ulong serial, string fwVersion)
        {
            Seen(serial);
            Console.WriteLine("SetFirmwareUpdate " + serial.ToString("X16") + ": " + fwVersion);
            return true;
        }

        public string GetFirstActivation(ulong serial)
        {
            return Seen(serial).ToString("yyyy-MM-dd HH:mm:ss");
        }

        public string GetIPAddress()
        {
            var endpoint = (RemoteEndpointMessageProperty) OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name];
            return endpoint.Address;
        }

        /// <summary>
        /// The time of the serial's first call, recorded now if this is it.
        /// </summary>
        private DateTime Seen(ulong serial)
        {
            lock (_firstSeen)
            {
                if (!_firstSeen.TryGetValue(serial, out DateTime first))
                {
                    _firstSeen[serial] = first = DateTime.Now;
                }
                return first;
            }
        }
    }
}
