/*
 * Declares the view's shared state and builds it in the constructor. This covers static dispatcher
 * timers, real-time series slots, per-channel values, the event-code text table and the
 * series-visibility strings. The constructor builds the charts and creates timers, starting only
 * TimerSampleRate and Check4Support. VisibleChanged refreshes the gear ratios each time the view
 * is shown. The ConvertValue helpers build big-endian integers from bytes. ResetDati_Click erases
 * the logs after confirmation through a modal progress window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MindFusion.Charting.Wpf;
using MindFusion.RealTimeCharting.Wpf;
using System.Xml.Serialization;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Media.Animation;
using System.Threading;
using System.ServiceModel.Dispatcher;
using System.Windows.Threading;
using SolvoNia.Resources;
using System.Net.Mail;

namespace SolvoNia.Views.Logs
{
    public partial class BrainView : UserControl
    {
        /// <summary>
        /// Timers are static, so every BrainView shares them and each constructor call replaces the
        /// instances it creates. Static methods such as EndTrasmission reach TimerFlash and
        /// TimerFlashVibs through these fields.
        /// </summary>
        private static DispatcherTimer TimerRealTime = null;
        private static DispatcherTimer TimerFlash = null;
        private static DispatcherTimer TimerFlashLoadVar = null;
        private static DispatcherTimer TimerFlashVibs = null;
        private static DispatcherTimer TimerVibs = null;
        private static DispatcherTimer TimerFlashFAT = null;
        private static DispatcherTimer TimerEvents = null;
        private static DispatcherTimer TimerSampleRate = null;
        private static DispatcherTimer watchdogTimer = null;
        private static DispatcherTimer TimerVibs2 = null;
        private static DispatcherTimer TimerVibsRead = null;
        private static DispatcherTimer TimerTimeLogs = null;
        private static DispatcherTimer TimerVibrationProtocol = null;
        private static DispatcherTimer TimerRealTimeProtocol = null;
        private static DispatcherTimer Check4Support = null;

        private System.Diagnostics.Stopwatch Tmr = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// clusterSize and currCount start at 1 and 0, the same values PulisciRTGrafico restores.
        /// </summary>
        private int clusterSize = 1;
        private int currCount = 0;
        private static int ReadByte = 0;

        /// <summary>
        /// Real-time series slots start null; PulisciRTGrafico calls Data.Clear on all eleven.
        /// </summary>
        private MindFusion.RealTimeCharting.Wpf.Series RTseries1 = null;
        private MindFusion.RealTimeCharting.Wpf.Series RTseries2 = null;
        private MindFusion.RealTimeCharting.Wpf.Series RTseries3 = null;
        private MindFusion.RealTimeCharting.Wpf.Series RTseries4 = null;
        private MindFusion.RealTimeCharting.Wpf.Series RTseries5 = null;
        private MindFusion.RealTimeCharting.Wpf.Series RTseries6 = null;
        private MindFusion.RealTimeCharting.Wpf.Series RTseries7 = null;
        private MindFusion.RealTimeCharting.Wpf.Series RTseries8 = null;
        private MindFusion.RealTimeCharting.Wpf.Series RTseries9 = null;
        private MindFusion.RealTimeCharting.Wpf.Series RTseries10 = null;
        private MindFusion.RealTimeCharting.Wpf.Series RTseries11 = null;

        private static byte TmpReadByte = 0x00;
        private static byte TmpReadByte1 = 0x00;
        private static byte TmpReadByte2 = 0x00;

        private static double RealTimeVal1 = 0.0;
        private static double RealTimeVal2 = 0.0;
        private static double RealTimeVal3 = 0.0;
        private static double RealTimeVal4 = 0.0;
        private static double RealTimeVal5 = 0.0;
        private static double RealTimeVal6 = 0.0;
        private static double RealTimeVal7 = 0.0;
        private static double RealTimeVal8 = 0.0;
        private static double RealTimeVal9 = 0.0;
        private static double RealTimeVal10 = 0.0;

        private const int MAX_BUFFER = 74112;

        private const int MAX_NUMERO_EVENTI = 200;
        /// <summary>
        /// Maps each event code byte to its display text. Codes not in the table have no entry, so
        /// an indexer lookup throws KeyNotFoundException while TryGetValue returns false. The codes
        /// 0x65 and 0x9E share the same text.
        /// </summary>
        private readonly System.Collections.Generic.IDictionary<byte, string> _EventsDefinitions = new System.Collections.Generic.Dictionary<byte, string>
        {
            {0x01, "PowerOn"},
            {0x02, "Coldstart"},
            {0x03, "All of the Self Tests passed successfully"},
            {0x04, "Receiver Signal Ok"},
            {0x05, "Good health (for 30 seconds)"},
            {0x06, "Logs Recording Started"},
            {0x07, "Bailout Timer ended"},
            {0x08, "Receiver connected"},
            {0x09, "Satellite1 connected"},
            {0x0A, "Satellite2 connected"},
            {0x32, "Antenna switched"},
            {0x33, "Setup 1 loaded"},
            {0x34, "Setup 2 loaded"},
            {0x35, "Setup 3 loaded"},
            {0x36, "Governor was engaged"},
            {0x37, "Governor was disengaged"},
            {0x38, "Speed 1 selected"},
            {0x39, "Speed 2 selected"},
            {0x3A, "Speed 3 selected"},
            {0x3B, "AutoLevel activated"},
            {0x3C, "Rescue Pitch control activated"},
            {0x3D, "App connected, Log stopped & deleted"},
            {0x3E, "Reset to Factory defaults"},
            {0x3F, "Logs memory was erased"},
            {0x40, "Firmware Updated"},
            {0x41, "Bluetooth Reconfigured"},
            {0x42, "Check Mode Activated"},
            {0x43, "Check Mode Disactivated"},
            {0x44, "Loaded Configuration file"},
            {0x45, "AutoLevel disactivated"},
            {0x46, "Min V to go skipped"},
            {0x47, "B-Aux1 Enabled"},
            {0x48, "B-Aux1 Disabled"},
            {0x49, "Flight Count increased"},
            {0x4A, "Rescue Pitch control expired"},
            {0x64, "Only one Spektrum satellite working"},
            {0x65, "Receiver Signal Off"},
            {0x66, "Servo/RX/FCU Voltage below 16,6% than startup"},
            {0x67, "Unit not level at startup. Check unit orientation: Auto level & rescue disactivated"},
            {0x68, "Sensors Initialization error"},
            {0x69, "Error. For error type see red flash number code"},
            {0x6A, "Rudder output limit reached"},
            {0x6B, "Throttle output limit reached"},
            {0x6C, "Elevator output limit reached"},
            {0x6D, "Aileron output limit reached"},
            {0x6E, "PowerOn with Autolevel Active!"},
            {0x6F, "Deceleration >=16g"},
            {0x70, "Min V to go recognized"},
            {0x71, "RPM sensor data are too noisy"},
            {0x72, "Telemetry data are too noisy"},
            {0x73, "Max Usable mAh reached"},
            {0x74, "High Vibrations"},
            {0x75, "No RPM signal"},
            {0x96, "Rx Fail Safe"},
            {0x97, "HotRestart / Warmboot"},
            {0x98, "Aileron Sensor out of range"},
            {0x99, "Elevator Sensor out of range"},
            {0x9A, "Vertical Sensor out of range"},
            {0x9B, "Watchdog Reset"},
            {0x9C, "Voltage <= 4V3"},
            {0x9D, "Throttle gone in Fail Safe"},
            {0x9E, "Receiver Signal Off"},
            {0x9F, "SAT1 Fail Safe"},
            {0xA0, "SAT2 Fail Safe"},
            {0xA1, "Voltage > 8V4"},
            {0xC8, "Continuity tests completed"},
            {0xC9, "CH1 interrupted"},
            {0xCA, "CH2 interrupted"},
            {0xCB, "CH3 interrupted"},
            {0xCC, "CH4 interrupted"},
            {0xCD, "CH5 interrupted"},
            {0xCE, "CH6 interrupted"},
            {0xCF, "SRV1 interrupted"},
            {0xD0, "SRV2 interrupted"},
            {0xD1, "SRV3 interrupted"},
            {0xD2, "SRV4 interrupted"},
            {0xD3, "GOV interrupted"},
            {0xD4, "S.Bus interrupted"},
            {0xD5, "SAT1 interrupted"},
            {0xD6, "SAT2 interrupted"},
            {0xD7, "ADC interrupted"},
            {0xD8, "error1"},
            {0xD9, "error2"},
            {0xDA, "error3"},
            {0xDB, "error4"},
            {0xDC, "ESC: Low voltage protection"},
            {0xDD, "ESC: Over current protection"},
            {0xDE, "ESC: Over temperature protection"},
            {0xDF, "ESC: Input throttle is not at 0% position"},
            {0xE0, "ESC: Motor locked protection"},
            {0xE1, "ESC: Throttle Signal loss protection"},
            {0xE2, "ESC: Abnormal input voltage"},
            {0xE3, "ESC: ESC lack of one phase"},
            {0xE4, "ESC: Generic error"},
            {0xFA, "Test1"},
            {0xFB, "Test2"},
            {0xFC, "Test3"},
            {0xFD, "Test4"},
            {0xFE, "Test5"},
            {0xFF, "DEMO MODE"}
        };

        private bool LoadedFileEvents = false;

        private static ushort DownloadedFly = 0x00;

        private const double diode_dejection = 0.65;

        public static LogDefinition? LogCh1 = null;
        public static LogDefinition? LogCh2 = null;
        public static LogDefinition? LogCh3 = null;
        public static LogDefinition? LogCh4 = null;
        public static LogDefinition? LogCh5 = null;
        public static LogDefinition? LogCh6 = null;
        public static LogDefinition? LogCh7 = null;
        public static LogDefinition? LogCh8 = null;
        public static LogDefinition? LogCh9 = null;
        public static LogDefinition? LogCh10 = null;

        private const int MaxLenFlash = 100;
        public String StartLine = String.Empty;
        public String EndLineCksum = String.Empty;
        private List<EventLog> EventLogs = new List<EventLog>();

        List<RegisterdFlyght> RegisterdFlyghts = new List<RegisterdFlyght>();
        /// <summary>
        /// ShowSeries and ShowSeriesRealTime are eleven characters each, the same count as the
        /// eleven log checkboxes. The flash string starts with only its first two characters set to
        /// 1, the real-time one with all eleven. ShowSeriesFilename is what the checkbox handlers
        /// pass to SaveCFGFile and what PulisciFLGrafico empties.
        /// </summary>
        private string ShowSeries = "11000000000";
        private string ShowSeriesRealTime = "11111111111";
        private string ShowSeriesFilename = "";
        private bool JumpSaveCFGFile = false;
        private bool JumpSaveCFG = false;

        private bool ThereIsSimmetric = false;
        private bool AutoStartVibration = false;


        private static bool watchdog = false;

        public static double FramerateMultipler
        {
            get
            {
                return _frameratemultipler;
            }
        }

        /// <summary>
        /// VibrationsTime in seconds and VibrationsTimeConst in milliseconds describe the same 0.36
        /// s period, and the two string constants repeat it as text. The constructor uses the
        /// millisecond value for both protocol timers, so changing the period means changing all
        /// four.
        /// </summary>
        private const double VibrationsTime = 0.36; //In Seconds
        private const int VibrationsTimeConst = 360; //In Milliseconds
        private const string sVibrationsTimeConst = "360"; //In Milliseconds
        private const string sVibrationsTimeConst2File = "360"; //In Milliseconds

        /// <summary>
        /// JumpSaveCFG is true for the whole of the chart and timer setup and cleared only after
        /// the timers exist. InitializeComponent must run first because the named controls used by
        /// the setup calls below exist only after it.
        /// </summary>
        public BrainView()
        {
            JumpSaveCFG = true;
            InitializeComponent();
            SetRealTimeChart();
            SetFlashLogsChart();
            SetRealTimeVibChart();
            SetRealTimeVibChart2();
            SetDeveloperInterface();

            // Created at Send, the highest dispatcher priority, with a 2-second interval, but not
            // started here.
            watchdogTimer = new DispatcherTimer(DispatcherPriority.Send);
            watchdogTimer.Tick += watchdogTimer_Tick;
            watchdogTimer.Interval = TimeSpan.FromMilliseconds(2000);

            // Started immediately; it ticks every 500 ms from construction on.
            TimerSampleRate = new DispatcherTimer(DispatcherPriority.Send);
            TimerSampleRate.Tick += TimerSampleRate_Tick;
            TimerSampleRate.Interval = TimeSpan.FromMilliseconds(500);
            TimerSampleRate.Start();

            // Gets only a handler here; its Interval is not set in this constructor.
            TimerVibsRead = new DispatcherTimer(DispatcherPriority.Send);
            TimerVibsRead.Tick += new EventHandler(TimerVibsRead_Tick);

            TimerTimeLogs = new DispatcherTimer(DispatcherPriority.Send);
            TimerTimeLogs.Interval = TimeSpan.FromMilliseconds(500);
            TimerTimeLogs.Tick += new EventHandler(TimerTimeLogs_Tick);

            // Both protocol timers share the 360 ms VibrationsTimeConst period and are left
            // stopped.
            TimerVibrationProtocol = new DispatcherTimer(DispatcherPriority.Send);
            TimerVibrationProtocol.Interval = TimeSpan.FromMilliseconds(VibrationsTimeConst); //Processami ogni 360mS
            TimerVibrationProtocol.Tick += TimerVibrationProtocol_Tick;

            TimerRealTimeProtocol = new DispatcherTimer(DispatcherPriority.Send);
            TimerRealTimeProtocol.Interval = TimeSpan.FromMilliseconds(VibrationsTimeConst); //Processami ogni 360mS
            TimerRealTimeProtocol.Tick += TimerRealTimeProtocol_Tick;

            // Polls MainWindow.ShowAssistenza every 500 ms; see Check4Support_Tick.
            Check4Support = new DispatcherTimer(DispatcherPriority.Send);
            Check4Support.Interval = TimeSpan.FromMilliseconds(500);
            Check4Support.Tick += Check4Support_Tick;
            Check4Support.Start();

            JumpSaveCFG = false;
            IsVisibleChanged += VisibleChanged;

            // Demo mode puts one demo background brush on the real-time, flash and vibration
            // areas. It also shows the event-load button and demo text, and disables FAT download.
            if (MainWindow._DemoMode)
            {
                System.Windows.Media.ImageBrush myDemoBrush = new ImageBrush();
                Image myDemoImage = new Image();
                myDemoImage.Source = new BitmapImage(new Uri("pack://application:,,,/SolvoNia;component/Image/background/Bk-Graph-Demo.png"));
                myDemoBrush.ImageSource = myDemoImage.Source;
                myDemoBrush.Stretch = Stretch.None;
                GrdRealtime.Background = myDemoBrush;
                GrdLogsTabsFlash.Background = myDemoBrush;
                LogTabVibrations.Background = myDemoBrush;
                btnLoadEvent.Visibility = Visibility.Visible;
                txtDemo.Visibility = Visibility.Visible;
                FLDownloadFAT.IsEnabled = false;
            }

            // The support page is hidden whenever the product name is anything other than "Brain".
            // Independently of that, BrainMicro and BrainStd units get the page disabled and its
            // label drawn in bold red.
            if (Customizer.ProductName != "Brain") 
                this.SupportPage.Visibility = Visibility.Collapsed;

            if (MainWindow.unitType == "BrainMicro" || MainWindow.unitType == "BrainStd")
            {
                SupportPage.IsEnabled = false;
                lblSupportPage.FontWeight = FontWeights.Bold;
                lblSupportPage.Foreground = new SolidColorBrush(Colors.Red);
            }
        }

        /// <summary>
        /// When the flag is true it is cleared first and SupportPage is then selected. Each raised
        /// flag therefore selects the tab once, not on every 500 ms tick.
        /// </summary>
        private void Check4Support_Tick(object sender, EventArgs e)
        {
            if (MainWindow.ShowAssistenza == true)
            {
                MainWindow.ShowAssistenza = false;
                SupportPage.IsSelected = true;
            }
        }

        /// <summary>
        /// Acts only when the view becomes visible and has a BrainViewModel. In demo mode, gear
        /// ratios that are both 0.0 get the defaults 8.0 and 4.5; if only one is zero, neither
        /// changes. BrainMicro and BrainStd units get SampleRate 0, which makes LogToFlash_Click
        /// show its warning and refuse to start. The current ratios are then copied into
        /// VibsRPMultiplier and VibsRPMultiplierTail on every showing.
        /// </summary>
        void VisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var isVisible = (bool) e.NewValue;
            if(!isVisible) return;
            var viewmodel = this.DataContext as SolvoNia.ViewModels.BrainViewModel;
            if (viewmodel == null) return;
            if (MainWindow._DemoMode)
            {
                if (viewmodel.Common.Governor.Ratio == 0.0 && viewmodel.Common.Governor.TailRatio == 0.0)
                {
                    viewmodel.Common.Governor.Ratio = 8.0;
                    viewmodel.Common.Governor.TailRatio = 4.5;
                }
                if (MainWindow.unitType == "BrainMicro" || MainWindow.unitType == "BrainStd")
                    viewmodel.SampleRate = 0;

            }
            VibsRPMultiplier = viewmodel.Common.Governor.Ratio;
            VibsRPMultiplierTail = viewmodel.Common.Governor.TailRatio;
        }

        /// <summary>
        /// Big-endian: Val1 is the high byte. So 0x12, 0x34 gives 0x1234 (4660), and 0xFF, 0xFF
        /// gives 65535, the UInt16.MaxValue marker CheckEndTx tests for.
        /// </summary>
        private static UInt16 ConvertValue(byte Val1, byte Val2)
        {
            return (UInt16)(((UInt16)Val1 << 8) + Val2);
        }

        /// <summary>
        /// Same byte order, but the cast, in the default unchecked context, reads the 16-bit
        /// pattern as signed. So 0xFF, 0xFE gives 65534, which becomes -2, and 0xFF, 0xFF becomes
        /// -1.
        /// </summary>
        private static Int16 ConvertValueInt16(byte Val1, byte Val2)
        {
            return (Int16)(((UInt16)Val1 << 8) + Val2);
        }

        /// <summary>
        /// Four bytes, most significant first: 0x01, 0x02, 0x03, 0x04 gives 0x01020304 (16909060),
        /// and four 0xFF bytes give UInt32.MaxValue.
        /// </summary>
        private static UInt32 ConvertValue(byte Val1, byte Val2, byte Val3, byte Val4)
        {
            return ((UInt32)Val1 << 24) + ((UInt32)Val2 << 16) + ((UInt32)Val3 << 8) + Val4;
        }

        /// <summary>
        /// Asks for confirmation with OK/Cancel and does nothing unless OK is chosen. Auto-refresh
        /// is off for the whole erase, and the view-model logs are cleared first. ShowDialog then
        /// blocks until the progress window closes; it is owned by the main window and shares this
        /// view's DataContext. Only after that is LogToFlash re-enabled and auto-refresh turned
        /// back on.
        /// </summary>
        private void ResetDati_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(SolvoNia.Resources.Resource.LogsFlashDeletingWarning, SolvoNia.Resources.Resource.Warning, MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK) == MessageBoxResult.OK)
            {
                var viewmodel = this.DataContext as SolvoNia.ViewModels.BrainViewModel;
                if (viewmodel == null) return;
                viewmodel.Info.AutoRefresh = false;
                // Calo le grandezze sul modello dei dati
                viewmodel.ClearLogs();
                // Faccio partire la procedura di cancellazione della flash
                var pro = new ProgressDeleteFlash("")
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this.DataContext
                };
                pro.ShowDialog();
                LogToFlash.IsEnabled = true;
                
                viewmodel.Info.AutoRefresh = true;
            }
        }
    }
}
