/*
 * Talks to one flight-control board through a UnitManager, turning typed calls into command frames
 * sent with the base class's SendSynchronous or SendAsynchronous. Setting reads and writes go
 * through a cache of 16-bit values keyed by (bank, tag) and guarded by one lock, so repeated reads
 * don't reach the board. Info, serial, log and Bluetooth requests always go to the board. Replies
 * are byte arrays, mostly little-endian, and a null or wrong-length reply counts as failure.
 * Firmware upload runs a fixed order: enter bootloader, read its version, begin, send chunks, end,
 * jump to user code; FirmwarePercent and VersionBootLoader raise PropertyChanged for bindings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading;

namespace SolvoNia.Communication
{
    public class Unit : UnitManager.UnitBase, IGetSetValue, INotifyPropertyChanged
    {
        /// <summary>
        /// Bank byte used for common (not per-bank) settings in cache keys and GetValue/SetValue
        /// requests, e.g. common tag 5 becomes key (0xff, 5).
        /// </summary>
        private const byte CommonBank = 0xff;

        /// <summary>
        /// Backing field for FirmwarePercent, which runs from 0 to 100 during an upload.
        /// </summary>
        private double _firmwarePercent;

        /// <summary>
        /// Cache dei valori memorizzati a bordo
        /// </summary>
        private readonly Dictionary<Tuple<byte, byte>, ushort> _cache = new Dictionary<Tuple<byte, byte>, ushort>();

        /// <summary>
        /// Oggetto usato per gestire l'accesso coordinato al campo <see cref="_cache"/>
        /// </summary>
        private readonly object _cacheLockObject = new object();

        public Unit(UnitManager manager, byte address) : base(manager, address)
        {
        }

        /// <summary>
        /// Evento che viene sollevato per notificare il cambiamento di una proprietà dell'oggetto
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Firmware Aggiornable

        /// <summary>
        /// Percentuale sul download del Firmware
        /// </summary>
        public double FirmwarePercent
        {
            get { return _firmwarePercent; }
            // Always raises PropertyChanged, even for an unchanged value, so every chunk's
            // increment reaches the UI.
            set
            {
                _firmwarePercent = value;
                InvokePropertyChanged("FirmwarePercent");
            }
        }

        #endregion

        /// <summary>
        /// Versione, al momento, utilizzata solo come verifica di vita della scheda
        /// </summary>
        public string Version
        {
            // Each read sends GetVersion again; nothing is cached, and a missing reply gives an
            // empty string rather than null.
            get
            {
                var data = SendSynchronous(Command.GetVersion);
                return data == null ? string.Empty : Encoding.ASCII.GetString(data);
            }
        }

        #region Implementazione di IGetSetValue

        public ushort GetCommonUnsignedValue(CommonTag tag)
        {
            var key = new Tuple<byte, byte>(CommonBank, (byte) tag);
            return GetUnsignedValue(key);
        }

        public bool SetCommonUnsignedValue(CommonTag tag, ushort value)
        {
            var key = new Tuple<byte, byte>(CommonBank, (byte) tag);
            return SetUnsignedValue(key, value);
        }

        /// <summary>
        /// The raw 16-bit value is read as two's complement, so a stored 0xFFFF reads as -1; a
        /// failed read gives 0, the same as a real 0.
        /// </summary>
        public short GetCommonSignedValue(CommonTag tag)
        {
            var key = new Tuple<byte, byte>(CommonBank, (byte) tag);
            return (short) GetUnsignedValue(key);
        }

        /// <summary>
        /// Negative values are sent as their 16-bit pattern, e.g. -2 becomes 0xFFFE.
        /// </summary>
        public bool SetCommonSignedValue(CommonTag tag, short value)
        {
            var key = new Tuple<byte, byte>(CommonBank, (byte) tag);
            return SetUnsignedValue(key, (ushort) value);
        }

        /// <summary>
        /// Bank settings share the cache with common ones and differ only in the first key byte, so
        /// passing 0xff as bank addresses the common settings.
        /// </summary>
        public ushort GetBankUnsignedValue(byte bank, BankTag tag)
        {
            var key = new Tuple<byte, byte>(bank, (byte) tag);
            return GetUnsignedValue(key);
        }

        public bool SetBankUnsignedValue(byte bank, BankTag tag, ushort value)
        {
            var key = new Tuple<byte, byte>(bank, (byte) tag);
            return SetUnsignedValue(key, value);
        }

        public short GetBankSignedValue(byte bank, BankTag tag)
        {
            var key = new Tuple<byte, byte>(bank, (byte) tag);
            return (short) GetUnsignedValue(key);
        }

        public bool SetBankSignedValue(byte bank, BankTag tag, short value)
        {
            var key = new Tuple<byte, byte>(bank, (byte) tag);
            return SetUnsignedValue(key, (ushort) value);
        }

        /// <summary>
        /// Not cached: each call sends one GetInfo request, and the reply must be exactly two bytes
        /// with the low byte first, e.g. {0x10, 0x02} gives 0x0210 = 528; any other reply yields 0.
        /// </summary>
        public short GetInfo(InfoTag tag)
        {
            var value = (byte) tag;

            var buffer = SendSynchronous(Command.GetInfo, new[] {value});
            if (buffer != null && buffer.Length == sizeof (UInt16)) return (short) ((buffer[1] << 8) + buffer[0]);
            return 0;
        }

        /// <summary>
        /// One GetInfos request returns every value as consecutive little-endian pairs indexed by
        /// the tag's byte value, so tag n reads bytes 2n and 2n+1. Tags whose pair lies past the
        /// end of the reply are left out, so the result may be partial; a null reply returns null,
        /// not an empty dictionary.
        /// </summary>
        public IDictionary<InfoTag, Int16> GetInfos()
        {
            var enums = Enum.GetValues(typeof(InfoTag));
            var result = new Dictionary<InfoTag, Int16>();

            var buffer = SendSynchronous(Command.GetInfos, new byte[0]);
            if (buffer == null) return null;

            foreach (InfoTag enumValue in enums)
            {
                var value = (byte)enumValue;
                // E.g. tag 3 needs a reply of at least 8 bytes.
                if (buffer.Length >= sizeof(UInt16) * (value + 1))
                {
                    var info = (short)((buffer[sizeof(UInt16) * value + 1] << 8) + buffer[sizeof(UInt16) * value]);
                    result.Add(enumValue, info);
                }
            }

            return result;
        }
        #endregion

        #region Firmware

        /// <summary>
        /// The firmware arrives pre-split, and each list entry is sent as one FirmwareNext frame.
        /// Progress rises by 100/Count per chunk, e.g. 4 chunks give 25, 50, 75, 100, and is then
        /// set to exactly 100 to absorb rounding. With an empty list no chunk is sent and progress
        /// goes from 0 to 100 after End.
        /// </summary>
        public void UploadFirmware(IList<byte[]> firmware)
        {

            // This clears the cache, and the version is read after the switch, so it reports
            // whatever now answers GetVersion.
            EnterBootloader();
            VersionBootLoader = GetBootLoaderVersion();
            // Exceptions from EnterBootloader or GetBootLoaderVersion are outside this try and
            // reach the caller.
            try
            {
                if (!BeginFirmwareDownload())
                    throw new Exception(
                        "The Firmware update process cannot start due to Communication problem between the Flight Control Unit and the software");

                FirmwarePercent = 0;
                foreach (var buffer in firmware)
                {
                    if (!FirmwareDownloadChunk(buffer)) 
                        throw new Exception("Error while writing the firmware");
                    FirmwarePercent += 100.0/firmware.Count;
                }

                if (!EndFirmwareDownload())
                    throw new Exception("Error during firmware update finalization");

                FirmwarePercent = 100;

            }
            catch (Exception ex)
            {
                // On any failure progress is reset, a message box shows the error and the process
                // exits with code 0, so no JumpToUserCode is ever sent.
                FirmwarePercent = 0;

                System.Windows.MessageBox.Show(ex.Message,"Comunication Error",System.Windows.MessageBoxButton.OK,
                                System.Windows.MessageBoxImage.Asterisk, System.Windows.MessageBoxResult.OK);

                System.Environment.Exit(0);
            }

            JumpToUserCode();
        }


        /// <summary>
        /// Success means a reply with an empty payload; any exception from sending is swallowed and
        /// reported as false.
        /// </summary>
        public bool HiThere()
        {
          
            try
            {
                var buffer = SendSynchronous(Command.HiThere);
                return buffer != null && buffer.Length == 0;
            }
           
            catch (Exception)
            { return false; }
           
        }


        /// <summary>
        /// Returns 0 when the serial reply is missing or not 8 bytes long.
        /// </summary>
        public ulong GetSerialFromUserCode()
        {
            return GetSerial();
        }

        /// <summary>
        /// Drops every cached value, so the next read of each key asks the board again.
        /// </summary>
        public void ClearCache()
        {
            lock (_cacheLockObject)
            {
                _cache.Clear();
            }
        }

        /// <summary>
        /// Sends without waiting for a reply, flushes the channel, then waits a fixed 5 seconds for
        /// the board to restart before emptying the cache. It always returns true, whatever the
        /// board did.
        /// </summary>
        public bool JumpToUserCode()
        {
            

            SendAsynchronous(Command.JumpToUserCode);

            ClearChannel();
            Thread.Sleep(5000);  //sleep per far riavviare la BRAIN da BOOTLOADER a PROGRAMMA.
            ClearCache();

            return true;
        }

        #region implementazione di copia delle tabelle di volo

        /// <summary>
        /// Success requires the board to echo both bank numbers in order, e.g. copying 1 to 2
        /// expects {1, 2}. The cache is not touched, so reads of the target bank return any values
        /// cached before the copy until ClearCache runs.
        /// </summary>
        public bool CopyBank(byte from, byte to)
        {
            var buffer = SendSynchronous(Command.CopyBank, new[] {from, to});
            return buffer != null && buffer.Length == 2 && buffer[0] == from && buffer[1] == to;

        
        }

        #endregion


        /// <summary>
        /// Sends a fixed four-byte payload with the request; success is an empty reply, and the
        /// cache is not cleared here.
        /// </summary>
        public bool FactoryReset()
        {
            var FrData = SendSynchronous(Command.FactoryReset, new byte[] { 0x34, 0x85, 0xAF, 0x56 });
            return FrData != null && FrData.Length == 0;
        }

        public void GenerateHardFault()
        {
            SendAsynchronous(Command.GenerateHardFault);
        }

        public void EnterTestBootloader()
        {
            SendAsynchronous(Command.EnterTestBootloader);
        }

        #endregion

        #region FAT/LOG

        /// <summary>
        /// A blank name falls back to Customizer.ProductName. The payload is the ASCII PIN followed
        /// directly by the name, with no separator or length field between them, and the call waits
        /// up to 10 seconds. A null pin throws from Encoding.ASCII.GetBytes.
        /// </summary>
        public bool SetBluetooth(string name, string pin)
        {
            if (string.IsNullOrWhiteSpace(name))
                name = Customizer.ProductName;
            
            // Under ASCII encoding, characters outside ASCII become '?'.
            var sPin = Encoding.ASCII.GetBytes(pin);
            var sName = Encoding.ASCII.GetBytes(name);

            //limito il  numero di battute del nome BT a 16.
            if (sName.Length > 16)
            {
                // Keeps only the first 16 bytes, e.g. a 20-character name sends its first 16.
                byte[] tempsName = new byte[16];
                for (int i = 0; i < tempsName.Length; i++)
                    tempsName[i] = sName[i];
                sName = tempsName;
            }
            
            var buffer = new byte[sPin.Length + sName.Length];

            sPin.CopyTo(buffer, 0);
            sName.CopyTo(buffer, sPin.Length);

            var item = SendSynchronous(Command.SendBTCommands, buffer, TimeSpan.FromSeconds(10));

            return item != null && item.Length == 0;
        }

        /// <summary>
        /// The file number is sent as two bytes with the low byte first, e.g. 0x0123 becomes {0x23,
        /// 0x01}.
        /// </summary>
        public bool SetDownloadFAT(ushort fileNumber)
        {
            var buffer = new byte[] { (byte)(fileNumber & 0xff),(byte)(fileNumber >> 8)}; 
            var item = SendSynchronous(Command.SendLogFileName, buffer, TimeSpan.FromSeconds(10));
            
            return item != null && item.Length == 0;
        }
        
        /// <summary>
        /// Returns the board's reply bytes unparsed, after a wait of up to 10 seconds.
        /// </summary>
        public byte[] GetEvents(UInt16 Row)
        {
            var buffer = new byte[] { (byte) Row };
            return SendSynchronous(Command.SendEvents, buffer,TimeSpan.FromSeconds(10));
        }

        public byte[] GetVibrations(UInt16 Row)
        {
            return SendSynchronous(Command.RTVibs, TimeSpan.FromSeconds(10));
        }
        

        /// <summary>
        /// ClearEvents, ClearFlash and ClearLogs follow one pattern: an empty reply within 10
        /// seconds means success.
        /// </summary>
        public bool ClearEvents()
        {
            var item = SendSynchronous(Command.ClearEvents, TimeSpan.FromSeconds(10));

            return item != null && item.Length == 0;
        }


        public bool ClearFlash()
        {
            var item = SendSynchronous(Command.ClearFlash, TimeSpan.FromSeconds(10));

            return item != null && item.Length == 0;
        }

        public bool ClearLogs()
        {
            var item = SendSynchronous(Command.ClearLogs, TimeSpan.FromSeconds(10));

            return item != null && item.Length == 0;
        }


        /// <summary>
        /// The FAT reply comes back unparsed, and null is passed straight to the caller.
        /// </summary>
        public byte[] GetFAT()
        {
            return SendSynchronous(Command.GetFAT, TimeSpan.FromSeconds(10));
        }


        /// <summary>
        /// Row is sent as four bytes, least significant first, e.g. 0x00010203 becomes {0x03, 0x02,
        /// 0x01, 0x00}.
        /// </summary>
        public byte[] GetLogs(UInt32 Row)
        {
            var buffer = new byte[] { (byte)(Row & 0xff), (byte)((Row>> 8) & 0xff), (byte)((Row >> 16) & 0xff), (byte)((Row >> 24) & 0xff) };
            return SendSynchronous(Command.GetLogs, buffer, TimeSpan.FromSeconds(10));
        }

        public byte[] GetRealTimeLogs()
        {
            return SendSynchronous(Command.RTLogs, TimeSpan.FromSeconds(10));
        }
        #endregion

        #region Private Method

        /// <summary>
        /// Copying the delegate to a local means a handler removed on another thread between the
        /// check and the call can't cause a NullReferenceException.
        /// </summary>
        private void InvokePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The lookup and the board request both run under the lock, so all cache access waits
        /// behind any round-trip in progress. A failed request returns 0 and caches nothing, so the
        /// next call asks again.
        /// </summary>
        private ushort GetUnsignedValue(Tuple<byte, byte> key)
        {
            lock (_cacheLockObject)
            {
                if (_cache.ContainsKey(key)) return _cache[key];

                var buffer = SendSynchronous(Command.GetValue, new[] {key.Item1, key.Item2});
                if (buffer != null && buffer.Length == sizeof (UInt16))
                {
                    // Little-endian: a reply of {0x34, 0x12} gives 0x1234.
                    var value = (ushort) ((buffer[1] << 8) + buffer[0]);
                    if (_cache.ContainsKey(key)) _cache[key] = value;
                    else _cache.Add(key, value);
                    return value;
                }
                return 0;
            }
        }

        /// <summary>
        /// The cache takes the new value only when the board echoes it back, so after a false
        /// return later reads still give the previously cached value or ask the board again.
        /// </summary>
        private bool SetUnsignedValue(Tuple<byte, byte> key, ushort value)
        {
            lock (_cacheLockObject)
            {
                // The frame is bank, tag, then the value low byte first: setting common tag 7 to
                // 0x0102 sends {0xff, 0x07, 0x02, 0x01}.
                var buffer = new[] {key.Item1, key.Item2, (byte) (value & 0xff), (byte) (value >> 8)};

                var item = SendSynchronous(Command.SetValue, buffer);
                if (item != null && item.Length == sizeof (UInt16))
                {
                    var returned = (ushort) ((item[1] << 8) + item[0]);
                    // The write counts as done only if the board echoes the same value back.
                    if (returned != value) return false;
                    if (!_cache.ContainsKey(key)) _cache.Add(key, value);
                    else _cache[key] = value;
                    return true;
                }

                return false;
            }
        }


        #region Firmware

        private bool BeginFirmwareDownload()
        {
            // Begin allows 10 seconds; chunks and End use SendSynchronous without an explicit
            // timeout.
            var fwData = SendSynchronous(Command.FirmwareBegin, TimeSpan.FromSeconds(10));
            return fwData != null && fwData.Length == 0;
        }

        private bool FirmwareDownloadChunk(byte[] buffer)
        {
            
            var fwData = SendSynchronous(Command.FirmwareNext, buffer);
            return fwData != null && fwData.Length == 0;
           
        }

        private bool EndFirmwareDownload()
        {
            var fwData = SendSynchronous(Command.FirmwareEnd);
            return fwData != null && fwData.Length == 0;
        }

        #endregion

        /// <summary>
        /// Unlike the other values, the serial is big-endian: the first byte is most significant,
        /// e.g. {0,0,0,0,0,0,1,2} gives 258.
        /// </summary>
        private UInt64 GetSerial()
        {
            var buffer = SendSynchronous(Command.GetSerial);
            if (buffer == null || buffer.Length != 8)
                return 0;

            return ((ulong) buffer[0] << 56) + ((ulong) buffer[1] << 48) + ((ulong) buffer[2] << 40) + ((ulong) buffer[3] << 32) +
                   ((ulong) buffer[4] << 24) + ((ulong) buffer[5] << 16) + ((ulong) buffer[6] << 8) +
                   buffer[7];
        }

        #endregion



        /// <summary>
        /// Sends without waiting for a reply, then flushes the channel and clears the cache so that
        /// no value read before the switch is served afterwards. Unlike JumpToUserCode, it does not
        /// wait.
        /// </summary>
        public void EnterBootloader()
        {
           
            SendAsynchronous(Command.EnterBootloader);

            ClearChannel();
            ClearCache();
        }



        string _versionbootloader = "";

        /// <summary>
        /// Sends the same GetVersion as Version, so the result depends on which mode the board is
        /// in when called.
        /// </summary>
        public string GetBootLoaderVersion()
        {
            var buffer = SendSynchronous(Command.GetVersion);
            return buffer == null ? string.Empty : Encoding.ASCII.GetString(buffer);

        }

        public string VersionBootLoader
        {
            get { return _versionbootloader; }
            set
            {
                _versionbootloader = value;
                InvokePropertyChanged("VersionBootLoader");
            }
        }


        /// <summary>
        /// This and the other Generate methods only send the command, without waiting for a reply.
        /// Unlike EnterBootloader and JumpToUserCode, they neither flush the channel nor clear the
        /// cache.
        /// </summary>
        public void GenerateUnitHALT()
        {
            SendAsynchronous(Command.GenerateUnitHALT);
        }

        public void GenerateEnterBootloader()
        {
            SendAsynchronous(Command.EnterBootloader);
        }

        public void GenerateJumpToUserCode()
        {
            SendAsynchronous(Command.JumpToUserCode);
        }

        public void GenerateFactoryReset()
        {
            // Unlike FactoryReset, this sends the command with no payload.
            SendAsynchronous(Command.FactoryReset);
        }

        public void GenerateJumpToMain()
        {
            SendAsynchronous(Command.JumpToMain);
        }


        /// <summary>
        /// A missing reply, or one not exactly two bytes long, returns the string "0".
        /// </summary>
        public string GetGyroType()
        {
            var buffer = SendSynchronous(Command.GyroType, TimeSpan.FromSeconds(10));

            if (buffer == null || buffer.Length != 2)
                return "0";
            else
                return (buffer[1].ToString("X") + buffer[0].ToString(buffer[1] == 0 ? "X" : "X2"));
        }

        public void SendRemoteCommand(string iCommand)
        {
            // The name is matched case-sensitively by Enum.Parse, which throws for an unknown
            // name; the reply is discarded.
            SendSynchronous((Command)Enum.Parse(typeof(Command), iCommand));
        }


        public void ForceBLupdate()
        {
            SendAsynchronous(Command.ForceBLupdate);
        }
        
        
        public void SystemReset()
        {
            SendAsynchronous(Command.SystemReset);
        }

        public void WatchDogReset()
        {
            SendAsynchronous(Command.WatchDogReset);
        }
    }
}
