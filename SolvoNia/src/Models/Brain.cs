/*
 * Models a connected unit as a root object that builds the Common, Bank, Info, Logs and Utility
 * child models over one IGetSetValue interface, and forwards most commands and tag reads and
 * writes to that interface. Its typed properties read and write common tags through the interface
 * and raise change notifications, and interface changes to firmware progress and bootloader
 * version are relayed onward. GetXmlConfiguration snapshots the common tags, every bank tag and a
 * set of formatted live readings into an XmlConfig. LoadXmlConfiguration writes such a snapshot
 * back, with flags choosing the common, bank or log-only parts, and in demo mode it feeds the
 * readings into MainWindow.ValRadio. Convert2XML and ConvertFromXML, and the two throttle helpers,
 * translate signed 16-bit channel values to and from percent strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using SolvoNia.Communication;
using SolvoNia.Models.Bank;
using SolvoNia.Models.Info;
using SolvoNia.Models.Common;
using SolvoNia.Models.Utility;

namespace SolvoNia.Models
{
    public class Brain : ModelBase
    {
        /// <summary>
        /// Number of banks built in the constructor and walked on export; LoadXmlConfiguration
        /// indexes Banks[0] to Banks[2] directly, so the two must agree.
        /// </summary>
        private const int BankCount = 3;
        /// <summary>
        /// Added to the servo-voltage reading on export, and subtracted on demo import, when the
        /// hex batch value is 20 or more; see the Vs handling in both methods.
        /// </summary>
        private const double diode_dejection = 0.65;
        private readonly Common.Common _common;
        private readonly Info.Info _info;
        private readonly Logs _logs;
        private readonly Utility.Utility _utility;
        private readonly List<Bank.Bank> _banks = new List<Bank.Bank>();

        /// <summary>
        /// Scale shared by Convert2XML and ConvertFromXML: a full positive channel value of 32767
        /// maps to 1.176, which P0 formatting shows as 118%.
        /// </summary>
        private const double Ratio = 1176.0 / 1000.0;

        /// <summary>
        /// Creates Common first, then banks 0 to 2 each given its index, then Info, Logs and
        /// Utility, all with this Brain as parent; the base gets a null parent, so Brain sits at
        /// the top. The subscription lets interface-driven values reach this model's listeners.
        /// </summary>
        public Brain(IGetSetValue getSetInterface)
            : base(getSetInterface, null)
        {
            _common = new Common.Common(getSetInterface, this);

            for (byte i = 0; i < BankCount; i++)
                _banks.Add(new Bank.Bank(getSetInterface, this, i));

            _info = new Info.Info(getSetInterface, this);
            _logs = new Models.Common.Logs(getSetInterface, this);
            _utility = new Utility.Utility(getSetInterface, this);

            getSetInterface.PropertyChanged += GetSetInterfacePropertyChanged;
        }

        public Info.Info Info
        {
            get
            {
                return _info;
            }
        }

        public Common.Common Common
        {
            get
            {
                return _common;
            }
        }

        /// <summary>
        /// Wrapped read-only so callers can enumerate the banks but cannot add or remove them.
        /// </summary>
        public IEnumerable<Bank.Bank> Banks
        {
            get
            {
                return _banks.AsReadOnly();
            }
        }

        #region Properties

        /// <summary>
        /// Read straight from the interface; its change notification arrives through
        /// GetSetInterfacePropertyChanged because there is no setter here.
        /// </summary>
        public double FirmwarePercent
        {
            get
            {
                return Interface.FirmwarePercent;
            }
        }
        /// <summary>
        /// Each setter in this region writes the common tag through the interface first and then
        /// raises PropertyChanged under the property's own name, so bound views re-read the value
        /// that was just written.
        /// </summary>
        public ushort Version
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.Version);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.Version, value);
                InvokePropertyChanged("Version");
            }
        }
        public ushort IsChecking
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.CheckMode);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.CheckMode, value);
                InvokePropertyChanged("IsChecking");
            }
        }
        public ushort ModelType
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.ModelType);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.ModelType, value);
                InvokePropertyChanged("ModelType");
            }
        }
        public ushort SerialUsage
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.SerialUsage);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.SerialUsage, value);
                InvokePropertyChanged("SerialUsage");
            }
        }

        #endregion

        /// <summary>
        /// Relays only FirmwarePercent and VersionBootLoader, the two values this class reads
        /// directly from the interface; every other interface change is ignored here.
        /// </summary>
        void GetSetInterfacePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "FirmwarePercent")
                InvokePropertyChanged(e.PropertyName);
            else if (e.PropertyName == "VersionBootLoader")
                InvokePropertyChanged(e.PropertyName);
        }

        #region Methods

        public void CopyBank(byte from, byte to)
        {
            Interface.CopyBank(from, to);
        }

        /// <summary>
        /// Only writes 2 to the Version common tag through the property, which also raises a
        /// Version change; GenerateFactoryReset is the separate call that asks the interface for a
        /// reset.
        /// </summary>
        public void FactoryReset()
        {
            Version = 2;
        }
        public void GenerateHardFault()
        {
            Interface.GenerateHardFault();
        }
        public void EnterTestBootloader()
        {
            Interface.EnterTestBootloader();
        }

        public bool SetBluetooth(string name, string pin)
        {
            return Interface.SetBluetooth(name, pin);
        }

        public bool SetDownloadFAT(ushort fileNumber)
        {
            return Interface.SetDownloadFAT(fileNumber);
        }

        public byte[] GetEvents(ushort Row)
        {
            return Interface.GetEvents(Row);
        }

        public byte[] GetVibrations(ushort Row)
        {
            return Interface.GetVibrations(Row);
        }

        public bool ClearEvents()
        {
            return Interface.ClearEvents();
        }

        public bool ClearFlash()
        {
            return Interface.ClearFlash();
        }

        public bool ClearLogs()
        {
            return Interface.ClearLogs();
        }

        public byte[] GetFAT()
        {
            return Interface.GetFAT();
        }

        public byte[] GetLogs(uint Row)
        {
            return Interface.GetLogs(Row);
        }

        public byte[] GetRealTimeLogs()
        {
            return Interface.GetRealTimeLogs();
        }

        /// <summary>
        /// Builds a full export: every common tag except the three gyro calibration ones, every
        /// bank tag for banks 0 to 2, then the Other list of tagged text values taken from
        /// MainWindow state and live Info readings. Each value is read from the interface at call
        /// time.
        /// </summary>
        public XmlConfig GetXmlConfiguration()
        {
            XmlConfig content = new XmlConfig();

            foreach (CommonTag tag in Enum.GetValues(typeof(CommonTag)))
                if (tag != CommonTag.GyroCalibX &&
                        tag != CommonTag.GyroCalibY &&
                        tag != CommonTag.GyroCalibZ)
                    content.Common.Add(new XmlConfig.CommonParam { Tag = tag, Value = Interface.GetCommonUnsignedValue(tag) });

            content.Banks = new List<XmlConfig.Bank>();
            // Banks are appended in index order, so content.Banks[bank] is the entry just added
            // for this index.
            for (byte bank = 0; bank < BankCount; bank++)
            {
                content.Banks.Add(new XmlConfig.Bank { BankNumber = bank });
                foreach (BankTag tag in Enum.GetValues(typeof(BankTag)))
                    content.Banks[bank].Tags.Add(new XmlConfig.BankParam { Tag = tag, Value = Interface.GetBankUnsignedValue(bank, tag) });
            }

            // In demo mode the firmware and serial entries carry a placeholder string instead of
            // real values.
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Fw", Value = MainWindow._DemoMode ? "*** DEMO MODE ***" : MainWindow.FwVersion });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Sw", Value = MainWindow.GetCurrentVersion() });
            // Servo voltage is ServoVoltage * 0.00410888671875, plus diode_dejection when
            // MainWindow.Batch_Produzione parsed as hexadecimal is 20 or more ("14" is 20). E.g. a
            // reading of 1000 gives 4.10888671875, or 4.75888671875 with the addition. The Vs case
            // in LoadXmlConfiguration reverses this.
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Vs", Value = System.Convert.ToInt32(MainWindow.Batch_Produzione, 16) < 20 ? (((this.Info).ServoVoltage) * 0.00410888671875).ToString() : (((this.Info).ServoVoltage) * 0.00410888671875 + diode_dejection).ToString() });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Sn", Value = MainWindow._DemoMode ? "*** DEMO MODE ***" : MainWindow.SerialNumber });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Ut", Value = MainWindow.unitType });
            // Channel values become percentages through Convert2XML and P0 formatting, which
            // rounds to whole percent using the current culture's percent pattern.
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Ro", Value = Convert2XML(Info.Channels.Roll).ToString("P0") });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Ni", Value = Convert2XML(Info.Channels.Nick).ToString("P0") });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Ta", Value = Convert2XML(Info.Channels.Tail).ToString("P0") });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Pi", Value = Convert2XML(Info.Channels.Pitch).ToString("P0") });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Ga", Value = Convert2XML(Info.Channels.Gain).ToString("P0") });
            // Throttle goes through ConvertThrottle instead, which centres the channel range on
            // 50% and clamps it to -5%..105%.
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Th", Value = ConvertThrottle(Info.Channels.Throttle).ToString("P0") });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "A1", Value = Convert2XML(Info.Channels.Aux).ToString("P0") });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "A2", Value = Convert2XML(Info.Channels.Aux2).ToString("P0") });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "A3", Value = Convert2XML(Info.Channels.Aux3).ToString("P0") });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "A4", Value = Convert2XML(Info.Channels.Aux4).ToString("P0") });
            // Exported one-based; the demo import subtracts 1 again.
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Cs", Value = (Info.Channels.CurrentBank + 1).ToString() });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Pn", Value = Customizer.ProductName.Equals("Brain") ? "Br" : "Ik" });
            // Any nonzero connection flag exports as Yes, zero as No.
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Rx", Value = Info.Channels.ReceiverConnected == 0 ? "No" : "Yes" });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "S1", Value = Info.Channels.Sat1Connected == 0 ? "No" : "Yes" });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "S2", Value = Info.Channels.Sat2Connected == 0 ? "No" : "Yes" });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Dt", Value = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Gt", Value = Interface.GetGyroType() });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Te", Value = Info.CPUTemperature.ToString() });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Ic", Value = MainWindow.InternetError ? "KO" : "OK" });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Ax", Value = Info.Gyro.AccelX.ToString() });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Ay", Value = Info.Gyro.AccelY.ToString() });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Az", Value = Info.Gyro.AccelZ.ToString() });
            // Divided by 10 here and multiplied by 10 on demo import, so a speed of 1234 exports
            // as 123.4.
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Rp", Value = (Info.Governor.Currentspeed / 10.0).ToString() });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Xp", Value = Info.Gyro.XPi.ToString() });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Yp", Value = Info.Gyro.YPi.ToString() });
            content.Other.Add(new XmlConfig.OtherParam { Tag = "Vt", Value = Info.CPUVoltage.ToString() });

            return content;
        }

        /// <summary>
        /// Diagnostic snapshot holding only the Version, SampleRate, LogTrigger and Log1 to Log10
        /// common tags, plus three bank entries that get a BankNumber but no tags; nothing is added
        /// to Other.
        /// </summary>
        public XmlConfig GetXmlConfigurationDiagnostic()
        {
            XmlConfig content = new XmlConfig();

            foreach (CommonTag tag in Enum.GetValues(typeof(CommonTag)))
                if (tag == CommonTag.Version ||
                        tag == CommonTag.SampleRate ||
                        tag == CommonTag.LogTrigger ||
                        tag == CommonTag.Log1 ||
                        tag == CommonTag.Log2 ||
                        tag == CommonTag.Log3 ||
                        tag == CommonTag.Log4 ||
                        tag == CommonTag.Log5 ||
                        tag == CommonTag.Log6 ||
                        tag == CommonTag.Log7 ||
                        tag == CommonTag.Log8 ||
                        tag == CommonTag.Log9 ||
                        tag == CommonTag.Log10)
                    content.Common.Add(new XmlConfig.CommonParam { Tag = tag, Value = Interface.GetCommonUnsignedValue(tag) });

            content.Banks = new List<XmlConfig.Bank>();
            for (byte bank = 0; bank < BankCount; bank++)
                content.Banks.Add(new XmlConfig.Bank { BankNumber = bank });

            return content;
        }
        
        
        /// <summary>
        /// Writes an XmlConfig back to the unit. Without OnlyLogs, common tags are written when
        /// common is set and each bankN flag writes that bank's tags; with OnlyLogs only the
        /// sampling and log-channel tags are written. For every bank flag that is set,
        /// configuration.Banks must hold that index. Other entries are applied to MainWindow only
        /// in demo mode.
        /// </summary>
        public void LoadXmlConfiguration(XmlConfig configuration, bool common = true, bool bank1 = true, bool bank2 = true, bool bank3 = true, bool OnlyLogs = false)
        {
            if (!OnlyLogs)
            {
                if (common)
                {
                    // Outside demo mode the flight count and flight time tags are skipped, so a
                    // loaded file leaves the unit's counters as they are; in demo mode every
                    // common tag is written.
                    foreach (XmlConfig.CommonParam common_param in configuration.Common)
                        if (!MainWindow._DemoMode)
                        {
                            if (common_param.Tag != CommonTag.FlightCount &&
                                    common_param.Tag != CommonTag.FlightTimeLow &&
                                    common_param.Tag != CommonTag.FlightTimeHigh &&
                                    common_param.Tag != CommonTag.FlightTimeLow2 &&
                                    common_param.Tag != CommonTag.FlightTimeHigh2 &&
                                    common_param.Tag != CommonTag.FlightTimeLow3 &&
                                    common_param.Tag != CommonTag.FlightTimeHigh3 &&
                                    common_param.Tag != CommonTag.FlightTimeLow4 &&
                                    common_param.Tag != CommonTag.FlightTimeHigh4 &&
                                    common_param.Tag != CommonTag.FlightTimeLow5 &&
                                    common_param.Tag != CommonTag.FlightTimeHigh5)
                                Interface.SetCommonUnsignedValue(common_param.Tag, common_param.Value);
                        }
                        else
                            Interface.SetCommonUnsignedValue(common_param.Tag, common_param.Value);
                }
                if (bank1)
                {
                    // Writes to the BankNumber stored in the entry, not to the list position, so
                    // an entry's BankNumber decides which bank receives its tags.
                    foreach (XmlConfig.BankParam bank_param in configuration.Banks[0].Tags)
                        Interface.SetBankUnsignedValue(configuration.Banks[0].BankNumber, bank_param.Tag, bank_param.Value);
                }
                if (bank2)
                {
                    foreach (XmlConfig.BankParam bank_param in configuration.Banks[1].Tags)
                        Interface.SetBankUnsignedValue(configuration.Banks[1].BankNumber, bank_param.Tag, bank_param.Value);
                }
                if (bank3)
                {
                    foreach (XmlConfig.BankParam bank_param in configuration.Banks[2].Tags)
                        Interface.SetBankUnsignedValue(configuration.Banks[2].BankNumber, bank_param.Tag, bank_param.Value);
                }
                // When only banks were loaded, Version is set to 1; when common was loaded,
                // Version is whatever the file's common tags held.
                if ((bank1 || bank2 || bank3) && (!common))
                    Interface.SetCommonUnsignedValue(CommonTag.Version, 1);
            }
            else
            {
                // The negated chain passes SampleRate, LogTrigger and Log1 to Log9, and the
                // trailing Log10 test adds Log10; every other tag, Version included, is skipped,
                // and Version is then set to 1 below.
                foreach (XmlConfig.CommonParam logs_common_param in configuration.Common)
                    if (!(logs_common_param.Tag != CommonTag.SampleRate &&
                        logs_common_param.Tag != CommonTag.LogTrigger &&
                        logs_common_param.Tag != CommonTag.Log1 &&
                        logs_common_param.Tag != CommonTag.Log2 &&
                        logs_common_param.Tag != CommonTag.Log3 &&
                        logs_common_param.Tag != CommonTag.Log4 &&
                        logs_common_param.Tag != CommonTag.Log5 &&
                        logs_common_param.Tag != CommonTag.Log6 &&
                        logs_common_param.Tag != CommonTag.Log7 &&
                        logs_common_param.Tag != CommonTag.Log8 &&
                        logs_common_param.Tag != CommonTag.Log9) ||
                        logs_common_param.Tag == CommonTag.Log10)
                        Interface.SetCommonUnsignedValue(logs_common_param.Tag, logs_common_param.Value);
                Interface.SetCommonUnsignedValue(CommonTag.Version, 1);
            }

            if (MainWindow._DemoMode)
            {
                // The temperature slot is reset first, so it stays 0 when the file has no Te
                // entry.
                MainWindow.ValRadio[15] = 0;
                // Italian culture uses a comma as decimal separator, which is why the decimal
                // strings below have dots replaced with commas before parsing.
                CultureInfo ci = new CultureInfo("IT-it");

                foreach (XmlConfig.OtherParam other_param in configuration.Other)
                {
                    switch (other_param.Tag)
                    {
                        case "Ut":
                            MainWindow.unitType = other_param.Value;
                            MainWindow.StopRandomValue = true;
                            break;
                        case "Sn":
                            // The serial is parsed as hexadecimal; if parsing fails, TryParse
                            // leaves SerialNumeric at 0.
                            UInt64.TryParse(other_param.Value, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out MainWindow.SerialNumeric);
                            break;
                        case "Ro":
                            MainWindow.ValRadio[0] = ConvertFromXML(other_param.Value);
                            break;
                        case "Ni":
                            MainWindow.ValRadio[1] = ConvertFromXML(other_param.Value);
                            break;
                        case "Ta":
                            MainWindow.ValRadio[2] = ConvertFromXML(other_param.Value);
                            break;
                        case "Pi":
                            MainWindow.ValRadio[3] = ConvertFromXML(other_param.Value);
                            break;
                        case "Ga":
                            MainWindow.ValRadio[4] = ConvertFromXML(other_param.Value);
                            break;
                        case "Th":
                            // Throttle needs ConvertBackThrottle because its export was centred
                            // and clamped by ConvertThrottle rather than Convert2XML.
                            MainWindow.ValRadio[5] = ConvertBackThrottle(other_param.Value);
                            break;
                        case "A1":
                            MainWindow.ValRadio[6] = ConvertFromXML(other_param.Value);
                            break;
                        case "A2":
                            MainWindow.ValRadio[7] = ConvertFromXML(other_param.Value);
                            break;
                        case "A3":
                            MainWindow.ValRadio[8] = ConvertFromXML(other_param.Value);
                            break;
                        case "A4":
                            MainWindow.ValRadio[9] = ConvertFromXML(other_param.Value);
                            break;
                        // Sp and Rc are accepted as alternative tags for the bank and receiver
                        // entries.
                        case "Sp":
                        case "Cs":
                            MainWindow.ValRadio[10] = (short)(Convert.ToInt16(other_param.Value) - 1);
                            break;
                        case "Rx":
                        case "Rc":
                            MainWindow.ValRadio[11] = Convert.ToInt16(other_param.Value.Equals("Yes") ? 1 : 0);
                            break;
                        case "S1":
                            MainWindow.ValRadio[12] = Convert.ToInt16(other_param.Value.Equals("Yes") ? 1 : 0);
                            break;
                        case "S2":
                            MainWindow.ValRadio[13] = Convert.ToInt16(other_param.Value.Equals("Yes") ? 1 : 0);
                            break;
                        case "Vs":
                            // Reverses the export: subtract diode_dejection when the batch is 20
                            // or more, divide by 0.00410888671875, then truncate to short; e.g.
                            // "4.75888671875" with a high batch gives 1000.
                            MainWindow.ValRadio[14] = (System.Convert.ToInt32(MainWindow.Batch_Produzione, 16) < 20 ? (short)(Convert.ToDouble(other_param.Value.Replace(".", ","), ci) / (0.00410888671875)) : (short)((Convert.ToDouble(other_param.Value.Replace(".", ","), ci) - diode_dejection) / (0.00410888671875)));
                            break;
                        case "Te":
                            MainWindow.ValRadio[15] = Convert.ToInt16(other_param.Value);
                            break;
                        case "Ax":
                            MainWindow.ValRadio[16] = Convert.ToInt16(other_param.Value);
                            break;
                        case "Ay":
                            MainWindow.ValRadio[17] = Convert.ToInt16(other_param.Value);
                            break;
                        case "Az":
                            MainWindow.ValRadio[18] = Convert.ToInt16(other_param.Value);
                            break;
                        case "Rp":
                            // Scaled back by 10 and truncated to short, so "123.4" returns to
                            // about 1234.
                            MainWindow.ValRadio[19] = (short)(Convert.ToDouble(other_param.Value.Replace(".", ","), ci) * 10);
                            break;
                        case "Xp":
                            MainWindow.ValRadio[20] = (Convert.ToInt16(other_param.Value));
                            break;
                        case "Yp":
                            MainWindow.ValRadio[21] = (Convert.ToInt16(other_param.Value));
                            break;
                        case "Vt":
                            MainWindow.ValRadio[22] = (Convert.ToInt16(other_param.Value));
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        #endregion

        public void ClearCache()
        {
            Interface.ClearCache();
        }

        /// <summary>
        /// Read straight from the interface; its change notification is relayed by
        /// GetSetInterfacePropertyChanged.
        /// </summary>
        public string VersionBootLoader
        {
            get
            {
                return Interface.VersionBootLoader;
            }
        }
        /// <summary>
        /// Divides by 32767 for positive inputs and by 32768 for zero or negative ones, so both
        /// extremes reach ±Ratio: 32767 gives 1.176, -32768 gives -1.176 and 0 gives 0.
        /// </summary>
        private double Convert2XML(short value)
        {
            return (Ratio * value) / (value > 0 ? 32767 : 32768);
        }
        /// <summary>
        /// Shifts the result of Convert2XML with (x + 1) / 2, then clamps to -0.05..1.05; e.g. 0
        /// gives 0.5 and 32767 gives 1.088, which is clamped to 1.05.
        /// </summary>
        private double ConvertThrottle(short value)
        {
            double temp = (Convert2XML(value) + 1) / 2;
            if (temp < -0.05)
                temp = -0.05;
            if (temp > 1.05)
                temp = 1.05;
            return temp;
        }
        /// <summary>
        /// Inverse of Convert2XML for a percent string. It strips % and spaces and parses a whole
        /// number; Convert.ToInt16 throws on decimal or out-of-range text. The number is then
        /// scaled by 32767 or 32768, divided by Ratio and clamped to the short range. E.g. "100%"
        /// gives 27863, "-100%" gives -27863, and "118%" gives about 32878, clamped to 32767.
        /// </summary>
        private short ConvertFromXML(string svalue)
        {
            svalue = svalue.Replace("%", string.Empty).Trim();
            double temp;
            short value = Convert.ToInt16(svalue);
            temp = (value / 100.0) * (value > 0 ? 32767 : 32768) / Ratio;
            temp = Math.Max(short.MinValue, Math.Min(short.MaxValue, temp));
            return (short) temp;
        }
        /// <summary>
        /// Maps a throttle percent back to a channel value piecewise. Below 50 it rises linearly
        /// from -27863 at 0; from 51 up it rises from 0 with the same slope. E.g. 25 gives -13932
        /// and 100 gives 27863. Exactly 50 matches neither branch and returns the initial 0.
        /// </summary>
        private short ConvertBackThrottle(string svalue)
        {
            short temp_retval=0;
            double pos_slope = 557.2704081632653;

            svalue = svalue.Replace("%", string.Empty).Trim();
            short temp = Convert.ToInt16(svalue);
            if (temp < 50)
                temp_retval = (short)(-27863.945578231294 + temp * pos_slope);
            else if (temp >= 51)
                temp_retval = (short)((temp - 50) * pos_slope);
            return temp_retval;
        }
        public void GenerateUnitHALT()
        {
            Interface.GenerateUnitHALT();
        }

        public void GenerateEnterBootloader()
        {
            Interface.GenerateEnterBootloader();
        }

        public void GenerateJumpToUserCode()
        {
            Interface.GenerateJumpToUserCode();
        }

        public void GenerateFactoryReset()
        {
            Interface.GenerateFactoryReset();
        }

        public void GenerateJumpToMain()
        {
            Interface.GenerateJumpToMain();
        }

        public void SendRemoteCommand(string iCommand)
        {
            Interface.SendRemoteCommand(iCommand);
        }

        public Models.Utility.Utility Utility
        {
            get { return _utility; }
        }

        public void ForceBLupdate()
        {
            Interface.ForceBLupdate();
        }

        public void SystemReset()
        {
            Interface.SystemReset();
        }

        public void WatchDogReset()
        {
            Interface.WatchDogReset();
        }
    }
}
