/*
 * Wraps another IGetSetValue and forwards every member to it, returning its result unchanged.
 * Around the value reads and writes, the version queries and a few commands, it appends one
 * timestamped line before the call and one after to a text file. The wrapped instance and the
 * fixed log path are the only state, so the wrapper needs no setup beyond construction. If the
 * wrapped call throws, only the "before" line reaches the file, which shows where a session
 * stopped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace SolvoNia.Communication
{
    public class GetSetValueMonitor : IGetSetValue, INotifyPropertyChanged
    {
        private readonly IGetSetValue _getSetValue;
        /// <summary>
        /// The relative path resolves against the process's current working directory, not the
        /// executable's folder.
        /// </summary>
        private const string Filename = ".\\comm_log.txt";

        /// <summary>
        /// Each call opens, appends to and closes the file, creating it if absent. The {2}
        /// placeholder puts the timestamp first, in 24-hour form with hundredths and no date, e.g.
        /// "[14:05:09:37] Getting Version ...". An I/O exception here propagates. Before the
        /// forwarded call it prevents that call; after it, the caller never gets the result.
        /// </summary>
        private void Log(string message)
        {
            File.AppendAllText(Filename,
                string.Format("[{2}] {0}{1}", message, Environment.NewLine, DateTime.Now.ToString("HH:mm:ss:ff")));
        }

        /// <summary>
        /// No null check is made, so a null argument fails only on the first forwarded member, with
        /// a NullReferenceException.
        /// </summary>
        public GetSetValueMonitor(IGetSetValue getSetValue)
        {
            _getSetValue = getSetValue;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copying the delegate to a local first means a handler removed on another thread between
        /// the check and the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, e);
        }

        public double FirmwarePercent
        {
            get
            {
                // The two log lines bracket the read, so the gap between their timestamps shows
                // how long the wrapped read took.
                Log("Getting firmware percent ...");
                var result = _getSetValue.FirmwarePercent;
                Log("Firmware Percent is " + result);
                return result;
            }
        }

        public string Version
        {
            get
            {
                Log("Getting Version ...");
                var result = _getSetValue.Version;
                Log("Version is " + result);
                return result;
            }
        }

        /// <summary>
        /// All the typed get and set methods that follow use the same pattern: log the request,
        /// forward it, log the tag with the result, then return.
        /// </summary>
        public ushort GetCommonUnsignedValue(CommonTag tag)
        {
            Log(string.Format("Getting common unsigned value for tag {0} ...", tag));
            var result = _getSetValue.GetCommonUnsignedValue(tag);
            Log(string.Format("Common unsigned value for tag {0} is {1}", tag, result));
            return result;
        }

        public bool SetCommonUnsignedValue(CommonTag tag, ushort value)
        {
            Log(string.Format("Setting common unsigned value for tag {0} to value {1} ...", tag, value));
            var result = _getSetValue.SetCommonUnsignedValue(tag, value);
            // The boolean result is printed in parentheses, e.g. "Set common unsigned value for
            // tag X to value 5 (True)".
            Log(string.Format("Set common unsigned value for tag {0} to value {1} ({2})", tag, value, result));
            return result;
        }

        public short GetCommonSignedValue(CommonTag tag)
        {
            Log(string.Format("Getting common signed value for tag {0} ...", tag));
            var result = _getSetValue.GetCommonSignedValue(tag);
            Log(string.Format("Common signed value for tag {0} is {1}", tag, result));
            return result;
        }

        public bool SetCommonSignedValue(CommonTag tag, short value)
        {
            Log(string.Format("Setting common signed value for tag {0} to value {1} ...", tag, value));
            var result = _getSetValue.SetCommonSignedValue(tag, value);
            Log(string.Format("Set common signed value for tag {0} to value {1} ({2})", tag, value, result));
            return result;
        }

        public ushort GetBankUnsignedValue(byte bank, BankTag tag)
        {
            Log(string.Format("Getting bank unsigned value for tag {0} in bank {1} ...", tag, bank));
            var result = _getSetValue.GetBankUnsignedValue(bank, tag);
            // The arguments are reordered, with {1} as the result and {2} as the bank. For bank 2
            // and result 300 the line ends "in bank 2 is 300".
            Log(string.Format("Common unsigned value for tag {0} in bank {2} is {1}", tag, result, bank));
            return result;
        }

        public bool SetBankUnsignedValue(byte bank, BankTag tag, ushort value)
        {
            Log(string.Format("Setting bank unsigned value for tag {0} to value {1} in bank {2} ...", tag, value, bank));
            var result = _getSetValue.SetBankUnsignedValue(bank, tag, value);
            // Here {3} is the bank and {2} the result, so for bank 1, value 7 and success, the
            // line ends "value 7 in bank 1 (True)".
            Log(string.Format("Set bank unsigned value for tag {0} to value {1} in bank {3} ({2})",
                tag, value, result, bank));
            return result;
        }

        public short GetBankSignedValue(byte bank, BankTag tag)
        {
            Log(string.Format("Getting bank signed value for tag {0} in bank {1} ...", tag, bank));
            var result = _getSetValue.GetBankSignedValue(bank, tag);
            Log(string.Format("Common signed value for tag {0} in bank {2} is {1}", tag, result, bank));
            return result;
        }

        public bool SetBankSignedValue(byte bank, BankTag tag, short value)
        {
            Log(string.Format("Setting bank signed value for tag {0} to value {1} in bank {2} ...", tag, value, bank));
            var result = _getSetValue.SetBankSignedValue(bank, tag, value);
            Log(string.Format("Set bank signed value for tag {0} to value {1} in bank {3} ({2})",
                tag, value, result, bank));
            return result;
        }

        public short GetInfo(InfoTag tag)
        {
            Log(string.Format("Getting info for tag {0}", tag));
            var result = _getSetValue.GetInfo(tag);
            Log(string.Format("Info value for tag {0} is {1}", tag, result));
            return result;
        }

        /// <summary>
        /// Unlike GetInfo, the bulk read is forwarded without logging.
        /// </summary>
        public IDictionary<InfoTag, short> GetInfos()
        {
            return _getSetValue.GetInfos();
        }

        /// <summary>
        /// The firmware chunks pass straight through unlogged, so during an upload the log shows
        /// only the FirmwarePercent reads made by callers.
        /// </summary>
        public void UploadFirmware(IList<byte[]> firmware)
        {
            _getSetValue.UploadFirmware(firmware);
        }

        public bool HiThere()
        {
            Log("Sending Hi There command ...");
            var result = _getSetValue.HiThere();
            // Concatenating the bool writes it as "True" or "False".
            Log("Hi There command sent (result = " + result  + ")");
            return result;
        }

        public ulong GetSerialFromUserCode()
        {
            return _getSetValue.GetSerialFromUserCode();
        }

        public void ClearCache()
        {
            Log("Clearing cache ...");
            _getSetValue.ClearCache();
            // This line is written only if the wrapped ClearCache returns without throwing.
            Log("Cache cleared");
        }

        public bool JumpToUserCode()
        {
            return _getSetValue.JumpToUserCode();
        }

        public bool CopyBank(byte from, byte to)
        {
            Log(string.Format("Copying bank {0} to {1}", from, to));
            var result = _getSetValue.CopyBank(from, to);
            // The completion line records only the two bank numbers, not the returned value; the
            // caller still receives that value.
            Log(string.Format("Bank {0} copied to bank{1}", from, to));
            return result;
        }

        /// <summary>
        /// FactoryReset, like the other commands from here down, is forwarded with no log entry.
        /// </summary>
        public bool FactoryReset()
        {
            return _getSetValue.FactoryReset();
        }

        public void GenerateHardFault()
        {
            _getSetValue.GenerateHardFault();
        }

        public void EnterTestBootloader()
        {
            _getSetValue.EnterTestBootloader();
        }

        public bool SetBluetooth(string name, string pin)
        {
            return _getSetValue.SetBluetooth(name, pin);
        }

        /// <summary>
        /// The parameter fileNumber is the UInt16 argument, not the log path held by the Filename
        /// constant.
        /// </summary>
        public Boolean SetDownloadFAT(UInt16 fileNumber)
        {
            return _getSetValue.SetDownloadFAT(fileNumber);
        }
        /// <summary>
        /// The row-indexed reads below return the wrapped byte arrays unchanged. GetLogs takes a
        /// UInt32 row, while the others take a UInt16 row.
        /// </summary>
        public Byte[] GetEvents(UInt16 Row)
        {
            return _getSetValue.GetEvents(Row);
        }
        public Byte[] GetVibrations(UInt16 Row)
        {
            return _getSetValue.GetVibrations(Row);
        }
        public Boolean ClearEvents()
        {
            return _getSetValue.ClearEvents();
        }
        public Boolean ClearFlash()
        {
            return _getSetValue.ClearFlash();
        }
        public Boolean ClearLogs()
        {
            return _getSetValue.ClearLogs();
        }
        public Byte[] GetFAT()
        {
            return _getSetValue.GetFAT();
        }
        public Byte[] GetLogs(UInt32 Row)
        {
            return _getSetValue.GetLogs(Row);
        }
        public byte[] GetRealTimeLogs()
        {
            return _getSetValue.GetRealTimeLogs();
        }
        /// <summary>
        /// The result line uses the same "Version is" text as Version, so only the preceding
        /// "Getting Version Bootloader" line shows which query produced it.
        /// </summary>
        public string VersionBootLoader 
        {
            get
            {
                Log("Getting Version Bootloader ...");
                var result = _getSetValue.VersionBootLoader;
                Log("Version is " + result);
                return result;
            }
        }
        /// <summary>
        /// These Generate commands go straight through with no log line, so their timing cannot be
        /// read from the file.
        /// </summary>
        public void GenerateUnitHALT()
        {
            _getSetValue.GenerateUnitHALT();
        }
        public void GenerateEnterBootloader()
        {
            _getSetValue.GenerateEnterBootloader();
        }
        public void GenerateJumpToUserCode()
        {
            _getSetValue.GenerateJumpToUserCode();
        }
        public void GenerateFactoryReset()
        {
            _getSetValue.GenerateFactoryReset();
        }
        public void GenerateJumpToMain()
        {
            _getSetValue.GenerateJumpToMain();
        }
        public String GetGyroType() 
        {
            return _getSetValue.GetGyroType();
        }
        /// <summary>
        /// The command string is passed through unchanged and not logged.
        /// </summary>
        public void SendRemoteCommand(String iCommand) 
        {
            _getSetValue.SendRemoteCommand(iCommand);
        }
        public void ForceBLupdate() 
        {
            _getSetValue.ForceBLupdate();
        }
        /// <summary>
        /// Both reset requests are forwarded unlogged, like the commands above.
        /// </summary>
        public void SystemReset() 
        {
            _getSetValue.SystemReset();
        }
        public void WatchDogReset() 
        {
            _getSetValue.WatchDogReset();
        }
    }
}
