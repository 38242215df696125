/*
 * Hosts the main window for configuring a connected unit. The constructor enforces a single
 * running instance and applies the saved language, then OnInitialized optionally checks online for
 * newer software, picks a transport (TCP, HID, serial port, or a mock in demo mode) and builds a
 * BrainViewModel through RefreshUnit. RefreshUnit is also the reconnect path: disconnection events
 * are queued to the UI thread, which loops on RefreshUnit behind a modal form until exactly one
 * unit answers, rebuilding the view model and view each time. The configuration held in
 * _configuration stores the view choice, language, port and unit type, and is saved on closing. A
 * firmware upload fetches files from a web service and passes them to a worker thread, which pumps
 * the dispatcher until the unit reports completion.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Media;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Timers;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SolvoNia.BrainService;
using SolvoNia.BrainService2;
using SolvoNia.Communication;
using SolvoNia.Communication.Hid;
using SolvoNia.Models;
using SolvoNia.ViewModels;
using SolvoNia.ViewModels.Common;
using SolvoNia.Views.Logs;
using Microsoft.Win32;
using SolvoNia.Resources;
using System.Xml.Serialization;
using System.Windows.Threading;
using System.Windows.Input;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using System.Xml;
using System.Security;
using SolvoNia.Views.Language;
using System.Xml.Linq;

namespace SolvoNia
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Read from the OEM app setting, only on the non-HID, non-TCP startup path; SetUnitType
        /// compares it against two fixed values to decide whether changing the unit type is
        /// offered.
        /// </summary>
        public string oemStr;

        #region Private

        /// <summary>
        /// Shared serializer for XmlConfig. It reads both the embedded default configuration in
        /// demo mode and the .mtr files opened through Load.
        /// </summary>
        private static readonly XmlSerializer XmlSerializer = new XmlSerializer(typeof (XmlConfig));
        private const string LastOfficialFW = "3.2.018";

        /// <summary>
        /// Stays null in demo mode. RefreshUnit and TestUnit treat null as nothing to check and
        /// report success.
        /// </summary>
        private UnitManager _unitManager;
        /// <summary>
        /// Replaced, after the old one is disposed, every time RefreshUnit finds a unit, so
        /// handlers must read this field rather than keep their own copy. The window DataContext
        /// and the current view are reset to the new instance at the same time.
        /// </summary>
        private BrainViewModel _brainViewModel;

        /// <summary>
        /// Win32 show command passed to ShowWindowAsync, which restores the other running
        /// instance's window if it is minimized.
        /// </summary>
        private const int SW_RESTORE = 9;

        #endregion Private

        #region Public

        /// <summary>
        /// Set from the serial prefix by GetUnitType in RefreshUnit, or chosen through FunitSelect
        /// in demo mode; an empty string means not yet known. Branches elsewhere compare it to
        /// BrainStd, BrainMicro, BrainBT2 and BrainHDBT2.
        /// </summary>
        public static string unitType = "";
        public static string comPort=null;
        /// <summary>
        /// Starts true and is cleared only when OnInitialized downloads a non-blank version text.
        /// The firmware comparison in RefreshUnit and the statistics upload in WindowClosing run
        /// only once it is false.
        /// </summary>
        public static bool InternetError = true;
        /// <summary>
        /// Cleared when the software is out of date or when a firmware upload is offered or forced.
        /// It is set back after UploadMethod completes, and IsFactoryReset returns false while it
        /// is false.
        /// </summary>
        public static bool LastFirmware = true;
        /// <summary>
        /// Cleared in OnInitialized when the published version packs to more than GetCurrentSW.
        /// RefreshUnit then skips the online firmware check and instead requires firmware and
        /// software to match down to the tens.
        /// </summary>
        public static bool LastSoftware = true;
        public static bool StopRandomValue = false;
        public static short[] ValRadio = new short[23];
        /// <summary>
        /// Built by Load from the chosen file name and, when the file has one, the Fw entry of its
        /// Other list; a newline separates the two parts.
        /// </summary>
        public static string ExtraInfoMtr = String.Empty;
        /// <summary>
        /// Starts true. OnInitialized clears it when a TCP, HID or serial channel is used, and
        /// leaves it true when no COM port is picked. Save, WindowClosing and
        /// ForceRefreshPotentiometers branch on it.
        /// </summary>
        public static bool _DemoMode = true;
        /// <summary>
        /// Filled together in RefreshUnit. SerialNumber is the unit serial as 16 upper-case hex
        /// digits, and Batch_Produzione is its first four digits. Example: SerialNumeric
        /// 0x0017000000000042 gives "0017000000000042" and "0017", and GetUnitType then maps that
        /// serial to BrainBT2.
        /// </summary>
        public static String SerialNumber = "";
        public static String Batch_Produzione = "0";
        /// <summary>
        /// Raw version text from the unit, possibly with a BRAIN, BRAIN2 or QUAD prefix. Other
        /// members test whether it ends in .999 and whether it contains BL.
        /// </summary>
        public static string FwVersion = "";
        public static UInt64 SerialNumeric = 0;
        /// <summary>
        /// The executable's configuration, opened once. Edits to AppSettings stay in memory until
        /// OnClosing or SetUnitType saves them with ConfigurationSaveMode.Modified. Many members
        /// read Settings[key].Value directly and so rely on the key having been added beforehand.
        /// </summary>
        public static readonly Configuration _configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        /// <summary>
        /// Set by OpenAssistenza before it switches to the Logs view; nothing in this class clears
        /// it.
        /// </summary>
        public static bool ShowAssistenza = false;

        /// <summary>
        /// Reading returns the UI culture name, such as "it" or "en-US". Setting stores the new
        /// name under Langage, switches the UI culture and closes the window. OnClosing saves the
        /// configuration, and the constructor applies the stored Langage at the next start.
        /// </summary>
        public string Culture
        {
            get { return Thread.CurrentThread.CurrentUICulture.ToString(); }
            set
            {
                _configuration.AppSettings.Settings["Langage"].Value = value;
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(value);
                Close();
            }
        }
        #endregion Public

        #region Static

        /// <summary>
        /// Formats the assembly version as major.minor.build with the build zero-padded to three
        /// digits, so 3.2.18 becomes "3.2.018"; the revision is dropped.
        /// </summary>
        public static string GetCurrentVersion()
        {
            var Version = Assembly.GetExecutingAssembly().GetName().Version;
            return String.Format(
                "{0}.{1}.{2}",
                Version.Major,
                Version.Minor,
                Version.Build.ToString("000"));
        }

        /// <summary>
        /// Packs the assembly version into one integer that can be compared with GetCurrentFW:
        /// major*10000 + minor*1000 + build, so 3.2.18 gives 30000 + 2000 + 18 = 32018. The packing
        /// keeps versions in order only while minor stays below 10 and build below 1000.
        /// </summary>
        public static int GetCurrentSW()
        {
            var Version = Assembly.GetExecutingAssembly().GetName().Version;

            return Version.Major * 10000 + Version.Minor * 1000 + Version.Build;
        }

        /// <summary>
        /// Removes a leading BRAIN, BRAIN2 or QUAD prefix, tested in that order, and packs the
        /// remaining a.b.c the same way as GetCurrentSW, so "BRAIN2 3.4.050" gives 30000 + 4000 +
        /// 50 = 34050. "BRAIN2 " does not match the "BRAIN " test, because the sixth character
        /// differs.
        /// </summary>
        public static int GetCurrentFW(string version)
        {
            int FWout1, FWout2, FWout3;
            string latest = version;
            if (latest.StartsWith("BRAIN "))
                latest = latest.Remove(0, "BRAIN ".Length);

            if (latest.StartsWith("BRAIN2 "))
                latest = latest.Remove(0, "BRAIN2 ".Length);

            if (latest.StartsWith("QUAD "))
                latest = latest.Remove(0, "QUAD ".Length);

            var FWSplit = latest.Split('.');
            // Any text that does not split into exactly three parts, an empty string included,
            // packs to 10000. A part that is not numeric makes int.Parse throw to the caller.
            if (FWSplit.Length != 3)
            {
                FWout1 = 10000;
                FWout2 = 0;
                FWout3 = 0;
            }
            else
            {
                FWout1 = int.Parse(FWSplit[0]) * 10000;
                FWout2 = int.Parse(FWSplit[1]) * 1000;
                FWout3 = int.Parse(FWSplit[2]);
            }
            return FWout1 + FWout2 + FWout3;
        }
        #endregion Static


        /// <summary>
        /// These native calls let the constructor bring an already running instance to the front
        /// before this one exits.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool ShowWindowAsync(HandleRef hWnd, int nCmdShow);

        /// <summary>
        /// Maps the StartInterface setting to a new view bound to brainViewModel and marks the
        /// matching menu image as active in its group; any unknown value falls back to Basic. The
        /// Logs view is the exception: one instance is cached in LogsStaticView and reused, so its
        /// state survives view switches until a disconnection or a finished upload sets the cache
        /// to null. The StartInterface key must exist, because its Value is read without a check.
        /// </summary>
        private object GetView(BrainViewModel brainViewModel)
        {
            switch (_configuration.AppSettings.Settings["StartInterface"].Value)
            {
                case "Basic":
                    ImgButton.SetLastActiveForItsGroup(imgBasic);
                    return new Views.Basic.BrainView { DataContext = brainViewModel };
                case "Advanced":
                    ImgButton.SetLastActiveForItsGroup(imgAdvanced);
                    return new Views.Advanced.BrainView { DataContext = brainViewModel };
                case "Logs":
                    ImgButton.SetLastActiveForItsGroup(imgLogs);
                    if (LogsStaticView == null)
                        LogsStaticView = new Views.Logs.BrainView { DataContext = brainViewModel };
                    return LogsStaticView;
                case "Counters":
                    ImgButton.SetLastActiveForItsGroup(imgCounters);
                    return new Views.Counters.BrainView { DataContext = brainViewModel };
                case "Manuals":
                    ImgButton.SetLastActiveForItsGroup(imgManuals);
                    return new Views.Manuals.BrainView { DataContext = brainViewModel };
                default:
                    ImgButton.SetLastActiveForItsGroup(imgBasic);
                    return new Views.Basic.BrainView { DataContext = brainViewModel };
            }
        }

        /// <summary>
        /// Downloads the body of url as text, with a 2.5 second limit. The response is read in an
        /// asynchronous callback that stores the text and signals downloadEvent, while the calling
        /// thread blocks on that event. If the event is set in time the text is returned; otherwise
        /// the request is aborted and null is returned. A bad URL or any synchronous failure
        /// returns null at once.
        /// </summary>
        private String GetUrlString(String url)
        {
            try
            {
                String latest = String.Empty;

                AutoResetEvent downloadEvent = new AutoResetEvent(false);

                Uri myUri = new Uri(url);

                WebRequest request = WebRequest.Create(myUri);

                // The callback runs on a thread-pool thread and writes to the captured variable
                // latest, which the waiting thread returns after the event is set. Exceptions
                // inside the callback are swallowed without signalling, so they show up only as a
                // null after the full timeout.
                var result = request.BeginGetResponse((response) =>
                {
                    try
                    {
                        using (Stream stream = request.EndGetResponse(response).GetResponseStream())
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                latest = reader.ReadToEnd();
                            }
                        }
                        downloadEvent.Set();
                    }
                    catch (Exception)
                    {
                    }
                }, null);

                // Blocks the calling thread for up to 2500 ms. Both callers run on the UI thread,
                // so startup and each reconnect can pause that long when offline.
                if (downloadEvent.WaitOne(2500))
                {
                    return latest;
                }
                else
                {
                    // Abort cancels the pending request. EndGetResponse inside the callback then
                    // throws, and the empty catch absorbs it.
                    request.Abort();
                    return null;
                }

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Runs the startup sequence after the XAML is loaded. Outside developer mode it first
        /// compares the published version with this build and offers a download. It then opens a
        /// channel: TCP when the useTcp setting or WIFI mode asks for it, otherwise HID if a device
        /// is present, otherwise a COM port chosen through ComSelection. With no port it builds a
        /// demo view model instead. For a serial unit it drains pending remote commands, then
        /// applies window and menu settings and creates the two timers.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Developer mode reveals the maintenance menu items and skips the online software
            // check. InternetError therefore stays true, which also skips the online firmware
            // check in RefreshUnit and the statistics upload on closing.
            if (((App) Application.Current).IsDevelopers)
            {
                this.HardFaultGenerator.Visibility = Visibility.Visible;
                this.ResetFlightCounters.Visibility = Visibility.Visible;
                this.EnterTestBootloader.Visibility = Visibility.Visible;
                this.ResetFlash.Visibility = Visibility.Visible;
                this.ResetUnit.Visibility = Visibility.Visible;
                this.UnitHALT.Visibility = Visibility.Visible;
                this.EnterBootloader.Visibility = Visibility.Visible;
                this.JumpToUserCode.Visibility = Visibility.Visible;
                this.FactoryReset.Visibility = Visibility.Visible;
                this.JumpToMain.Visibility = Visibility.Visible;
                this.GyroSensing.Visibility = Visibility.Visible;
                this.SaveD.Visibility = Visibility.Visible;
                this.ForceBootLoaderUpdate.Visibility = Visibility.Visible;
                this.SystemReset.Visibility = Visibility.Visible;
                this.WatchDogReset.Visibility = Visibility.Visible;
            }
            else
            {

                // The LatestVersionText setting gives the address of a plain a.b.c version text. A
                // null or blank answer leaves InternetError set and skips the comparison.
                var latest = GetUrlString(ConfigurationManager.AppSettings["LatestVersionText"]);

                if (!string.IsNullOrWhiteSpace(latest))
                {
                    InternetError = false;
                    int LTVval, SWVal, FWval;
                    var LTVsplit = latest.Split('.');
                    // Uses the same packing as GetCurrentSW: a published "3.3.005" becomes 33005,
                    // which exceeds 32018 for a 3.2.18 build, so the update prompt appears. Text
                    // that is not in three parts becomes 10000, which is greater only than builds
                    // with major version 0.
                    if (LTVsplit.Length != 3)
                    {
                        LTVval = 10000;
                        SWVal = 0;
                        FWval = 0;
                    }
                    else
                    {
                        LTVval = int.Parse(LTVsplit[0]) * 10000;
                        SWVal = int.Parse(LTVsplit[1]) * 1000;
                        FWval = int.Parse(LTVsplit[2]);
                    }
                    int latestVersionVal = LTVval + SWVal + FWval;
                    int SW = GetCurrentSW();
                    if (latestVersionVal > SW)
                    {
                        // Marking the software as outdated makes RefreshUnit demand matching
                        // firmware and software instead of offering firmware updates.
                        LastSoftware = false;

                        SystemSounds.Exclamation.Play();

                        if (MessageBox.Show(
                            String.Format(Resource.NewSoftwareText, GetCurrentVersion(), latest),
                            Resource.NewSoftware, MessageBoxButton.OKCancel, MessageBoxImage.Question,
                            MessageBoxResult.OK) == MessageBoxResult.OK)
                        {
                            // LatestVersionURL is a format string whose {0} placeholder receives
                            // the published version text.
                            var url = String.Format(ConfigurationManager.AppSettings["LatestVersionURL"], latest);
                            Downloader downloader = new Downloader(url, GetCurrentVersion(), latest);
                            downloader.ShowDialog();
                        }
                        else
                        {
                            MessageBox.Show(Resource.NewSoftwareDiscard, Resource.Warning,
                                MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                        }
                    }
                }
            }

            // useTcp is read from the read-only ConfigurationManager settings rather than from
            // _configuration; WIFI mode forces it on.
            var useTcp = ConfigurationManager.AppSettings["useTcp"];

            if (((App)Application.Current).IsWIFI)
                useTcp = "true";

            // TCP path: no Disconnection handler is attached, and if the first refresh does not
            // find exactly one unit the process ends after a message.
            if (useTcp != null && useTcp.ToLower() == "true")
            {
                _unitManager = new UnitManager(new TcpChannel());
                _DemoMode = false;
                if (!RefreshUnit())
                {
                    MessageBox.Show("Cannot communicate with unit with TCP", "Error", MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    Environment.Exit(0);
                }
            }
            else
            {
                // initial unit
                var channel = new HidChannel();
                // HID path: Disconnection is subscribed before the first RefreshUnit, so a
                // connection lost later goes through UnitManagerDisconnection. If the first
                // refresh fails, UnitManagerDisconnectGui loops until a unit is found or the user
                // quits.
                if (channel.IsAvailable)
                {
                    channel.Connect();
                    _unitManager = new UnitManager(channel);
                    _unitManager.Disconnection += UnitManagerDisconnection;
                    _DemoMode = false;
                    if (!RefreshUnit()) 
                        UnitManagerDisconnectGui();
                }
                else
                {
                    // Serial path. Unless GoDemoMode is set, the port scanning window stays
                    // visible while ComSelection is constructed, seeded with the port last saved
                    // under comPort. The chosen port is then read from the static
                    // ComSelection.selectedCom. With GoDemoMode, comPort keeps its current value,
                    // which is null at startup, so demo mode follows.
                    if (!((App)Application.Current).GoDemoMode)
                    {
                        PortScanning p = new PortScanning();
                        p.Show();
                        comPort = null;
                        if (_configuration.AppSettings.Settings.AllKeys.Contains("comPort")) comPort = _configuration.AppSettings.Settings["comPort"].Value;
                        ComSelection fm = new ComSelection(comPort);
                        comPort = ComSelection.selectedCom;
                        p.Close();
                    }

                    // An empty or null port means no unit and therefore demo mode. Otherwise the
                    // port is stored under comPort for the next start, adding the key if it is
                    // missing.
                    if (comPort == "" || comPort == null)
                    {
                        _DemoMode = true;
                    }
                    else
                    {
                        _DemoMode = false;
                        if (_configuration.AppSettings.Settings.AllKeys.Contains("comPort"))
                            _configuration.AppSettings.Settings["comPort"].Value = comPort;
                        else
                            _configuration.AppSettings.Settings.Add("comPort",comPort);
                    }
                    // On this path only, missing defaults are added: SampleRate 500,
                    // StartInterface Basic, and LogChannel11 set to the numeric value of
                    // LogType.Log15. OEM is read into oemStr when present.
                    if (_configuration.AppSettings.Settings.AllKeys.Contains("OEM")) oemStr = _configuration.AppSettings.Settings["OEM"].Value;
                    if (!_configuration.AppSettings.Settings.AllKeys.Contains("SampleRate"))
                        _configuration.AppSettings.Settings.Add("SampleRate", "500");

                    if (!_configuration.AppSettings.Settings.AllKeys.Contains("StartInterface"))
                        _configuration.AppSettings.Settings.Add("StartInterface", "Basic");

                    if (!_configuration.AppSettings.Settings.AllKeys.Contains("LogChannel11"))
                        _configuration.AppSettings.Settings.Add("LogChannel11", ((ushort)LogType.Log15).ToString());

                }
                // Demo mode: the stored UnitType is cleared every time. Because unitType is still
                // empty here unless set earlier in this process, FunitSelect asks for a unit type,
                // and closing it without a choice exits the process. The else branch only sets the
                // visibility flag that FunitSelect exposes.
                if (_DemoMode)
                {
                    if (!_configuration.AppSettings.Settings.AllKeys.Contains("UnitType"))
                        _configuration.AppSettings.Settings.Add("UnitType", "");
                    else
                        _configuration.AppSettings.Settings["UnitType"].Value = "";
                    if (unitType == "")
                    {
                        FunitSelect fs = new FunitSelect(IsUnitVisible);
                        fs.ShowDialog();
                        if (fs.noUnitChosen)
                            Environment.Exit(0);
                        _configuration.AppSettings.Settings["UnitType"].Value = unitType;
                    }
                    else
                    {
                        if (unitType == "BrainMicro")
                            FunitSelect.isUnitVisible = Visibility.Hidden;
                        else
                            FunitSelect.isUnitVisible = Visibility.Visible;
                    }

                    // UseAllModels is turned on by the key entered in the About box; only the
                    // exact value "Yes" enables it.
                    bool useAllModels = false;
                    if (_configuration.AppSettings.Settings.AllKeys.Contains("UseAllModels"))
                        useAllModels = _configuration.AppSettings.Settings["UseAllModels"].Value == "Yes";

                    // The view model is backed by GetSetValueMock instead of a unit. The embedded
                    // DefaultValues.mtr resource is then loaded into it through
                    // LoadXmlConfiguration.
                    var brain = new Models.Brain(new GetSetValueMock());
                    _brainViewModel = new BrainViewModel(brain, useAllModels);
                    // In demo mode the serial slot of TitleFormat holds the DEMO MODE banner and
                    // the port slot is empty. A marker is appended for each active start-up mode.
                    Title = String.Format(Resource.TitleFormat, brain.Interface.Version, "*** DEMO MODE ***",
                        Customizer.ProductName,
                        "", GetCurrentVersion())
                        + (((App)Application.Current).IsDevelopers ? "PASSWORD MODE" : "")
                        + (((App)Application.Current).IsUSB4X ? " USB4X" : "")
                        + (((App)Application.Current).IsWIFI ? " WIFI" : "")
                        + (((App)Application.Current).NoCheckVolt ? " NO CHECK VOLT" : "")
                        + (((App)Application.Current).GoDemoMode ? " GO DEMO MODE" : "")
                        ;
                    _brainViewModel.IsFactoryReset = true;
                    this.DataContext = _brainViewModel;
                    content.Content = GetView(_brainViewModel);

                    // The resource name must match the embedded file's namespace-qualified name. A
                    // missing resource yields a null stream, and constructing the StreamReader
                    // then throws.
                    using (var s = Assembly.GetExecutingAssembly().GetManifestResourceStream("SolvoNia.File.DefaultValues.mtr"))
                    {
                        using (var r = new StreamReader(s))
                        {
                            var config = XmlSerializer.Deserialize(s) as XmlConfig;
                            _brainViewModel.LoadXmlConfiguration(config, true, true, true, true, false);
                        }
                    }
                    // For BrainStd and BrainMicro, ESC telemetry is forced to none after the
                    // defaults are loaded, overriding the value from the file.
                    if (unitType.Equals("BrainStd") || unitType.Equals("BrainMicro"))
                        _brainViewModel.Common.Governor.ESCTelemetry = GovernorViewModel.ESCTelemetryType.NoESCTelemetry;
                }

                else if (comPort != null)
                {
                    // Real serial unit: unlike the HID path, a failed first refresh ends the
                    // process instead of waiting for a reconnection.
                    var comChannel = new SerialChannel(comPort);
                    _unitManager = new UnitManager(comChannel);
                    _unitManager.Disconnection += UnitManagerDisconnection;
                    if (!RefreshUnit())
                    {
                        MessageBox.Show("Cannot communicate with unit", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        Environment.Exit(0);
                    }

                    // Factory reset
                    if (IsFactoryReset())
                    {
                        // IsFactoryReset returns true only when every parameter it checks still
                        // holds its reset value; in that case the view model is flagged and the
                        // user is warned.
                        _brainViewModel.IsFactoryReset = true;
                        MessageBox.Show(Resource.FactoryResetStartUp, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);

                    }

                    try
                    {
                        // Drains the remote command queue for this serial. Each GetCommand result
                        // holds an id at index 0 and a code at index 1, and the loop repeats until
                        // an empty list comes back. Code 15 is acknowledged with SetCommand and
                        // then runs a factory reset; code 200 is acknowledged and then resets the
                        // hidden flight times and counters. Any other code is sent to the unit
                        // first, then acknowledged, followed by a two second pause. Any exception
                        // ends the loop silently.
                        var serial = _brainViewModel.Interface.GetSerialFromUserCode();

                        var client = new BrainUpdateSoapClient();
                        var commandsList = client.GetCommand(serial);

                        while (commandsList.Count != 0)
                        {
                            if (commandsList[1] == "15")
                            {
                                client.SetCommand(serial, Convert.ToInt32(commandsList[0]));
                                _brainViewModel.FactoryReset();
                            }

                            else if (commandsList[1] == "200")
                            {
                                client.SetCommand(serial, Convert.ToInt32(commandsList[0]));
                                // azzeramento ore volo non visibili
                                _brainViewModel.Common.ResetFlightTime2();
                                _brainViewModel.Common.ResetFlightTime3();
                                _brainViewModel.Common.ResetFlightTime4();
                                _brainViewModel.Common.ResetFlightTime5();
                                _brainViewModel.Common.ResetFlightCounters();
                            }
                            else
                            {
                                _brainViewModel.SendRemoteCommand(commandsList[1]);
                                client.SetCommand(serial, Convert.ToInt32(commandsList[0]));
                                Thread.Sleep(2000);
                            }
                            commandsList = client.GetCommand(serial);
                        }
                    }
                    catch (Exception)
                    {
                    }

                }
            }

            // Settings

            if (_configuration.AppSettings.Settings["FullScreen"].Value == "Yes")
            {
                // Both branches maximize the window; the setting only decides whether the border
                // is removed and the menu item checked. The FullScreen key is read without a
                // check, so it must exist in the configuration.
                WindowState = WindowState.Maximized;
                WindowStyle = WindowStyle.None;
                fullScreenItem.IsChecked = true;
            }
            else
            {
                WindowState = WindowState.Maximized;
                WindowStyle = WindowStyle.SingleBorderWindow;
            }
            
            // Each timer fires on the next dispatcher pass at Send priority and is stopped in its
            // own tick handler. Through them, the static methods ResetConnection and
            // ForceRefreshPotentiometers reach this window's state on the UI thread. Until this
            // point both static fields are null, and ForceRefreshPotentiometers tests for that.
            ResetTimer = new DispatcherTimer(DispatcherPriority.Send);
            ResetTimer.Tick += ResetTimer_Tick;
            ResetTimer.Interval = TimeSpan.FromMilliseconds(1);

            ForceRefreshTimer = new DispatcherTimer(DispatcherPriority.Send);
            ForceRefreshTimer.Tick += ForceRefreshTimer_Tick;
            ForceRefreshTimer.Interval = TimeSpan.FromMilliseconds(1);
            // Help menu entries depend on the product name. Non-Brain products hide online help
            // and support. Brain hides the other FAQ entry and, for BrainMicro and BrainStd,
            // disables the support item and shows it in bold red.
            if (!Customizer.ProductName.Equals("Brain"))
            {
                HelpOnline.Visibility = Visibility.Collapsed;
                MenuSupport.Visibility = Visibility.Collapsed;
            }
            else
            {
                PridarixOnlineFAQ.Visibility = Visibility.Collapsed;
                if (unitType == "BrainMicro" || unitType == "BrainStd")
                {
                    MenuSupport.IsEnabled = false;
                    MenuSupport.Foreground = new SolidColorBrush(Colors.Red);
                    MenuSupport.FontWeight = FontWeights.Bold;
                }
            }
        }

        /// <summary>
        /// Held by ForceRefreshTimer_Tick while it rewrites CalibrationPar2Update and refreshes one
        /// section.
        /// </summary>
        private readonly object RefreshLock = new object();

        /// <summary>
        /// Enforces a single instance, lengthens tooltip timing for every element, applies the
        /// stored language (or records the current one), and then builds the XAML and the language
        /// menu. The cultures are set before InitializeComponent and SetLanguageMenu, which reads
        /// Resource strings for its menu headers.
        /// </summary>
        public MainWindow()
        {
            #region Check Startup

            var me = Process.GetCurrentProcess();
            var thisprocessname = me.ProcessName;

            // is it VS
            var procs = new List<Process>();

            // When the process name carries the .vshost suffix, the base name is used for the
            // search and this process is added by hand, because it would not be listed under the
            // base name. The count below then includes both.
            if (thisprocessname.EndsWith(".vshost"))
            {
                thisprocessname = thisprocessname.Remove(thisprocessname.IndexOf(".vshost",
                    StringComparison.Ordinal));
                procs.Add(me);
            }

            procs.AddRange(Process.GetProcessesByName(thisprocessname));

            // More than one process means another copy is running. The code waits up to 200 ms for
            // that copy to be idle, restores and brings forward its main window, and exits this
            // process without showing anything.
            if (procs.Count() > 1)
            {
                var other = procs.FirstOrDefault(p => p != me);

                if (other == null)
                    throw new Exception();

                other.WaitForInputIdle(200);

                ShowWindowAsync(new HandleRef(null, other.MainWindowHandle), SW_RESTORE);
                SetForegroundWindow(other.MainWindowHandle);

                Environment.Exit(0);
            }
            #endregion

            // Overriding metadata on DependencyObject affects every element in the process:
            // tooltips stay up indefinitely and appear after 500 ms. OverrideMetadata may be
            // called only once per type, so constructing a second MainWindow would throw here.
            ToolTipService.ShowDurationProperty.OverrideMetadata(typeof(DependencyObject), new FrameworkPropertyMetadata(Int32.MaxValue));
            ToolTipService.InitialShowDelayProperty.OverrideMetadata(typeof(DependencyObject), new FrameworkPropertyMetadata(500));

            // A stored Langage sets the formatting culture, the UI culture and the resource
            // culture. Without one, the current two-letter UI language, for example "de", is
            // stored and only the resource culture is set.
            if (_configuration.AppSettings.Settings.AllKeys.Contains("Langage"))
            {

                string sCountry = _configuration.AppSettings.Settings["Langage"].Value;

                Thread.CurrentThread.CurrentCulture = new CultureInfo(sCountry);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(sCountry);


                Resource.Culture = new CultureInfo(sCountry);
            }
            else
            {

                _configuration.AppSettings.Settings.Add(new KeyValueConfigurationElement("Langage", Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName));
                Resource.Culture = new CultureInfo(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);

            }

            InitializeComponent();

            SetLanguageMenu();
        }

        /// <summary>
        /// Can be raised off the UI thread, so the recovery work is queued to the dispatcher
        /// instead of running inline. UploadMethod also calls this method from its worker thread
        /// after flashing.
        /// </summary>
        private void UnitManagerDisconnection(object sender, EventArgs args)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                new Action(UnitManagerDisconnectGui));
        }

        /// <summary>
        /// Disables the view and stops auto refresh, then loops on RefreshUnit until exactly one
        /// unit is found. Each failed attempt shows DisconnectionForm modally: a false result exits
        /// the process, and any other result clears the form and retries. The Logs view cache is
        /// dropped and interface logs are disabled, so the next view is built fresh. The loop runs
        /// on the UI thread, so it returns only when a unit answers or the process ends.
        /// </summary>
        private void UnitManagerDisconnectGui()
        {
            if (_brainViewModel != null)
                _brainViewModel.Info.AutoRefresh = false;
            content.IsEnabled = false;

            // Usb
            while (!RefreshUnit())
            {
                #region Popup Window connection

                if (PopUpDisconnectionForm == null)
                {
                    // Owner is set only after this window has loaded, because WPF throws when a
                    // dialog's owner has never been shown, as during OnInitialized.
                    PopUpDisconnectionForm = new DisconnectionForm { Owner = IsLoaded ? this : null };
                    LogsStaticView = null;
                    if (_brainViewModel != null)
                        _brainViewModel.InterfaceLogsEnable = false;
                    try
                    {
                        var result = PopUpDisconnectionForm.ShowDialog();

                        if (result == false)
                            Environment.Exit(0);
                        else
                            PopUpDisconnectionForm = null;
                    }
                    catch
                    {
                        // ignored
                    }

                }
                #endregion
            }
            if (_brainViewModel != null)
                _brainViewModel.Info.AutoRefresh = true;
            content.IsEnabled = true;
        }

        /// <summary>
        /// Non-null only while the disconnection dialog is open, which stops the retry loop from
        /// opening a second one.
        /// </summary>
        private DisconnectionForm PopUpDisconnectionForm;
        private object LogsStaticView;

        /// <summary>
        /// Rescans the channel. When exactly one unit answers, it reads the serial and version into
        /// the statics, derives unitType, copies the serial to the clipboard, updates the title,
        /// and replaces the view model and view. It then applies the version policy. Outdated
        /// software requires firmware and software to match to the tens; otherwise, when online,
        /// the firmware is compared with the latest release and Upload may start. It returns false
        /// only for a unit count other than one, and some policy failures exit the process.
        /// </summary>
        public bool RefreshUnit()
        {
            if (_unitManager != null)
            {
                _unitManager.RefreshConnections();
                if (_unitManager.UnitCount != 1)
                    return false;
                {
                    var unit = _unitManager[0];
                    var firmwareVersion = unit.Version;

                    SerialNumeric = unit.GetSerialFromUserCode();
                    SerialNumber = SerialNumeric.ToString("X16");

                    Batch_Produzione = unit.GetSerialFromUserCode().ToString("X16").Substring(0, 4);
                    FwVersion = unit.Version;
                    unitType = GetUnitType(SerialNumber);

                    // The clipboard can be held by another process, and Clipboard.SetText then
                    // throws, so the copy is best effort.
                    try 
                    {
                        Clipboard.SetText(SerialNumber);
                    }
                    catch
                    {
                        //Clipboard Error
                    }
                    if (unitType == "BrainMicro")
                        FunitSelect.isUnitVisible = Visibility.Hidden;
                    else
                        FunitSelect.isUnitVisible = Visibility.Visible;

                    // The localized TitleFormat combines the firmware version, hex serial, product
                    // name, COM port (null on HID or TCP, which formats as empty) and software
                    // version. A marker follows for each active start-up mode.
                    Title = String.Format(Resource.TitleFormat, firmwareVersion,
                    unit.GetSerialFromUserCode().ToString("X16"), Customizer.ProductName, comPort, GetCurrentVersion())
                    + (((App)Application.Current).IsDevelopers ? " PASSWORD MODE" : "")
                    + (((App)Application.Current).IsUSB4X ? " USB4X" : "")
                    + (((App)Application.Current).IsWIFI ? " WIFI" : "")
                    + (((App)Application.Current).NoCheckVolt ? " NO CHECK VOLT" : "")
                    + (((App)Application.Current).GoDemoMode ? " GO DEMO MODE" : "")
                        ;

                    var brain = new Models.Brain(unit);

                    // The previous view model is disposed before its replacement is created and
                    // bound. Code still holding the old instance after a refresh is working with a
                    // disposed object.
                    _brainViewModel?.Dispose();

                    bool useAllModels = false;
                    if (_configuration.AppSettings.Settings.AllKeys.Contains("UseAllModels"))
                        useAllModels = _configuration.AppSettings.Settings["UseAllModels"].Value == "Yes";
                    _brainViewModel = new BrainViewModel(brain, useAllModels);

                    this.DataContext = _brainViewModel;
                    content.Content = GetView(_brainViewModel);

                    // Advanced is the only view that turns HighSpeed on, matching GoToAdvanced.
                    if (_configuration.AppSettings.Settings.AllKeys.Contains("StartInterface"))
                    {
                        if (_configuration.AppSettings.Settings["StartInterface"].Value == "Advanced")
                            _brainViewModel.Info.HighSpeed = true;
                    }

                    // A version ending in .999 counts as factory firmware only for non-developers.
                    // It selects the factory text in the update prompt, and Upload exits the
                    // process if the user then cancels the firmware choice.
                    bool isFactoryFirmware = false;
                    if (FwVersion.EndsWith(".999"))
                    {
                        if (!((App)Application.Current).IsDevelopers)
                            isFactoryFirmware = true;
                    }


                    // Developer check of the servo voltage reading. A reading under 1 gets two
                    // seconds to change, and a reading outside 4.5 to 15 shows a warning; versions
                    // containing BL are skipped.
                    if (((App)Application.Current).IsDevelopers)
                    {
                        if (_brainViewModel.Info.ServoVoltage < 1) Thread.Sleep(2000);
                        if(!FwVersion.Contains("BL"))
                        if (_brainViewModel.Info.ServoVoltage<4.5 ||
                            _brainViewModel.Info.ServoVoltage>15)//Error detection on resistive partition R1/R2
                            MessageBox.Show("Problemi nella partizione resistiva R1/R2", Resource.Warning,
                                            MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                    }
                    

                    // Worked example: software 3.2.18 packs to 32018 and firmware "BRAIN 3.2.015"
                    // to 32015. Integer division by 10 followed by multiplication by 10 gives
                    // 32010 for both, so they match and LastFirmware is cleared. Firmware 3.2.025
                    // gives 32020, so the warning is shown and the process exits.
                    if (!LastSoftware)
                    {
                        var SWVal = GetCurrentSW();
                        var FWVal = GetCurrentFW(firmwareVersion);

                        if ((FWVal / 10) * 10 != (SWVal / 10) * 10)
                        {
                            MessageBox.Show(Resource.SWAndFWDifferentNoLastSW, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                            Environment.Exit(0);
                        }
                        LastFirmware = false;
                    }
                    else if(!InternetError)
                    {
                        // For BrainStd and BrainMicro the downloaded text is replaced by a fixed
                        // BRAIN version string. Those units are compared against it whether or not
                        // the download succeeded.
                        var latest = GetUrlString("http://updates.example/Software/LatestFirmware.txt");
                        if (unitType.Equals("BrainStd") || unitType.Equals("BrainMicro"))
                        //verify StandardBrain
                            latest = "BRAIN 3.2.060";

                        if (!string.IsNullOrWhiteSpace(latest))
                        {
                            InternetError = false;

                            int LTVval, SWVal, FWval, FWval2;
                            var latestVersion = latest;
                            // Only the BRAIN prefix is removed from the latest text, while the
                            // unit's version below also drops BRAIN2 and QUAD. Example: a latest
                            // "BRAIN 3.4.050" packs to 34050 and a unit reporting "BRAIN2 3.3.010"
                            // packs to 33010, so an update is offered.
                            if (latestVersion.StartsWith("BRAIN "))
                                latestVersion = latestVersion.Remove(0, "BRAIN ".Length);

                            var LTVsplit = latestVersion.Split('.');
                            if (LTVsplit.Length != 3)
                            {
                                LTVval = 10000;
                                SWVal = 0;
                                FWval = 0;
                            }
                            else
                            {
                                LTVval = int.Parse(LTVsplit[0]) * 10000;
                                SWVal = int.Parse(LTVsplit[1]) * 1000;
                                FWval = int.Parse(LTVsplit[2]);
                            }
                            int FWvaluelatest = LTVval + SWVal + FWval;

                            var versionNumber = firmwareVersion;
                            if (versionNumber.StartsWith("BRAIN "))
                                versionNumber = versionNumber.Remove(0, "BRAIN ".Length);

                            if (versionNumber.StartsWith("BRAIN2 "))
                                versionNumber = versionNumber.Remove(0, "BRAIN2 ".Length);

                            if (versionNumber.StartsWith("QUAD "))
                                versionNumber = versionNumber.Remove(0, "QUAD ".Length);

                            var FWsplit = versionNumber.Split('.');
                            if (FWsplit.Length != 3)
                            {
                                LTVval = 10000;
                                SWVal = 0;
                                FWval = 0;
                            }
                            else
                            {
                                LTVval = int.Parse(FWsplit[0]) * 10000;
                                SWVal = int.Parse(FWsplit[1]) * 1000;
                                FWval = int.Parse(FWsplit[2]);
                            }
                            FWval2 = LTVval + SWVal + FWval;
                            // Non-developers: a version that starts with BL after prefix removal
                            // forces a mandatory upload. An older application version shows the
                            // warning and then starts an optional upload. The default selection
                            // joins the unit's first word with the number from the latest text, so
                            // "BRAIN2 3.3.010" and "BRAIN 3.4.050" give "BRAIN2 3.4.050".
                            if (!((App)Application.Current).IsDevelopers)
                            {
                                if (versionNumber.StartsWith("BL"))
                                {
                                    MessageBox.Show(Resource.FirmwareBootLoader, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                                    LastFirmware = false;
                                    var latest2 = latest.Split(' ');
                                    var firmwareVersionParts = firmwareVersion.Split(' ');
                                    Upload(versionNumber, firmwareVersionParts[0] + " " + latest2[1], true);
                                }
                                else if ((!string.IsNullOrWhiteSpace(latest)) && FWval2 < FWvaluelatest)
                                    if (
                                        MessageBox.Show(isFactoryFirmware ? Resource.FirmwareVerFactory : Resource.NewFirmware,
                                                        Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning,
                                                        MessageBoxResult.OK) == MessageBoxResult.OK)
                                    {
                                        LastFirmware = false;
                                        var latest2 = latest.Split(' ');
                                        var firmwareVersionParts = firmwareVersion.Split(' ');
                                        Upload(versionNumber, firmwareVersionParts[0] + " " + latest2[1], false);
                                    }
                            }

                            else //Developers
                            {
                                // Developers get only the BL case; a newer application firmware is
                                // not offered to them here.
                                if (versionNumber.StartsWith("BL"))
                                {
                                    MessageBox.Show(Resource.FirmwareBootLoader, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                                    LastFirmware = false;
                                    var latest2 = latest.Split(' ');
                                    var firmwareVersionParts = firmwareVersion.Split(' ');
                                    Upload(versionNumber, firmwareVersionParts[0] + " " + latest2[1], true);
                                }
                            }

                            // Returns as soon as the online comparison has run, so the offline
                            // checks below apply only when no latest text was obtained.
                            return true;
                        }

                        // Online at startup but no firmware text now: after the same prefix
                        // removal, non-developers on a BL version or a .999 version see a message
                        // and the process exits.
                        if (!((App)Application.Current).IsDevelopers)
                        {
                            if (firmwareVersion.StartsWith("BRAIN "))
                                firmwareVersion = firmwareVersion.Remove(0, "BRAIN ".Length);

                            if (firmwareVersion.StartsWith("BRAIN2 "))
                                firmwareVersion = firmwareVersion.Remove(0, "BRAIN2 ".Length);

                            if (firmwareVersion.StartsWith("QUAD "))
                                firmwareVersion = firmwareVersion.Remove(0, "QUAD ".Length);
                            if (firmwareVersion.StartsWith("BL"))
                            {
                                MessageBox.Show(Resource.FirmwareBootLoaderNoInternet, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                                Environment.Exit(0);
                            }

                            if (FwVersion.EndsWith(".999"))
                            {
                                MessageBox.Show(Resource.FirmwareVerFactory, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                MessageBox.Show(Resource.NoInternetAccess, Resource.Oups, MessageBoxButton.OK, MessageBoxImage.Information);
                                Environment.Exit(0);
                            }

                        }
                        return true;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Saves the configuration before base handling, so every setting changed in this session
        /// persists. It then disposes the view model before the unit manager it uses.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            _configuration.Save(ConfigurationSaveMode.Modified);
            base.OnClosing(e);
            _brainViewModel?.Dispose();
            _unitManager?.Dispose();
        }

        /// <summary>
        /// Stops any checking in progress. For a real unit that was reached online by a
        /// non-developer, it sends a statistics record for the serial to the web service. It
        /// finishes by ending the process with Environment.Exit.
        /// </summary>
        private void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_brainViewModel.IsChecking == true) _brainViewModel.IsChecking = false;

            if (!_DemoMode)
            {
                #region Statistics

                if (!InternetError)
                {
                        if (!((App)Application.Current).IsDevelopers)
                        {
                            try
                            {
                                var serial = _brainViewModel.Interface.GetSerialFromUserCode();
                                var client = new BrainUpdateSoapClient();
                                // The record carries the model, servo, receiver, battery, motor,
                                // blade and transmitter choices along with the installed UI
                                // culture name and the flight counters. Any failure is ignored, so
                                // it does not stop closing.
                                client.SetStatistics7(serial, (int)_brainViewModel.Common.Receiver.RxType,
                                        _brainViewModel.Common.FlightCount, _brainViewModel.BladeSizeIcon,
                                        _brainViewModel.ModelDescription,
                                        _brainViewModel.Common.Servos.CyclicServoType,
                                        _brainViewModel.Common.Servos.TailServoType, _brainViewModel.BatteryType,
                                        _brainViewModel.MotorType, _brainViewModel.EscType,
                                        _brainViewModel.BladesType,
                                        _brainViewModel.TailBladeType, _brainViewModel.TransmitterType,
                                        (int)_brainViewModel.ModelType,
                                        CultureInfo.InstalledUICulture.Name, _brainViewModel.TrasmitterModeType, _brainViewModel.GetGyroType(),
                                        _brainViewModel.Common.Governor.IsElectric,
                                        _brainViewModel.Common.FlightTimeLow, _brainViewModel.Common.FlightTimeHigh);
                            }
                            catch
                            {
                            }
                        }
                }
                #endregion
            }
            Environment.Exit(0);
        }

        /// <summary>
        /// Each view handler stores its choice in StartInterface, so the same view opens at the
        /// next start, rebuilds the content through GetView, and sets HighSpeed, which only
        /// Advanced turns on.
        /// </summary>
        private void GoToBasic(object sender, RoutedEventArgs e)
        {
            _configuration.AppSettings.Settings["StartInterface"].Value = "Basic";
            content.Content = GetView(_brainViewModel);
            _brainViewModel.Info.HighSpeed = false;
        }

        private void GoToAdvanced(object sender, RoutedEventArgs e)
        {
            _configuration.AppSettings.Settings["StartInterface"].Value = "Advanced";
            content.Content = GetView(_brainViewModel);
            _brainViewModel.Info.HighSpeed = true;
        }

        private void GoToLogs(object sender, RoutedEventArgs e)
        {
            _configuration.AppSettings.Settings["StartInterface"].Value = "Logs";
            content.Content = GetView(_brainViewModel);
            _brainViewModel.Info.HighSpeed = false;
        }

        private void GoToCounters(object sender, RoutedEventArgs e)
        {
            _configuration.AppSettings.Settings["StartInterface"].Value = "Counters";
            content.Content = GetView(_brainViewModel);
            _brainViewModel.Info.HighSpeed = false;
        }

        /// <summary>
        /// Manuals first clears the active image of the menu group; GetView then marks imgManuals
        /// as active.
        /// </summary>
        private void GoToManuals(object sender, RoutedEventArgs e)
        {
            ImgButton.RemoveActiveForThisGroup("menu");
            _configuration.AppSettings.Settings["StartInterface"].Value = "Manuals";
            content.Content = GetView(_brainViewModel);
            _brainViewModel.Info.HighSpeed = false;
        }

        private void Quit(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The About box calls KeyEntered when its key is accepted. That stores UseAllModels=Yes,
        /// which takes effect the next time a BrainViewModel is built, for example on reconnect or
        /// restart.
        /// </summary>
        private void ShowAboutBox(object sender, RoutedEventArgs e)
        {
            AboutBox ab = new AboutBox { Owner = this,
                KeyEntered = () =>
                {
                    if (!_configuration.AppSettings.Settings.AllKeys.Contains("UseAllModels"))
                        _configuration.AppSettings.Settings.Add("UseAllModels", "Yes");
                    else
                        _configuration.AppSettings.Settings["UseAllModels"].Value = "Yes";
                    SystemSounds.Exclamation.Play();
                }
            };
            ab.ShowDialog();
        }

        /// <summary>
        /// On .NET Framework, Process.Start uses the shell by default, so a web address opens in
        /// the default browser.
        /// </summary>
        private void OpenWebsite(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(Customizer.Website);
        }

        /// <summary>
        /// This handler and the three after it open fixed download addresses the same way.
        /// </summary>
        private void OpenJeti(object sender, RoutedEventArgs e)
        {
            Process.Start("http://updates.example/software/Brain2Jeti.zip");
        }

        private void OpenFrSky(object sender, RoutedEventArgs e)
        {
            Process.Start("http://updates.example/software/Brain2OpenTX-EdgeTX.zip");
        }

        private void OpenEthos(object sender, RoutedEventArgs e)
        {
            Process.Start("http://updates.example/software/Ethos_Integration.zip");
        }

        private void OpenCrossfire(object sender, RoutedEventArgs e)
        {
            Process.Start("http://updates.example/software/Brain2crossfire.zip");
        }

        /// <summary>
        /// Both modes ask for confirmation with a mode-specific warning, and Cancel returns without
        /// saving. SaveToFile receives an empty file name.
        /// </summary>
        private void Save(object sender, RoutedEventArgs e)
        {
            if (_DemoMode == true)
                if (MessageBox.Show(Resource.SaveConfigDemoMode, Resource.Warning,
                                  MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.Cancel)
                    return;
            if (_DemoMode == false)
                if (MessageBox.Show(Resource.SaveConfigRadioOn, Resource.Warning,
                                  MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.Cancel)
                    return;
            _brainViewModel.SaveToFile("");
        }

        private void SaveDiagnostic(object sender, RoutedEventArgs e)
        {
            _brainViewModel.SaveToFileDiagnostic();
        }

        /// <summary>
        /// Reads the chosen file with DTD processing prohibited and renames the first CommonParam
        /// tagged GovSplupTime to ESCTelemetry. The document is then passed through a MemoryStream
        /// so that XmlSerializer sees the renamed tag. A configuration whose Common Version is 1
        /// goes to LoadParts, and any other version is rejected. A missing Version entry makes Find
        /// return null, which the NullReferenceException handler reports; other errors show their
        /// own message.
        /// </summary>
        private void Load(object sender, RoutedEventArgs e)
        {
            try
            {
                var dlg = new OpenFileDialog
                {
                    DefaultExt = ".mtr",
                    Filter = Resource.FileFilter.Trim()
                };

                bool? result = dlg.ShowDialog();

                if (result == true)
                {
                    ExtraInfoMtr = "File Name: " + Path.GetFileName(dlg.FileName);
                    XmlConfig config;
                    using (FileStream stream = new FileStream(dlg.FileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        using (XmlTextReader reader = new XmlTextReader(stream))
                        {
                            reader.DtdProcessing = DtdProcessing.Prohibit;
                            XmlDocument doc = new XmlDocument();
                            doc.Load(reader);
                            XmlNodeList list = doc.SelectNodes("XmlConfig/Common/CommonParam");
                            foreach (XmlNode ParamElm in list)
                            {
                                // Only the first matching CommonParam is renamed; the break stops
                                // the scan there.
                                if (ParamElm.Attributes["Tag"].Value == "GovSplupTime")
                                {

                                    ParamElm.Attributes["Tag"].Value = "ESCTelemetry";
                                    
                                    break;
                                }
                            }
                            
                            // The edited document is saved to memory and rewound to position 0
                            // before deserializing; without the rewind the serializer would start
                            // reading at the end of the stream.
                            var stream2 = new MemoryStream();

                            doc.Save(stream2);
                            stream2.Flush();
                            stream2.Position = 0;
                            config = XmlSerializer.Deserialize(stream2) as XmlConfig;
                        }
                    }
                    if (config != null)
                    {
                        try
                        {
                            // The Fw entry is optional. Without it, Find returns null, the
                            // exception is swallowed, and ExtraInfoMtr keeps only the file name.
                            ExtraInfoMtr = ExtraInfoMtr + "\nFW Read: " + config.Other.Find(o => o.Tag == "Fw").Value;
                        }
                        catch
                        {
                            // ignored
                        }
                        if (config.Common.Find(o => o.Tag == CommonTag.Version).Value == 1)
                        {
                            var lc = new LoadParts { Brain = _brainViewModel, Config = config, Owner = this };
                            lc.ShowDialog();
                            // Only the Basic view is rebuilt after LoadParts closes; other views
                            // keep their current instance.
                            if (_configuration.AppSettings.Settings["StartInterface"].Value == "Basic")
                                content.Content = GetView(_brainViewModel);
                        }
                        else
                            MessageBox.Show(Resource.ConfigFileNotValid, "Error", MessageBoxButton.OK,
                                            MessageBoxImage.Error);
                    }
                }
            }
            catch (NullReferenceException)
            {
                MessageBox.Show("No version in configuration file", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Menu entry point. It removes one BRAIN, BRAIN2 or QUAD prefix from FwVersion, so "QUAD
        /// 3.3.010" becomes "3.3.010", and uploads with no default selection and no mandatory flag.
        /// </summary>
        private void Upload(object sender, RoutedEventArgs e)
        {
            var firmwareVersion = FwVersion;
            if (firmwareVersion.StartsWith("BRAIN "))
                firmwareVersion = firmwareVersion.Remove(0, "BRAIN ".Length);

            if (firmwareVersion.StartsWith("BRAIN2 "))
                firmwareVersion = firmwareVersion.Remove(0, "BRAIN2 ".Length);

            if (firmwareVersion.StartsWith("QUAD "))
                firmwareVersion = firmwareVersion.Remove(0, "QUAD ".Length);
            Upload(firmwareVersion);
        }

        /// <summary>
        /// Checks the servo voltage, disables the view, fetches the firmware tree for the serial,
        /// and lets the user choose a firmware. It then downloads the file and calibration and
        /// starts UploadMethod on a new thread with a progress window. Every early return
        /// re-enables the view and auto refresh. After an empty tree or a cancelled choice the unit
        /// is told to jump to user code, and on .999 firmware a cancel exits the process instead.
        /// unitFW is expected without the family prefix.
        /// </summary>
        private void Upload(string unitFW = "", string defaultSelection = null,bool MandatoryUpdate = false)
        {
            // A reading below 1 gets two seconds before the check. Unless the version starts with
            // BL or NoCheckVolt is set, a reading below 4.4 refuses the upload.
            if (_brainViewModel.Info.ServoVoltage < 1) Thread.Sleep(2000);
            if (!unitFW.StartsWith("BL"))
            {

                if (!((App)Application.Current).NoCheckVolt)
                {
                    if (_brainViewModel.Info.ServoVoltage < 4.4)
                    {
                        MessageBox.Show(Resource.FwUpdVoltageError, Resource.Oups, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                }
            }
            if (_configuration.AppSettings.Settings["StartInterface"].Value == "Basic")
            {
                _configuration.AppSettings.Settings["StartInterface"].Value = "Basic";
                content.Content = GetView(_brainViewModel);
            }

            // From here the view stays disabled until an early return restores it or UploadMethod
            // re-enables it after flashing.
            content.IsEnabled = false;
            _brainViewModel.Info.AutoRefresh = false;

            using (var client = new BrainCustomerClient())
            {
                var serial = _brainViewModel.Interface.GetSerialFromUserCode();
    
                // A zero serial gets one retry after two seconds; a second zero is passed on
                // unchanged.
                if (serial == 0)
                {
                    Thread.Sleep(2000);
                    serial = _brainViewModel.Interface.GetSerialFromUserCode();
                }

                try
                {
                   var gyroType = _brainViewModel.Interface.GetGyroType();
                    var firmwareList = client.GetFirmwareTree(serial).ToList();

                    if (firmwareList == null || !firmwareList.Any())
                    {
                        MessageBox.Show(_DemoMode ? Resource.NoFirmwareDemo : Resource.NoFirmware,
                                                  Resource.UpToDate, MessageBoxButton.OK,
                                                  MessageBoxImage.Information);

                        _brainViewModel.Interface.JumpToUserCode();
                        content.IsEnabled = true;
                        _brainViewModel.Info.AutoRefresh = true;
                        return;
                    }
                    // For units other than BrainStd and BrainMicro whose gyro type is "018", names
                    // that pack to between 11000 and 34049 are dropped. For example, "3.3.010"
                    // (33010) is removed, while "3.4.050" (34050) and "1.0.999" (10999) stay, as
                    // do names not in three parts (10000).
                    if (!unitType.Equals("BrainStd") && !unitType.Equals("BrainMicro"))
                    {
                        if (_brainViewModel.Interface.GetGyroType().Equals("018"))
                        {
                            foreach (var firmware in firmwareList)
                            {
                                foreach (var FwName in firmware.FirmwareNames)
                                {
                                    if (GetCurrentFW(FwName) < 34050)
                                        if (GetCurrentFW(FwName) > 10999)
                                            firmware.FirmwareNames = firmware.FirmwareNames.Where(w => w != FwName).ToArray();
                                }
                            }
                        }
                    }


                    // The dialog receives the current version and the mandatory flag. A result
                    // other than true, or an empty selection, counts as a cancel.
                    FirmwareTreeSelect fts = new FirmwareTreeSelect(firmwareList, defaultSelection, FwVersion, MandatoryUpdate);
                    if (fts.ShowDialog() != true || string.IsNullOrEmpty(fts.SelectedFirmware))
                    {
                        if (FwVersion.EndsWith(".999"))
                            Environment.Exit(0);
                        _brainViewModel.Interface.JumpToUserCode();
                        content.IsEnabled = true;
                        _brainViewModel.Info.AutoRefresh = true;
                        return;
                    }

                    // The firmware arrives as a list of byte blocks, which is passed unchanged to
                    // UploadFirmware on the worker thread.
                    var fwFile = client.GetFirmware(serial, fts.SelectedFirmware).ToList();

                    var calibration = client.GetCalibration(serial);
                    var t = new Thread(UploadMethod);
                    FirmwareProgress fp;
                    // When Upload runs from RefreshUnit during OnInitialized, this window has not
                    // been shown yet and setting Owner throws. The fallback creates an unowned
                    // progress window and hides the main window, and UploadMethod shows it again
                    // later.
                    try
                    {
                        fp = new FirmwareProgress(FwVersion, fts.SelectedFirmware, GetCurrentVersion())
                        { Owner = this, DataContext = _brainViewModel };
                    }
                    catch (Exception)
                    {
                        fp = new FirmwareProgress(FwVersion, fts.SelectedFirmware, GetCurrentVersion())
                        { DataContext = _brainViewModel };
                        Hide();
                    }
                    fp.Show();
                   
                    // ParameterizedThreadStart takes a single object, so the four values travel as
                    // one Tuple that UploadMethod unpacks.
                    t.Start(new Tuple<List<byte[]>, BrainViewModel, CalibrationData, FirmwareProgress>(fwFile, _brainViewModel, calibration, fp));
                }
                catch (Exception ex2)
                {
                    // The HRESULT of the inner exception selects the message: one specific code
                    // shows the firmware-specific no-internet text, zero adds the exception
                    // message, and any other code shows the general text.
                    int response = Marshal.GetHRForException(ex2.InnerException);
                    if (response == -2146232000)
                        MessageBox.Show(Resource.NoInternetAccessFW, Resource.Oups, MessageBoxButton.OK, MessageBoxImage.Information);
                    else if(response == 0)
                        MessageBox.Show(ex2.Message + " " + Resource.NoInternetAccess , Resource.Oups, MessageBoxButton.OK, MessageBoxImage.Information);
                    else
                        MessageBox.Show(Resource.NoInternetAccess, Resource.Oups, MessageBoxButton.OK, MessageBoxImage.Information);

                    content.IsEnabled = true;
                    _brainViewModel.Info.AutoRefresh = true;
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread started by Upload. It calls VersionUpdate before and after
        /// flashing and queues a reconnect through UnitManagerDisconnection. It closes the progress
        /// window and reports FwVersion to the web service, ignoring failures. It then marshals the
        /// UI work to the dispatcher: clearing the menu group, re-enabling the view, restoring the
        /// main window, and rebuilding the Basic view before showing the About box.
        /// </summary>
        private void UploadMethod(object obj)
        {
            var tag = obj as
                      Tuple<List<byte[]>, BrainViewModel, CalibrationData, FirmwareProgress>;
            // An argument of any other type ends the thread without doing anything.
            if (tag == null)
                return;
            var fw = tag.Item1;
            var brainViewModel = tag.Item2;
            var calibration = tag.Item3;
            var fp = tag.Item4;

            VersionUpdate.BeforeUpdate(brainViewModel);

            brainViewModel.Interface.UploadFirmware(fw);
            // Each pass blocks on an empty Invoke at Background priority, so the UI thread
            // processes all higher-priority work between checks. The wait ends only once the view
            // model's FirmwareChecking reaches 100.0.
            do
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background,
                                                      new Action(delegate { }));
            } while (brainViewModel.FirmwareChecking < 100.0);
            // This queues UnitManagerDisconnectGui on the UI thread, which reconnects and replaces
            // _brainViewModel. This thread keeps using the view model it received in the tuple.
            UnitManagerDisconnection(this, new EventArgs());

            VersionUpdate.AfterUpdate(brainViewModel);

            LastFirmware = true;
            brainViewModel.Info.AutoRefresh = true;

            fp.Dispatcher.Invoke(new Action(fp.Close));

            #region SetUserInfo

            try
            {
                var serial = _brainViewModel.Interface.GetSerialFromUserCode();
                var client = new BrainUpdateSoapClient();
                client.SetFirmwareUpdate(serial, FwVersion);
            }
            catch
            {
                //ignore
            }


            #endregion

            // This message box is shown from the worker thread, with no owner.
            MessageBox.Show(Resource.FirmwareOk, Resource.FirmwareOkCaption);
            content.Dispatcher.Invoke(new Action(() => ImgButton.RemoveActiveForThisGroup("menu")));
            content.Dispatcher.Invoke(new Action(() => content.IsEnabled = true));

            // Show is this window's method. Invoking it through the progress window's dispatcher
            // restores the main window if the fallback in Upload hid it.
            fp.Dispatcher.Invoke(new Action(Show));
            this.Dispatcher.Invoke(new Action(() =>
            {
                LogsStaticView = null;
                _configuration.AppSettings.Settings["StartInterface"].Value = "Basic";
                content.Content = GetView(_brainViewModel);
                ShowAboutBox(null, null);
            }));
        }

        /// <summary>
        /// Stores the menu state as Yes or No before applying it. Unchecking returns to a normal
        /// bordered window, whereas startup always maximizes.
        /// </summary>
        private void ToggleFullScreen(object sender, RoutedEventArgs e)
        {
            _configuration.AppSettings.Settings["FullScreen"].Value = fullScreenItem.IsChecked ? "Yes" : "No";
            if (fullScreenItem.IsChecked == true)
            {
                WindowState = WindowState.Maximized;
                WindowStyle = WindowStyle.None;
            }
            else
            {
                WindowState = WindowState.Normal;
                WindowStyle = WindowStyle.SingleBorderWindow;
            }
        }

        /// <summary>
        /// Runs the view model's factory reset at once, with no confirmation, unlike the log and
        /// unit resets below.
        /// </summary>
        private void FactoryDefault(object sender, RoutedEventArgs e)
        {
            _brainViewModel.FactoryReset();
        }

        /// <summary>
        /// After confirmation, it restores sample rate 20, trigger 1 and a fixed log type for
        /// channels 1 to 10, then calls ForceRefresh on the view model. Channel 11 is left
        /// unchanged.
        /// </summary>
        private void LogsFactoryDefault(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show(Resource.FactoryResetLogs, Resource.Warning, MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (result != MessageBoxResult.OK)
                return;

            _brainViewModel.SampleRate = 20;
            _brainViewModel.LogTrigger = 1;

            _brainViewModel.LogChannel1 = LogType.Log1;
            _brainViewModel.LogChannel2 = LogType.Log5;
            _brainViewModel.LogChannel3 = LogType.Log6;
            _brainViewModel.LogChannel4 = LogType.Log8;
            _brainViewModel.LogChannel5 = LogType.Log16;
            _brainViewModel.LogChannel6 = LogType.Log28;
            _brainViewModel.LogChannel7 = LogType.Log9;
            _brainViewModel.LogChannel8 = LogType.Log10;
            _brainViewModel.LogChannel9 = LogType.Log12;
            _brainViewModel.LogChannel10 = LogType.Log13;
            _brainViewModel.ForceRefresh();
        }

        private void BindingSpektrum(object sender, RoutedEventArgs e)
        {
            _brainViewModel.BindingSpektrum();
        }

        private void GenerateHardFault(object sender, RoutedEventArgs e)
        {
            _brainViewModel.GenerateHardFault();
        }

        private void GenerateTestBootloader(object sender, RoutedEventArgs e)
        {
            _brainViewModel.EnterTestBootloader();
        }

        /// <summary>
        /// Uses the same flash-deleting warning text as the two handlers below; only OK continues.
        /// </summary>
        private void ResetCounters(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show(Resource.LogsFlashDeletingWarning, Resource.Warning, MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK);

            if (result != MessageBoxResult.OK)
                return;
            _brainViewModel.Common.ResetFlightCounters();
        }

        /// <summary>
        /// Takes the view model from DataContext rather than the field, and pauses auto refresh
        /// around ClearFlash. It waits 500 ms on the UI thread before resuming.
        /// </summary>
        private void ResetFlash_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show(Resource.LogsFlashDeletingWarning, Resource.Warning, MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK);

            if (result != MessageBoxResult.OK)
                return;
            BrainViewModel brainViewModel = (this.DataContext as BrainViewModel);

            if (brainViewModel == null)
                return;

            brainViewModel.Info.AutoRefresh = false;

            brainViewModel.ClearFlash();

            Thread.Sleep(500);
            brainViewModel.Info.AutoRefresh = true;

        }

        /// <summary>
        /// Full unit reset after one confirmation. It clears flight times 2 to 5 and the counters,
        /// then clears events, logs and flash, each followed by a modal progress window bound to
        /// the view model. On BrainBT2 and BrainHDBT2 it also resets the Bluetooth name and PIN,
        /// and it ends with a factory reset. Each ShowDialog blocks, so each clear starts only
        /// after the previous progress window closes.
        /// </summary>
        private void ResetUnit_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show(Resource.LogsFlashDeletingWarning, Resource.Warning, MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK);

            if (result != MessageBoxResult.OK)
                return;

            _brainViewModel.Common.ResetFlightTime2();
            _brainViewModel.Common.ResetFlightTime3();
            _brainViewModel.Common.ResetFlightTime4();
            _brainViewModel.Common.ResetFlightTime5();
            _brainViewModel.Common.ResetFlightCounters();

            // addon per cancellare logs e eventi
            _brainViewModel.ClearEvents();
            ProgressDeleteFlash p1 = new ProgressDeleteFlash("");
            p1.DataContext = _brainViewModel;
            p1.ShowDialog();

            _brainViewModel.ClearLogs();
            ProgressDeleteFlash p2 = new ProgressDeleteFlash("");
            p2.DataContext = _brainViewModel;
            p2.ShowDialog();

            _brainViewModel.ClearFlash();
            ProgressDeleteFlash p3 = new ProgressDeleteFlash("");
            p3.DataContext = _brainViewModel;
            p3.ShowDialog();

            if (unitType == "BrainBT2" || unitType == "BrainHDBT2")
            {
                //Reset BT module
                _brainViewModel.SetBluetooth("BRAIN_BT", "0000");
                MessageBox.Show("Reset modulo BT eseguito", Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Question, MessageBoxResult.OK);
            }
            
            _brainViewModel.FactoryReset();
        }

        /// <summary>
        /// The dialog opens with the product name and PIN 0000. The wait cursor covers the blocking
        /// SetBluetooth call and is cleared after it returns.
        /// </summary>
        private void SetBluetooth(object sender, RoutedEventArgs e)
        {
            var input = new NameInput { BTName = Customizer.ProductName, BTPin = "0000", Topmost = true, Owner = this };
            var result = input.ShowDialog();

            if (result == true)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                _brainViewModel.SetBluetooth(input.BTName, input.BTPin);
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Offered unless oemStr equals one of two fixed values; the non-short-circuit &amp; gives
        /// the same result here. On OK, it clears the stored UnitType, saves the configuration at
        /// once, and exits the process.
        /// </summary>
        private void SetUnitType(object sender, RoutedEventArgs e)
        {
            if (oemStr != "syverix" & oemStr != "galvomex")
            {

                if (MessageBox.Show(Resource.UnitChange, Resource.UnitTypeSelection,
                    MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK) == MessageBoxResult.OK)
                {
                    if (_configuration.AppSettings.Settings.AllKeys.Contains("UnitType"))
                        _configuration.AppSettings.Settings["UnitType"].Value = "";
                    _configuration.Save(ConfigurationSaveMode.Modified);
                    Environment.Exit(0);
                }
            }
        }

        /// <summary>
        /// Passed to FunitSelect in demo mode. RefreshUnit and OnInitialized set the underlying
        /// static to Hidden for BrainMicro and to Visible for every other type.
        /// </summary>
        public Visibility IsUnitVisible
        {
            get
            {
                return FunitSelect.isUnitVisible;
            }
        }

        /// <summary>
        /// Maps the leading hex digits of the serial to a unit type name, testing the prefixes in
        /// order; an unmatched serial defaults to BrainStd. Both 0016 and 001B map to BrainStd2, as
        /// does any serial starting with C. Example: "0019000000000012" gives BrainHDBT2.
        /// </summary>
        private string GetUnitType(string sSerial)
        {
            string result = "BrainStd";


            if (sSerial.StartsWith("0012"))
                result = "BrainMicro";
            else if (sSerial.StartsWith("0014"))
                result = "BrainStd";
            else if (sSerial.StartsWith("0015"))
                result = "BrainMini2";
            else if (sSerial.StartsWith("0016"))
                result = "BrainStd2";
            else if (sSerial.StartsWith("0017"))
                result = "BrainBT2";
            else if (sSerial.StartsWith("0018"))
                result = "BrainHD2";
            else if (sSerial.StartsWith("0019"))
                result = "BrainHDBT2";
            else if (sSerial.StartsWith("001A"))
                result = "BrainMicro2";
            else if (sSerial.StartsWith("001B"))
                result = "BrainStd2";
            else if (sSerial.StartsWith("C"))
                result = "BrainStd2";

            return result;
        }

        /// <summary>
        /// Edit and Add share the same follow-up: when the dialog is confirmed, its SelLanguage is
        /// opened in ManageLanguage.
        /// </summary>
        private void EditLanguage_Click(object sender, RoutedEventArgs e)
        {
            EditLanguage el = new EditLanguage() { Owner = this };
            var result = el.ShowDialog();

            if (result == true)
            {
                string LanguageFromFile = el.SelLanguage;
                ManageLanguage ml = new ManageLanguage(LanguageFromFile) { Owner = this };
                ml.ShowDialog();
            }
        }

        private void AddLanguage_Click(object sender, RoutedEventArgs e)
        {
            AddLanguage al = new AddLanguage() { Owner = this };
            var result = al.ShowDialog();

            if (result == true)
            {
                string LanguageFromFile = al.SelLanguage;
                ManageLanguage ml = new ManageLanguage(LanguageFromFile) { Owner = this };
                ml.ShowDialog();
            }

        }

        /// <summary>
        /// Copies the chosen file into the Resources folder under the application base directory,
        /// deleting a file of the same name first because File.Copy without overwrite fails on an
        /// existing target. It then asks for a restart and closes. SetLanguageMenu lists the file
        /// at the next start if its name has the form Resource.&lt;code&gt;.resx.
        /// </summary>
        private void ImportLanguage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dlg = new OpenFileDialog
                {
                    DefaultExt = ".resx",
                    Filter = Resource.LanguageFileFilter.Trim()
                };

                bool? result = dlg.ShowDialog();

                if (result == true)
                {
                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Resources\" + Path.GetFileName(dlg.FileName)))
                        File.Delete(AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Resources\" + Path.GetFileName(dlg.FileName));

                    File.Copy(dlg.FileName, AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Resources\" + Path.GetFileName(dlg.FileName));

                    MessageBox.Show(Resource.LanguageMsgReboot, Resource.Warning,
                                                  MessageBoxButton.OK, MessageBoxImage.Error);
                    Close();

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Adds one checkable item for each Resource.&lt;code&gt;.resx file in the Resources
        /// folder; for example "Resource.it.resx" yields the code "it". The header is the key in
        /// ResourceLanguage.StateData whose value equals that code. A code missing from StateData
        /// makes First throw, and the catch skips the file. The item matching Culture is checked,
        /// and the Edit, Add and Import items follow a separator. The leading underscore makes the
        /// first letter of each header an access key.
        /// </summary>
        private void SetLanguageMenu()
        {

            var files = System.IO.Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Resources\", "Resource.*.resx");

            for (var i = 0; i <= files.GetUpperBound(0); i++)
            {
                var Language = System.IO.Path.GetFileName(files[i]);
                Language = Language.Replace("Resource.", "");
                Language = Language.Replace(".resx", "");

                try
                {
                    KeyValuePair<string, string> lp = ResourceLanguage.StateData.First(p => p.Value == Language);

                    MenuItem li = new MenuItem();
                    LanguageMenu.Items.Add(li);

                    li.Header = "_" + lp.Key;

                    li.IsCheckable = true;
                    li.IsChecked = (Culture == Language);
                    li.Click += SetLanguage;
                }
                catch
                {

                }
            }

            LanguageMenu.Items.Add(new Separator());

            MenuItem miEdit = new MenuItem();
            LanguageMenu.Items.Add(miEdit);
            miEdit.Header = Resource.LanguageMenuEdit;
            miEdit.Click += EditLanguage_Click;

            MenuItem miAdd = new MenuItem();
            LanguageMenu.Items.Add(miAdd);
            miAdd.Header = Resource.LanguageMenuAdd;
            miAdd.Click += AddLanguage_Click;

            MenuItem miImport = new MenuItem();
            LanguageMenu.Items.Add(miImport);
            miImport.Header = Resource.LanguageMenuImport;
            miImport.Click += ImportLanguage_Click;
        }

        /// <summary>
        /// Looks up the language by the clicked header with underscores removed. After OK it
        /// assigns the language code to Culture, which stores it and closes the window. Cancel
        /// unchecks the clicked item.
        /// </summary>
        private void SetLanguage(object sender, RoutedEventArgs e)

        {
            var LanguageMenu = sender as MenuItem;
            if (LanguageMenu != null)
            {
                try
                {
                    if (MessageBox.Show(Resource.ChangeLanguage, "Reboot",
                    MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.OK)
                    {
                        KeyValuePair<string, string> lp = ResourceLanguage.StateData.First(p => p.Key == LanguageMenu.Header.ToString().Replace("_", ""));
                        Culture = lp.Value;
                    }
                    else
                    {
                        LanguageMenu.IsChecked = false;
                    }
                }
                catch
                {

                }

            }
        }


        /// <summary>
        /// Static entry point for other code. It starts ResetTimer so the reset runs on the next
        /// dispatcher pass in ResetTimer_Tick. ResetTimer is created in OnInitialized and is null
        /// before that.
        /// </summary>
        public static void ResetConnection()
        {
            ResetTimer.Start();
        }

        private static DispatcherTimer ResetTimer;
        private static DispatcherTimer ForceRefreshTimer;


        /// <summary>
        /// Stops the timer first so it fires only once. It switches back to Basic, clears the view
        /// model cache, and runs the disconnection loop, which replaces the view model.
        /// </summary>
        private void ResetTimer_Tick(object sender, EventArgs e)
        {
            ResetTimer.Stop();
            _configuration.AppSettings.Settings["StartInterface"].Value = "Basic";
            content.Content = GetView(_brainViewModel);
            _brainViewModel.ClearCache();

            UnitManagerDisconnectGui();
        }

        /// <summary>
        /// Returns true only when all six checks hold: orientation 0, no tail servo, separate
        /// receiver, model type CcpmHeli120, cyclic neutrals at their start values, and
        /// pitch/roll/nick mixes rounding to 40/50/50. Before that, non-bootloader firmware must
        /// report view model Version 1, with two seconds allowed for it to appear, or the process
        /// exits. It returns false early when the view is disabled or LastFirmware is false.
        /// </summary>
        private bool IsFactoryReset()
        {
            if (content.IsEnabled == false)
                return false;
            if (!FwVersion.Contains(" BL "))
            {
                if (_brainViewModel.Version != 1)  Thread.Sleep(2000);
                if (_brainViewModel.Version != 1)
                {
                    MessageBox.Show(Resource.FactoryResetNotReboot, Resource.Warning,
                                    MessageBoxButton.OK, MessageBoxImage.Warning);

                    Environment.Exit(0);

                }
            }

            if (LastFirmware == false)
                return false;

            var orientation = false;
            var tail = false;
            var separateRx = false;
            var isCcpm120 = false;
            var init120 = false;
            var pitch = false;


            if (_brainViewModel.Common.Orientation.PostionUnit == 0)
                orientation = true;
            if (_brainViewModel.Common.Servos.TailServo.ServoType == ServoType.NoServo)
                tail = true;
            if (_brainViewModel.Common.Receiver.RxType == RxType.SeparateRx)
                separateRx = true;
            if (_brainViewModel.ModelType == ModelType.CcpmHeli120)
                isCcpm120 = true;

            // The neutral start values depend on the firmware. "BRAIN 3.3.002" packs to 33002, so
            // all three must be 0; at 33001 or below each must be 1520.
            if (GetCurrentFW(FwVersion) > 33001)
            {
                if (_brainViewModel.Common.Servos.Cyclic1Servo.Neutral == 0
                    && _brainViewModel.Common.Servos.Cyclic2Servo.Neutral == 0
                    && _brainViewModel.Common.Servos.Cyclic3Servo.Neutral == 0)
                    init120 = true;
            }
            else
            {
                if (_brainViewModel.Common.Servos.Cyclic1Servo.Neutral == 1520
                    && _brainViewModel.Common.Servos.Cyclic2Servo.Neutral == 1520
                    && _brainViewModel.Common.Servos.Cyclic3Servo.Neutral == 1520)
                    init120 = true;
            }

            var p = _brainViewModel.Common.Ccpm.PitchMix;
            var r = _brainViewModel.Common.Ccpm.RollMix;
            var n = _brainViewModel.Common.Ccpm.NickMix;

            if (Math.Round(_brainViewModel.Common.Ccpm.PitchMix) == 40
                && Math.Round(_brainViewModel.Common.Ccpm.RollMix) == 50
                && Math.Round(_brainViewModel.Common.Ccpm.NickMix) == 50)
                pitch = true;


            return orientation && tail && separateRx && isCcpm120 && init120 && pitch;
        }

        #region Help

        private void OpenFAQ(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(Customizer.Website + "/faq/");
        }

        private void OpenHowTo(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(Customizer.Website + "/how-to/");
        }

        private void OpenForum(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(Customizer.Website + "/forum/");
        }

        private void OpenBlog(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(Customizer.Website + "/blogs/");
        }

        private void OpenPridarixFAQ(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(Customizer.Website + "/apps/help-center");
        }

        #endregion

        /// <summary>
        /// Static entry point that records which parameter changed and defers the refresh to
        /// ForceRefreshTimer_Tick on the UI thread. It does nothing in demo mode or before
        /// OnInitialized has created the timer. A second call before the tick overwrites the
        /// parameter, so only the last one is refreshed.
        /// </summary>
        public static void ForceRefreshPotentiometers(UInt16 CalibrationPar)
        {
            if (_DemoMode) return;
            if (ForceRefreshTimer == null) return;
            CalibrationPar2Update = CalibrationPar;
            ForceRefreshTimer.Start();
        }

        /// <summary>
        /// Splits the parameter number into a bank and an index. 0–255 is bank 0; 256–511 is bank 1
        /// with 256 subtracted; 512–767 is bank 2 with 512 subtracted. For example, 300 becomes
        /// bank 1, index 44. Larger numbers keep bank 0xFF and their full value. The index, cast to
        /// CalibrationPar, selects the section whose cache is cleared and re-read.
        /// </summary>
        private void ForceRefreshTimer_Tick(object sender, EventArgs e)
        {
            ForceRefreshTimer.Stop();
            lock (RefreshLock)
            {
                byte CalBankN = 0xFF;

                if (CalibrationPar2Update >= 0 && CalibrationPar2Update <= 255)
                    CalBankN = 0;
                else if (CalibrationPar2Update >= 256 && CalibrationPar2Update <= 511)
                {
                    CalBankN = 1;
                    CalibrationPar2Update -= 256;
                }
                else if (CalibrationPar2Update >= 512 && CalibrationPar2Update <= 767)
                {
                    CalBankN = 2;
                    CalibrationPar2Update -= 512;
                }

                switch ((CalibrationPar)CalibrationPar2Update)
                {
                    // Servo periods, neutrals, throws, reverses and types all refresh the common
                    // servo section, whatever the bank.
                    case CalibrationPar.TailServoPeriod:
                    case CalibrationPar.CyclicServoPeriod:
                    case CalibrationPar.Servo1Neutral:
                    case CalibrationPar.Servo1ThrowPos:
                    case CalibrationPar.Servo2Neutral:
                    case CalibrationPar.Servo2ThrowPos:
                    case CalibrationPar.Servo3Neutral:
                    case CalibrationPar.Servo3ThrowPos:
                    case CalibrationPar.Servo4Neutral:
                    case CalibrationPar.Servo4ThrowPos:
                    case CalibrationPar.Servo1ThrowNeg:
                    case CalibrationPar.Servo2ThrowNeg:
                    case CalibrationPar.Servo3ThrowNeg:
                    case CalibrationPar.Servo4ThrowNeg:
                    case CalibrationPar.Servo0Neutral:
                    case CalibrationPar.Servo0ThrowPos:
                    case CalibrationPar.Servo0ThrowNeg:
                    case CalibrationPar.Servo0Reverse:
                    case CalibrationPar.Servo1Reverse:
                    case CalibrationPar.Servo2Reverse:
                    case CalibrationPar.Servo3Reverse:
                    case CalibrationPar.Servo4Reverse:
                    case CalibrationPar.Servo0Type:
                    case CalibrationPar.Servo1Type:
                    case CalibrationPar.Servo2Type:
                    case CalibrationPar.Servo3Type:
                    case CalibrationPar.Servo4Type:
                        _brainViewModel.Common.Servos.ClearCache();
                        _brainViewModel.Common.Servos.ForceRefresh();
                        break;

                    case CalibrationPar.CcpmS1Angle:
                    case CalibrationPar.CcpmS2Angle:
                    case CalibrationPar.CcpmS3Angle:
                    case CalibrationPar.CcpmCyclicRing:
                    case CalibrationPar.CcpmPitchMixer:
                    case CalibrationPar.CcpmAileronMixer:
                    case CalibrationPar.CcpmElevatorMixer:
                    case CalibrationPar.CcpmRotation:
                    case CalibrationPar.CcpmS0Angle:
                    case CalibrationPar.ReversedPitch:
                        _brainViewModel.Common.Ccpm.ClearCache();
                        _brainViewModel.Common.Ccpm.ForceRefresh();
                        break;

                    case CalibrationPar.EscMin:
                    case CalibrationPar.GovRatio:
                    case CalibrationPar.GovDiv:
                    case CalibrationPar.GovMinThrottle:
                    case CalibrationPar.GovMaxThrottle:
                    case CalibrationPar.GovRampUp:
                    case CalibrationPar.GovP:
                    case CalibrationPar.GovI:
                    case CalibrationPar.GovPitchPrecomp:
                    case CalibrationPar.GovCyclicPrecomp:
                    case CalibrationPar.GovTailPrecomp:
                    case CalibrationPar.GovRampDown:
                    case CalibrationPar.GovD:
                    case CalibrationPar.GovSplupRamp:
                    case CalibrationPar.ESCTelemetry:
                    case CalibrationPar.GovSpeed1:
                    case CalibrationPar.GovSpeed2:
                    case CalibrationPar.GovSpeed3:
                    case CalibrationPar.GovBailoutTimeout:
                    case CalibrationPar.GovBailoutRamp:
                    case CalibrationPar.GovElectric:
                    case CalibrationPar.GovDeadZone:
                    case CalibrationPar.GovTRatio:
                    case CalibrationPar.mahCFactor:
                    case CalibrationPar.HottConsumedAlarm:
                    case CalibrationPar.MinV2Start:
                    case CalibrationPar.Vario:
                        _brainViewModel.Common.Governor.ClearCache();
                        _brainViewModel.Common.Governor.ForceRefresh();
                        break;

                    case CalibrationPar.Calibration1Channel:
                    case CalibrationPar.Calibration1Par:
                    case CalibrationPar.Calibration2Channel:
                    case CalibrationPar.Calibration2Par:
                    case CalibrationPar.Calibration3Channel:
                    case CalibrationPar.Calibration3Par:
                        _brainViewModel.Common.Receiver.ClearCache();
                        _brainViewModel.Common.Receiver.ForceRefresh();
                        break;

                    case CalibrationPar.Orientation:
                        _brainViewModel.Common.Orientation.ClearCache();
                        _brainViewModel.Common.Orientation.ForceRefresh();
                        break;

                    case CalibrationPar.PitchPump:
                    case CalibrationPar.ElevatorExpo:
                    case CalibrationPar.AileronExpo:
                    case CalibrationPar.TailExpo:
                    case CalibrationPar.PitchExpo:
                    case CalibrationPar.CyclicDeadband:
                    case CalibrationPar.TailDynamic:
                    case CalibrationPar.TailDeadband:
                        // Input, Tail, Cyclic and GovAndStab are the per-bank sections, so these
                        // cases use the bank derived above.
                        _brainViewModel.Banks[CalBankN].Input.ClearCache();
                        _brainViewModel.Banks[CalBankN].Input.ForceRefresh();
                        break;

                    case CalibrationPar.TailRotationalSpeed:
                    case CalibrationPar.Tail_I:
                    case CalibrationPar.Tail_D:
                    case CalibrationPar.TailPitchPrecomp:
                    case CalibrationPar.TailCyclicPrecomp:
                    case CalibrationPar.TailAsymmetry:
                    case CalibrationPar.Tail_P:
                    case CalibrationPar.HeadingLock:
                        _brainViewModel.Banks[CalBankN].Tail.ClearCache();
                        _brainViewModel.Banks[CalBankN].Tail.ForceRefresh();
                        break;

                    case CalibrationPar.Agility:
                    case CalibrationPar.Aileron_P:
                    case CalibrationPar.Aileron_I:
                    case CalibrationPar.Aileron_D:
                    case CalibrationPar.Aileron_F:
                    case CalibrationPar.Elev_P:
                    case CalibrationPar.Elev_I:
                    case CalibrationPar.Elev_D:
                    case CalibrationPar.Elev_F:
                    case CalibrationPar.TailDragPrecomp:
                    case CalibrationPar.CyclicAileronRotSpeed:
                    case CalibrationPar.CyclicElevRotSpeed:
                    case CalibrationPar.CyclicGains:
                        _brainViewModel.Banks[CalBankN].Cyclic.ClearCache();
                        _brainViewModel.Banks[CalBankN].Cyclic.ForceRefresh();
                        break;

                    case CalibrationPar.GovSwitch:
                    case CalibrationPar.StabMaxAngle:
                    case CalibrationPar.StabGain:
                    case CalibrationPar.GovUseBailout:
                    case CalibrationPar.PitchIncrement:
                    case CalibrationPar.RescueSwitch:
                    case CalibrationPar.RescueTime:
                    case CalibrationPar.SetupUseAutoLevel:
                        _brainViewModel.Banks[CalBankN].GovAndStab.ClearCache();
                        _brainViewModel.Banks[CalBankN].GovAndStab.ForceRefresh();
                        break;

                    case CalibrationPar.ModelType:
                    case CalibrationPar.CheckMode:
                    case CalibrationPar.SampleRate:
                    case CalibrationPar.LogTrigger:
                    case CalibrationPar.Log1:
                    case CalibrationPar.Log2:
                    case CalibrationPar.Log3:
                    case CalibrationPar.Log4:
                    case CalibrationPar.Log5:
                    case CalibrationPar.Log6:
                    case CalibrationPar.Log7:
                    case CalibrationPar.Log8:
                    case CalibrationPar.Log9:
                    case CalibrationPar.Log10:
                    case CalibrationPar.FlightTime2Name:
                    case CalibrationPar.FlightTime3Name:
                    case CalibrationPar.FlightTime4Name:
                    case CalibrationPar.FlightTime5Name:
                        _brainViewModel.ClearCache();
                        _brainViewModel.ForceRefresh();
                        break;

                    // TestH re-reads nothing; it only raises the NewEvents flag on the view model.
                    case CalibrationPar.TestH:
                        _brainViewModel.NewEvents = true;
                        break;

                    case CalibrationPar.ResetCounter1:
                    case CalibrationPar.ResetCounter2:
                    case CalibrationPar.ResetCounter3:
                    case CalibrationPar.ResetCounter4:
                        _brainViewModel.Common.ClearCache();
                        _brainViewModel.Common.ForceRefresh();
                        break;

                    case CalibrationPar.StabMaxAngleChannel:
                    case CalibrationPar.StabGainChannel:
                    case CalibrationPar.PitchIncrementChannel:
                    case CalibrationPar.RescueSwitchChannel:
                    case CalibrationPar.RescueTimeChannel:
                    case CalibrationPar.AUXUseAutoLevel:
                        _brainViewModel.Common.Rescue.ClearCache();
                        _brainViewModel.Common.Rescue.ForceRefresh();
                        break;

                    // These two parameters refresh the same section in all three banks regardless
                    // of CalBankN, and IsTailSetInSoftware also refreshes the receiver.
                    case CalibrationPar.IsTailSetInSoftware:
                        _brainViewModel.Banks[0].Tail.ClearCache();
                        _brainViewModel.Banks[0].Tail.ForceRefresh();
                        _brainViewModel.Banks[1].Tail.ClearCache();
                        _brainViewModel.Banks[1].Tail.ForceRefresh();
                        _brainViewModel.Banks[2].Tail.ClearCache();
                        _brainViewModel.Banks[2].Tail.ForceRefresh();
                        _brainViewModel.Common.Receiver.ClearCache();
                        _brainViewModel.Common.Receiver.ForceRefresh();
                        break;

                    case CalibrationPar.BladeSize:
                        _brainViewModel.Banks[0].Cyclic.ClearCache();
                        _brainViewModel.Banks[0].Cyclic.ForceRefresh();
                        _brainViewModel.Banks[1].Cyclic.ClearCache();
                        _brainViewModel.Banks[1].Cyclic.ForceRefresh();
                        _brainViewModel.Banks[2].Cyclic.ClearCache();
                        _brainViewModel.Banks[2].Cyclic.ForceRefresh();
                        break;
                }
            }
        }

        /// <summary>
        /// Runs the same connection test as the start of RefreshUnit without rebuilding anything;
        /// it returns true when there is no manager.
        /// </summary>
        private bool TestUnit()
        {
            if (_unitManager != null)
            {
                _unitManager.RefreshConnections();
                if (_unitManager.UnitCount != 1)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Written by ForceRefreshPotentiometers, then rewritten in place by the tick when it
        /// subtracts the bank offset.
        /// </summary>
        private static int CalibrationPar2Update;

        /// <summary>
        /// Sets the static ShowAssistenza flag, then stores Logs as the start view and shows it.
        /// GetView reuses the cached Logs view when one exists.
        /// </summary>
        private void OpenAssistenza(object sender, RoutedEventArgs e)
        {
            ShowAssistenza = true;
            _configuration.AppSettings.Settings["StartInterface"].Value = "Logs";
            content.Content = GetView(_brainViewModel);
            _brainViewModel.Info.HighSpeed = false;
        }
        #region Generate Commands

        /// <summary>
        /// These handlers forward straight to the view model without asking for confirmation.
        /// </summary>
        private void GenerateUnitHALT(object sender, RoutedEventArgs e)
        {
            _brainViewModel.GenerateUnitHALT();
        }
        private void GenerateEnterBootloader(object sender, RoutedEventArgs e)
        {
            _brainViewModel.GenerateEnterBootloader();
        }
        private void GenerateJumpToUserCode(object sender, RoutedEventArgs e)
        {
            _brainViewModel.GenerateJumpToUserCode();
        }
        private void GenerateFactoryReset(object sender, RoutedEventArgs e)
        {
            _brainViewModel.GenerateFactoryReset();
        }
        private void GenerateJumpToMain(object sender, RoutedEventArgs e)
        {
            _brainViewModel.GenerateJumpToMain();
        }
        /// <summary>
        /// Opens the gyro sensing dialog for the roll axis, using the view model's gyro info, as a
        /// modal child of this window.
        /// </summary>
        private void GenerateGyroSensing(object sender, RoutedEventArgs e)
        {
            Views.Basic.GyroSensing gc = new Views.Basic.GyroSensing(_brainViewModel.Info.Gyro, Views.Basic.GyroSensing.SensingAxis.Roll) { Owner = this };
            gc.ShowDialog();
        }

        private void GenerateForceBootLoaderUpdate(object sender, RoutedEventArgs e)
        {
            _brainViewModel.ForceBLupdate();
        }

        private void GenerateSystemReset(object sender, RoutedEventArgs e)
        {
            _brainViewModel.SystemReset();
        }

        private void GenerateWatchDogReset(object sender, RoutedEventArgs e)
        {
            _brainViewModel.WatchDogReset();
        }

        #endregion

    }
}
