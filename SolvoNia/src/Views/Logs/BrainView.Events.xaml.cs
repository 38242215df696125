/*
 * Handles the event-log part of the logs view: a synchronous download that polls the device block
 * by block, a byte-at-a-time stream parser with a timer that finishes its work, and the grid
 * display, clear, print and CSV export that follow. The static parser AddArrayDataFlashEvents
 * fills shared static arrays and starts TimerEvents once MAX_NUMERO_EVENTI records have arrived;
 * that tick turns the arrays into EventLog rows. TimerFlashFAT_Tick receives control from the FAT
 * stream parser, shows the flight picker, then either starts a device download or copies a cached
 * RegisterdFlyght into the flash arrays. FlightTime, Number2Event and Image2Event supply each
 * event row's time text, label and icon.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using SolvoNia.ViewModels;
using Microsoft.Win32;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;
using MindFusion.Charting.Wpf;
using Path = System.IO.Path;
using ListBox = System.Windows.Controls.ListBox;
using SolvoNia.Resources;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace SolvoNia.Views.Logs
{
    public partial class BrainView : UserControl
    {
        // FlashLogs
        private void TimerFlashFAT_Tick(object sender, EventArgs e)
        {
            // Both timers stop first, so this tick runs once per received FAT and the watchdog is
            // not running while the modal picker is open.
            TimerFlashFAT.Stop();
            watchdogTimer.Stop();
            // AlreadyShowingLogFAT stops a second tick from opening another picker while
            // ShowDialog is still pumping messages; the flag is cleared at the end of the method.
            if (AlreadyShowingLogFAT)
                return;
            AlreadyShowingLogFAT = true;
            GifRead.Visibility = Visibility.Collapsed;
            var sv = DataContext as BrainViewModel;
            if (sv == null)
                return;

            // Serial usage returns to Configuration before the dialog opens; the device branch
            // switches it to DownloadLogs later.
            sv.SerialUsage = SerialUsage.Configuration;
            var fatTree = new FATTreeSelect(FlashLogsFATFile) { Owner = Application.Current.MainWindow };
            var result = fatTree.ShowDialog();
            if (result == true && !string.IsNullOrEmpty(fatTree.SelectedFATFile))
            {
                // Tab index 2 selects the standard graph (IsVibrationGraph false); every other tab
                // plots into the vibration chart.
                if (TabLogs.SelectedIndex == 2)
                    IsVibrationGraph = false;
                else
                    IsVibrationGraph = true;


                // The picker returns the flight ID as text. Convert.ToUInt16 throws on text that
                // is not numeric or is outside the ushort range, such as "70000".
                DownloadedFly = Convert.ToUInt16(fatTree.SelectedFATFile);
                // A flight already held in RegisterdFlyghts is redrawn from memory instead of
                // being read from the device again.
                var rf = RegisterdFlyghts.FirstOrDefault(p => p.IDFlight==DownloadedFly);  
                
                if (rf == null)
                {

                    // Not cached: the device is asked for this flight, and every counter the
                    // stream parser AddArrayDataFlash depends on is reset, so the parser reads its
                    // first byte as the start of a packet header.
                    sv.SetDownloadFAT(DownloadedFly);
                    // Attesa per lettura timer
                    GifRead.Visibility = Visibility.Visible;
                    lblTimeLogs2.Content = "0 sec.";
                    lblTimeLogs.Content = "0 sec.";
                    TitleGraph = "Recorded Log number " + fatTree.SelectedFATFile;
                    TitleGraphVib = "Recorded Log number " + fatTree.SelectedFATFile;
                    LineChart1.Title = TitleGraph;
                    LineChartVibs.Title = TitleGraphVib;

                    RTReadVibrationStart.IsEnabled = true;
                    FLDownload.IsEnabled = false;
                    pbFlashStatus.Value = 0;
                    IsFlashFATLogs = false;
                    IsFlashLogs = true;
                    IsStartPacket = true;
                    FlashLogsLenght = 0;
                    ReadByte = 0;
                    FlashLastReadIndex = 0;
                    sv.IsLogDownload = true;
                    // Incoming bytes go to AddArrayDataFlash from here on; the watchdog and
                    // elapsed-time timers start only after routing and SerialUsage are set.
                    SolvoNia.Communication.PacketChannel.StreamReceived = AddArrayDataFlash;
                    sv.SerialUsage = SerialUsage.DownloadLogs;
                    watchdogTimer.Start();
                    TimerTimeLogs.Start();

                }
                else
                {

                    // Cached: ToArray gives each flash array its own copy, so later changes to the
                    // plotted data leave the RegisterdFlyght untouched.
                    Mouse.OverrideCursor = Cursors.Wait;
                    LoadData.Visibility = Visibility.Visible;
                    // Carico tutte le variabili dal registro
                    FlashLogVariable = rf.FlashLogVariable.ToArray();
                    // The variable definitions are copied first. TimerFlashLoadVar starts only for
                    // the standard graph.
                    if (!IsVibrationGraph)
                        TimerFlashLoadVar.Start();

                    // Carico i dati dal registro
                    Thread.Sleep(250);
                    FlashLogsCount = rf.FlashLogsCount.ToArray();
                    FlashLogsVal1 = rf.FlashLogsVal1.ToArray();
                    FlashLogsVal2 = rf.FlashLogsVal2.ToArray();
                    FlashLogsVal3 = rf.FlashLogsVal3.ToArray();
                    FlashLogsVal4 = rf.FlashLogsVal4.ToArray();
                    FlashLogsVal5 = rf.FlashLogsVal5.ToArray();
                    FlashLogsVal6 = rf.FlashLogsVal6.ToArray();
                    FlashLogsVal7 = rf.FlashLogsVal7.ToArray();
                    FlashLogsVal8 = rf.FlashLogsVal8.ToArray();
                    FlashLogsVal9 = rf.FlashLogsVal9.ToArray();
                    FlashLogsVal10 = rf.FlashLogsVal10.ToArray();
                    FlashLogsVal11 = rf.FlashLogsVal11.ToArray();
                    FlashLogsVal12 = rf.FlashLogsVal12.ToArray();
                    FlashLogsLenght = rf.FlashLogsLenght;
                    FlashLastReadIndex = rf.FlashLastReadIndex;


                    // Both branches set the same titles. Only the standard graph re-enables
                    // RTReadVibrationStart and starts TimerFlash; the vibration graph starts
                    // TimerFlashVibs instead.
                    if (!IsVibrationGraph)
                    {
                        TitleGraph = "Recorded Log number " + fatTree.SelectedFATFile;
                        TitleGraphVib = "Recorded Log number " + fatTree.SelectedFATFile;
                        LineChart1.Title = TitleGraph;
                        LineChartVibs.Title = TitleGraphVib;
                        RTReadVibrationStart.IsEnabled = true;
                        TimerFlash.Start();
                    }
                    else
                    {
                        TitleGraph = "Recorded Log number " + fatTree.SelectedFATFile;
                        TitleGraphVib = "Recorded Log number " + fatTree.SelectedFATFile;
                        LineChart1.Title = TitleGraph;
                        LineChartVibs.Title = TitleGraphVib;
                        TimerFlashVibs.Start();
                    }


                }
            }
            else
            {
                // Annullato
                if (TabLogs.SelectedIndex == 2)
                {
                    // Cancelled or empty choice: the buttons are enabled again, and the download
                    // buttons get IsEnabled bound one-way to the view model's SampleRate,
                    // replacing any value set on them directly earlier.
                    FLDownload.IsEnabled = true;
                    Binding binding1 = new Binding()
                    {
                        Path = new PropertyPath("SampleRate"),
                        Mode = BindingMode.OneWay
                    };
                    BindingOperations.SetBinding(FLDownloadFAT, IsEnabledProperty, binding1);
                    BindingOperations.SetBinding(ResetDati, IsEnabledProperty, binding1);
                }
                else
                {
                    Binding binding1 = new Binding()
                    {
                        Path = new PropertyPath("SampleRate"),
                        Mode = BindingMode.OneWay
                    };
                    RTStartVib2.IsEnabled = true;
                    BindingOperations.SetBinding(VibFLDownload, IsEnabledProperty, binding1);
                    VibBtnCarica.IsEnabled = true;
                    VibBtnPulisci.IsEnabled = true;
                    RTReadVibrationStart.IsEnabled = true;
                    VibbtnSalva.IsEnabled = true;
                    GifRead2.Visibility = Visibility.Collapsed;
                }
                // With IsFlashFATLogs and IsLogDownload cleared, the FAT parser ignores further
                // bytes and the view model no longer has a download in progress.
                IsFlashFATLogs = false;

                sv.IsLogDownload = false;

            }
            AlreadyShowingLogFAT = false;
        }



        private void DownloadEvents_Click(object sender, RoutedEventArgs e)
        {
            // BrainMicro and BrainStd units get a disabled grid, and further down they get no
            // export button.
            if (MainWindow.unitType == "BrainMicro" || MainWindow.unitType == "BrainStd")
                DataGrid1.IsEnabled = false;
            else
                DataGrid1.IsEnabled = true;

            EventLogs.Clear();
            GifEvent.Visibility = Visibility.Visible;
            DataGrid1.Visibility = Visibility.Collapsed;
            // DoEvents runs after the busy animation is shown and before the synchronous download,
            // which holds this thread until every block has been read.
            DoEvents();
            DownloadEventsFromBrain();
            // Clear sorted column
            foreach (var column in this.DataGrid1.Columns)
                column.SortDirection = null;
            // flash datagrids
            DataGrid1.ItemsSource = null;
            // Setting ItemsSource to null and back, with a refresh each time, makes the grid
            // rebuild its rows from the re-sorted list after the column sort marks were cleared.
            DataGrid1.Items.Refresh();
            DataGrid1.ItemsSource = EventLogs;
            DataGrid1.Items.Refresh();
            // display datagrids and completed gif
            DataGrid1.Visibility = Visibility.Visible;
            GifEvent.Visibility = Visibility.Collapsed;
            // Abilito i bottoni
            btnPrintEvent.IsEnabled = true;
            if(MainWindow.unitType != "BrainMicro" && MainWindow.unitType != "BrainStd")
                 btnExportEvent.IsEnabled = true;
             
            // Vado in fondo
            if (DataGrid1.Items.Count > 0)
                DataGrid1.ScrollIntoView(DataGrid1.Items[DataGrid1.Items.Count - 1]);

        }

        /// <summary>
        /// Reads every event synchronously. Blocks are requested at indices 0, 25, 50, … up to
        /// MAX_NUMERO_EVENTI-1, and each reply is split into 8-byte records.
        /// </summary>
        private void DownloadEventsFromBrain()
        {
            var sv = DataContext as BrainViewModel;
            if (sv == null) return;

            // AutoRefresh stays off while the blocks are requested and is turned back on only
            // after sorting.
            sv.Info.AutoRefresh = false;
            for (ushort i = 0; i <= (MAX_NUMERO_EVENTI - 1); i += 25)
            {

                byte[] Events = sv.GetEvents(i);

                // A null reply ends the loop; the events collected up to that point are still
                // sorted and kept.
                if (Events == null)
                {
                    // se il comando ha dato errore mi esco 
                    break;
                }
                var j = 0;
                // Record layout: bytes 0-1 event number, 2-3 flight number, 4-5 time in seconds as
                // FlightTime formats it, 7 type; byte 6 is not read. For example, the record at j
                // = 16 takes its type from Events[23].
                for (j = 0; j <= Events.GetUpperBound(0); j += 8)
                {
                    int EventNumber = (ushort)ConvertValueInt16(Events[j], Events[j + 1]);
                    int EventNumberFlight = (ushort)ConvertValueInt16(Events[j + 2], Events[j + 3]);
                    int EventTime = (ushort)ConvertValueInt16(Events[j + 4], Events[j + 5]);
                    int EventType = Events[j + 7];
                    // Type 0 marks an empty slot and is skipped. A flight number of 0 is shown
                    // blank.
                    if (EventType != 0)
                    {
                        EventLogs.Add(new EventLog()
                        {
                            EventsNumber = EventNumber,
                            EventsTime = EventTime,
                            EventsType = EventType,
                            sEventsTime = FlightTime(EventTime),
                            sEventsType = Number2Event(EventType),
                            sImage = Image2Event(EventType),
                            EventsNumberFlight = EventNumberFlight == 0 ? "" : EventNumberFlight.ToString()
                        });

                    }
                }
            }
            // Ordino
            EventLogs.Sort((x, y) => x.EventsNumber.CompareTo(y.EventsNumber));
            sv.Info.AutoRefresh = true;

            // NewEvents is cleared only here, after the rows are in EventLogs.
            sv.NewEvents = false;
        }

        /// <summary>
        /// Renders bytes as uppercase hex with no zero padding, each followed by a space: {0x0A,
        /// 0xFF} gives "A FF ". An empty array gives "".
        /// </summary>
        private string Array2Text(byte[] sBuffer)
        {
            var result = "";
            for (int i = 0; i <= sBuffer.Length - 1; i++)
                result = result + sBuffer[i].ToString("X") + " ";

            return result;
        }



        /// <summary>
        /// Called once per received byte. It shares ReadByte, IsStartPacket, FlashLogsLenght and
        /// the Events arrays with the other parsers in this class, so a new download has to begin
        /// with IsStartPacket true and both counters at 0. Returns false while inactive or while
        /// the 10-byte header is being skipped, and true for every record byte.
        /// </summary>
        public static bool AddArrayDataFlashEvents(byte bReceive)
        {
            if (!IsFlashEventsLogs)
            {
                return false;
            }
            // watchdog is set for every byte received while active, header bytes included.
            watchdog = true;
            ReadByte += 1;
            if (IsStartPacket)
            {
                // inizio packet
                if (ReadByte == 10)
                {
                    ReadByte = 0;
                    IsStartPacket = false;
                }
                return false;
            }
            else
            {
                // Records are 9 bytes: 1-2 event number, 3-4 flight number, 5-6 time, 8 type. Byte
                // 9 closes the record and advances FlashLogsLenght; byte 7 is only held in
                // TmpReadByte. Each pair goes through ConvertValueInt16 and the ushort cast.
                if (ReadByte == 1)
                    TmpReadByte = bReceive;
                else if (ReadByte == 2)
                {
                    EventsNumber[FlashLogsLenght] = (ushort)ConvertValueInt16(TmpReadByte, bReceive);
                }
                else if (ReadByte == 3)
                    TmpReadByte = bReceive;
                else if (ReadByte == 4)
                {
                    EventsNumberFlight[FlashLogsLenght] = (ushort)ConvertValueInt16(TmpReadByte, bReceive);
                }
                else if (ReadByte == 5)
                    TmpReadByte = bReceive;
                else if (ReadByte == 6)
                {
                    EventsTime[FlashLogsLenght] = (ushort)ConvertValueInt16(TmpReadByte, bReceive); ;
                }
                else if (ReadByte == 7)
                    TmpReadByte = bReceive;
                else if (ReadByte == 8)
                {
                    EventsType[FlashLogsLenght] = bReceive;
                }
                else if (ReadByte == 9)
                {
                    ReadByte = 0;
                    FlashLogsLenght += 1;
                    TmpReadByte = 0;
                }

                // After MAX_NUMERO_EVENTI records the parser turns itself off, so later bytes
                // return false, and TimerEvents fills the grid on its own tick.
                if (FlashLogsLenght == MAX_NUMERO_EVENTI)
                {
                    // Fine Download
                    ReadByte = 0;
                    IsFlashEventsLogs = false; // Quello che è stato letto non può più andare nel buffer.
                   
                    TimerEvents.Start();
                    return true;
                    
                }
                else
                    return true;
            }
        }



        /// <summary>
        /// Runs once per completed stream download. It stops itself and the watchdog, then converts
        /// all MAX_NUMERO_EVENTI slots by the same rules as DownloadEventsFromBrain: type 0
        /// skipped, flight 0 blank, rows sorted by event number.
        /// </summary>
        private void TimerEvents_Tick(object sender, EventArgs e)
        {
            TimerEvents.Stop();
            watchdogTimer.Stop();
            for (var i = 0; i < MAX_NUMERO_EVENTI; i++)
            {
                if (EventsType[i] != 0)
                {
                    EventLogs.Add(new EventLog()
                    {
                        EventsNumber = EventsNumber[i],
                        EventsTime = EventsTime[i],
                        EventsType = EventsType[i],
                        sEventsTime = FlightTime(EventsTime[i]),
                        sEventsType = Number2Event(EventsType[i]),
                        sImage = Image2Event(EventsType[i]),
                        EventsNumberFlight = EventsNumberFlight[i] == 0 ? "" : EventsNumberFlight[i].ToString()
                    });
                }
            }
            // Ordino
            EventLogs.Sort((x, y) => x.EventsNumber.CompareTo(y.EventsNumber));
            DataGrid1.ItemsSource = EventLogs;
            DataGrid1.Items.Refresh();
            DataGrid1.Visibility = Visibility.Visible;

            GifEvent.Visibility = Visibility.Collapsed;
            // Abilito i bottoni
            btnPrintEvent.IsEnabled = true;
            btnExportEvent.IsEnabled = true;
            // Vado in fondo
            if (DataGrid1.Items.Count > 0)
                DataGrid1.ScrollIntoView(DataGrid1.Items[DataGrid1.Items.Count - 1]);

            // Riabilito tutti i bottoni
            var sv = DataContext as BrainViewModel;
            if (sv == null) return;
            // Dopo Download abilito il tasto questa volta disabilitato
            Binding binding1 = new Binding()
            {
                Path = new PropertyPath("InterfaceLogsEnable"),
                Mode = BindingMode.OneWay
            };
            // After the download, the DownloadEvents button's IsEnabled is bound one-way to
            // InterfaceLogsEnable again.
            BindingOperations.SetBinding(DownloadEvents, IsEnabledProperty, binding1);
            pbFlashStatus.Value = 0;
            IsFlashEventsLogs = false;

            // Last, the view model leaves download mode and serial usage returns to Configuration.
            sv.IsLogDownload = false;
            sv.SerialUsage = SerialUsage.Configuration;

        }
        /// <summary>
        /// Splits seconds into hh:mm:ss with two-digit fields. For 3725: 3725/3600 = 1 h,
        /// (3725-3600)/60 = 2 min, 3725 % 60 = 5 s, giving "01:02:05". Hours above 99 print with
        /// more digits, so 360000 gives "100:00:00".
        /// </summary>
        private string FlightTime(long iFlightTime)
        {
            var Ore = iFlightTime / 3600;
            var Minuti = ((iFlightTime - Ore * 3600) / 60);
            var Secondi = iFlightTime % 60;
            return string.Format("{0:00}", Ore) + ":" + string.Format("{0:00}", Minuti) + ":" + string.Format("{0:00}", Secondi);

        }

        /// <summary>
        /// Looks the code up in _EventsDefinitions. First throws when no key matches, and the catch
        /// turns that into "Event " plus the number, so an unlisted code 213 reads "Event 213".
        /// </summary>
        private string Number2Event(int iEvent)
        {
            String Result;
            try
            {
                var item = _EventsDefinitions.First((KeyValuePair<byte, string> p) => p.Key == iEvent);

                Result = item.Value;
            }
            catch
            {
                Result = "Event " + iEvent.ToString();
            }

            return Result;
        }

        /// <summary>
        /// Chooses an icon by range: 0-49 green; 50-69 and 71-99 blue; 70, 100-101, 103 and 105-149
        /// yellow; 102 orange; 104 and 150-199 red; 200-249 magenta; 250-255 black. Codes outside
        /// 0-255 get an empty path.
        /// </summary>
        private string Image2Event(int iEvent)
        {
            var sResult = "";

            if (iEvent >= 0 && iEvent < 50) sResult = @"/SolvoNia;component/Image/icon/log/ledgreen.png";
            else if (iEvent >= 50 && iEvent < 70) sResult = @"/SolvoNia;component/Image/icon/log/ledblu.png";
            else if (iEvent == 70) sResult = @"/SolvoNia;component/Image/icon/log/ledyellow.png";
            else if (iEvent >= 71 && iEvent < 100) sResult = @"/SolvoNia;component/Image/icon/log/ledblu.png";
            else if (iEvent >= 100 && iEvent < 102) sResult = @"/SolvoNia;component/Image/icon/log/ledyellow.png";
            else if (iEvent == 102) sResult = @"/SolvoNia;component/Image/icon/log/ledorange.png";
            else if (iEvent == 103) sResult = @"/SolvoNia;component/Image/icon/log/ledyellow.png";
            else if (iEvent == 104) sResult = @"/SolvoNia;component/Image/icon/log/ledred.png";
            else if (iEvent >= 105 && iEvent < 150) sResult = @"/SolvoNia;component/Image/icon/log/ledyellow.png";
            else if (iEvent >= 150 && iEvent < 200) sResult = @"/SolvoNia;component/Image/icon/log/ledred.png";
            else if (iEvent >= 200 && iEvent < 250) sResult = @"/SolvoNia;component/Image/icon/log/ledmagenta.png";
            else if (iEvent >= 250 && iEvent < 256) sResult = @"/SolvoNia;component/Image/icon/log/ledblack.png";
            return sResult;
        }

        private void ClearEvents_Click(object sender, RoutedEventArgs e)
        {
            var result = MessageBox.Show(Resource.LogsFlashDeletingWarning, Resource.Warning, MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK);
            // Nothing changes unless the user confirms with OK.
            if (result == MessageBoxResult.OK)
            {
                var sv = DataContext as BrainViewModel;
                if (sv == null) return;
                sv.Info.AutoRefresh = false;
                // Disabilito i tasti che toccherò
                DownloadEvents.IsEnabled = false;
                ClearEvents.IsEnabled = false;
                // Cancello i dati grafici
                EventLogs.Clear();
                // Refresh e Gif
                DataGrid1.ItemsSource = EventLogs;
                DataGrid1.Items.Refresh();
                // The grid is emptied before the device command. The modal ProgressDeleteFlash
                // shares this DataContext and blocks until it closes, and the buttons are restored
                // only after that.
                sv.ClearEvents();
                var progressWindow = new ProgressDeleteFlash("") { Owner = Application.Current.MainWindow };
                progressWindow.DataContext = DataContext;
                progressWindow.ShowDialog();
                // Ultimo set dei bottoni
                btnPrintEvent.IsEnabled = false;
                btnExportEvent.IsEnabled = false;
                Binding binding1 = new Binding()
                {
                    Path = new PropertyPath("InterfaceLogsEnable"),
                    Mode = BindingMode.OneWay
                };
                BindingOperations.SetBinding(DownloadEvents, IsEnabledProperty, binding1);
                ClearEvents.IsEnabled = true;
                sv.Info.AutoRefresh = true;
            }
        }

        private void btnPrintEvent_Click(object sender, RoutedEventArgs e)
        {
            var printDialog = new System.Windows.Controls.PrintDialog();

            if (printDialog.ShowDialog() == true)
            {
                // The grid is measured and arranged to the printer's printable size, offset by 20
                // units, before PrintVisual captures it.
                var size = new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight);
                DataGrid1.Measure(size);
                DataGrid1.Arrange(new Rect(20, 20, size.Width, size.Height));
                printDialog.PrintVisual(DataGrid1, "Brain Events");
            }
        }

        private void btnExportEvent_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            SaveEventFile();
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// An empty sPath asks the user for a file; any other value writes straight to sPath. In
        /// both cases an existing file is deleted first, and the semicolon-separated CSV is written
        /// with one File.AppendAllText call per line.
        /// </summary>
        private void SaveEventFile(string sPath = "")
        {
            
            try
            {
                if (string.IsNullOrEmpty(sPath))
                {
                    var dlg = new System.Windows.Forms.SaveFileDialog
                    {
                        Filter = "CSV files (*.csv)|*.csv",
                        RestoreDirectory = true,
                        FileName = "Events"
                    };
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK && dlg.FileName != "")
                    {
                        if (File.Exists(dlg.FileName))
                            File.Delete(dlg.FileName);

                        // Only the dialog branch adds EventLogs[0].EventsNumber to the header, and
                        // with an empty EventLogs that indexer throws, which the catch shows as a
                        // message. The serial number falls back to "Demo" when empty.
                        var Logs = "$N$;Brain Logs;" + MainWindow.FwVersion + ";" + MainWindow.GetCurrentVersion() + ";" +  (string.IsNullOrEmpty(MainWindow.SerialNumber) ? "Demo" : MainWindow.SerialNumber) + ";" + EventLogs[0].EventsNumber + "\r\n";
                        Logs = Logs + Resource.LogsEventsColEventsTime + ";" + Resource.LogsEventsColEventsNumberFlight + ";" + Resource.LogsEventsColEventsNumber + ";" + Resource.LogsEventsColEventsType + "\r\n";
                        File.AppendAllText(dlg.FileName, Logs);
                        // Scrivo il tutto
                        for (var x = 0; x <= EventLogs.Count - 1; x++)
                        {
                            // Each row writes the raw time in seconds rather than the hh:mm:ss
                            // text, followed by the flight number, the type code and the type
                            // text.
                            var scsv = EventLogs[x].EventsTime + ";" + EventLogs[x].EventsNumberFlight + ";" + EventLogs[x].EventsType + ";" + EventLogs[x].sEventsType + "\r\n";
                            File.AppendAllText(dlg.FileName, scsv);
                        }
                    }
                }
                else
                {
                    if (File.Exists(sPath))
                        File.Delete(sPath);

                    var Logs = "$N$;Brain Logs;" + MainWindow.FwVersion + ";" + MainWindow.GetCurrentVersion() + ";" +  (string.IsNullOrEmpty(MainWindow.SerialNumber) ? "Demo" : MainWindow.SerialNumber) + "\r\n";
                    Logs = Logs + Resource.LogsEventsColEventsTime + ";" + Resource.LogsEventsColEventsNumberFlight + ";" + Resource.LogsEventsColEventsNumber + ";" + Resource.LogsEventsColEventsType + "\r\n";
                    File.AppendAllText(sPath, Logs);
                    // Scrivo il tutto
                    for (var x = 0; x <= EventLogs.Count - 1; x++)
                    {
                        var scsv = EventLogs[x].EventsTime + ";" + EventLogs[x].EventsNumberFlight + ";" + EventLogs[x].EventsType + ";" + EventLogs[x].sEventsType + "\r\n";
                        File.AppendAllText(sPath, scsv);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the export with an error box; lines already appended stay in
                // the file.
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        private void SetDeveloperInterface()
        {
            // The developer controls appear only when the application's IsDevelopers flag is set.
            if (((App)Application.Current).IsDevelopers)
            {
                ClearEvents.Visibility = Visibility.Visible;
                LogsFlashTotalReset.Visibility = Visibility.Visible;
                ResetUnity.Visibility = Visibility.Visible;
                chkEndUserValue.Visibility = Visibility.Visible;
                PnlDebug.Visibility = Visibility.Visible;
                // The EndUserValue setting drives the checkbox: "0" calls the unchecked handler
                // directly, any other value sets IsChecked, and a missing key calls the checked
                // handler directly.
                if (MainWindow._configuration.AppSettings.Settings.AllKeys.Contains("EndUserValue"))
                {
                    if (MainWindow._configuration.AppSettings.Settings["EndUserValue"].Value == "0")
                        ChkEndUserValue_Unchecked(null, null);
                    else
                        chkEndUserValue.IsChecked = true;
                }
                else
                {
                    ChkEndUserValue_Checked(null, null);
                }
                // Rendo visibile ID Evento
                this.DataGrid1.Columns[5].Visibility = Visibility.Visible;
            }
        }


    }
}
