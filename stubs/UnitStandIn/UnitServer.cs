/*
 * Stand-in for the flight-control unit (a device), speaking the frames of Communication/Packet.cs
 * over TCP on 127.0.0.1. Every connection is served on its own thread and read with the framing
 * rules of PacketChannel. The discovery frame is answered as one unit would answer it, and every
 * other frame from address 255 with the request's command byte. All replies come from one unit
 * state, shared by the connections under one lock: the settings store, the telemetry words, the
 * bootloader mode, the recorded flights and the event records. Frames with a bad checksum,
 * commands that have no reply and commands the unit does not know get no answer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SolvoNia.Communication;

namespace UnitStandIn
{
    public class UnitServer : IDisposable
    {
        private const byte DiscoveryAddress = 254;
        private const byte ReplyAddress = 255;
        private const byte CommonBank = 0xFF;
        private const string UserCodeVersion = "BRAIN2 3.4.093";
        private const string BootloaderVersion = "BL 1.05";

        /// <summary>
        /// Its X16 form, 0016000000001234, starts with the prefix that MainWindow reads as
        /// BrainStd2.
        /// </summary>
        private const ulong Serial = 0x0016000000001234;

        private const int TelemetryWordCount = 64;

        /// <summary>
        /// About 4.9 V with the divider of InfoViewModel (3.3 V * 102 / 20 / 4096 per count), above
        /// the 4.4 V that MainWindow asks for before a firmware update.
        /// </summary>
        private const short ServoVoltageCounts = 1200;

        private const int FatSlots = 14;
        private const int LogChannelCount = 10;
        private const int RecordSize = 30;
        private const int RecordsPerReply = 8;
        private const int EventSize = 8;
        private const int EventsPerReply = 25;
        private const int SpectrumBins = 64;
        private const uint HeaderRow = 0xFFFFFFFF;

        /// <summary>
        /// Channel ids of the two last record fields: the packed vibration spectrum and the main
        /// rotor speed.
        /// </summary>
        private const byte VibrationChannel = 17;
        private const byte RotorSpeedChannel = 14;

        private static readonly byte[] Empty = new byte[0];
        private static readonly byte[] FactoryResetKey = { 0x34, 0x85, 0xAF, 0x56 };

        /// <summary>
        /// The unit starts with the program's logs factory default (MainWindow.LogsFactoryDefault):
        /// sample rate 20, trigger 1 and these channels in Log1 to Log10.
        /// </summary>
        private const ushort DefaultSampleRate = 20;
        private static readonly ushort[] DefaultLogChannels = { 1, 5, 6, 8, 16, 28, 9, 10, 12, 13 };

        /// <summary>
        /// Record counts of the flights recorded at start.
        /// </summary>
        private static readonly int[] StartFlightRecords = { 12, 20, 28 };

        /// <summary>
        /// Telemetry word behind a log channel id (the numbers of LogType); other channels read 0.
        /// </summary>
        private static readonly Dictionary<int, InfoTag> ChannelSources = new Dictionary<int, InfoTag>
        {
            { 1, InfoTag.ServoVoltage },
            { 2, InfoTag.RxRoll },
            { 3, InfoTag.RxNick },
            { 4, InfoTag.RxTail },
            { 5, InfoTag.RxPitch },
            { 6, InfoTag.RxThrottle },
            { 7, InfoTag.RxAux },
            { 8, InfoTag.CurrentBank },
            { 12, InfoTag.InfoThrottle },
            { 14, InfoTag.GovCurSpeed },
            { 15, InfoTag.GovCurSpeed },
            { 18, InfoTag.GyroX },
            { 19, InfoTag.GyroY },
            { 20, InfoTag.GyroZ },
            { 40, InfoTag.RxAux2 },
            { 41, InfoTag.RxAux3 },
            { 42, InfoTag.RxAux4 },
            { 52, InfoTag.RollIntegral },
            { 53, InfoTag.NickIntegal },
            { 54, InfoTag.TailIntegral },
            { 58, InfoTag.RawGyroX },
            { 59, InfoTag.RawGyroY },
            { 60, InfoTag.RawGyroZ },
            { 61, InfoTag.AccelX },
            { 62, InfoTag.AccelY },
            { 63, InfoTag.AccelZ },
            { 64, InfoTag.XPi },
            { 65, InfoTag.YPi },
            { 80, InfoTag.CPUtemperature }
        };

        private readonly TcpListener _listener;
        private readonly object _lock = new object();
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private readonly Dictionary<(byte Bank, byte Tag), ushort> _store = new Dictionary<(byte Bank, byte Tag), ushort>();
        private readonly short[] _telemetry = new short[TelemetryWordCount];
        private readonly List<Flight> _flights = new List<Flight>();
        private readonly List<byte[]> _events = new List<byte[]>();
        private Thread _acceptThread;
        private bool _disposed;
        private bool _inBootloader;
        private Flight _selectedFlight;
        private ushort _realTimeSample;

        /// <summary>
        /// One recorded flight: its FAT id, the sample rate byte and 12 channel ids of its header,
        /// and its 30-byte records.
        /// </summary>
        private sealed class Flight
        {
            public ushort Id { get; set; }
            public byte SampleRate { get; set; }
            public byte[] Channels { get; set; }
            public List<byte[]> Records { get; set; }
        }

        /// <summary>
        /// Builds the unit's state at start: the servo voltage word, the logs factory default, and
        /// three short flights recorded with it, each with the events of its power-up.
        /// </summary>
        public UnitServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _telemetry[(int) InfoTag.ServoVoltage] = ServoVoltageCounts;

            _store[(CommonBank, (byte) CommonTag.SampleRate)] = DefaultSampleRate;
            _store[(CommonBank, (byte) CommonTag.LogTrigger)] = 1;
            for (int i = 0; i < LogChannelCount; i++)
            {
                _store[(CommonBank, LogSettingTag(i))] = DefaultLogChannels[i];
            }

            for (int i = 0; i < StartFlightRecords.Length; i++)
            {
                Flight flight = RecordFlight((ushort) (i + 1), StartFlightRecords[i]);
                _flights.Add(flight);
                AddPowerUpEvents(flight);
            }
        }

        public void Start()
        {
            _listener.Start();
            _acceptThread = new Thread(AcceptClients) {IsBackground = true, Name = "UnitStandIn accept"};
            _acceptThread.Start();
        }

        /// <summary>
        /// Stops listening and closes every open connection, which ends their threads.
        /// </summary>
        public void Dispose()
        {
            TcpClient[] clients;
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }
                _disposed = true;
                clients = _clients.ToArray();
                _clients.Clear();
            }
            _listener.Stop();
            foreach (TcpClient client in clients)
            {
                client.Close();
            }
            _acceptThread?.Join(1000);
        }

        #region Connections

        /// <summary>
        /// The program connects again on every retry and probes with short extra connections, so
        /// each accepted client gets its own background thread.
        /// </summary>
        private void AcceptClients()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }

                lock (_lock)
                {
                    if (_disposed)
                    {
                        client.Close();
                        return;
                    }
                    _clients.Add(client);
                }
                client.NoDelay = true;
                new Thread(() => ServeClient(client)) {IsBackground = true, Name = "UnitStandIn client"}.Start();
            }
        }

        /// <summary>
        /// Reads frames as PacketChannel does: two start bytes open a frame, an escape byte makes
        /// the next byte data whatever its value, and the end byte closes the frame. A closed or
        /// failed connection just ends the thread.
        /// </summary>
        private void ServeClient(TcpClient client)
        {
            var frame = new List<byte>();
            bool escaped = false;
            int startBytes = 0;
            try
            {
                NetworkStream stream = client.GetStream();
                var buffer = new byte[512];
                int count;
                while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        byte value = buffer[i];
                        if (!escaped && value == Packet.EscapeByte)
                        {
                            escaped = true;
                            continue;
                        }
                        if (!escaped && value == Packet.StartByte)
                        {
                            startBytes++;
                            continue;
                        }
                        if (!escaped && value == Packet.EndByte)
                        {
                            Packet reply = Answer(frame);
                            frame.Clear();
                            if (reply != null)
                            {
                                byte[] bytes = reply.EscapedBuffer.ToArray();
                                stream.Write(bytes, 0, bytes.Length);
                            }
                            continue;
                        }

                        // A data byte after two or more start bytes begins a new frame and drops
                        // what is left of an unfinished one.
                        if (startBytes >= 2)
                        {
                            frame.Clear();
                        }
                        startBytes = 0;
                        escaped = false;
                        frame.Add(value);
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is InvalidOperationException)
            {
                // The program closed or reset the connection, or Dispose closed it.
            }
            finally
            {
                lock (_lock)
                {
                    _clients.Remove(client);
                }
                client.Close();
            }
        }

        /// <summary>
        /// Returns null for no reply: a checksum failure (the Packet constructor throws), a frame of
        /// fewer than three bytes, or a command that gets no answer.
        /// </summary>
        private Packet Answer(IList<byte> frame)
        {
            Packet request;
            try
            {
                request = new Packet(frame);
            }
            catch (Exception)
            {
                return null;
            }
            if (!request.IsValid)
            {
                return null;
            }

            // One unit: UnitManager counts 254 minus the reply address.
            if (request.Address == DiscoveryAddress && request.Command == 0)
            {
                return new Packet(DiscoveryAddress - 1, 0);
            }

            byte[] data;
            lock (_lock)
            {
                data = Reply((Command) request.Command, request.Data);
            }
            return data == null ? null : new Packet(ReplyAddress, request.Command, data);
        }

        #endregion

        #region Commands

        /// <summary>
        /// The reply payload of one command, or null when the unit sends nothing back. Runs under
        /// the lock.
        /// </summary>
        private byte[] Reply(Command command, byte[] data)
        {
            switch (command)
            {
                case Command.GetValue:
                    return data.Length == 2 ? LittleEndian(StoredValue(data[0], data[1])) : null;
                case Command.SetValue:
                    return SetValue(data);
                case Command.CopyBank:
                    return CopyBank(data);
                case Command.GetInfo:
                    return data.Length == 1 && data[0] < TelemetryWordCount ? LittleEndian((ushort) _telemetry[data[0]]) : null;
                case Command.GetInfos:
                    return _telemetry.SelectMany(word => LittleEndian((ushort) word)).ToArray();
                case Command.GetVersion:
                    return Encoding.ASCII.GetBytes(_inBootloader ? BootloaderVersion : UserCodeVersion);
                case Command.GetSerial:
                    return BigEndian(Serial);
                case Command.HiThere:
                    return Empty;
                case Command.GyroType:
                    return new byte[] {0x20, 0x00};
                case Command.FactoryReset:
                    return FactoryReset(data);
                case Command.SendBTCommands:
                    // The payload is the four-character PIN followed directly by the name.
                    return data.Length < 4 ? null : Empty;

                case Command.EnterBootloader:
                    _inBootloader = true;
                    return null;
                case Command.JumpToUserCode:
                case Command.JumpToMain:
                case Command.SystemReset:
                case Command.WatchDogReset:
                    _inBootloader = false;
                    return null;
                case Command.FirmwareBegin:
                case Command.FirmwareNext:
                case Command.FirmwareEnd:
                    return _inBootloader ? Empty : null;

                case Command.GetFAT:
                    return Fat();
                case Command.SendLogFileName:
                    return SelectFlight(data);
                case Command.GetLogs:
                    return Logs(data);
                case Command.ClearLogs:
                    _flights.Clear();
                    _selectedFlight = null;
                    return Empty;
                case Command.ClearFlash:
                    _flights.Clear();
                    _selectedFlight = null;
                    _events.Clear();
                    return Empty;
                case Command.SendEvents:
                    return data.Length == 1 ? _events.Skip(data[0]).Take(EventsPerReply).SelectMany(record => record).ToArray() : null;
                case Command.ClearEvents:
                    _events.Clear();
                    return Empty;
                case Command.RTLogs:
                    return RealTimeLogs();
                case Command.RTVibs:
                    return Vibrations();

                // ForceBLupdate, GenerateHardFault, GenerateUnitHALT and EnterTestBootloader are
                // sent without waiting, and unknown command bytes get no reply either.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Banks 0 to 2 and the common bank are stored. The echo is the value the store then holds,
        /// so a refused write to any other bank echoes the old value instead of the new one.
        /// </summary>
        private byte[] SetValue(byte[] data)
        {
            if (data.Length != 4)
            {
                return null;
            }
            if (IsFlightBank(data[0]) || data[0] == CommonBank)
            {
                _store[(data[0], data[1])] = (ushort) (data[2] | (data[3] << 8));
            }
            return LittleEndian(StoredValue(data[0], data[1]));
        }

        /// <summary>
        /// Makes bank to read like bank from: its own values are dropped and every stored value of
        /// from is copied over. A bank outside 0 to 2 gets an empty reply, which CopyBank reads as a
        /// refusal.
        /// </summary>
        private byte[] CopyBank(byte[] data)
        {
            if (data.Length != 2)
            {
                return null;
            }
            byte from = data[0];
            byte to = data[1];
            if (!IsFlightBank(from) || !IsFlightBank(to))
            {
                return Empty;
            }
            var copied = _store.Where(entry => entry.Key.Bank == from).ToList();
            foreach (var key in _store.Keys.Where(key => key.Bank == to).ToList())
            {
                _store.Remove(key);
            }
            foreach (var entry in copied)
            {
                _store[(to, entry.Key.Tag)] = entry.Value;
            }
            return new[] {from, to};
        }

        /// <summary>
        /// The four-byte key clears the settings and is answered with an empty payload; the form
        /// without payload (GenerateFactoryReset) clears them without a reply.
        /// </summary>
        private byte[] FactoryReset(byte[] data)
        {
            if (data.Length == 0)
            {
                _store.Clear();
                return null;
            }
            if (!data.SequenceEqual(FactoryResetKey))
            {
                return null;
            }
            _store.Clear();
            return Empty;
        }

        #endregion

        #region Flash logs and events

        /// <summary>
        /// Fourteen slots of two bytes, high byte first, holding the flight ids; empty slots are 0.
        /// </summary>
        private byte[] Fat()
        {
            var fat = new byte[FatSlots * 2];
            for (int i = 0; i < _flights.Count && i < FatSlots; i++)
            {
                PutBigEndian(fat, 2 * i, _flights[i].Id);
            }
            return fat;
        }

        /// <summary>
        /// The id comes low byte first. A flight that does not exist gets no reply and leaves no
        /// flight selected.
        /// </summary>
        private byte[] SelectFlight(byte[] data)
        {
            if (data.Length != 2)
            {
                return null;
            }
            int id = data[0] | (data[1] << 8);
            _selectedFlight = _flights.FirstOrDefault(flight => flight.Id == id);
            return _selectedFlight == null ? null : Empty;
        }

        /// <summary>
        /// The row comes as four bytes, low byte first. Row 0xFFFFFFFF gives the header: the flight
        /// size in bytes (4 bytes), the sample rate (1 byte) and the 12 channel ids. Any other row
        /// gives the 8 records from that row on; rows past the end read as erased flash (0xFF),
        /// which is how the Logs view finds the end of the flight.
        /// </summary>
        private byte[] Logs(byte[] data)
        {
            if (data.Length != 4 || _selectedFlight == null)
            {
                return null;
            }
            uint row = (uint) (data[0] | (data[1] << 8) | (data[2] << 16) | (data[3] << 24));
            List<byte[]> records = _selectedFlight.Records;

            if (row == HeaderRow)
            {
                var header = new byte[5 + _selectedFlight.Channels.Length];
                PutBigEndian(header, 0, (uint) (records.Count * RecordSize));
                header[4] = _selectedFlight.SampleRate;
                _selectedFlight.Channels.CopyTo(header, 5);
                return header;
            }

            var reply = Enumerable.Repeat((byte) 0xFF, RecordsPerReply * RecordSize).ToArray();
            for (int i = 0; i < RecordsPerReply; i++)
            {
                long index = (long) row + i;
                if (index < records.Count)
                {
                    records[(int) index].CopyTo(reply, i * RecordSize);
                }
            }
            return reply;
        }

        /// <summary>
        /// Records a flight with the current log settings. Each 30-byte record holds, high byte
        /// first: the time in ms (4 bytes), the ten channels of Log1 to Log10 (2 bytes each), four
        /// bins of the X vibration spectrum (4 bytes, packed as the Logs view packs them) and the
        /// rotor speed (2 bytes).
        /// </summary>
        private Flight RecordFlight(ushort id, int recordCount)
        {
            ushort sampleRate = StoredValue(CommonBank, (byte) CommonTag.SampleRate);
            // As BrainView's ConvertSampleRateToMillisecond: rate 2 is 4 ms, the others are their
            // own number of ms.
            int periodMs = sampleRate == 2 ? 4 : sampleRate;

            var channels = new byte[12];
            for (int i = 0; i < LogChannelCount; i++)
            {
                channels[i] = (byte) StoredValue(CommonBank, LogSettingTag(i));
            }
            channels[10] = VibrationChannel;
            channels[11] = RotorSpeedChannel;

            var records = new List<byte[]>();
            for (int row = 0; row < recordCount; row++)
            {
                var record = new byte[RecordSize];
                PutBigEndian(record, 0, (uint) (row * periodMs));
                for (int i = 0; i < LogChannelCount; i++)
                {
                    PutBigEndian(record, 4 + 2 * i, ChannelValue(channels[i]));
                }
                for (int i = 0; i < 4; i++)
                {
                    record[24 + i] = SpectrumLevel(0, (4 * row + i) % SpectrumBins);
                }
                PutBigEndian(record, 28, ChannelValue(RotorSpeedChannel));
                records.Add(record);
            }

            return new Flight {Id = id, SampleRate = (byte) sampleRate, Channels = channels, Records = records};
        }

        /// <summary>
        /// Power on, cold start, self tests passed, the setup of the current bank loaded, and the
        /// start of the flight's log recording.
        /// </summary>
        private void AddPowerUpEvents(Flight flight)
        {
            int bank = Math.Max(0, Math.Min(2, (int) _telemetry[(int) InfoTag.CurrentBank]));
            AddEvent(0, 0, 0x01);
            AddEvent(0, 0, 0x02);
            AddEvent(0, 0, 0x03);
            AddEvent(0, 0, (byte) (0x33 + bank));
            AddEvent(flight.Id, 1, 0x06);
        }

        /// <summary>
        /// An 8-byte event record, high bytes first: the event number, the flight number (0 for
        /// none), the time in seconds, a zero byte and the event type.
        /// </summary>
        private void AddEvent(ushort flightId, ushort seconds, byte type)
        {
            var record = new byte[EventSize];
            PutBigEndian(record, 0, (ushort) (_events.Count + 1));
            PutBigEndian(record, 2, flightId);
            PutBigEndian(record, 4, seconds);
            record[7] = type;
            _events.Add(record);
        }

        #endregion

        #region Real time

        /// <summary>
        /// 24 bytes, high byte first: a sample counter that grows with every request, the
        /// channels of Log1 to Log10 as currently set, and the rotor speed.
        /// </summary>
        private byte[] RealTimeLogs()
        {
            _realTimeSample++;
            var reply = new byte[2 + 2 * LogChannelCount + 2];
            PutBigEndian(reply, 0, _realTimeSample);
            for (int i = 0; i < LogChannelCount; i++)
            {
                PutBigEndian(reply, 2 + 2 * i, ChannelValue(StoredValue(CommonBank, LogSettingTag(i))));
            }
            PutBigEndian(reply, 2 + 2 * LogChannelCount, ChannelValue(RotorSpeedChannel));
            return reply;
        }

        /// <summary>
        /// 194 bytes: 64 spectrum bins for each of X, Y and Z, then the rotor speed, high byte
        /// first.
        /// </summary>
        private byte[] Vibrations()
        {
            var reply = new byte[3 * SpectrumBins + 2];
            for (int axis = 0; axis < 3; axis++)
            {
                for (int bin = 0; bin < SpectrumBins; bin++)
                {
                    reply[axis * SpectrumBins + bin] = SpectrumLevel(axis, bin);
                }
            }
            PutBigEndian(reply, 3 * SpectrumBins, ChannelValue(RotorSpeedChannel));
            return reply;
        }

        /// <summary>
        /// A spectrum with one peak, 40 on X, 30 on Y and 20 on Z, falling by 10 per bin on either
        /// side. The peak sits at the rotor speed's bin, with the bin width of the demo mock
        /// (speed word / 4762), and never at bin 0, which the Logs view blanks.
        /// </summary>
        private byte SpectrumLevel(int axis, int bin)
        {
            int peak = Math.Max(1, Math.Min(SpectrumBins - 1, ChannelValue(RotorSpeedChannel) / 4762));
            return (byte) Math.Max(0, 40 - 10 * axis - 10 * Math.Abs(bin - peak));
        }

        #endregion

        #region Helpers

        private static bool IsFlightBank(byte bank)
        {
            return bank <= 2;
        }

        /// <summary>
        /// Common tag of Log1 to Log10 for channel index 0 to 9.
        /// </summary>
        private static byte LogSettingTag(int index)
        {
            return (byte) ((int) CommonTag.Log1 + index);
        }

        /// <summary>
        /// A key never written reads 0.
        /// </summary>
        private ushort StoredValue(byte bank, byte tag)
        {
            return _store.TryGetValue((bank, tag), out ushort value) ? value : (ushort) 0;
        }

        private ushort ChannelValue(int channel)
        {
            return ChannelSources.TryGetValue(channel, out InfoTag tag) ? (ushort) _telemetry[(int) tag] : (ushort) 0;
        }

        private static byte[] LittleEndian(ushort value)
        {
            return new[] {(byte) (value & 0xFF), (byte) (value >> 8)};
        }

        private static byte[] BigEndian(ulong value)
        {
            var bytes = new byte[8];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte) (value >> (56 - 8 * i));
            }
            return bytes;
        }

        private static void PutBigEndian(byte[] buffer, int offset, ushort value)
        {
            buffer[offset] = (byte) (value >> 8);
            buffer[offset + 1] = (byte) value;
        }

        private static void PutBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte) (value >> 24);
            buffer[offset + 1] = (byte) (value >> 16);
            buffer[offset + 2] = (byte) (value >> 8);
            buffer[offset + 3] = (byte) value;
        }

        #endregion
    }
}
