/*
 * Wraps the device model in a bindable view model that the windows read and write. Raw ushort
 * fields on Instance are shown as enums, bools and label dictionaries, and each write raises a
 * change notification. The constructor builds one bank view model per model bank, then the info,
 * common and utility view models, and trims the label tables to what the current build and unit
 * type may show. Choosing a model, transmitter or ESC while IsFactoryReset is set runs preset code
 * that writes back into Common and Banks. ForceRefresh re-reads the whole tree after loads, resets
 * and copies. Device commands and log reads pass straight to Instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using SolvoNia.Communication;
using SolvoNia.Models;
using SolvoNia.Models.Bank;
using SolvoNia.Models.Info;
using SolvoNia.Resources;
using SolvoNia.ViewModels.Bank;
using SolvoNia.ViewModels.Common;
using SolvoNia.ViewModels.Info;
using SolvoNia.ViewModels.Utility;
using Microsoft.Win32;

// ReSharper disable CompareOfFloatsByEqualityOperator

namespace SolvoNia.ViewModels
{
    /// <summary>
    /// Instance and InvokePropertyChanged are not declared in this class and come from the generic
    /// base. Almost every property here reads Instance on each get and writes through to it on set,
    /// so the model stays the single store and this class holds no copy of those values.
    /// </summary>
    public class BrainViewModel : ViewModelBase<Models.Brain>
    {
        /// <summary>
        /// Built once and shared by SaveToFile and SaveToFileDiagnostic, so every file written here
        /// uses the same XmlConfig element layout whichever path produced it.
        /// </summary>
        private static readonly XmlSerializer XmlSerializer = new XmlSerializer(typeof(XmlConfig));

        /// <summary>
        /// Amplitude of one AddTrim call. Pitch trims add it whole, with its sign. Directional
        /// trims scale it by a cosine, so one servo gets between minus and plus this amount.
        /// </summary>
        private const double TrimStep = 10;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly CommonViewModel _common;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly InfoViewModel _info;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly List<BankViewModel> _banks = new List<BankViewModel>();
        /// <summary>
        /// Keys are the values the ModelType setter receives from the UI. The constructor removes
        /// entries the current build or unit may not offer, so after construction this dictionary
        /// is the list of choices. A key missing here can still come back from the model through
        /// the ModelType getter.
        /// </summary>
        private readonly IDictionary<ModelType, string> _modelTypeNames = new Dictionary<ModelType, string>
                                                                                {
                                                                                    {ModelType.PureHeli, Resource.HeliH1},
                                                                                    {ModelType.CcpmHeli120, Resource.HeliCCPM},
                                                                                    {ModelType.CcpmHeliR120, "Heli CCPM R-120°"},
                                                                                    {ModelType.CcpmHeli135, "Heli CCPM 135°"},
                                                                                    {ModelType.CcpmHeliR135, "Heli CCPM R-135°"},
                                                                                    {ModelType.CcpmHeli140, "Heli CCPM 140°"},
                                                                                    {ModelType.CcpmHeliR140, "Heli CCPM R-140°"},
                                                                                    {ModelType.Heli4Servos, "Heli CCPM H-4X"},
                                                                                    {ModelType.Tandem, "Tandem Rotors"},
                                                                                    {ModelType.Quadcopter, Resource.Quadcopter},
                                                                                    {ModelType.Tricopter, Resource.Tricopter},
                                                                                    {ModelType.Bicopter, Resource.Bicopter},
                                                                                    {ModelType.Vtail, "V Tail"},
                                                                                    {ModelType.Airplane, Resource.Airplane},
                                                                                };
        /// <summary>
        /// Never filtered, so every build and unit sees the same serial usage choices. The key is
        /// cast to ushort before it is written to the model.
        /// </summary>
        private readonly IDictionary<SerialUsage, string> _serialUsageNames = new Dictionary<SerialUsage, string>
                                                                                  {
                                                                                      {SerialUsage.Configuration, "Configuration"},
                                                                                      {SerialUsage.RealTimeLogs, "Realtime log"},
                                                                                      {SerialUsage.FlashTotalReset, "Flash Total Reset"},
                                                                                      {SerialUsage.ClearAllLogs, "Clear All Logs"},
                                                                                      {SerialUsage.DownloadFAT, "Download FAT"},
                                                                                      {SerialUsage.DownloadLogs, "Download Logs"},
                                                                                      {SerialUsage.DownloadEvents, "Download Event"},
                                                                                      {SerialUsage.ClearAllEvents, "Clear All Events"},
                                                                                      {SerialUsage.DownloadVibs, "Download Vibrations"}
                                                                                  };

        /// <summary>
        /// Besides labelling the channel choices, the key set is the list that each LogChannel
        /// getter checks against. A stored channel whose key was removed here for the current build
        /// is written back to 0 when it is read.
        /// </summary>
        private readonly IDictionary<LogType, string> _logsname = new Dictionary<LogType, string>
                                                                    {
                                                                        { LogType.NoLog, Resource.LogsNameNoLog},
                                                                        { LogType.Log1, Resource.LogsNameServoVoltage },
                                                                        { LogType.Log2, Resource.LogsNameRxRoll },
                                                                        { LogType.Log3, Resource.LogsNameRxNick },
                                                                        { LogType.Log4, Resource.LogsNameRxTail },
                                                                        { LogType.Log5, Resource.LogsNameRxPitch },
                                                                        { LogType.Log27, "Rx/SwTailGain %" },
                                                                        { LogType.Log6, Resource.LogsNameRxThrottle },
                                                                        { LogType.Log7, "RxB-Aux1 %" },
                                                                        { LogType.Log40, "RxB-Aux2 %" },
                                                                        { LogType.Log41, "RxB-Aux3 %" },
                                                                        { LogType.Log42, "RxB-Aux4 %" },
                                                                        { LogType.Log8, Resource.LogsNameSetupN },
                                                                        { LogType.Log9, Resource.LogsNameSwashRoll },
                                                                        { LogType.Log10, Resource.LogsNameSwashNick },
                                                                        { LogType.Log28, Resource.LogsNameTailOut },
                                                                        { LogType.Log11, Resource.LogsNamePithOut },
                                                                        { LogType.Log12, Resource.LogsNameThrottleOut },
                                                                        { LogType.Log13, Resource.LogsNameGovEngagedStatus },
                                                                        { LogType.Log29, "Bailout Timer Sec." },
                                                                        { LogType.Log14, Resource.LogsNameMainRotorRPM3000 },
                                                                        { LogType.Log15, Resource.LogsNameMainRotorRPM6000 },
                                                                        { LogType.Log77, "Tail Motor RPM2" },
                                                                        { LogType.Log17, "Vibration" },
                                                                        { LogType.Log18, "AileronRotationRate Deg./Sec" },
                                                                        { LogType.Log19, "ElevatorRotationRate Deg./Sec" },
                                                                        { LogType.Log20, "TailRotationRate Deg./Sec" },
                                                                        { LogType.Log61, "X-Acceleration G" },
                                                                        { LogType.Log62, "Y-Acceleration G" },
                                                                        { LogType.Log63, "Z-Acceleration G" },
                                                                        { LogType.Log16, Resource.LogsNameFramerateTX },
                                                                        { LogType.Log23, "RX FADES n°" },
                                                                        { LogType.Log21, "SAT1 FADES n°" },
                                                                        { LogType.Log22, "SAT2 FADES n°" },
                                                                        { LogType.Log25, "Frame Losses n°" },
                                                                        { LogType.Log24, "Holds n°" },
                                                                        { LogType.Log26, "RSSI dB" },
                                                                        { LogType.Log39, "RSSI %" },
                                                                        { LogType.Log30, "ESC Battery Voltage V" },
                                                                        { LogType.Log31, "ESC Battery Current A" },
                                                                        { LogType.Log32, "ESC Battery Used mAh" },
                                                                        { LogType.Log36, "ESC Battery Ripple(No HW) V" },
                                                                        { LogType.Log33, "ESC Power Output PWM %" },
                                                                        { LogType.Log84, "ESC LS RPM (CC max 2500)" },
                                                                        { LogType.Log82, "ESC BEC Current A" },
                                                                        { LogType.Log34, "Temperature 1 °C" },
                                                                        { LogType.Log37, "Temperature 1 °F" },
                                                                        { LogType.Log35, "Temperature 2 °C" },
                                                                        { LogType.Log38, "Temperature 2 °F" },
                                                                        { LogType.Log80, "CPU Temperature °C" },
                                                                        { LogType.Log88, "Gyro Sensor Temperature °C" },
                                                                        { LogType.Log76, "Global Vibrations %" },
                                                                        { LogType.Log78, "Ext. std. PWM Input %" },
                                                                        { LogType.Log87, "ExtRxVoltage V" },
                                                                        { LogType.Log89, "Abs Altitude m" },
                                                                        { LogType.Log90, "Rel.Altitude m" },
                                                                        { LogType.Log91, "Vertical Speed m/s" },
                                                                        { LogType.Log51, "SatID" },
                                                                        { LogType.Log52, "RollIntegral" },
                                                                        { LogType.Log53, "Elev.Integral" },
                                                                        { LogType.Log54, "Tail Integral" },
                                                                        { LogType.Log72, "Governor Integral" },
                                                                        { LogType.Log55, "RollD" },
                                                                        { LogType.Log56, "Elev.D" },
                                                                        { LogType.Log57, "TailD" },
                                                                        { LogType.Log73, "Governor D" },
                                                                        { LogType.Log75, "Governor Error" },
                                                                        { LogType.Log58, "RawGyroX" },
                                                                        { LogType.Log59, "RawGyroY" },
                                                                        { LogType.Log60, "RawGyroZ" },
                                                                        { LogType.Log64, "RollPi" },
                                                                        { LogType.Log65, "ElevPi" },
                                                                        { LogType.Log66, "OffsetRoll" },
                                                                        { LogType.Log67, "OffsetElev." },
                                                                        { LogType.Log68, "GyroRoll" },
                                                                        { LogType.Log69, "GyroElev." },
                                                                        { LogType.Log70, "AccelZ filtered" },
                                                                        { LogType.Log71, "AccelZfir" },
                                                                        { LogType.Log74, "Vertical Position" },
                                                                        { LogType.Log79, "VSAT" },
                                                                        { LogType.Log92, "Test A" },
                                                                        { LogType.Log93, "Test B" },
                                                                        { LogType.Log94, "Test C" },
                                                                        { LogType.Log95, "Test D" },
                                                                        { LogType.Log96, "Test E" },
                                                                        { LogType.Log97, "Test F" },
                                                                        { LogType.Log98, "Test G" },
                                                                        { LogType.Log99, "Test H" },
                                                                        { LogType.Log101, "Test I" },
                                                                        { LogType.Log102, "Test L" },
                                                                        { LogType.Log81, "ESC Motor Current A(only KK)" },
                                                                        { LogType.Log83, "ESC BEC Volt(no HW)" },
                                                                        { LogType.Log85, "ESC Throttle In %" },
                                                                        { LogType.Log86, "ESC Frame Num" },
                                                                    };

        /// <summary>
        /// Keys are the raw values written to Logs.SampleRate, and the strings are only their
        /// labels. Key 0 is special: the SampleRate setter clears LogTrigger for it and sets
        /// LogTrigger to 1 for every other key.
        /// </summary>
        private readonly IDictionary<ushort, string> _sampleratename = new Dictionary<ushort, string>
                                                                           {
                                                                               { 0, "DISABLED" },
                                                                               { 500, "2Hz" },
                                                                               { 200, "5Hz" },
                                                                               { 100, "10Hz" },
                                                                               { 50, "20Hz" },
                                                                               { 20, "50Hz" },
                                                                               { 10, "100Hz" },
                                                                               { 8, "125Hz" },
                                                                               { 6, "166Hz" },
                                                                               { 2, "250Hz" }
                                                                           };

        /// <summary>
        /// Shared label table for the four FlightTimeNName selectors, keyed 0 to 18. The selected
        /// key is stored unchanged in Common.FlightTime2Name through FlightTime5Name.
        /// </summary>
        private readonly IDictionary<ushort, string> _flighttimenames = new Dictionary<ushort, string>
                                                                            {
                                                                                { 0, Resource.CountersName0 },
                                                                                { 1, Resource.CountersName1 },
                                                                                { 2, Resource.CountersName2 },
                                                                                { 3, Resource.CountersName3 },
                                                                                { 4, Resource.CountersName4 },
                                                                                { 5, Resource.CountersName5 },
                                                                                { 6, Resource.CountersName6 },
                                                                                { 7, Resource.CountersName7 },
                                                                                { 8, Resource.CountersName8 },
                                                                                { 9, Resource.CountersName9 },
                                                                                { 10, Resource.CountersName10 },
                                                                                { 11, Resource.CountersName11 },
                                                                                { 12, Resource.CountersName12 },
                                                                                { 13, Resource.CountersName13 },
                                                                                { 14, Resource.CountersName14 },
                                                                                { 15, Resource.CountersName15 },
                                                                                { 16, Resource.CountersName16 },
                                                                                { 17, Resource.CountersName17 },
                                                                                { 18, Resource.CountersName18 }
                                                                            };

        /// <summary>
        /// Public field that is also exposed through TrasmitterModeTypeNames. Key 0 doubles as the
        /// display for a stored 65535, because the TrasmitterModeType getter maps 65535 to 0.
        /// </summary>
        public readonly IDictionary<ushort, string> _TrasmitterModeTypeNames = new Dictionary<ushort, string>
                                                                                {
                                                                                    { 0 , "Not Set" },
                                                                                    { 1 , "Mode 1" },
                                                                                    { 2 , "Mode 2" },
                                                                                    { 3 , "Mode 3" },
                                                                                    { 4 , "Mode 4" },
                                                                                };

        /// <summary>
        /// Filled as a side effect of reading ModelDescriptionNames. SetModelType searches this
        /// list and reads that property first when the list is still empty.
        /// </summary>
        private List<ModelList> _modelList = new List<ModelList>();

        /// <summary>
        /// Holds whichever child view model the UI marks as selected. Nothing else in this class
        /// reads it.
        /// </summary>
        private object _currentTab;

        public BrainViewModel(Models.Brain instance, bool useAllModels)
            : base(instance)
        {
            // Banks are built first, in model order, and each gets the model's channel info and
            // this parent, so bank view models can reach back into this object.
            foreach (var b in instance.Banks)
                _banks.Add(new BankViewModel(b, instance.Info.Channels, this));
            // Must run before the CommonViewModel is created, because that constructor receives
            // the Info property, which returns this field. Swapping the two lines would pass null.
            _info = new InfoViewModel(instance.Info, this);
            _common = new CommonViewModel(instance.Common, Info, this);
            _utility = new UtilityViewModel(instance.Utility, this);
            // Defaults for CopyBank: copy from bank number 0 to bank number 1 until the UI changes
            // them.
            From = 0;
            To = 1;
            // Lets model-side changes to firmware progress and bootloader version reach bindings.
            // InstancePropertyChanged forwards only those two names.
            Instance.PropertyChanged += InstancePropertyChanged;

            // For non-developer builds only the 0, 100, 50 and 20 keys remain selectable as sample
            // rates.
            if (!((App)Application.Current).IsDevelopers)
            {
                _sampleratename.Remove(2);
                _sampleratename.Remove(6);
                _sampleratename.Remove(8);
                _sampleratename.Remove(10);
                _sampleratename.Remove(200);
                _sampleratename.Remove(500);
            }

            // Non-developer builds keep only the helicopter and tandem model types, unless all
            // models were unlocked. The unit checks below may remove more.
            if (!((App)Application.Current).IsDevelopers && !useAllModels)
            {
                _modelTypeNames.Remove(ModelType.Quadcopter);
                _modelTypeNames.Remove(ModelType.Airplane);
                _modelTypeNames.Remove(ModelType.Tricopter);
                _modelTypeNames.Remove(ModelType.Bicopter);
                _modelTypeNames.Remove(ModelType.Vtail);
            }

            // Non-developer builds lose the debug, integral, derivative, raw sensor, test and
            // extra ESC channels. Because the LogChannel getters check this dictionary, a device
            // that already logs one of these channels is reset to 0 the first time that channel is
            // read.
            if (!((App)Application.Current).IsDevelopers)
            {
                 _logsname.Remove(LogType.Log17);
                 _logsname.Remove(LogType.Log42);

                 _logsname.Remove(LogType.Log51);
                 _logsname.Remove(LogType.Log52);
                 _logsname.Remove(LogType.Log53);
                 _logsname.Remove(LogType.Log54);
                 _logsname.Remove(LogType.Log55);
                 _logsname.Remove(LogType.Log56);
                 _logsname.Remove(LogType.Log57);
                 _logsname.Remove(LogType.Log58);
                 _logsname.Remove(LogType.Log59);
                 _logsname.Remove(LogType.Log60);
                 _logsname.Remove(LogType.Log64);
                 _logsname.Remove(LogType.Log65);
                 _logsname.Remove(LogType.Log66);
                 _logsname.Remove(LogType.Log67);
                 _logsname.Remove(LogType.Log68);
                 _logsname.Remove(LogType.Log69);
                 _logsname.Remove(LogType.Log70);
                 _logsname.Remove(LogType.Log71);
                 _logsname.Remove(LogType.Log72);
                 _logsname.Remove(LogType.Log73);
                 _logsname.Remove(LogType.Log74);
                 _logsname.Remove(LogType.Log75);

                 _logsname.Remove(LogType.Log81);
                 _logsname.Remove(LogType.Log83);
                 _logsname.Remove(LogType.Log85);
                 _logsname.Remove(LogType.Log86);

                _logsname.Remove(LogType.Log92);
                _logsname.Remove(LogType.Log93);
                 _logsname.Remove(LogType.Log94);
                 _logsname.Remove(LogType.Log95);
                 _logsname.Remove(LogType.Log96);
                 _logsname.Remove(LogType.Log97);
                 _logsname.Remove(LogType.Log98);
                 _logsname.Remove(LogType.Log99);
                 _logsname.Remove(LogType.Log101);
                 _logsname.Remove(LogType.Log102);
            }
            else
            {
                 // Developer builds still lose this one vibration entry, so Log17 can never be
                 // chosen or kept in any build.
                 _logsname.Remove(LogType.Log17);
            }

            // The four-servo head is withheld on these three unit types. The tandem entry below is
            // withheld on two of them only, so the third keeps tandem but not four servos.
            if (MainWindow.unitType == "BrainMicro" || MainWindow.unitType == "BrainMicro2" || MainWindow.unitType == "BrainStd")
                _modelTypeNames.Remove(ModelType.Heli4Servos);

            if (MainWindow.unitType == "BrainMicro" || MainWindow.unitType == "BrainStd")
                _modelTypeNames.Remove(ModelType.Tandem);
        }

        /// <summary>
        /// Destructive path with two dialogs. Only the first can cancel, and the second is
        /// informational only. After the device reset and refresh, the application configuration is
        /// saved, so app settings such as LogChannel11 survive, and then the process exits with
        /// code 0. Code after this call never runs.
        /// </summary>
        public void FactoryReset()
        {
            var op = MessageBox.Show(Resource.FactoryReset1, Resource.Warning, MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (op != MessageBoxResult.OK) return;
            MessageBox.Show(Resource.FactoryReset2, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Question);
            Instance.FactoryReset();
            // The cache is dropped before ForceRefresh so the refresh re-reads the values the
            // device reset produced and not stale cached ones.
            ClearCache();
            ForceRefresh();
            MainWindow._configuration.Save(ConfigurationSaveMode.Modified);
            System.Environment.Exit(0);
        }

        /// <summary>
        /// After the user confirms, this only drops cached values and re-reads the view. No device
        /// call is made here, so any binding action must happen elsewhere.
        /// </summary>
        public void BindingSpektrum()
        {
            var op = MessageBox.Show(Resource.BindingSpektrum, Resource.Warning, MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (op != MessageBoxResult.OK) return;
            ClearCache();
            ForceRefresh();
        }

        /// <summary>
        /// This and the methods below, down to GetRealTimeLogs, delegate straight to the model.
        /// Their results and failures come back unchanged, and no notification or cache clearing
        /// happens here.
        /// </summary>
        public void GenerateHardFault()
        {
            
            Instance.GenerateHardFault();
            
        }

        public void EnterTestBootloader()
        {
            
            Instance.EnterTestBootloader();
           
        }

        /// <summary>
        /// Returns the model's bool as is. Name and pin are passed without checks.
        /// </summary>
        public bool SetBluetooth(string name, string pin)
        {
            return Instance.SetBluetooth(name,pin);
        }

        /// <summary>
        /// The argument is forwarded as the ushort the model expects, and the bool result is
        /// returned unchanged.
        /// </summary>
        public bool SetDownloadFAT(ushort fileNumber)
        {
            return Instance.SetDownloadFAT(fileNumber);
        }
        /// <summary>
        /// Events and vibrations are read one row at a time by ushort index. GetLogs below takes a
        /// uint row, so log reads can address more rows.
        /// </summary>
        public byte[] GetEvents(ushort Row)
        {
            return Instance.GetEvents(Row);
        }
        public byte[] GetVibrations(ushort Row)
        {
            return Instance.GetVibrations(Row);
        }

        /// <summary>
        /// The three Clear methods return the model's bool result. None of them clears the cache or
        /// refreshes bindings, so the caller must do that if the UI shows affected values.
        /// </summary>
        public bool ClearEvents()
        {
            return Instance.ClearEvents();
        }

        public bool ClearFlash()
        {
            return Instance.ClearFlash();
        }

        public bool ClearLogs()
        {
            return Instance.ClearLogs();
        }

        /// <summary>
        /// Returns the raw bytes from the model. Any parsing happens in the caller.
        /// </summary>
        public byte[] GetFAT()
        {
            return Instance.GetFAT();
        }

        public byte[] GetLogs(uint Row)
        {
            return Instance.GetLogs(Row);
        }


        /// <summary>
        /// Called repeatedly while realtime logging is selected. Each call returns whatever bytes
        /// the model has ready.
        /// </summary>
        public byte[] GetRealTimeLogs()
        {
            return Instance.GetRealTimeLogs();
        }


        public InfoViewModel Info
        {
            get { return _info; }
        }

        /// <summary>
        /// Setter always raises the notification, even when the same tab is set again.
        /// </summary>
        public object CurrentTab
        {
            get { return _currentTab; }
            set
            {
                _currentTab = value;
                InvokePropertyChanged("CurrentTab");
            }
        }

        /// <summary>
        /// Returns a new read-only wrapper on each call over the same list, so callers can
        /// enumerate and index banks but cannot add or remove them. The bank objects inside are
        /// live and can be changed.
        /// </summary>
        public IList<BankViewModel> Banks
        {
            get { return _banks.AsReadOnly(); }
        }

        /// <summary>
        /// Source bank number for CopyBank, as shown in BankNamesFromCopy.
        /// </summary>
        public byte From { get; set; }

        /// <summary>
        /// Target bank number for CopyBank. 255 means every bank, matching the extra entry in
        /// BankNamesToCopy.
        /// </summary>
        public byte To { get; set; }

        /// <summary>
        /// Lazily built on each enumeration, so the developer flag is read at that moment. Only the
        /// bank numbered 0 is listed, after Common and before Utility, and Info is added last and
        /// for developers only.
        /// </summary>
        public IEnumerable<object> Children
        {
            get
            {
                yield return Common;
                foreach (var b in Banks)
                    if (b.Number == 0)
                        yield return b;

                yield return Utility;

                if (((App)Application.Current).IsDevelopers)
                    yield return Info;
            }
        }

        public CommonViewModel Common
        {
            get { return _common; }
        }

        /// <summary>
        /// Read-only pass-through. Its notification comes from InstancePropertyChanged when the
        /// model reports progress, and from ForceRefresh.
        /// </summary>
        public double FirmwarePercent
        {
            get { return Instance.FirmwarePercent; }
        }

        /// <summary>
        /// Erase and checking progress live only in this view model and are not stored in the
        /// model. Whoever drives the firmware update must set them for the UI to move.
        /// </summary>
        private double _firmwareerase = 0;

        public double FirmwareErase
        {
            get { return _firmwareerase; }
            set
            {
                _firmwareerase = value;
                InvokePropertyChanged("FirmwareErase");
            }
        }

        private double _firmwarechecking = 0;

        public double FirmwareChecking
        {
            get { return _firmwarechecking; }
            set
            {
                _firmwarechecking = value;
                InvokePropertyChanged("FirmwareChecking");
            }
        }

        /// <summary>
        /// Writes straight to the model and notifies. ForceRefresh also re-raises it after bulk
        /// changes.
        /// </summary>
        public ushort Version
        {
            get { return Instance.Version; }
            set
            {
                Instance.Version = value;
                InvokePropertyChanged("Version");
            }
        }

        public IDictionary<ModelType, string> ModelTypeNames
        {
            get { return _modelTypeNames; }
        }

        public IDictionary<SerialUsage, string> SerialUsageNames
        {
            get { return _serialUsageNames; }
        }

        /// <summary>
        /// Every bank is a valid copy source, listed by its number and full name.
        /// </summary>
        public IEnumerable<KeyValuePair<byte, string>> BankNamesFromCopy
        {
            get
            {
                return from bank in Banks
                       select new KeyValuePair<byte, string>(bank.Number, bank.NameComplete);
            }
        }

        /// <summary>
        /// Same list as the source choices, plus a final 255 entry that CopyBank treats as all
        /// banks.
        /// </summary>
        public IEnumerable<KeyValuePair<byte, string>> BankNamesToCopy
        {
            get
            {
                foreach (var bank in Banks)
                    yield return new KeyValuePair<byte, string>(bank.Number, bank.NameComplete);

                yield return new KeyValuePair<byte, string>(255, Resource.AllConfigs);
            }
        }

        /// <summary>
        /// The getter casts the stored ushort without checking it, so a value that has no
        /// ModelTypeNames entry still comes back as an enum value.
        /// </summary>
        public ModelType ModelType
        {
            get { return (ModelType)Instance.ModelType; }
            set
            {
                // Runs before the type changes. Every bank's tail relaxation becomes 99.5 for the
                // four multirotor types and 100 for all others, so picking a heli after a
                // multirotor restores 100.
                foreach (var bank in Banks)
                {
                    bank.Tail.TailRelaxation = value == ModelType.Quadcopter ||
                            value == ModelType.Tricopter ||
                            value == ModelType.Bicopter ||
                            value == ModelType.Vtail
                                ? 99.5
                                : 100;
                }
                // The new type is stored before the preset runs. The preset is applied after the
                // model already holds the new value.
                Instance.ModelType = (ushort)value;
                // Only helicopter and tandem types have an advanced preset. Quadcopter, tricopter,
                // bicopter, V tail and airplane change the stored type and tail relaxation only.
                switch (value)
                {
                    case ModelType.CcpmHeli120:
                        Presets.H3_120Advanced(this);
                        break;
                    case ModelType.PureHeli:
                        Presets.H1Advanced(this);
                        break;
                    case ModelType.CcpmHeli135:
                        Presets.H3_135Advanced(this);
                        break;
                    case ModelType.CcpmHeli140:
                        Presets.H3_140Advanced(this);
                        break;
                    case ModelType.Heli4Servos:
                        Presets.H4Advanced(this);
                        break;

                    case ModelType.CcpmHeliR120:
                        Presets.HR3_120Advanced(this);
                        break;
                    case ModelType.CcpmHeliR135:
                        Presets.HR3_135Advanced(this);
                        break;
                    case ModelType.CcpmHeliR140:
                        Presets.HR3_140Advanced(this);
                        break;

                    case ModelType.Tandem:
                        Presets.TandemAdvanced(this);
                        break;

                }
                InvokePropertyChanged("ModelType");
            }
        }

        public SerialUsage SerialUsage
        {
            get { return (SerialUsage)Instance.SerialUsage; }
            set
            {
                Instance.SerialUsage = (ushort)value;
                InvokePropertyChanged("SerialUsage");
            }
        }

        /// <summary>
        /// Any nonzero stored value reads as true. Writes store exactly 1 or 0.
        /// </summary>
        public bool IsChecking
        {
            get { return Instance.IsChecking != 0; }
            set
            {
                Instance.IsChecking = value ? (ushort)1 : (ushort)0;
                InvokePropertyChanged("IsChecking");
            }
        }

        /// <summary>
        /// The getter is the rounded mean of all banks' cyclic agility. For example, banks at 30,
        /// 41 and 50 give 121 / 3 = 40.33, shown as 40.
        /// </summary>
        public double Agility
        {
            get { return Math.Round(Banks.Sum(b => b.Cyclic.Agility) / Banks.Count); }
            set
            {
                // Only the requested average is clamped to 0 to 100. Each bank is then shifted by
                // the same difference, so their spread is kept.
                if (value < 0) value = 0;
                else if (value > 100) value = 100;

                // The difference is taken from the rounded getter. With banks at 30, 41 and 50,
                // setting 50 gives a difference of 10, and the banks become 40, 51 and 60.
                var diff = value - Agility;
                foreach (var bank in Banks)
                    bank.Cyclic.Agility += diff;
                InvokePropertyChanged("Agility");
            }
        }

        /// <summary>
        /// Clears the cache first so the refreshed banks show the copied values and not cached
        /// ones. With From 0 and To 255 over banks 0, 1 and 2, the model is asked to copy 0 to 0, 0
        /// to 1 and 0 to 2, including copying the source onto itself.
        /// </summary>
        public void CopyBank()
        {
            ClearCache();
            foreach (var bank in from bank in Banks
                                 where bank.Number == To ||
                                       To == 255
                                 select bank)
            {
                // Each target is refreshed right after its copy, so a failure part-way leaves the
                // earlier targets already showing new values.
                Instance.CopyBank(From, bank.Number);
                bank.ForceRefresh();
            }
        }

        public void ClearCache()
        {
            Instance.ClearCache();
        }

        /// <summary>
        /// Only these two model properties are relayed. Any other model notification does not reach
        /// bindings until ForceRefresh re-raises it.
        /// </summary>
        private void InstancePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "FirmwarePercent")
                InvokePropertyChanged("FirmwarePercent");
            if (e.PropertyName == "VersionBootLoader")
                InvokePropertyChanged("VersionBootLoader");
        }

        /// <summary>
        /// With no file name, a save dialog is shown with a default name, and cancelling writes
        /// nothing. With a name, that path is written without asking. Any exception, from building
        /// the configuration or from IO, is shown in a message box and not rethrown.
        /// </summary>
        public void SaveToFile(string sFileName = "")
        {
            try
            {
                if (string.IsNullOrEmpty(sFileName))
                {
                    var dlg = new SaveFileDialog
                    {
                        DefaultExt = ".mtr",
                        Filter = Resource.FileFilter.Trim()
                    };
                    dlg.FileName = "Configuration";
                    if (dlg.ShowDialog() == true)
                    {
                        // The existing file is deleted because FileMode.CreateNew throws when the
                        // file exists. If the delete works but writing then fails, the old file is
                        // gone.
                        if (File.Exists(dlg.FileName)) File.Delete(dlg.FileName);
                        var config = GetXmlConfiguration();
                        // The stream is opened for write while other readers may still read it.
                        // The writer emits indented UTF-8 XML, and both are disposed even if
                        // serialization throws.
                        using (var fs = new FileStream(dlg.FileName, FileMode.CreateNew, FileAccess.Write, FileShare.Read))
                            using (var writer = new XmlTextWriter(fs, Encoding.UTF8) { Formatting = Formatting.Indented })
                                XmlSerializer.Serialize(writer, config);
                    }
                }
                else {
                    if (File.Exists(sFileName)) File.Delete(sFileName);
                    var config = GetXmlConfiguration();
                    using (var fs = new FileStream(sFileName, FileMode.CreateNew, FileAccess.Write, FileShare.Read))
                        using (var writer = new XmlTextWriter(fs, Encoding.UTF8) { Formatting = Formatting.Indented })
                            XmlSerializer.Serialize(writer, config);

                }
                
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// Same file handling as the dialog branch of SaveToFile, but it proposes no default name
        /// and serializes the diagnostic configuration from the model.
        /// </summary>
        public void SaveToFileDiagnostic()
        {
            try
            {
                var dlg = new SaveFileDialog
                {
                    DefaultExt = ".mtr",
                    Filter = Resource.FileFilter.Trim()
                };

                if (dlg.ShowDialog() == true)
                {
                    if (File.Exists(dlg.FileName)) File.Delete(dlg.FileName);
                    var config = GetXmlConfigurationDiagnostic();
                    using (var fs = new FileStream(dlg.FileName, FileMode.CreateNew, FileAccess.Write, FileShare.Read))
                        using (var writer = new XmlTextWriter(fs, Encoding.UTF8) { Formatting = Formatting.Indented })
                            XmlSerializer.Serialize(writer, config);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        public XmlConfig GetXmlConfiguration()
        {
            return Instance.GetXmlConfiguration();
        }

        public XmlConfig GetXmlConfigurationDiagnostic()
        {
            return Instance.GetXmlConfigurationDiagnostic();
        }

        /// <summary>
        /// The flags choose which parts of the file the model applies. All of them are forwarded
        /// unchanged, including OnlyLogs.
        /// </summary>
        public void LoadXmlConfiguration(XmlConfig configuration, bool common = true, bool bank1 = true, bool bank2 = true, bool bank3 = true, bool OnlyLogs = false)
        {
            Instance.LoadXmlConfiguration(configuration, common, bank1, bank2, bank3, OnlyLogs);
            // On these two unit types the sample rate is forced to 0 after every load. Through the
            // SampleRate setter this also sets LogTrigger to 0, whatever the file held.
            if (MainWindow.unitType == "BrainMicro" || MainWindow.unitType == "BrainStd") SampleRate = 0;
            // Checking is always cleared after a load, and ForceRefresh then tells every binding
            // to re-read.
            IsChecking = false;
            ForceRefresh();
        }

        /// <summary>
        /// Child view models are disposed in this order: common, then banks, then info.
        /// </summary>
        public override void Dispose()
        {
            Common.Dispose();
            foreach (var x in _banks) x.Dispose();
            Info.Dispose();
        }

        /// <summary>
        /// Computes three servo offsets c0, c1 and c2 and then applies them according to the
        /// swashplate position. Pitch trims move servos together, and cyclic trims spread the step
        /// by a cosine of each servo's angle. Any model type other than CCPM 120 and single-servo
        /// heli returns without changing anything.
        /// </summary>
        public void AddTrim(TrimDirection direction)
        {
            double c0, c1, c2;
            if (direction == TrimDirection.PitchUp || direction == TrimDirection.PitchDown)
            {
                double mul;
                switch (direction)
                {
                    // Pitch down uses the negative step and pitch up the positive step. The
                    // default branch is never reached, because the outer check allows only these
                    // two values.
                    case TrimDirection.PitchDown: mul = -TrimStep; break;
                    case TrimDirection.PitchUp: mul = TrimStep; break;
                    default: return;
                }

                switch (ModelType)
                {
                    case ModelType.CcpmHeli120:
                        // On CCPM 120 all three servos get the same step, which moves the
                        // swashplate collectively.
                        c2 = (c0 = (c1 = mul));
                        break;
                    case ModelType.PureHeli:
                        // On the single-servo heli only the third servo takes the pitch step, and
                        // the two cyclic servos stay at 0.
                        c1 = (c0 = 0);
                        c2 = mul;
                        break;
                    default:
                        return;
                }
            }
            else
            {
                double deg;
                switch (direction)
                {
                    // Direction becomes a compass angle in degrees: up is 0, right is 90, down is
                    // 180 and left is 270.
                    case TrimDirection.Up: deg = 0; break;
                    case TrimDirection.Down: deg = 180; break;
                    case TrimDirection.Left: deg = 270; break;
                    case TrimDirection.Right: deg = 90; break;
                    default: return;
                }

                switch (ModelType)
                {
                    case ModelType.CcpmHeli120:
                        // Each servo's effective angle is its configured angle plus the common
                        // cyclic rotation, both read from Common.Ccpm.
                        var c0d = Common.Ccpm.Servo1Angle + Common.Ccpm.CyclicRotation;
                        var c1d = Common.Ccpm.Servo2Angle + Common.Ccpm.CyclicRotation;
                        var c2d = Common.Ccpm.Servo3Angle + Common.Ccpm.CyclicRotation;
                        // Offset = step × cos(trim angle − servo angle). If a servo's effective
                        // angle were 0, an up trim (0°) gives +10, a down trim (180°) gives −10,
                        // and right or left give about 0.
                        c0 = TrimStep * Math.Cos((deg - c0d) * Math.PI / 180);
                        c1 = TrimStep * Math.Cos((deg - c1d) * Math.PI / 180);
                        c2 = TrimStep * Math.Cos((deg - c2d) * Math.PI / 180);
                        break;
                    case ModelType.PureHeli:
                        // Fixed angles are used here: servo 1 at 90° and servo 2 at 0°. Trim right
                        // (90) gives c0 = 10·cos 0 = 10 and c1 = 10·cos 90° ≈ 0, and trim up gives
                        // c0 ≈ 0 and c1 = 10. The third servo never moves on a cyclic trim.
                        c0 = TrimStep * Math.Cos((deg - 90) * Math.PI / 180);
                        c1 = TrimStep * Math.Cos((deg - 0) * Math.PI / 180);
                        c2 = 0;
                        break;
                    default:
                        return;
                }
            }

            // The position reported by Info selects what gets changed: Unknown changes nothing,
            // Positive changes positive throws, Negative changes negative throws, and any other
            // value shifts the neutral points.
            switch (Info.Output.SwashplatePosition)
            {
                case SwashplatePosition.Unknown:
                    break;
                case SwashplatePosition.Positive:
                    Common.Servos.Cyclic1Servo.ThrowPos += c0;
                    Common.Servos.Cyclic2Servo.ThrowPos += c1;
                    Common.Servos.Cyclic3Servo.ThrowPos += c2;
                    break;
                case SwashplatePosition.Negative:
                    // Negative throws get the opposite sign, so a +10 offset lowers ThrowNeg by
                    // 10.
                    Common.Servos.Cyclic1Servo.ThrowNeg += -1 * c0;
                    Common.Servos.Cyclic2Servo.ThrowNeg += -1 * c1;
                    Common.Servos.Cyclic3Servo.ThrowNeg += -1 * c2;
                    break;
                default:
                    // Neutral offsets are flipped for reversed servos, so the same trim direction
                    // moves the linkage the same way whatever each servo's direction.
                    Common.Servos.Cyclic1Servo.Neutral += c0 * (Common.Servos.Cyclic1Servo.Reverse ? -1 : 1);
                    Common.Servos.Cyclic2Servo.Neutral += c1 * (Common.Servos.Cyclic2Servo.Reverse ? -1 : 1);
                    Common.Servos.Cyclic3Servo.Neutral += c2 * (Common.Servos.Cyclic3Servo.Reverse ? -1 : 1);
                    break;
            }
        }

        /// <summary>
        /// Refreshes the children first, then raises a notification for each property here that
        /// reads through to the model. Call it after any bulk model change, such as a load, reset
        /// or copy, so bindings re-read values they would not otherwise learn had changed.
        /// </summary>
        public override void ForceRefresh()
        {
            Common.ForceRefresh();
            Info.ForceRefresh();
            foreach (var b in Banks) b.ForceRefresh();
            InvokePropertyChanged("Version");
            InvokePropertyChanged("ModelType");
            InvokePropertyChanged("FirmwarePercent");
            InvokePropertyChanged("IsChecking");
            InvokePropertyChanged("IsUnitVisible");
            InvokePropertyChanged("CurrentTab");
            InvokePropertyChanged("SampleRate");
            InvokePropertyChanged("LogChannel1");
            InvokePropertyChanged("LogChannel2");
            InvokePropertyChanged("LogChannel3");
            InvokePropertyChanged("LogChannel4");
            InvokePropertyChanged("LogChannel5");
            InvokePropertyChanged("LogChannel6");
            InvokePropertyChanged("LogChannel7");
            InvokePropertyChanged("LogChannel8");
            InvokePropertyChanged("LogChannel9");
            InvokePropertyChanged("LogChannel10");
            InvokePropertyChanged("LogTrigger");
            InvokePropertyChanged("NewEvents");
            InvokePropertyChanged("ModelDescription");
            InvokePropertyChanged("BladesType");
            InvokePropertyChanged("TailBladeType");
            InvokePropertyChanged("MotorType");
            InvokePropertyChanged("EscType");
            InvokePropertyChanged("BatteryType");
            InvokePropertyChanged("TransmitterType");
            InvokePropertyChanged("TrasmitterModeType");
            InvokePropertyChanged("ModelType");
            InvokePropertyChanged("FlightTime2Name");
            InvokePropertyChanged("FlightTime3Name");
            InvokePropertyChanged("FlightTime4Name");
            InvokePropertyChanged("FlightTime5Name");
        }

        /// <summary>
        /// Each call steps to the next combination of servo directions by treating the reverse
        /// flags as a binary counter. Repeated calls walk through every combination and then wrap
        /// to all-normal.
        /// </summary>
        public void ChangeDir()
        {
            if (ModelType == ModelType.Heli4Servos)
            {
                // On the four-servo head, bit 0 is servo 0 and bits 1 to 3 are servos 1 to 3.
                // Flags 1, 0, 1, 1 give 1 + 4 + 8 = 13, which steps to 14 and leaves servo 0
                // normal and servos 1 to 3 reversed.
                var dirs = (Common.Servos.Cyclic0Servo.Reverse ? 1 : 0) +
                             (Common.Servos.Cyclic1Servo.Reverse ? 2 : 0) +
                             (Common.Servos.Cyclic2Servo.Reverse ? 4 : 0) +
                             (Common.Servos.Cyclic3Servo.Reverse ? 8 : 0);
                // The mask wraps the counter, so 15 steps to 16 and becomes 0, with all servos
                // normal.
                dirs++;
                dirs = dirs & 15;

                // A servo is assigned only when its flag actually changes, so servos that stay the
                // same get no setter call.
                if (Common.Servos.Cyclic0Servo.Reverse != ((dirs & 1) != 0))
                    Common.Servos.Cyclic0Servo.Reverse = (dirs & 1) != 0;
                if (Common.Servos.Cyclic1Servo.Reverse != ((dirs & 2) != 0))
                    Common.Servos.Cyclic1Servo.Reverse = (dirs & 2) != 0;
                if (Common.Servos.Cyclic2Servo.Reverse != ((dirs & 4) != 0))
                    Common.Servos.Cyclic2Servo.Reverse = (dirs & 4) != 0;
                if (Common.Servos.Cyclic3Servo.Reverse != ((dirs & 8) != 0))
                    Common.Servos.Cyclic3Servo.Reverse = (dirs & 8) != 0;
            }
            else if (ModelType == ModelType.Tandem)
            {
                // On tandem the tail servo takes the place of servo 0 as the fourth bit, so the
                // counter covers cyclic servos 1 to 3 and the tail.
                var dirs = (Common.Servos.Cyclic1Servo.Reverse ? 1 : 0) +
                             (Common.Servos.Cyclic2Servo.Reverse ? 2 : 0) +
                             (Common.Servos.Cyclic3Servo.Reverse ? 4 : 0) +
                             (Common.Servos.TailServo.Reverse ? 8 : 0);
                dirs++;
                dirs = dirs & 15;

                if (Common.Servos.Cyclic1Servo.Reverse != ((dirs & 1) != 0))
                    Common.Servos.Cyclic1Servo.Reverse = (dirs & 1) != 0;
                if (Common.Servos.Cyclic2Servo.Reverse != ((dirs & 2) != 0))
                    Common.Servos.Cyclic2Servo.Reverse = (dirs & 2) != 0;
                if (Common.Servos.Cyclic3Servo.Reverse != ((dirs & 4) != 0))
                    Common.Servos.Cyclic3Servo.Reverse = (dirs & 4) != 0;
                if (Common.Servos.TailServo.Reverse != ((dirs & 8) != 0))
                    Common.Servos.TailServo.Reverse = (dirs & 8) != 0;
            }
            else
            {
                // All other types use three bits with mask 7. For example, reversed flags 1, 0, 1
                // give 5, which steps to 6, so servo 1 becomes normal and servos 2 and 3 reversed.
                var dirs = (Common.Servos.Cyclic1Servo.Reverse ? 1 : 0) +
                             (Common.Servos.Cyclic2Servo.Reverse ? 2 : 0) +
                             (Common.Servos.Cyclic3Servo.Reverse ? 4 : 0);
                dirs++;
                dirs = dirs & 7;

                if (Common.Servos.Cyclic1Servo.Reverse != ((dirs & 1) != 0))
                    Common.Servos.Cyclic1Servo.Reverse = (dirs & 1) != 0;
                if (Common.Servos.Cyclic2Servo.Reverse != ((dirs & 2) != 0))
                    Common.Servos.Cyclic2Servo.Reverse = (dirs & 2) != 0;
                if (Common.Servos.Cyclic3Servo.Reverse != ((dirs & 4) != 0))
                    Common.Servos.Cyclic3Servo.Reverse = (dirs & 4) != 0;
            }
        }

        /// <summary>
        /// Uses the current gyro angles as the new level reference for every bank, negated so that
        /// the present attitude becomes zero. The X angle goes to the roll zero and the Y angle to
        /// the nick zero.
        /// </summary>
        public void SetLevel()
        {
            var nickLevel = Info.Gyro.XAngle;
            var rollLevel = Info.Gyro.YAngle;

            foreach (var bank in this.Banks)
            {
                bank.GovAndStab.StabZeroNick = -rollLevel;
                bank.GovAndStab.StabZeroRoll = -nickLevel;
            }
        }

        public IDictionary<LogType, string> LogsNames
        {
            get
            {
                return _logsname;
            }
        }

        /// <summary>
        /// Builds a new two-entry dictionary on each read, offering only the two rotor RPM
        /// channels, with labels taken from separate resources.
        /// </summary>
        public IDictionary<LogType, string> LogsRPMNames
        {
            get {
                IDictionary<LogType, string> d = new Dictionary<LogType, string>();
                d.Add(LogType.Log14, Resource.LogsNameMainRotorRPM3000F);
                d.Add(LogType.Log15, Resource.LogsNameMainRotorRPM6000F);
                return d;
            }
        }

        public IDictionary<ushort, string> SampleRateName
        {
            get
            {
                return _sampleratename;
            }
        }

        /// <summary>
        /// Every LogChannel property from 1 to 10 reads and writes its own slot in Common.Logs in
        /// the same way.
        /// </summary>
        public LogType LogChannel1
        {
            get {
                // A stored value with no entry in _logsname, for example one removed for
                // non-developer builds, is written back to 0 as a side effect of reading it. The
                // check relies on no entry having a null label, since the default pair returned
                // for no match has a null Value.
                if (_logsname.FirstOrDefault(t => (int)t.Key == Instance.Common.Logs.LogChannel1).Value == null)
                    Instance.Common.Logs.LogChannel1 = 0;

                return (LogType)Instance.Common.Logs.LogChannel1;
            }
            set
            {
                Instance.Common.Logs.LogChannel1 = (ushort)value;
                InvokePropertyChanged("LogChannel1");
            }
        }

        public LogType LogChannel2
        {
            get {
                if (_logsname.FirstOrDefault(t => (int)t.Key == Instance.Common.Logs.LogChannel2).Value == null)
                    Instance.Common.Logs.LogChannel2 = 0;

                return (LogType)Instance.Common.Logs.LogChannel2;
            }
            set
            {
                Instance.Common.Logs.LogChannel2 = (ushort)value;
                InvokePropertyChanged("LogChannel2");
            }
        }

        public LogType LogChannel3
        {
            get {
                if (_logsname.FirstOrDefault(t => (int)t.Key == Instance.Common.Logs.LogChannel3).Value == null)
                    Instance.Common.Logs.LogChannel3 = 0;

                return (LogType)Instance.Common.Logs.LogChannel3;
            }
            set
            {
                Instance.Common.Logs.LogChannel3 = (ushort)value;
                InvokePropertyChanged("LogChannel3");
            }
        }

        public LogType LogChannel4
        {
            get
            {
                if (_logsname.FirstOrDefault(t => (int)t.Key == Instance.Common.Logs.LogChannel4).Value == null)
                    Instance.Common.Logs.LogChannel4 = 0;

                return (LogType)Instance.Common.Logs.LogChannel4;
            } 
            set
            {
                Instance.Common.Logs.LogChannel4 = (ushort)value;
                InvokePropertyChanged("LogChannel4");
            }
        }

        public LogType LogChannel5
        {
            get
            {
                if (_logsname.FirstOrDefault(t => (int)t.Key == Instance.Common.Logs.LogChannel5).Value == null)
                    Instance.Common.Logs.LogChannel5 = 0;

                return (LogType)Instance.Common.Logs.LogChannel5;
            }
            set
            {
                Instance.Common.Logs.LogChannel5 = (ushort)value;
                InvokePropertyChanged("LogChannel5");
            }
        }

        public LogType LogChannel6
        {
            get
            {
                if (_logsname.FirstOrDefault(t => (int)t.Key == Instance.Common.Logs.LogChannel6).Value == null)
                    Instance.Common.Logs.LogChannel6 = 0;

                return (LogType)Instance.Common.Logs.LogChannel6;
            }
            set
            {
                Instance.Common.Logs.LogChannel6 = (ushort)value;
                InvokePropertyChanged("LogChannel6");
            }
        }

        public LogType LogChannel7
        {
            get
            {
                if (_logsname.FirstOrDefault(t => (int)t.Key == Instance.Common.Logs.LogChannel7).Value == null)
                    Instance.Common.Logs.LogChannel7 = 0;

                return (LogType)Instance.Common.Logs.LogChannel7;
            }
            set
            {
                Instance.Common.Logs.LogChannel7 = (ushort)value;
                InvokePropertyChanged("LogChannel7");
            }
        }

        public LogType LogChannel8
        {
            get
            {
                if (_logsname.FirstOrDefault(t => (int)t.Key == Instance.Common.Logs.LogChannel8).Value == null)
                    Instance.Common.Logs.LogChannel8 = 0;
            
                return (LogType)Instance.Common.Logs.LogChannel8;
            }
            set
            {
                Instance.Common.Logs.LogChannel8 = (ushort)value;
                InvokePropertyChanged("LogChannel8");
            }
        }

        public LogType LogChannel9
        {
            get
            {
                if (_logsname.FirstOrDefault(t => (int)t.Key == Instance.Common.Logs.LogChannel9).Value == null)
                    Instance.Common.Logs.LogChannel9 = 0;

                return (LogType)Instance.Common.Logs.LogChannel9;
            }
            set
            {
                Instance.Common.Logs.LogChannel9 = (ushort)value;
                InvokePropertyChanged("LogChannel9");
            }
        }

        public LogType LogChannel10
        {
            get
            {
                if (_logsname.FirstOrDefault(t => (int)t.Key == Instance.Common.Logs.LogChannel10).Value == null)
                    Instance.Common.Logs.LogChannel10 = 0;

                return (LogType)Instance.Common.Logs.LogChannel10;
            }
            set
            {
                Instance.Common.Logs.LogChannel10 = (ushort)value;
                InvokePropertyChanged("LogChannel10");
            }
        }

        /// <summary>
        /// Unlike the other log channels, this choice lives in the application settings and not on
        /// the device. The field is overwritten on every get, so it holds only the last value read
        /// or set.
        /// </summary>
        private LogType logchannel11 = LogType.Log14;
        public LogType LogChannel11
        {
            get {
                // The LogChannel11 key must exist in the app settings with a numeric value. A
                // missing key or non-numeric text makes this getter throw.
                logchannel11 = (LogType)Convert.ToUInt16(MainWindow._configuration.AppSettings.Settings["LogChannel11"].Value);
                // Anything other than the two RPM channels offered by LogsRPMNames falls back to
                // Log14.
                if (logchannel11 != LogType.Log14 && logchannel11 != LogType.Log15) logchannel11 = LogType.Log14;
                return logchannel11;
            }
            set
            {
                logchannel11 = value;
                // Updates the in-memory settings only. The file is written when the configuration
                // is saved, as FactoryReset does.
                MainWindow._configuration.AppSettings.Settings["LogChannel11"].Value = ((ushort)value).ToString();
                InvokePropertyChanged("LogChannel11");
            }
        }

        /// <summary>
        /// Setting any nonzero rate also turns LogTrigger on, and 0 turns it off. The trigger is
        /// written before the rate, and both notifications are raised afterwards.
        /// </summary>
        public ushort SampleRate
        {
            get { return Instance.Common.Logs.SampleRate; }
            set
            {
                if (value == 0) LogTrigger = 0;
                else LogTrigger = 1;

                Instance.Common.Logs.SampleRate = value;
                InvokePropertyChanged("SampleRate");
                InvokePropertyChanged("LogTrigger");
            }
        }

        /// <summary>
        /// Re-raises the notification without writing, so a bound selector re-reads a rate changed
        /// elsewhere in the model.
        /// </summary>
        public void RefreshSampleRate()
        {
            InvokePropertyChanged("SampleRate");
        }

        /// <summary>
        /// Can be set on its own, but the next SampleRate write overwrites it with 0 or 1.
        /// </summary>
        public ushort LogTrigger
        {
            get { return Instance.Common.Logs.LogTrigger; }
            set
            {
                Instance.Common.Logs.LogTrigger = value;
                InvokePropertyChanged("LogTrigger");
            }
        }

        /// <summary>
        /// Passes straight through to the model's logs settings, with no other side effects.
        /// </summary>
        public bool InterfaceLogsEnable
        {
            get { return Instance.Common.Logs.InterfaceLogsEnable; }
            set
            {
                Instance.Common.Logs.InterfaceLogsEnable = value;
                InvokePropertyChanged("InterfaceLogsEnable");
            }
        }

        /// <summary>
        /// This and the following MinFlash values are held only in this view model, start at 0 and
        /// are filled by the caller. The sets run 1 to 10 and then 12, with no 11.
        /// </summary>
        double _MinFlash1 = 0;
        public double MinFlash1
        {
            get { return _MinFlash1; }
            set
            {
                _MinFlash1 = value;
                InvokePropertyChanged("MinFlash1");
            }
        }
        double _MinFlash2 = 0;
        public double MinFlash2
        {
            get { return _MinFlash2; }
            set
            {
                _MinFlash2 = value;
                InvokePropertyChanged("MinFlash2");
            }
        }
        double _MinFlash3 = 0;
        public double MinFlash3
        {
            get { return _MinFlash3; }
            set
            {
                _MinFlash3 = value;
                InvokePropertyChanged("MinFlash3");
            }
        }
        double _MinFlash4 = 0;
        public double MinFlash4
        {
            get { return _MinFlash4; }
            set
            {
                _MinFlash4 = value;
                InvokePropertyChanged("MinFlash4");
            }
        }
        double _MinFlash5 = 0;
        public double MinFlash5
        {
            get { return _MinFlash5; }
            set
            {
                _MinFlash5 = value;
                InvokePropertyChanged("MinFlash5");
            }
        }
        double _MinFlash6 = 0;
        public double MinFlash6
        {
            get { return _MinFlash6; }
            set
            {
                _MinFlash6 = value;
                InvokePropertyChanged("MinFlash6");
            }
        }
        double _MinFlash7 = 0;
        public double MinFlash7
        {
            get { return _MinFlash7; }
            set
            {
                _MinFlash7 = value;
                InvokePropertyChanged("MinFlash7");
            }
        }
        double _MinFlash8 = 0;
        public double MinFlash8
        {
            get { return _MinFlash8; }
            set
            {
                _MinFlash8 = value;
                InvokePropertyChanged("MinFlash8");
            }
        }
        double _MinFlash9 = 0;
        public double MinFlash9
        {
            get { return _MinFlash9; }
            set
            {
                _MinFlash9 = value;
                InvokePropertyChanged("MinFlash9");
            }
        }
        double _MinFlash10 = 0;
        public double MinFlash10
        {
            get { return _MinFlash10; }
            set
            {
                _MinFlash10 = value;
                InvokePropertyChanged("MinFlash10");
            }
        }
        /// <summary>
        /// Index 12 follows 10 in all four Flash series, and no number-11 property exists, so code
        /// that fills them by number must skip 11.
        /// </summary>
        double _MinFlash12 = 0;
        public double MinFlash12
        {
            get { return _MinFlash12; }
            set
            {
                _MinFlash12 = value;
                InvokePropertyChanged("MinFlash12");
            }
        }

        /// <summary>
        /// Maximum series, held locally with the same numbering and notification pattern as the
        /// minimum series.
        /// </summary>
        double _MaxFlash1 = 0;
        public double MaxFlash1
        {
            get { return _MaxFlash1; }
            set
            {
                _MaxFlash1 = value;
                InvokePropertyChanged("MaxFlash1");
            }
        }
        double _MaxFlash2 = 0;
        public double MaxFlash2
        {
            get { return _MaxFlash2; }
            set
            {
                _MaxFlash2 = value;
                InvokePropertyChanged("MaxFlash2");
            }
        }
        double _MaxFlash3 = 0;
        public double MaxFlash3
        {
            get { return _MaxFlash3; }
            set
            {
                _MaxFlash3 = value;
                InvokePropertyChanged("MaxFlash3");
            }
        }
        double _MaxFlash4 = 0;
        public double MaxFlash4
        {
            get { return _MaxFlash4; }
            set
            {
                _MaxFlash4 = value;
                InvokePropertyChanged("MaxFlash4");
            }
        }
        double _MaxFlash5 = 0;
        public double MaxFlash5
        {
            get { return _MaxFlash5; }
            set
            {
                _MaxFlash5 = value;
                InvokePropertyChanged("MaxFlash5");
            }
        }
        double _MaxFlash6 = 0;
        public double MaxFlash6
        {
            get { return _MaxFlash6; }
            set
            {
                _MaxFlash6 = value;
                InvokePropertyChanged("MaxFlash6");
            }
        }
        double _MaxFlash7 = 0;
        public double MaxFlash7
        {
            get { return _MaxFlash7; }
            set
            {
                _MaxFlash7 = value;
                InvokePropertyChanged("MaxFlash7");
            }
        }
        double _MaxFlash8 = 0;
        public double MaxFlash8
        {
            get { return _MaxFlash8; }
            set
            {
                _MaxFlash8 = value;
                InvokePropertyChanged("MaxFlash8");
            }
        }
        double _MaxFlash9 = 0;
        public double MaxFlash9
        {
            get { return _MaxFlash9; }
            set
            {
                _MaxFlash9 = value;
                InvokePropertyChanged("MaxFlash9");
            }
        }
        double _MaxFlash10 = 0;
        public double MaxFlash10
        {
            get { return _MaxFlash10; }
            set
            {
                _MaxFlash10 = value;
                InvokePropertyChanged("MaxFlash10");
            }
        }
        double _MaxFlash12 = 0;
        public double MaxFlash12
        {
            get { return _MaxFlash12; }
            set
            {
                _MaxFlash12 = value;
                InvokePropertyChanged("MaxFlash12");
            }
        }
        /// <summary>
        /// Average series, held locally like the others and never sent to the model.
        /// </summary>
        double _AvgFlash1 = 0;
        public double AvgFlash1
        {
            get { return _AvgFlash1; }
            set
            {
                _AvgFlash1 = value;
                InvokePropertyChanged("AvgFlash1");
            }
        }
        double _AvgFlash2 = 0;
        public double AvgFlash2
        {
            get { return _AvgFlash2; }
            set
            {
                _AvgFlash2 = value;
                InvokePropertyChanged("AvgFlash2");
            }
        }
        double _AvgFlash3 = 0;
        public double AvgFlash3
        {
            get { return _AvgFlash3; }
            set
            {
                _AvgFlash3 = value;
                InvokePropertyChanged("AvgFlash3");
            }
        }
        double _AvgFlash4 = 0;
        public double AvgFlash4
        {
            get { return _AvgFlash4; }
            set
            {
                _AvgFlash4 = value;
                InvokePropertyChanged("AvgFlash4");
            }
        }
        double _AvgFlash5 = 0;
        public double AvgFlash5
        {
            get { return _AvgFlash5; }
            set
            {
                _AvgFlash5 = value;
                InvokePropertyChanged("AvgFlash5");
            }
        }
        double _AvgFlash6 = 0;
        public double AvgFlash6
        {
            get { return _AvgFlash6; }
            set
            {
                _AvgFlash6 = value;
                InvokePropertyChanged("AvgFlash6");
            }
        }
        double _AvgFlash7 = 0;
        public double AvgFlash7
        {
            get { return _AvgFlash7; }
            set
            {
                _AvgFlash7 = value;
                InvokePropertyChanged("AvgFlash7");
            }
        }
        double _AvgFlash8 = 0;
        public double AvgFlash8
        {
            get { return _AvgFlash8; }
            set
            {
                _AvgFlash8 = value;
                InvokePropertyChanged("AvgFlash8");
            }
        }
        double _AvgFlash9 = 0;
        public double AvgFlash9
        {
            get { return _AvgFlash9; }
            set
            {
                _AvgFlash9 = value;
                InvokePropertyChanged("AvgFlash9");
            }
        }
        double _AvgFlash10 = 0;
        public double AvgFlash10
        {
            get { return _AvgFlash10; }
            set
            {
                _AvgFlash10 = value;
                InvokePropertyChanged("AvgFlash10");
            }
        }
        double _AvgFlash12 = 0;
        public double AvgFlash12
        {
            get { return _AvgFlash12; }
            set
            {
                _AvgFlash12 = value;
                InvokePropertyChanged("AvgFlash12");
            }
        }
        /// <summary>
        /// Cross series, held locally and starting at 0 until the caller sets it.
        /// </summary>
        double _CrossFlash1 = 0;
        public double CrossFlash1
        {
            get { return _CrossFlash1; }
            set
            {
                _CrossFlash1 = value;
                InvokePropertyChanged("CrossFlash1");
            }
        }
        double _CrossFlash2 = 0;
        public double CrossFlash2
        {
            get { return _CrossFlash2; }
            set
            {
                _CrossFlash2 = value;
                InvokePropertyChanged("CrossFlash2");
            }
        }
        double _CrossFlash3 = 0;
        public double CrossFlash3
        {
            get { return _CrossFlash3; }
            set
            {
                _CrossFlash3 = value;
                InvokePropertyChanged("CrossFlash3");
            }
        }
        double _CrossFlash4 = 0;
        public double CrossFlash4
        {
            get { return _CrossFlash4; }
            set
            {
                _CrossFlash4 = value;
                InvokePropertyChanged("CrossFlash4");
            }
        }
        double _CrossFlash5 = 0;
        public double CrossFlash5
        {
            get { return _CrossFlash5; }
            set
            {
                _CrossFlash5 = value;
                InvokePropertyChanged("CrossFlash5");
            }
        }
        double _CrossFlash6 = 0;
        public double CrossFlash6
        {
            get { return _CrossFlash6; }
            set
            {
                _CrossFlash6 = value;
                InvokePropertyChanged("CrossFlash6");
            }
        }
        double _CrossFlash7 = 0;
        public double CrossFlash7
        {
            get { return _CrossFlash7; }
            set
            {
                _CrossFlash7 = value;
                InvokePropertyChanged("CrossFlash7");
            }
        }
        double _CrossFlash8 = 0;
        public double CrossFlash8
        {
            get { return _CrossFlash8; }
            set
            {
                _CrossFlash8 = value;
                InvokePropertyChanged("CrossFlash8");
            }
        }
        double _CrossFlash9 = 0;
        public double CrossFlash9
        {
            get { return _CrossFlash9; }
            set
            {
                _CrossFlash9 = value;
                InvokePropertyChanged("CrossFlash9");
            }
        }
        double _CrossFlash10 = 0;
        public double CrossFlash10
        {
            get { return _CrossFlash10; }
            set
            {
                _CrossFlash10 = value;
                InvokePropertyChanged("CrossFlash10");
            }
        }
        double _CrossFlash12 = 0;
        public double CrossFlash12
        {
            get { return _CrossFlash12; }
            set
            {
                _CrossFlash12 = value;
                InvokePropertyChanged("CrossFlash12");
            }
        }

        /// <summary>
        /// Text companion to the Cross series. It starts empty and is only stored and notified
        /// here.
        /// </summary>
        string _CrossFlashX = "";
        public string CrossFlashX
        {
            get { return _CrossFlashX; }
            set
            {
                _CrossFlashX = value;
                InvokePropertyChanged("CrossFlashX");
            }
        }

        /// <summary>
        /// Setting it also raises MenuEnable, so menus bound to MenuEnable turn off while a log
        /// download is in progress and back on when it is cleared.
        /// </summary>
        bool _IsLogDownload = false;
        public bool IsLogDownload
        {
            get { return _IsLogDownload; }
            set
            {
                _IsLogDownload = value;
                InvokePropertyChanged("IsLogDownload");
                InvokePropertyChanged("MenuEnable");
            }
        }

        /// <summary>
        /// Derived only from the download flag. It has no setter and no storage of its own.
        /// </summary>
        public bool MenuEnable
        {
            get { return !_IsLogDownload; }
        }


        /// <summary>
        /// All four flight-time selectors use this one table, so the same counter can be chosen for
        /// more than one slot.
        /// </summary>
        public IDictionary<ushort, string> FlightTimeNames
        {
            get
            {
                return _flighttimenames;
            }
        }

        /// <summary>
        /// The selected counter key is stored as is, with no check against FlightTimeNames.
        /// </summary>
        public ushort FlightTime2Name
        {
            get
            {
                return Instance.Common.FlightTime2Name;
            }
            set
            {
                Instance.Common.FlightTime2Name = value;
                InvokePropertyChanged("FlightTime2Name");
            }
        }

        public ushort FlightTime3Name
        {
            get
            {
                return Instance.Common.FlightTime3Name;
            }
            set
            {
                Instance.Common.FlightTime3Name = value;
                InvokePropertyChanged("FlightTime3Name");
            }
        }

        public ushort FlightTime4Name
        {
            get
            {
                return Instance.Common.FlightTime4Name;
            }
            set
            {
                Instance.Common.FlightTime4Name = value;
                InvokePropertyChanged("FlightTime4Name");
            }
        }

        public ushort FlightTime5Name
        {
            get
            {
                return Instance.Common.FlightTime5Name;
            }
            set
            {
                Instance.Common.FlightTime5Name = value;
                InvokePropertyChanged("FlightTime5Name");
            }
        }

        /// <summary>
        /// Also written by SetModelType from the blade size band, as 1 to 6.
        /// </summary>
        public ushort BladeSizeIcon
        {
            get
            {
                return Instance.Common.BladeSizeIcon;
            }
            set
            {
                Instance.Common.BladeSizeIcon = value;
                InvokePropertyChanged("BladeSizeIcon");
            }
        }

        /// <summary>
        /// Builds the choices anew from the embedded model CSV on every read, with "Not Set" as 0
        /// and "Unlisted" as 65535. Each row needs at least six semicolon-separated fields: name
        /// parts in columns 0 to 2, ID in 3, swash code in 4 and blade size in 5.
        /// </summary>
        public IDictionary<ushort, string> ModelDescriptionNames
        {
            get
            {
                IDictionary<ushort, string> _d = new Dictionary<ushort, string>();
                _d.Add(0, "Not Set");
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();
                // The resource name must match the embedded file exactly. Rows are split on line
                // feeds only.
                using (var stream = assembly.GetManifestResourceStream("SolvoNia.File.ModelList.csv"))
                {
                    using (var reader = new StreamReader(stream))
                    {
                        var result = reader.ReadToEnd();
                        var resultssplit = result.Split('\n');
                        // The loop stops one short of the last split element, so the text after
                        // the final line feed is skipped. A file whose last row has no trailing
                        // line feed loses that row.
                        for (int cnt = 0; cnt <= resultssplit.GetUpperBound(0) - 1; cnt++)
                        {
                            var resultssplit2 = resultssplit[cnt].Split(';');
                            // A duplicate ID, or one equal to 0 or 65535, makes Add throw, and the
                            // whole property read fails.
                            _d.Add(Convert.ToUInt16(resultssplit2[3]), resultssplit2[0] + " " + resultssplit2[1] + " " + resultssplit2[2]);
                            // Every read appends the rows to _modelList again, so the list keeps
                            // growing with repeats. SetModelType uses Find, which returns the
                            // first match, so the repeats do not change which row is used.
                            _modelList.Add(
                                            new ModelList
                                                {
                                                    Size = resultssplit2[1],
                                                    Swash = Convert.ToInt32(resultssplit2[4]),
                                                    ID = Convert.ToInt32(resultssplit2[3]),
                                                    SizeBlade = Convert.ToInt32(resultssplit2[5]),
                                                    Type = resultssplit2[2]
                                                }
                                            );
                        }
                    }
                }
                _d.Add(65535, "Unlisted");
                return _d;
            }
        }

        public ushort ModelDescription
        {
            get
            {
                return Instance.Common.ModelDescription;
            }
            set
            {
                // Presets are applied only during the factory-reset flow, and before the new ID is
                // stored.
                if (IsFactoryReset) SetModelType(value);

                Instance.Common.ModelDescription = value;
                InvokePropertyChanged("ModelDescription");
            }
        }

        /// <summary>
        /// Looks up the model row by ID, applies the swashplate preset for its code, then sets
        /// gains in all banks from the blade size band and sets the governor's electric flag from
        /// the type column. An ID not found returns before any change.
        /// </summary>
        private void SetModelType(int ID)
        {
            if (_modelList.Count == 0) { var names = ModelDescriptionNames; }
            var _ml = _modelList.Find(o => o.ID == ID);
            if (_ml == null) return;
            // Swash codes 1 to 6 each pick one basic preset. Any other code applies no preset but
            // still goes on to set the gains.
            switch (_ml.Swash)
            {
                case 1:
                    Presets.H1(this);
                    break;
                case 2:
                    Presets.H3_120(this);
                    break;
                case 3:
                    Presets.HR3_135(this);
                    break;
                case 4:
                    Presets.HR3_120(this);
                    break;
                case 5:
                    Presets.H3_135(this);
                    break;
                case 6:
                    Presets.HR3_140(this);
                    break;
                default:
                    break;
            }

            // All six values start at 0. A blade size outside every band, such as 260, 400 or 650,
            // writes zeros to the gains in every bank and leaves BladeSizeIcon unchanged.
            int rollP = 0, rollI = 0, rollD = 0, nickP = 0, nickI = 0,nickD = 0;

            // Each band fixes six values and an icon number. A blade size of 450 falls in the 420
            // to 510 band and gives 24, 60, 5, 45, 60, 55 and icon 4.
            if (_ml.SizeBlade >= 155 && _ml.SizeBlade <= 255)
            {
                rollP = 20;
                rollI = 50;
                rollD = 5;
                nickP = 35;
                nickI = 50;
                nickD = 30;
                BladeSizeIcon = 1;
            }
            else if (_ml.SizeBlade >= 275 && _ml.SizeBlade <= 320)
            {
                rollP = 21;
                rollI = 55;
                rollD = 5;
                nickP = 37;
                nickI = 55;
                nickD = 40;
                BladeSizeIcon = 2;
            }
            else if (_ml.SizeBlade >= 325 && _ml.SizeBlade <= 385)
            {
                rollP = 22;
                rollI = 60;
                rollD = 5;
                nickP = 40;
                nickI = 60;
                nickD = 50;
                BladeSizeIcon = 3;
            }
            else if (_ml.SizeBlade >= 420 && _ml.SizeBlade <= 510)
            {
                rollP = 24;
                rollI = 60;
                rollD = 5;
                nickP = 45;
                nickI = 60;
                nickD = 55;
                BladeSizeIcon = 4;
            }
            else if (_ml.SizeBlade >= 515 && _ml.SizeBlade <= 640)
            {
                rollP = 28;
                rollI = 60;
                rollD = 5;
                nickP = 50;
                nickI = 60;
                nickD = 60;
                BladeSizeIcon = 5;
            }
            else if (_ml.SizeBlade >= 670 && _ml.SizeBlade <= 806)
            {
                rollP = 32;
                rollI = 60;
                rollD = 5;
                nickP = 55;
                nickI = 60;
                nickD = 65;
                BladeSizeIcon = 6;
            }

            foreach (var bank in Banks)
            {
                // Ratio mode is turned off in each bank before the gains are written.
                bank.Cyclic.IsRatio = false;

                // The six band values go, in declaration order, to roll proportional, integral and
                // derivative and then nick proportional, integral and derivative.
                bank.Cyclic.RollProportionalGain = rollP;
                bank.Cyclic.RollIntegralGain = rollI;
                bank.Cyclic.RollDerivativeGain = rollD;
                bank.Cyclic.NickProportionalGain = nickP;
                bank.Cyclic.NickIntegralGain = nickI;
                bank.Cyclic.NickDerivativeGain = nickD;
            }

            // The match is exact and case-sensitive. Any other text in the type column clears the
            // electric flag.
            if (_ml.Type.Equals("Electric"))
                this.Common.Governor.IsElectric = true;
            else
                this.Common.Governor.IsElectric = false;
           
        }

        /// <summary>
        /// Same CSV pattern with the name in column 0 and the ID in column 1, rebuilt on every read
        /// and with 0 and 65535 reserved.
        /// </summary>
        public IDictionary<ushort, string> BatteryTypeNames
        {
            get
            {
                IDictionary<ushort, string> _d = new Dictionary<ushort, string>();
                _d.Add(0, "Not Set");
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();
                using (var stream = assembly.GetManifestResourceStream("SolvoNia.File.BatteryList.csv"))
                {
                    using (var reader = new StreamReader(stream))
                    {
                        var result = reader.ReadToEnd();
                        var resultssplit = result.Split('\n');
                        for (int cnt = 0; cnt <= resultssplit.GetUpperBound(0) - 1; cnt++)
                        {
                            var resultssplit2 = resultssplit[cnt].Split(';');
                            // A duplicate ID, or one equal to 0 or 65535, makes Add throw, as in
                            // the other list readers.
                            _d.Add(Convert.ToUInt16(resultssplit2[1]), resultssplit2[0]);
                        }
                    }
                }
                _d.Add(65535, "Unlisted");
                return _d;
            }
        }

        public ushort BatteryType
        {
            get
            {
                return Instance.Common.BatteryType;
            }
            set
            {
                Instance.Common.BatteryType = value;
                InvokePropertyChanged("BatteryType");
            }
        }

        /// <summary>
        /// Same CSV reading as the battery list, except that after the list is built, entry 12 is
        /// removed for non-developer builds.
        /// </summary>
        public IDictionary<ushort, string> TransmitterTypeNames
        {
            get
            {
                IDictionary<ushort, string> _d = new Dictionary<ushort, string>();
                _d.Add(0, "Not Set");
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();
                using (var stream = assembly.GetManifestResourceStream("SolvoNia.File.TransmitterList.csv"))
                {
                    using (var reader = new StreamReader(stream))
                    {
                        var result = reader.ReadToEnd();
                        var resultssplit = result.Split('\n');
                        for (int cnt = 0; cnt <= resultssplit.GetUpperBound(0) - 1; cnt++)
                        {
                            var resultssplit2 = resultssplit[cnt].Split(';');
                            _d.Add(Convert.ToUInt16(resultssplit2[1]), resultssplit2[0]);
                        }
                    }
                }
                _d.Add(65535, "Unlisted");
                if (!((App)Application.Current).IsDevelopers) _d.Remove(12);
                return _d;
            }
        }

        public ushort TransmitterType
        {
            get
            {
                return Instance.Common.TransmitterType;
            }
            set
            {
                // During the factory-reset flow, the receiver preset for the chosen transmitter is
                // applied before the ID is stored.
                if (IsFactoryReset) SetTransmitterType(value);
                Instance.Common.TransmitterType = value;
                InvokePropertyChanged("TransmitterType");
            }
        }

        /// <summary>
        /// IDs 3, 6, 7, 11 and 14 apply a receiver preset to Common.Receiver. IDs 7 and 11 share
        /// one preset. IDs 4 and 5, and every other ID, leave the receiver settings unchanged.
        /// </summary>
        private void SetTransmitterType(int ID)
        {
            switch (ID)
            {
                case 3: //Futaba
                    Presets.Sbus(_common.Receiver);
                    break;
                case 6:             
                    Presets.JetiEXbus(_common.Receiver);
                    break;
                case 7: //FrSky Taranis
                case 11: //Devo-F
                    Presets.SumdNEW(_common.Receiver);
                    break;
                case 4: //Spektrum DX9
                    break;
                case 14: //Team TBS
                    Presets.TBSCrossfire(_common.Receiver);
                    break;
                case 5: //Spektrum DX18
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same CSV pattern, read from the motor list, with 0 and 65535 reserved.
        /// </summary>
        public IDictionary<ushort, string> MotorTypeNames
        {
            get
            {
                IDictionary<ushort, string> _d = new Dictionary<ushort, string>();
                _d.Add(0, "Not Set");
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();
                using (var stream = assembly.GetManifestResourceStream("SolvoNia.File.MotorList.csv"))
                {
                    using (var reader = new StreamReader(stream))
                    {
                        var result = reader.ReadToEnd();
                        var resultssplit = result.Split('\n');
                        for (int cnt = 0; cnt <= resultssplit.GetUpperBound(0) - 1; cnt++)
                        {
                            var resultssplit2 = resultssplit[cnt].Split(';');
                            _d.Add(Convert.ToUInt16(resultssplit2[1]), resultssplit2[0]);
                        }
                    }
                }
                _d.Add(65535, "Unlisted");
                return _d;
            }
        }

        public ushort MotorType
        {
            get
            {
                return Instance.Common.MotorType;
            }
            set
            {
                Instance.Common.MotorType = value;
                InvokePropertyChanged("MotorType");
            }
        }

        /// <summary>
        /// Same CSV pattern, read from the ESC list. The IDs here are the ones SetEscType switches
        /// on.
        /// </summary>
        public IDictionary<ushort, string> EscTypeNames
        {
            get
            {
                IDictionary<ushort, string> _d = new Dictionary<ushort, string>();
                _d.Add(0, "Not Set");
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();
                using (var stream = assembly.GetManifestResourceStream("SolvoNia.File.EscList.csv"))
                {
                    using (var reader = new StreamReader(stream))
                    {
                        var result = reader.ReadToEnd();
                        var resultssplit = result.Split('\n');
                        for (int cnt = 0; cnt <= resultssplit.GetUpperBound(0) - 1; cnt++)
                        {
                            var resultssplit2 = resultssplit[cnt].Split(';');
                            _d.Add(Convert.ToUInt16(resultssplit2[1]), resultssplit2[0]);
                        }
                    }
                }
                _d.Add(65535, "Unlisted");
                return _d;
            }
        }

        public ushort EscType
        {
            get
            {
                return Instance.Common.EscType;
            }
            set
            {
                // During the factory-reset flow, throttle limits are set from the ESC ID before
                // the ID is stored.
                if (IsFactoryReset) SetEscType(value);
                Instance.Common.EscType = value;
                InvokePropertyChanged("EscType");
            }
        }

        /// <summary>
        /// IDs 2, 5 and 8 get their own minimum and maximum throttle. Every other ID, including 0
        /// (Not Set) and 65535 (Unlisted), gets the full 1000 to 2000 range.
        /// </summary>
        private void SetEscType(int ID)
        {
            switch (ID)
            {
                case 2:
                    _common.Governor.ThrottleMin = 1046;
                    _common.Governor.ThrottleMax = 1960;
                    break;
                case 5: //Hobbywing 
                    _common.Governor.ThrottleMin = 1100;                    
                    _common.Governor.ThrottleMax = 1940;
                break;
                case 8:
                    _common.Governor.ThrottleMin = 1070;
                    _common.Governor.ThrottleMax = 1930;
                break;
                default: //Std PWM
                    _common.Governor.ThrottleMin = 1000;
                    _common.Governor.ThrottleMax = 2000;
                    break;
            }
        }

        /// <summary>
        /// Same CSV pattern, read from the main blade list. The choice is only stored and drives no
        /// presets.
        /// </summary>
        public IDictionary<ushort, string> BladesTypeNames
        {
            get
            {
                IDictionary<ushort, string> _d = new Dictionary<ushort, string>();
                _d.Add(0, "Not Set");
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();
                using (var stream = assembly.GetManifestResourceStream("SolvoNia.File.BladeList.csv"))
                {
                    using (var reader = new StreamReader(stream))
                    {
                        var result = reader.ReadToEnd();
                        var resultssplit = result.Split('\n');
                        for (int cnt = 0; cnt <= resultssplit.GetUpperBound(0) - 1; cnt++)
                        {
                            var resultssplit2 = resultssplit[cnt].Split(';');
                            _d.Add(Convert.ToUInt16(resultssplit2[1]), resultssplit2[0]);
                        }
                    }
                }
                _d.Add(65535, "Unlisted");
                return _d;
            }
        }

        public ushort BladesType
        {
            get
            {
                return Instance.Common.BladesType;
            }
            set
            {
                Instance.Common.BladesType = value;
                InvokePropertyChanged("BladesType");
            }
        }

        /// <summary>
        /// Same CSV pattern, read from the tail blade list. The choice is only stored and drives no
        /// presets.
        /// </summary>
        public IDictionary<ushort, string> TailBladeTypeNames
        {
            get
            {
                IDictionary<ushort, string> _d = new Dictionary<ushort, string>();
                _d.Add(0, "Not Set");
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();
                using (var stream = assembly.GetManifestResourceStream("SolvoNia.File.TailBladeList.csv"))
                {
                    using (var reader = new StreamReader(stream))
                    {
                        var result = reader.ReadToEnd();
                        var resultssplit = result.Split('\n');
                        for (int cnt = 0; cnt <= resultssplit.GetUpperBound(0) - 1; cnt++)
                        {
                            var resultssplit2 = resultssplit[cnt].Split(';');
                            _d.Add(Convert.ToUInt16(resultssplit2[1]), resultssplit2[0]);
                        }
                    }
                }
                _d.Add(65535, "Unlisted");
                return _d;
            }
        }

        public ushort TrasmitterModeType
        {
            get
            {
                ushort modeType = Instance.Common.TrasmitterModeType;

                // A stored 65535 is shown as 0, "Not Set". The model is not rewritten, so it keeps
                // 65535 until a mode is chosen.
                if (modeType == 65535) modeType = 0;
                
                return modeType;
            }
            set
            {
                Instance.Common.TrasmitterModeType = value;
                InvokePropertyChanged("TrasmitterModeType");
            }
        }

        public IDictionary<ushort, string> TrasmitterModeTypeNames{
            get {
                return _TrasmitterModeTypeNames;            
            }
        }

        public ushort TailBladeType
        {
            get
            {
                return Instance.Common.TailBladeType;
            }
            set
            {
                Instance.Common.TailBladeType = value;
                InvokePropertyChanged("TailBladeType");
            }
        }

        /// <summary>
        /// Gates the preset side effects in the ModelDescription, TransmitterType and EscType
        /// setters. While false, those setters only store the chosen ID.
        /// </summary>
        bool _isfactoryreset = false;
        public bool IsFactoryReset
        {
            get
            {
                return _isfactoryreset;
            }
            set
            {
                _isfactoryreset = value;
                InvokePropertyChanged("IsFactoryReset");
            }
        }

        /// <summary>
        /// Read-only. Its notification is relayed from the model by InstancePropertyChanged.
        /// </summary>
        public string VersionBootLoader
        {
            get { return Instance.VersionBootLoader; }
        }

        /// <summary>
        /// Held only in this view model. ForceRefresh re-raises it, but nothing here sets it.
        /// </summary>
        bool _newevents = false;
        public bool NewEvents {
            get
            {
                return _newevents;
            }
            set
            {
                _newevents = value;
                InvokePropertyChanged("NewEvents");
            }
        }


        /// <summary>
        /// These unit commands go to the model with no confirmation, cache clearing or refresh
        /// here.
        /// </summary>
        public void GenerateUnitHALT()
        {
            Instance.GenerateUnitHALT();
        }

        public void GenerateEnterBootloader()
        {
            Instance.GenerateEnterBootloader();
        }

        public void GenerateJumpToUserCode()
        {

            Instance.GenerateJumpToUserCode();
            
        }

        public void GenerateFactoryReset()
        {

            Instance.GenerateFactoryReset();

        }

        public void GenerateJumpToMain()
        {
            Instance.GenerateJumpToMain();
        }

        /// <summary>
        /// Sent through Interface and not through the model, like GetGyroType below.
        /// </summary>
        public void SendRemoteCommand(string iCommand)
        { 
            this.Interface.SendRemoteCommand(iCommand);
        }

        public string GetGyroType()
        {
            return this.Interface.GetGyroType();
        }

        /// <summary>
        /// Assigned in the constructor after Common, and exposed as the Utility entry of Children.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly UtilityViewModel _utility;

        public UtilityViewModel Utility
        {
            get
            {
                return _utility;
            }
        }

        /// <summary>
        /// The bootloader update and the two reset commands below delegate to the model with no
        /// prompt or refresh here.
        /// </summary>
        public void ForceBLupdate()
        {
            Instance.ForceBLupdate();
        }

        public void SystemReset()
        {
            Instance.SystemReset();
        }

        public void WatchDogReset()
        {
            Instance.WatchDogReset();
        }
    }
}
