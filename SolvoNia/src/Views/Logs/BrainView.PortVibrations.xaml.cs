/*
 * Streams live vibration readings into a rolling chart and builds every tab of this log control in
 * code. Setting NewRTVibrSocket starts or stops a background thread and reports the value to
 * MainWindow.inst.ConnectionPlot; while alive, that thread keeps replacing ListVibrationModel with
 * a fresh instance on the UI thread. A 2 ms DispatcherTimer polls mgLib.ReadingVibrationInComing
 * and calls setACKRTVib with 1 or 2. That call sets ListVibrationModel.ACKVib and, when
 * acknowledged, advances a shared time counter and pushes X2, Y2, Z2 and M2 through RTccaddVib
 * into the four series of _lineChartVibs, keeping a three-second window. InitializeComponent
 * creates the controls, wires their handlers and attaches them to panels through AddChildren.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using MindFusion.Charting;
using MindFusion.Charting.Wpf;
using Encoder = System.Drawing.Imaging.Encoder;
using System.Windows.Input;
using SolvoNia.ViewModels.Logs;
using System.Windows.Threading;
using System.Collections.Generic;
using SolvoNia.PortReceive;
using System.Windows.Media;
using SolvoNia.BusinessLogic.DTO;
using MindFusion.RealTimeCharting;
using SolvoNia.Util;
using System.Threading;
using System.Timers;
using System.Text;
using SolvoNia.BusinessLogic.Layer;
using Microsoft.Win32;
using SolvoNia.Localization;
using SolvoNia.BusinessLogic;
using Color = System.Windows.Media.Color;
using ThreadState = System.Threading.ThreadState;
using SolvoNia.BusinessLogic.Vibrations;
using System.Linq;
using System.Windows.Interop;
using static SolvoNia.BusinessLogic.Layer.UsbDevice;

namespace SolvoNia.Views.Logs
{
    public partial class BrainView : UserControl
    {
        #region Local attributes

        //Local data
        /// <summary>
        /// Email
        /// </summary>
        string email = "";
        /// <summary>
        /// Problem description
        /// </summary>
        string problemDescription = "";
        string sendTo = "support@helpdesk.example";

        /// <summary>
        /// Event Log Mark Sample Image
        /// </summary>
        private Point firstMouse1;
        /// <summary>
        /// Angle logs for CSV saving
        /// </summary>
        private List<double> angleLogs = new List<double>();
        /// <summary>
        /// Speed logs for CSV saving
        /// </summary>
        private List<double> speedLogs = new List<double>();
        /// <summary>
        /// Waveform logs for CSV saving
        /// </summary>
        private List<double> waveformLogs = new List<double>();
        /// <summary>
        /// Time logs for CSV saving
        /// </summary>
        private List<double> timeLogs = new List<double>();
        /// <summary>
        /// Logs list
        /// </summary>
        private List<BusinessLogic.DTO.Data> listLogs = new List<BusinessLogic.DTO.Data>();
        /// <summary>
        /// Thread for Real Time Vibration
        /// </summary>
        private Thread threadRTVibr;
        /// <summary>
        /// Real Time Vibration Socket (COM port) selected
        /// </summary>
        private String _newRTVibrSocket;
        /// <summary>
        /// List Vibration Model
        /// </summary>
        public VibrationModel ListVibrationModel;

        /// <summary>
        /// Selected real-time vibration socket; setting it is what starts or stops the reading
        /// thread, so assigning the same value again restarts the thread when the value is "1002".
        /// </summary>
        public String NewRTVibrSocket
        {
            get
            {
                return _newRTVibrSocket;
            }
            set
            {
                // The field is stored before the comparison, so a null value is kept and then
                // throws NullReferenceException on the Equals call below.
                _newRTVibrSocket = value;
                // Exact, case-sensitive string match; any other value, including an empty string,
                // takes the stop branch.
                if (value.Equals("1002"))
                {
                    // A previous reader is aborted before a new one is created, so at most one
                    // thread is referenced by threadRTVibr at a time.
                    if (threadRTVibr != null && threadRTVibr.IsAlive)
                        threadRTVibr.Abort();
                    threadRTVibr = new Thread(() => readRTVibrationsLoop());
                    // As a background thread it does not keep the process running once the
                    // foreground threads end.
                    threadRTVibr.IsBackground = true;
                    threadRTVibr.Start();
                    // The UI is told about the connection only after the thread has been started.
                    MainWindow.inst.ConnectionPlot("RTVibration", value);
                }
                else
                {
                    // Abort is only attempted on a thread that has been started and has not
                    // finished.
                    if (threadRTVibr != null && threadRTVibr.ThreadState != ThreadState.Unstarted && threadRTVibr.ThreadState != ThreadState.Stopped)
                        threadRTVibr.Abort();
                    if (threadRTVibr == null || threadRTVibr.ThreadState != ThreadState.Unstarted || threadRTVibr.ThreadState != ThreadState.Stopped)
                        MainWindow.inst.ConnectionPlot("RTVibration", value);
                }
            }
        }
        #endregion



        #region Advanced Variables
        /// <summary>
        /// Read from port the RT Vibrations loop if RT Vibrations port is connected.
        /// </summary>
        private void readRTVibrationsLoop()
        {
            console.sysDebug("Thread RT Vibration Is Started #####");
            // Raises the cleared flag once before the loop, since RTEventRespVib plots only while
            // VibrationModel.Is_RT_Vibration_Cleared() returns true.
            mgLib.OnUiThread(delegate ()
            {
                VibrationModel.SetRealTimeVibrationCleared(true);
                console.sysDebug("RT Vibration Ready For Reading");
            });
            // There is no exit condition; the loop runs until the thread is aborted, either by the
            // NewRTVibrSocket setter or by its own state check below.
            while (true)
            {
                mgLib.OnUiThread(delegate ()
                {
                    // Each pass swaps in a new model, so setACKRTVib reads ACKVib and the X2 to M2
                    // values from whichever instance was created last.
                    ListVibrationModel = new VibrationModel(); // costruttore delle vibrazioni (resetta la classe)
                });

                if (threadRTVibr != null)
                {
                    if (threadRTVibr.IsAlive)
                    {
                        // The 10 ms sleep paces the loop so it does not queue UI work as fast as
                        // the thread can spin.
                        Thread.Sleep(10);
                        console.sysDebug("RT Vibration Is Started ");
                    }
                    if (threadRTVibr.ThreadState == ThreadState.WaitSleepJoin || threadRTVibr.ThreadState == ThreadState.Stopped || threadRTVibr.ThreadState == ThreadState.Suspended || threadRTVibr.ThreadState == ThreadState.Unstarted)
                        threadRTVibr.Abort();
                }
            }
        }

        /// <summary>
        /// Set Ack Real Time Vibrations value: check if real time vibrations is good and set the corresponding variable
        /// </summary>
        /// <param name="ack">Ack value: better if 1 (good) or 2 (bad)</param>
        public void setACKRTVib(int ack)
        {
            console.sysDebug("##### SET RT ACK  = " + ack);
            // Invoke is synchronous: a caller on another thread waits until the UI thread has run
            // this block at Background priority.
            this.Dispatcher.Invoke((Action)(() =>
           {
               // An ack other than 1 or 2 leaves ACKVib as it was, so the branch below then
               // depends on the previous value.
               if (ack == 1)
                   ListVibrationModel.ACKVib = true;
               else if (ack == 2)
                   ListVibrationModel.ACKVib = false;
               var optionSelect = ((ComboBoxItem)cmbSamplerate.SelectedItem).Tag.ToString();

               // Only an acknowledged sample moves the time axis; unacknowledged ticks add no
               // point and leave time unchanged.
               if (ListVibrationModel.ACKVib == true)
               {
                   // timeserie 1 steps time by 0.0025 per acknowledged tick, so 400 such ticks
                   // advance it by about 1.0; timeserie 2 steps by 0.0125 and reaches 1.0 after 80
                   // ticks. Any other timeserie plots nothing.
                   if (timeserie == 1)
                   {
                       time += 0.0025;
                       RTccaddVib(Convert.ToDouble(ListVibrationModel.X2), Convert.ToDouble(ListVibrationModel.Y2), Convert.ToDouble(ListVibrationModel.Z2), Convert.ToDouble(ListVibrationModel.M2), Convert.ToDouble(time));

                   }
                   if (timeserie == 2)
                   {
                       time += 0.0125;
                       RTccaddVib(Convert.ToDouble(ListVibrationModel.X2), Convert.ToDouble(ListVibrationModel.Y2), Convert.ToDouble(ListVibrationModel.Z2), Convert.ToDouble(ListVibrationModel.M2), Convert.ToDouble(time));
                   }
               }
               else
               {
                   // With no acknowledgement the incoming flag is cleared, so a stale flag does
                   // not count as data on the next tick.
                   if (mgLib.ReadingVibrationInComing)
                   {
                       mgLib.ReadingVibrationInComing = false;
                   }
               }
           }), DispatcherPriority.Background);
        }

        /// <summary>
        /// This delegate is used when the data received is > 255 bytes
        /// and it's from a thread different than GUI thread
        /// </summary>
        public delegate void ChangeEventPresentInTheListEventDelegateVib(int ack);

        /// <summary>
        /// This event happen when a new data is read
        /// </summary>
        public event ChangeEventPresentInTheListEventDelegateVib ChangeEventPresentInTheListEventVib;
        /// <summary>
        /// Raises ChangeEventPresentInTheListEventVib with the ack value; with no subscribers the
        /// null-conditional call does nothing.
        /// </summary>
        public void RenderEventVib(int ack)
        {
            ChangeEventPresentInTheListEventVib?.Invoke(ack);
        }

        /// <summary>
        /// Creates and starts the polling timer; every call creates a new timer, and any timer
        /// created earlier keeps running with its own handler.
        /// </summary>
        private void InitTimerVib()
        {
            timerRTVibr = new System.Windows.Threading.DispatcherTimer();
            // TimeSpan(days, hours, minutes, seconds, milliseconds) gives a 2 ms interval; a
            // DispatcherTimer ticks on the UI thread, so the real rate is bounded by how busy the
            // dispatcher is.
            timerRTVibr.Interval = new TimeSpan(0, 0, 0, 0, 2);
            timerRTVibr.Tick += new EventHandler(TimerTickRTVib);
            timerRTVibr.Start();
        }
        //////////////////////////////////   Vibrazioni
        private void TimerTickRTVib(object sender, EventArgs e)
        {
            // Each tick consumes the incoming flag: if it is set, the sample is acknowledged with
            // 1 and the flag is cleared; otherwise 2 marks the tick as having no data.
            if (mgLib.ReadingVibrationInComing)
            {
                setACKRTVib(1);
                mgLib.ReadingVibrationInComing = false;
            }
            else
            {
                setACKRTVib(2);
            }
        }
        private DispatcherTimer timerRTVibr = null;
        /// <summary>
        /// Signature matches RTEventRespVib so Dispatcher.Invoke can pass the five doubles to it by
        /// position.
        /// </summary>
        private delegate void RTVibIn(Double xRec, Double yRec, Double zRec, Double mRec, Double timeRec);
        /// <summary>
        /// timeserie chooses the time step in setACKRTVib, and time is the running x value of the
        /// latest point; both are reset by the catch block in RTEventRespVib.
        /// </summary>
        int timeserie;
        double time;
        double timeRec;
        private void RTccaddVib(Double xRec, Double yRec, Double zRec, Double mRec, Double timeRec)
        {
            console.sysDebug("####### Ackknows = " + ListVibrationModel.ACKVib);
            // Points are added on the UI thread at Background priority before the wait for the
            // next packet is started.
            Dispatcher.Invoke(DispatcherPriority.Background, new RTVibIn(RTEventRespVib), xRec, yRec, zRec, mRec, timeRec);
            // ccSyncVib is async void, so this call returns at its first await and RTccaddVib does
            // not wait for the wait to finish.
            ccSyncVib();
        }
        private void RTEventRespVib(Double xRec, Double yRec, Double zRec, Double mRec, Double timeRec)
        {
            console.sysDebug("############   VIBRAZIONI   #############");
            // Points are added only when the cleared flag, mgLib.VibValuesBool and the model's
            // ACKVib are all true; otherwise the sample is dropped silently.
            if (VibrationModel.Is_RT_Vibration_Cleared() && mgLib.VibValuesBool && ListVibrationModel.ACKVib)
            {
                try
                {
                    // Series 0 to 3 receive X, Y, Z and M in that order; all four always get one
                    // point each, so their counts stay equal.
                    _lineChartVibs.Series[0].Points.Add(xRec);
                    _lineChartVibs.Series[1].Points.Add(yRec);
                    _lineChartVibs.Series[2].Points.Add(zRec);
                    _lineChartVibs.Series[3].Points.Add(mRec);

                    // The visible x range is [timeRec - 3, timeRec], e.g. 5.0 shows 2.0 to 5.0.
                    _lineChartVibs.XAxis.VisibleMaximum = timeRec;
                    _lineChartVibs.XAxis.VisibleMinimum = timeRec - 3;


                    // 3 / 0.0025 is 1200: once a series reaches 1201 points the oldest point of
                    // each series is removed, capping them at 1200. With timeserie 2 those 1200
                    // points span 15 s of time, more than the 3 s shown.
                    if (_lineChartVibs.Series[0].Points.Count > 3 / 0.0025)
                    {
                        _lineChartVibs.Series[0].Points.RemoveAt(0);
                        _lineChartVibs.Series[1].Points.RemoveAt(0);
                        _lineChartVibs.Series[2].Points.RemoveAt(0);
                        _lineChartVibs.Series[3].Points.RemoveAt(0);
                    }
                }
                catch (Exception err)
                {
                    // Any failure while plotting restarts the trace: ACKVib is forced true,
                    // timeserie is reloaded from the model, time returns to 0 and all four series
                    // are emptied.
                    console.sysDebug(err);
                    ListVibrationModel.ACKVib = true;
                    timeserie = ListVibrationModel.timeserie;
                    time = 0;
                    _lineChartVibs.Series[0].Points.Clear();
                    _lineChartVibs.Series[1].Points.Clear();
                    _lineChartVibs.Series[2].Points.Clear();
                    _lineChartVibs.Series[3].Points.Clear();
                }

            }

        }
        /// <summary>
        /// Waits for mgLib.AwaitForNoReadingVibrationInComing; since it is async void, an exception
        /// from that wait cannot be caught by the caller.
        /// </summary>
        private async void ccSyncVib() // riattiva ricezione di altri pacchetti
        {
            await mgLib.AwaitForNoReadingVibrationInComing();
        }

        #endregion

        #region Layout

        /// <summary>
        /// The layout fields are assigned in InitializeComponent and stay null until it has run.
        /// </summary>
        internal DockPanel ParentDock;
        internal TabControl TabLogs;

        internal TabItem ParamLog;
        internal ComboBox cmbSamplerate;
        internal CheckBox chkLogToFlash;
        internal CheckBox chkSamplerate;
        internal TextBlock txtLogs10;
        internal TextBlock txtLogs11;
        internal TextBlock txtLogs12;
        internal ComboBox cmbLog1;
        internal ComboBox cmbLog2;
        internal ComboBox cmbLog3;
        internal ComboBox cmbLog4;
        internal ComboBox cmbLog5;
        internal ComboBox cmbLog6;
        internal ComboBox cmbLog7;
        internal ComboBox cmbLog8;
        internal ComboBox cmbLog9;
        internal ComboBox cmbLog10;
        internal ComboBox cmbLog11;
        internal ComboBox cmbLog12;
        internal CheckBox chkLogTrigger;
        internal GroupBox PnlDebug;
        internal Button LogToFlash;
        internal Button LogStopToFlash;
        internal Button LogsFlashTotalReset;
        internal Button ResetUnity;
        internal CheckBox chkEndUserValue;
        internal Button DownloadDati;

        internal TabItem RealTimeLogs;
        internal System.Windows.Controls.Grid GrdRealtime;
        internal Button RTStart;
        internal Button RTStop;
        internal Button btnSalva2;
        internal Button btnPrint2;
        internal Button btnPulisci2;
        internal System.Windows.Controls.Label lblPuntiLetti;
        internal CheckBox chkLog1;
        internal CheckBox chkLog2;
        internal CheckBox chkLog3;
        internal CheckBox chkLog4;
        internal CheckBox chkLog5;
        internal CheckBox chkLog6;
        internal CheckBox chkLog7;
        internal CheckBox chkLog8;
        internal CheckBox chkLog9;
        internal CheckBox chkLog10;
        internal CheckBox chkLog11;
        internal MindFusion.RealTimeCharting.Wpf.RealTimeChart RealChart1;
        internal System.Windows.Controls.Image SaveData2;

        internal TabItem GraphLog;
        internal System.Windows.Controls.Grid GrdLogsTabsFlash;
        internal Button FLDownloadFAT;
        internal Button btnZoomOut;
        internal Button btnResetZoom;
        internal Button FLDownload;
        internal ProgressBar pbFlashStatus;
        internal Button btnSalva;
        internal Button btnCarica;
        internal Button btnPrint;
        internal Button btnPulisci;
        internal Button ResetDati;
        /// <summary>
        /// Five rows of eleven StackPanels are created for the flash tab; only the SP1 row receives
        /// a checkbox, and the SP2 to SP5 rows are added empty.
        /// </summary>
        internal StackPanel SP1_1, SP1_2, SP1_3, SP1_4, SP1_5, SP1_6, SP1_7, SP1_8, SP1_9, SP1_10, SP1_11;
        internal CheckBox chkFLLog1;
        internal CheckBox chkFLLog2;
        internal CheckBox chkFLLog3;
        internal CheckBox chkFLLog4;
        internal CheckBox chkFLLog5;
        internal CheckBox chkFLLog6;
        internal CheckBox chkFLLog7;
        internal CheckBox chkFLLog8;
        internal CheckBox chkFLLog9;
        internal CheckBox chkFLLog10;
        internal CheckBox chkFLLog11;
        internal StackPanel SP3_1, SP3_2, SP3_3, SP3_4, SP3_5, SP3_6, SP3_7, SP3_8, SP3_9, SP3_10, SP3_11;
        internal StackPanel SP4_1, SP4_2, SP4_3, SP4_4, SP4_5, SP4_6, SP4_7, SP4_8, SP4_9, SP4_10, SP4_11;
        internal StackPanel SP2_1, SP2_2, SP2_3, SP2_4, SP2_5, SP2_6, SP2_7, SP2_8, SP2_9, SP2_10, SP2_11;
        internal StackPanel SP5_1, SP5_2, SP5_3, SP5_4, SP5_5, SP5_6, SP5_7, SP5_8, SP5_9, SP5_10, SP5_11;
        internal Slider sldHD;
        internal MindFusion.Charting.Wpf.LineChart LineChart1;
        internal StackPanel GifRead;
        internal System.Windows.Controls.Image GifReadImg;
        internal System.Windows.Controls.Label lblTimeLogs;
        internal System.Windows.Controls.Image LoadData;
        internal System.Windows.Controls.Image SaveData;

        internal TabItem VibLogs;
        internal Button RTStartVib;
        internal Button RTStopVib;
        internal MindFusion.Charting.Wpf.BarChart barChart1;

        internal TabItem VibLogs2;
        internal System.Windows.Controls.Grid LogTabVibrations;
        internal Button RTStartVib2;
        internal Button RTStopVib2;
        internal Button VibFLDownload;
        internal Button VibbtnSalva;
        internal Button VibBtnCarica;
        internal Button VibBtnPulisci;
        internal Button RTReadVibrationStart;
        internal Button RTReadVibrationStop;
        /// <summary>
        /// txtGlobalVibration, txtRPM, txtRPMMotor and txtTimeVibs are created and placed, but no
        /// handler is attached to them.
        /// </summary>
        internal TextBlock txtGlobalVibration;
        internal TextBlock txtRPM;
        internal CheckBox chkLogVibX;
        internal CheckBox chkLogVibY;
        internal CheckBox chkLogVibZ;
        internal TextBlock txtRPMMotor;
        internal TextBlock txtTimeVibs;
        internal Slider sldTime;
        internal MindFusion.Charting.Wpf.LineChart LineChartVibs;
        internal System.Windows.Controls.Image LoadData2;
        internal StackPanel GifRead2;
        internal System.Windows.Controls.Image GifRead2Img;
        internal System.Windows.Controls.Label lblTimeLogs2;

        internal TabItem ReadLogs;
        internal DataGrid DataGrid1;
        internal Button DownloadEvents;
        internal Button btnPrintEvent;
        internal Button btnExportEvent;
        internal Button btnLoadEvent;
        internal Button ClearEvents;
        internal System.Windows.Controls.Image GifEvent;

        internal TabItem SupportPage;
        internal TextBlock lblSupportPage;
        internal TextBlock txtDemo;
        /// <summary>
        /// txtEmailRepeat gets a PreviewExecuted command handler, so commands run on it pass
        /// through txtEmailRepeat_PreviewExecuted first.
        /// </summary>
        internal TextBox txtEmail;
        internal TextBox txtEmailRepeat;
        internal TextBox txtName;
        internal TextBox txtNazione;
        internal TextBox txtProblema;
        internal TextBox txtAttach;
        internal Button btnOpenFile;
        internal Button BtnInvia;
        internal StackPanel GifRead3;
        internal System.Windows.Controls.Image GifRead3Img;

        /// <summary>
        /// Builds the view: the tabs for parameter logs, real time logs, flash logs, vibrations, events and support.
        /// </summary>
        public void InitializeComponent()
        {
            KeyDown += UserControl_KeyDown;

            ParentDock = new DockPanel();
            TabLogs = new TabControl();
            TabLogs.SelectionChanged += TabControl_SelectionChanged;
            ParentDock.Children.Add(TabLogs);
            Content = ParentDock;

            // Parameter logs
            ParamLog = new TabItem();
            cmbSamplerate = new ComboBox();
            cmbSamplerate.SelectionChanged += cmbSamplerate_SelectionChanged;
            chkLogToFlash = new CheckBox();
            chkSamplerate = new CheckBox();
            chkSamplerate.Checked += chkSamplerate_Checked;
            chkSamplerate.Unchecked += chkSamplerate_Unchecked;
            txtLogs10 = new TextBlock();
            txtLogs11 = new TextBlock();
            txtLogs12 = new TextBlock();
            cmbLog1 = new ComboBox();
            cmbLog1.SelectionChanged += cmbLog1_SelectionChanged;
            cmbLog2 = new ComboBox();
            cmbLog2.SelectionChanged += cmbLog2_SelectionChanged;
            cmbLog3 = new ComboBox();
            cmbLog3.SelectionChanged += cmbLog3_SelectionChanged;
            cmbLog4 = new ComboBox();
            cmbLog4.SelectionChanged += cmbLog4_SelectionChanged;
            cmbLog5 = new ComboBox();
            cmbLog5.SelectionChanged += cmbLog5_SelectionChanged;
            cmbLog6 = new ComboBox();
            cmbLog6.SelectionChanged += cmbLog6_SelectionChanged;
            cmbLog7 = new ComboBox();
            cmbLog7.SelectionChanged += cmbLog7_SelectionChanged;
            cmbLog8 = new ComboBox();
            cmbLog8.SelectionChanged += cmbLog8_SelectionChanged;
            cmbLog9 = new ComboBox();
            cmbLog9.SelectionChanged += cmbLog9_SelectionChanged;
            cmbLog10 = new ComboBox();
            cmbLog10.SelectionChanged += cmbLog10_SelectionChanged;
            cmbLog11 = new ComboBox();
            cmbLog11.SelectionChanged += cmbLog11_SelectionChanged;
            cmbLog12 = new ComboBox();
            chkLogTrigger = new CheckBox();
            PnlDebug = new GroupBox();
            LogToFlash = new Button();
            LogToFlash.Click += LogToFlash_Click;
            LogStopToFlash = new Button();
            LogStopToFlash.Click += LogStopToFlash_Click;
            LogsFlashTotalReset = new Button();
            LogsFlashTotalReset.Click += LogsFlashTotalReset_Click;
            ResetUnity = new Button();
            ResetUnity.Click += ResetUnity_Click;
            chkEndUserValue = new CheckBox();
            chkEndUserValue.Unchecked += ChkEndUserValue_Unchecked;
            chkEndUserValue.Checked += ChkEndUserValue_Checked;
            DownloadDati = new Button();

            StackPanel paramPanel = new StackPanel();
            AddChildren(paramPanel, cmbSamplerate, chkLogToFlash, chkSamplerate, txtLogs10, txtLogs11, txtLogs12,
                cmbLog1, cmbLog2, cmbLog3, cmbLog4, cmbLog5, cmbLog6, cmbLog7, cmbLog8, cmbLog9, cmbLog10, cmbLog11, cmbLog12,
                chkLogTrigger, PnlDebug, LogToFlash, LogStopToFlash, LogsFlashTotalReset, ResetUnity, chkEndUserValue, DownloadDati);
            ParamLog.Content = paramPanel;
            TabLogs.Items.Add(ParamLog);

            // Real time logs
            RealTimeLogs = new TabItem();
            GrdRealtime = new System.Windows.Controls.Grid();
            RTStart = new Button();
            RTStart.Click += RTStart_Click;
            RTStop = new Button();
            RTStop.Click += RTStop_Click;
            btnSalva2 = new Button();
            btnSalva2.Click += btnSalva2_Click;
            btnPrint2 = new Button();
            btnPrint2.Click += btnPrint2_Click;
            btnPulisci2 = new Button();
            btnPulisci2.Click += btnPulisci2_Click;
            lblPuntiLetti = new System.Windows.Controls.Label();
            chkLog1 = new CheckBox();
            chkLog1.Checked += chkLog1_Checked;
            chkLog1.Unchecked += chkLog1_Unchecked;
            chkLog2 = new CheckBox();
            chkLog2.Checked += chkLog2_Checked;
            chkLog2.Unchecked += chkLog2_Unchecked;
            chkLog3 = new CheckBox();
            chkLog3.Checked += chkLog3_Checked;
            chkLog3.Unchecked += chkLog3_Unchecked;
            chkLog4 = new CheckBox();
            chkLog4.Checked += chkLog4_Checked;
            chkLog4.Unchecked += chkLog4_Unchecked;
            chkLog5 = new CheckBox();
            chkLog5.Checked += chkLog5_Checked;
            chkLog5.Unchecked += chkLog5_Unchecked;
            chkLog6 = new CheckBox();
            chkLog6.Checked += chkLog6_Checked;
            chkLog6.Unchecked += chkLog6_Unchecked;
            chkLog7 = new CheckBox();
            chkLog7.Checked += chkLog7_Checked;
            chkLog7.Unchecked += chkLog7_Unchecked;
            chkLog8 = new CheckBox();
            chkLog8.Checked += chkLog8_Checked;
            chkLog8.Unchecked += chkLog8_Unchecked;
            chkLog9 = new CheckBox();
            chkLog9.Checked += chkLog9_Checked;
            chkLog9.Unchecked += chkLog9_Unchecked;
            chkLog10 = new CheckBox();
            chkLog10.Checked += chkLog10_Checked;
            chkLog10.Unchecked += chkLog10_Unchecked;
            chkLog11 = new CheckBox();
            chkLog11.Checked += chkLog11_Checked;
            chkLog11.Unchecked += chkLog11_Unchecked;
            RealChart1 = new MindFusion.RealTimeCharting.Wpf.RealTimeChart();
            SaveData2 = new System.Windows.Controls.Image();

            AddChildren(GrdRealtime, RTStart, RTStop, btnSalva2, btnPrint2, btnPulisci2, lblPuntiLetti,
                chkLog1, chkLog2, chkLog3, chkLog4, chkLog5, chkLog6, chkLog7, chkLog8, chkLog9, chkLog10, chkLog11,
                RealChart1, SaveData2);
            RealTimeLogs.Content = GrdRealtime;
            TabLogs.Items.Add(RealTimeLogs);

            // Flash logs
            GraphLog = new TabItem();
            GrdLogsTabsFlash = new System.Windows.Controls.Grid();
            FLDownloadFAT = new Button();
            FLDownloadFAT.Click += FLDownloadFAT_Click;
            btnZoomOut = new Button();
            btnZoomOut.Click += btnZoomOut_Click;
            btnResetZoom = new Button();
            btnResetZoom.Click += btnResetZoom_Click;
            FLDownload = new Button();
            FLDownload.Click += FLDownload_Click;
            pbFlashStatus = new ProgressBar();
            btnSalva = new Button();
            btnSalva.Click += btnSalva_Click;
            btnCarica = new Button();
            btnCarica.Click += btnCarica_Click;
            btnPrint = new Button();
            btnPrint.Click += btnPrint_Click;
            btnPulisci = new Button();
            btnPulisci.Click += btnPulisci_Click;
            ResetDati = new Button();
            ResetDati.Click += ResetDati_Click;
            AddChildren(GrdLogsTabsFlash, FLDownloadFAT, btnZoomOut, btnResetZoom, FLDownload, pbFlashStatus,
                btnSalva, btnCarica, btnPrint, btnPulisci, ResetDati);

            SP1_1 = new StackPanel();
            chkFLLog1 = new CheckBox();
            chkFLLog1.Checked += chkFLLog1_Checked;
            chkFLLog1.Unchecked += chkFLLog1_Unchecked;
            SP1_1.Children.Add(chkFLLog1);
            SP1_2 = new StackPanel();
            chkFLLog2 = new CheckBox();
            chkFLLog2.Checked += chkFLLog2_Checked;
            chkFLLog2.Unchecked += chkFLLog2_Unchecked;
            SP1_2.Children.Add(chkFLLog2);
            SP1_3 = new StackPanel();
            chkFLLog3 = new CheckBox();
            chkFLLog3.Checked += chkFLLog3_Checked;
            chkFLLog3.Unchecked += chkFLLog3_Unchecked;
            SP1_3.Children.Add(chkFLLog3);
            SP1_4 = new StackPanel();
            chkFLLog4 = new CheckBox();
            chkFLLog4.Checked += chkFLLog4_Checked;
            chkFLLog4.Unchecked += chkFLLog4_Unchecked;
            SP1_4.Children.Add(chkFLLog4);
            SP1_5 = new StackPanel();
            chkFLLog5 = new CheckBox();
            chkFLLog5.Checked += chkFLLog5_Checked;
            chkFLLog5.Unchecked += chkFLLog5_Unchecked;
            SP1_5.Children.Add(chkFLLog5);
            SP1_6 = new StackPanel();
            chkFLLog6 = new CheckBox();
            chkFLLog6.Checked += chkFLLog6_Checked;
            chkFLLog6.Unchecked += chkFLLog6_Unchecked;
            SP1_6.Children.Add(chkFLLog6);
            SP1_7 = new StackPanel();
            chkFLLog7 = new CheckBox();
            chkFLLog7.Checked += chkFLLog7_Checked;
            chkFLLog7.Unchecked += chkFLLog7_Unchecked;
            SP1_7.Children.Add(chkFLLog7);
            SP1_8 = new StackPanel();
            chkFLLog8 = new CheckBox();
            chkFLLog8.Checked += chkFLLog8_Checked;
            chkFLLog8.Unchecked += chkFLLog8_Unchecked;
            SP1_8.Children.Add(chkFLLog8);
            SP1_9 = new StackPanel();
            chkFLLog9 = new CheckBox();
            chkFLLog9.Checked += chkFLLog9_Checked;
            chkFLLog9.Unchecked += chkFLLog9_Unchecked;
            SP1_9.Children.Add(chkFLLog9);
            SP1_10 = new StackPanel();
            chkFLLog10 = new CheckBox();
            chkFLLog10.Checked += chkFLLog10_Checked;
            chkFLLog10.Unchecked += chkFLLog10_Unchecked;
            SP1_10.Children.Add(chkFLLog10);
            SP1_11 = new StackPanel();
            chkFLLog11 = new CheckBox();
            chkFLLog11.Checked += chkFLLog11_Checked;
            chkFLLog11.Unchecked += chkFLLog11_Unchecked;
            SP1_11.Children.Add(chkFLLog11);
            AddChildren(GrdLogsTabsFlash, SP1_1, SP1_2, SP1_3, SP1_4, SP1_5, SP1_6, SP1_7, SP1_8, SP1_9, SP1_10, SP1_11);

            SP3_1 = new StackPanel();
            SP3_2 = new StackPanel();
            SP3_3 = new StackPanel();
            SP3_4 = new StackPanel();
            SP3_5 = new StackPanel();
            SP3_6 = new StackPanel();
            SP3_7 = new StackPanel();
            SP3_8 = new StackPanel();
            SP3_9 = new StackPanel();
            SP3_10 = new StackPanel();
            SP3_11 = new StackPanel();
            AddChildren(GrdLogsTabsFlash, SP3_1, SP3_2, SP3_3, SP3_4, SP3_5, SP3_6, SP3_7, SP3_8, SP3_9, SP3_10, SP3_11);

            SP4_1 = new StackPanel();
            SP4_2 = new StackPanel();
            SP4_3 = new StackPanel();
            SP4_4 = new StackPanel();
            SP4_5 = new StackPanel();
            SP4_6 = new StackPanel();
            SP4_7 = new StackPanel();
            SP4_8 = new StackPanel();
            SP4_9 = new StackPanel();
            SP4_10 = new StackPanel();
            SP4_11 = new StackPanel();
            AddChildren(GrdLogsTabsFlash, SP4_1, SP4_2, SP4_3, SP4_4, SP4_5, SP4_6, SP4_7, SP4_8, SP4_9, SP4_10, SP4_11);

            SP2_1 = new StackPanel();
            SP2_2 = new StackPanel();
            SP2_3 = new StackPanel();
            SP2_4 = new StackPanel();
            SP2_5 = new StackPanel();
            SP2_6 = new StackPanel();
            SP2_7 = new StackPanel();
            SP2_8 = new StackPanel();
            SP2_9 = new StackPanel();
            SP2_10 = new StackPanel();
            SP2_11 = new StackPanel();
            AddChildren(GrdLogsTabsFlash, SP2_1, SP2_2, SP2_3, SP2_4, SP2_5, SP2_6, SP2_7, SP2_8, SP2_9, SP2_10, SP2_11);

            SP5_1 = new StackPanel();
            SP5_2 = new StackPanel();
            SP5_3 = new StackPanel();
            SP5_4 = new StackPanel();
            SP5_5 = new StackPanel();
            SP5_6 = new StackPanel();
            SP5_7 = new StackPanel();
            SP5_8 = new StackPanel();
            SP5_9 = new StackPanel();
            SP5_10 = new StackPanel();
            SP5_11 = new StackPanel();
            AddChildren(GrdLogsTabsFlash, SP5_1, SP5_2, SP5_3, SP5_4, SP5_5, SP5_6, SP5_7, SP5_8, SP5_9, SP5_10, SP5_11);

            sldHD = new Slider();
            sldHD.ValueChanged += sldHD_ValueChanged;
            LineChart1 = new MindFusion.Charting.Wpf.LineChart();
            LineChart1.ZoomChanged += LineChart1_ZoomChanged;
            LineChart1.CrosshairPositionChanged += LineChart1_CrosshairPositionChanged;
            GifRead = new StackPanel();
            GifReadImg = new System.Windows.Controls.Image();
            GifRead.Children.Add(GifReadImg);
            lblTimeLogs = new System.Windows.Controls.Label();
            LoadData = new System.Windows.Controls.Image();
            SaveData = new System.Windows.Controls.Image();
            AddChildren(GrdLogsTabsFlash, sldHD, LineChart1, GifRead, lblTimeLogs, LoadData, SaveData);
            GraphLog.Content = GrdLogsTabsFlash;
            TabLogs.Items.Add(GraphLog);

            // Vibrations
            VibLogs = new TabItem();
            RTStartVib = new Button();
            RTStartVib.Click += RTStartVib_Click;
            RTStopVib = new Button();
            RTStopVib.Click += RTStopVib_Click;
            barChart1 = new MindFusion.Charting.Wpf.BarChart();
            StackPanel vibPanel = new StackPanel();
            AddChildren(vibPanel, RTStartVib, RTStopVib, barChart1);
            VibLogs.Content = vibPanel;
            TabLogs.Items.Add(VibLogs);

            VibLogs2 = new TabItem();
            LogTabVibrations = new System.Windows.Controls.Grid();
            RTStartVib2 = new Button();
            RTStartVib2.Click += RTStartVib2_Click;
            RTStopVib2 = new Button();
            RTStopVib2.Click += RTStopVib2_Click;
            VibFLDownload = new Button();
            VibFLDownload.Click += VibFLDownload_Click;
            VibbtnSalva = new Button();
            VibbtnSalva.Click += VibbtnSalva_Click;
            VibBtnCarica = new Button();
            VibBtnCarica.Click += VibBtnCarica_Click;
            VibBtnPulisci = new Button();
            VibBtnPulisci.Click += VibBtnPulisci_Click;
            RTReadVibrationStart = new Button();
            RTReadVibrationStart.Click += RTReadVibrationStart_Click;
            RTReadVibrationStop = new Button();
            RTReadVibrationStop.Click += RTReadVibrationStop_Click;
            txtGlobalVibration = new TextBlock();
            txtRPM = new TextBlock();
            chkLogVibX = new CheckBox();
            chkLogVibX.Checked += chkLogVibX_Checked;
            chkLogVibX.Unchecked += chkLogVibX_Unchecked;
            chkLogVibY = new CheckBox();
            chkLogVibY.Checked += chkLogVibY_Checked;
            chkLogVibY.Unchecked += chkLogVibY_Unchecked;
            chkLogVibZ = new CheckBox();
            chkLogVibZ.Checked += chkLogVibZ_Checked;
            chkLogVibZ.Unchecked += chkLogVibZ_Unchecked;
            txtRPMMotor = new TextBlock();
            txtTimeVibs = new TextBlock();
            sldTime = new Slider();
            sldTime.ValueChanged += sldTime_ValueChanged;
            LineChartVibs = new MindFusion.Charting.Wpf.LineChart();
            LoadData2 = new System.Windows.Controls.Image();
            GifRead2 = new StackPanel();
            GifRead2Img = new System.Windows.Controls.Image();
            GifRead2.Children.Add(GifRead2Img);
            lblTimeLogs2 = new System.Windows.Controls.Label();
            AddChildren(LogTabVibrations, RTStartVib2, RTStopVib2, VibFLDownload, VibbtnSalva, VibBtnCarica, VibBtnPulisci,
                RTReadVibrationStart, RTReadVibrationStop, txtGlobalVibration, txtRPM, chkLogVibX, chkLogVibY, chkLogVibZ,
                txtRPMMotor, txtTimeVibs, sldTime, LineChartVibs, LoadData2, GifRead2, lblTimeLogs2);
            VibLogs2.Content = LogTabVibrations;
            TabLogs.Items.Add(VibLogs2);

            // Events
            ReadLogs = new TabItem();
            DataGrid1 = new DataGrid();
            DownloadEvents = new Button();
            DownloadEvents.Click += DownloadEvents_Click;
            btnPrintEvent = new Button();
            btnPrintEvent.Click += btnPrintEvent_Click;
            btnExportEvent = new Button();
            btnExportEvent.Click += btnExportEvent_Click;
            btnLoadEvent = new Button();
            btnLoadEvent.Click += BtnLoadEvent_Click;
            ClearEvents = new Button();
            ClearEvents.Click += ClearEvents_Click;
            GifEvent = new System.Windows.Controls.Image();
            StackPanel eventsPanel = new StackPanel();
            AddChildren(eventsPanel, DataGrid1, DownloadEvents, btnPrintEvent, btnExportEvent, btnLoadEvent, ClearEvents, GifEvent);
            ReadLogs.Content = eventsPanel;
            TabLogs.Items.Add(ReadLogs);

            // Support
            SupportPage = new TabItem();
            lblSupportPage = new TextBlock();
            txtDemo = new TextBlock();
            txtEmail = new TextBox();
            txtEmailRepeat = new TextBox();
            txtEmailRepeat.AddHandler(CommandManager.PreviewExecutedEvent, new ExecutedRoutedEventHandler(txtEmailRepeat_PreviewExecuted));
            txtName = new TextBox();
            txtNazione = new TextBox();
            txtProblema = new TextBox();
            txtAttach = new TextBox();
            btnOpenFile = new Button();
            btnOpenFile.Click += btnOpenFile_Click;
            BtnInvia = new Button();
            BtnInvia.Click += BtnInvia_Click;
            GifRead3 = new StackPanel();
            GifRead3Img = new System.Windows.Controls.Image();
            GifRead3.Children.Add(GifRead3Img);
            StackPanel supportPanel = new StackPanel();
            AddChildren(supportPanel, lblSupportPage, txtDemo, txtEmail, txtEmailRepeat, txtName, txtNazione, txtProblema,
                txtAttach, btnOpenFile, BtnInvia, GifRead3);
            SupportPage.Content = supportPanel;
            TabLogs.Items.Add(SupportPage);
        }

        /// <summary>
        /// Adds the elements in argument order, which sets their order in a StackPanel; in a Grid,
        /// children with no Row or Column set share the first cell and later ones draw above
        /// earlier ones. An element that already has a parent makes the Add call throw.
        /// </summary>
        private static void AddChildren(Panel panel, params UIElement[] children)
        {
            foreach (UIElement child in children)
                panel.Children.Add(child);
        }

        #endregion
    }
}
