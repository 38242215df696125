/*
 * Replays vibration data held in the flash-log arrays, loads log and event CSV files, and runs the
 * flash, event and factory reset commands for BrainView. Each 32-bit word of FlashLogsVal11 is
 * unpacked into four byte samples, and every 192 samples form one frame: 64 for VibsXData, 64 for
 * VibsYData and 64 for VibsZData. RTReadVibrationStart_Click prepares the samples and starts
 * TimerVibsRead, whose ticks step sldTime. sldTime_ValueChanged then loads the frame for the
 * slider position, and TimerVibs2 is restarted after each frame change. The CSV loader and the end
 * of a flash download both reset the slider and raise the start button's Click, so replay starts
 * by itself, and all handlers share the class fields such as the FlashLogs arrays,
 * FlashLastReadIndex and VibrationsDrawingCounter.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.IO;
using System.Windows.Input;
using System.Threading;
using System.Globalization;
using System.Xml.XPath;
using System.ServiceModel;

using SolvoNia.ViewModels;

namespace SolvoNia.Views.Logs
{
    public partial class BrainView : UserControl
    {
        /// <summary>
        /// Hides the chart's series at index 2 when the box is unchecked.
        /// </summary>
        private void chkLogVibZ_Unchecked(object sender, RoutedEventArgs e)
        {
            // The chart can hold fewer than three series, for example after VibBtnPulisci_Click
            // has removed them all, so the index error is swallowed and nothing happens.
            try
            {
                LineChartVibs.Series[2].Visibility = Visibility.Hidden;
            }
            catch { }
        }

        /// <summary>
        /// Unpacks the loaded vibration words into VibrationsData, sets the slider range and the
        /// seconds per frame, shows frame 0 and starts the replay timers; the load and download
        /// paths reach this through a raised Click.
        /// </summary>
        private void RTReadVibrationStart_Click(object sender, RoutedEventArgs e)
        {
            // When the largest word in FlashLogsVal11 is zero there is nothing to replay, so a
            // warning is shown and no timers start.
            if (FlashLogsVal11.Max() == 0)
            {
                System.Windows.MessageBox.Show("Vibrations not found", SolvoNia.Resources.Resource.Warning, MessageBoxButton.OK);
                return;
            }

            // Ripristino sldTime al valore iniziale
            if (sldTime.Maximum == sldTime.Value)
            {
                // A replay that ended on the last frame restarts from frame 0; setting
                // sldTime.Value fires sldTime_ValueChanged, which reloads that frame.
                VibrationsDrawingCounter = 0;
                sldTime.Value = 0;
            }

            int j = 0;
            for (int i = 0; i <= FlashLastReadIndex; i++)
            {
                // Record i fills VibrationsData[4i..4i+3], highest byte first, and each byte is
                // scaled by 0.390625, so 0..255 maps to 0..99.609375; for example 0x10FF0080 gives
                // 6.25, 99.609375, 0 and 50.
                UInt32 intvar = Convert.ToUInt32(FlashLogsVal11[i]);

                VibrationsData[j] = ((intvar >> 24) & 0xff) * 0.390625;
                j++;
                VibrationsData[j] = ((intvar >> 16) & 0xff) * 0.390625;
                j++;
                VibrationsData[j] = ((intvar >> 8) & 0xff) * 0.390625;
                j++;
                VibrationsData[j] = (intvar & 0xff) * 0.390625;
                j++;
            }

            // Picks the record time step for GetSecondVibsFromSampleRate and sets the slider
            // range. Integer division comes first: with FlashLastReadIndex 959, 960 / 192 * 4
            // gives 20 frames, so the maximum is 20, or 19 when FlashLogsCount[47] is 0.
            if (FlashLogsCount[47] == 0)
            {
                VibrationsFlashTimeSpan = GetSecondVibsFromSampleRate(FlashLogsCount[48] - FlashLogsCount[0]);
                sldTime.Maximum = ((FlashLastReadIndex + 1) / 192 * 4) - 1;
            }
            else
            {
                VibrationsFlashTimeSpan = GetSecondVibsFromSampleRate(FlashLogsCount[1] - FlashLogsCount[0]);
                sldTime.Maximum = (FlashLastReadIndex + 1) / 192 * 4;
            }

            // The speed for frame k is read from record k × 48; frame 0 uses record 0.
            VibsRPM = FlashLogsVal12[0];

            // Frame 0 is VibrationsData[0..191]: samples 0..63 feed X, 64..127 feed Y and 128..191
            // feed Z.
            for (int i = 0; i < 64; i++)
            {
                VibsXData[i] = VibrationsData[i];
            }

            for (int i = 64; i < 128; i++)
            {
                VibsYData[i - 64] = VibrationsData[i];
            }
            for (int i = 128; i < 192; i++)
            {
                VibsZData[i - 128] = VibrationsData[i];
            }
            // The first point of each axis is forced to 0 on frames loaded here and in
            // sldTime_ValueChanged.
            VibsXData[0] = 0;
            VibsYData[0] = 0;
            VibsZData[0] = 0;

            // Points to the start of frame 1, which the first TimerVibsRead tick copies.
            VibrationsDrawingCounter = 192;  // Passo a quello Successivo
            txtTimeVibs.Text = "0";

            // While replay runs, the start, download, load, clear and save controls are blocked
            // and only RTReadVibrationStop is shown; RTReadVibrationStop_Click undoes this.
            RTStartVib2.IsEnabled = false;
            RTStopVib2.Visibility = Visibility.Hidden;
            VibFLDownload.IsEnabled = false;
            VibBtnCarica.IsEnabled = false;
            VibBtnPulisci.IsEnabled = false;
            RTReadVibrationStart.Visibility = Visibility.Hidden;
            VibbtnSalva.IsEnabled = false;

            RTReadVibrationStop.Visibility = Visibility.Visible;
            TimerVibs2.Start();
            // Each TimerVibsRead tick advances one frame every 382 ms, whatever the logged time
            // step.
            TimerVibsRead.Interval = TimeSpan.FromMilliseconds(382);
            TimerVibsRead.Start();           
        }

        /// <summary>
        /// Stops frame stepping and restores the controls that the start handler blocked.
        /// TimerVibs2 is not stopped here.
        /// </summary>
        private void RTReadVibrationStop_Click(object sender, RoutedEventArgs e)
        {
            TimerVibsRead.Stop();

            // A binding with no Source reads SampleRate from the DataContext, so the download
            // button's IsEnabled again follows that property and not the false set during replay.
            Binding binding = new Binding();
            binding.Path = new PropertyPath("SampleRate");
            binding.Mode = BindingMode.OneWay;

            RTStartVib2.IsEnabled = true;
            VibFLDownload.SetBinding(IsEnabledProperty, binding);
            VibBtnCarica.IsEnabled = true;
            VibBtnPulisci.IsEnabled = true;
            RTReadVibrationStart.IsEnabled = true;
            VibbtnSalva.IsEnabled = true;

            RTReadVibrationStop.Visibility = Visibility.Hidden;
            RTReadVibrationStart.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Copies the frame at VibrationsDrawingCounter, then moves the slider one step. The
        /// slider's ValueChanged handler then sets the counter to slider × 192 and reloads that
        /// frame, so the displayed frame follows the slider.
        /// </summary>
        private void TimerVibsRead_Tick(object sender, EventArgs e)
        {
            for (int i = VibrationsDrawingCounter; i < 64 + VibrationsDrawingCounter; i++)
            {
                VibsXData[i - VibrationsDrawingCounter] = VibrationsData[i];
            }

            for (int i = 64 + VibrationsDrawingCounter; i < 128 + VibrationsDrawingCounter; i++)
            {
                VibsYData[i - 64 - VibrationsDrawingCounter] = VibrationsData[i];
            }
            for (int i = 128 + VibrationsDrawingCounter; i < 192 + VibrationsDrawingCounter; i++)
            {
                VibsZData[i - 128 - VibrationsDrawingCounter] = VibrationsData[i];
            }

            TimerVibs2.Start();
            VibrationsDrawingCounter += 192;  // Passo a quello Successivo
            sldTime.Value++;
            // Elapsed time is seconds per frame × frame number; at 0.192 s per frame, slider 5
            // shows "0.96 sec".
            txtTimeVibs.Text = (VibrationsFlashTimeSpan * sldTime.Value).ToString("F2") + " sec";
            txtRPM.Text = FlashLogsVal12[VibrationsDrawingCounter / 4].ToString("F1") + " RPM";
            // The motor value is the logged speed × VibsRPMultiplier, which is read from the CSV
            // header by VibBtnCarica_Click.
            txtRPMMotor.Text = (FlashLogsVal12[VibrationsDrawingCounter / 4] * VibsRPMultiplier).ToString("F1") + " RPM";
            VibsRPM = FlashLogsVal12[VibrationsDrawingCounter / 4];
            // On reaching the slider maximum, replay wraps to frame 0 and keeps running until
            // stopped.
            if (sldTime.Maximum == sldTime.Value)
            {
                VibrationsDrawingCounter = 0;
                sldTime.Value = 0;
            }

        }

        /// <summary>
        /// After confirmation, erases the device flash log and blocks in a modal progress window
        /// until the clear ends.
        /// </summary>
        private void LogsFlashTotalReset_Click(object sender, RoutedEventArgs e)
        {
            if (System.Windows.MessageBox.Show(SolvoNia.Resources.Resource.LogsFlashDeletingWarning, SolvoNia.Resources.Resource.Warning, MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.OK) == System.Windows.MessageBoxResult.OK)
            {
                var ViewModel = this.DataContext as BrainViewModel;
                if (ViewModel == null) return;

                // ShowDialog blocks until the progress window closes, so AutoRefresh stays off for
                // the whole clear and comes back on only afterwards.
                ViewModel.Info.AutoRefresh = false;

                ViewModel.ClearFlash();
                ProgressDeleteFlash f = new ProgressDeleteFlash("ClearFlash");
                f.Owner = App.Current.MainWindow;
                f.DataContext = DataContext;
                f.ShowDialog();

                ViewModel.Info.AutoRefresh = true;
            }
        }

        private void sldTime_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            // Frame k starts at VibrationsData[k × 192] and its speed at record k × 48; for slider
            // 3 that is sample 576 and record 144. The copies below read up to index counter +
            // 191.
            VibrationsDrawingCounter = (int)(sldTime.Value * 192);

            txtTimeVibs.Text = (VibrationsFlashTimeSpan * sldTime.Value).ToString("F2") + " sec";
            txtRPM.Text = FlashLogsVal12[VibrationsDrawingCounter / 4].ToString("F1") + " RPM";
            txtRPMMotor.Text = (FlashLogsVal12[VibrationsDrawingCounter / 4] * VibsRPMultiplier).ToString("F1") + " RPM";

            VibsRPM = FlashLogsVal12[VibrationsDrawingCounter / 4];

            for (int i = VibrationsDrawingCounter; i < 64 + VibrationsDrawingCounter; i++)
            {
                VibsXData[i - VibrationsDrawingCounter] = VibrationsData[i];
            }

            for (int i = 64 + VibrationsDrawingCounter; i < 128 + VibrationsDrawingCounter; i++)
            {
                VibsYData[i - 64 - VibrationsDrawingCounter] = VibrationsData[i];
            }
            for (int i = 128 + VibrationsDrawingCounter; i < 192 + VibrationsDrawingCounter; i++)
            {
                VibsZData[i - 128 - VibrationsDrawingCounter] = VibrationsData[i];
            }

            VibsXData[0] = 0;
            VibsYData[0] = 0;
            VibsZData[0] = 0;
            // Restarting TimerVibs2 follows every frame change here, in the start handler and in
            // each tick.
            TimerVibs2.Start();

        }
        /// <summary>
        /// Removes every chart series from last to first, so the shrinking Series collection never
        /// skips an index.
        /// </summary>
        private void VibBtnPulisci_Click(object sender, RoutedEventArgs e)
        {
            for (int i = LineChartVibs.Series.Count - 1; i >= 0; i--)
            {
                LineChartVibs.Series.RemoveAt(i);
            }
            txtTimeVibs.Text = "0 sec";
        }

        /// <summary>
        /// Loads a semicolon-separated log CSV into the FlashLogs arrays, reads series visibility
        /// from a matching .msh file, and then starts vibration replay.
        /// </summary>
        private void VibBtnCarica_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            LoadData2.Visibility = Visibility.Visible;

            try
            {
                System.Windows.Forms.OpenFileDialog theDialog = new System.Windows.Forms.OpenFileDialog();
                theDialog.Filter = "CSV files (*.csv)|*.csv";
                theDialog.RestoreDirectory = true;
                theDialog.ShowDialog();
                // A cancelled dialog leaves FileName empty; the loading overlays are hidden and
                // the cursor is restored.
                if (theDialog.FileName != "")
                {
                    TitleGraph = Path.GetFileName(theDialog.FileName);
                    TitleGraphVib = Path.GetFileName(theDialog.FileName);
                    LineChart1.Title = TitleGraph;
                    LineChartVibs.Title = TitleGraphVib;
                    var csvReader = new StreamReader(File.OpenRead(theDialog.FileName));
                    int x = 0;
                    double sampleTimeLogsMultiplier = 1;
                    // Header row: field 2 is VibsRPMultiplier and field 3, if present, is
                    // VibsRPMultiplierTail. A header with fewer than six fields makes column 14
                    // values be divided by 10.
                    if (!csvReader.EndOfStream)
                    {
                        var Line = csvReader.ReadLine();
                        var Values = Line.Split(';');
                        if (Values.GetUpperBound(0) >= 2)
                        {
                            // Dots become commas and are parsed with it-IT rules, where the comma
                            // is the decimal separator, so "1.5" and "1,5" both give 1.5.
                            VibsRPMultiplier = Convert.ToDouble(Values[2].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                            if (Values.GetUpperBound(0) >= 3) VibsRPMultiplierTail = Convert.ToDouble(Values[3].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        }
                        if (Values.GetUpperBound(0) < 5) sampleTimeLogsMultiplier = 10;
                    }
                    // The second row is skipped.
                    if (!csvReader.EndOfStream)
                    {
                        csvReader.ReadLine();
                    }
                    if (!csvReader.EndOfStream)
                    {
                        // The third row holds variable indices from field 3 onward: 12 when there
                        // are 16 fields, 11 when there are 15, otherwise 10.
                        var Line = csvReader.ReadLine();//LOGN;IDF;CNT;ENG;TNK;GEN;GAS;PIV;VAR;THR;PRE;TE1;TE2;NTC;FVB;FVl;FAN
                        var Values = Line.Split(';');
                        int maxIndex = LogsArrayDefinition.Max(t => t.index);

                        if (Values.GetUpperBound(0) == 15)
                        {
                            // Each index outside 0..maxIndex-1 becomes 0, so the largest defined
                            // index itself also becomes 0. Text that is not a number throws a
                            // FormatException, which leads to the ErrLoadCSV message.
                            for (int i = 0; i < 12; i++) FlashLogVariable[i] = (Convert.ToInt32(Values[i + 3]) < 0 || Convert.ToInt32(Values[i + 3]) >= maxIndex) ? 0 : Convert.ToInt32(Values[i + 3]);
                        }
                        else if (Values.GetUpperBound(0) == 14)
                        {
                            for (int i = 0; i < 11; i++) FlashLogVariable[i] = (Convert.ToInt32(Values[i + 3]) < 0 || Convert.ToInt32(Values[i + 3]) >= maxIndex) ? 0 : Convert.ToInt32(Values[i + 3]);
                        }
                        else
                        {
                            for (int i = 0; i < 10; i++) FlashLogVariable[i] = (Convert.ToInt32(Values[i + 3]) < 0 || Convert.ToInt32(Values[i + 3]) >= maxIndex) ? 0 : Convert.ToInt32(Values[i + 3]);
                        }

                    }
                    // The fourth row is skipped, and every later row is one log record.
                    if (!csvReader.EndOfStream)
                    {
                        csvReader.ReadLine();
                    }
                    while (!csvReader.EndOfStream)
                    {
                        var line = csvReader.ReadLine();
                        var Values = line.Split(';');
                        // Column 2 is in seconds and is stored in milliseconds, so "0,004" becomes
                        // 4. GetSecondVibsFromSampleRate depends on these millisecond steps.
                        FlashLogsCount[x] = Convert.ToDouble(Values[2].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat) * 1000; //s=>ms
                        FlashLogsVal1[x] = Convert.ToDouble(Values[3].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal2[x] = Convert.ToDouble(Values[4].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal3[x] = Convert.ToDouble(Values[5].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal4[x] = Convert.ToDouble(Values[6].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal5[x] = Convert.ToDouble(Values[7].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal6[x] = Convert.ToDouble(Values[8].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal7[x] = Convert.ToDouble(Values[9].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal8[x] = Convert.ToDouble(Values[10].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal9[x] = Convert.ToDouble(Values[11].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal10[x] = Convert.ToDouble(Values[12].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal11[x] = Convert.ToDouble(Values[13].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        // Column 14 is divided by sampleTimeLogsMultiplier, which is 1 or 10 as
                        // set from the header.
                        FlashLogsVal12[x] = Convert.ToDouble(Values[14].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat)/sampleTimeLogsMultiplier;                        
                        x++;
                    }
                    // FlashLastReadIndex is the last filled record, or -1 when there are no data
                    // rows. Entries after it keep whatever they held before.
                    FlashLastReadIndex = x - 1;
                    csvReader.Close();

                    // The .msh file sits beside the CSV with the same base name. Its first line
                    // becomes ShowSeries, and a 10-character line is padded with "1" to 11. When
                    // the file is missing or empty, CalculateShowSeries builds the value instead.
                    ShowSeriesFilename = Path.ChangeExtension(theDialog.FileName, ".msh");
                    if (File.Exists(ShowSeriesFilename))
                    {
                        csvReader = new StreamReader(File.OpenRead(ShowSeriesFilename));
                        if (!csvReader.EndOfStream)
                        {
                            ShowSeries = csvReader.ReadLine();
                            if (ShowSeries.Length == 10) ShowSeries += "1";
                        }
                        else CalculateShowSeries();
                        csvReader.Close();
                    }
                    else CalculateShowSeries();
                    

                    // Resetting the counter and slider before raising Click makes the start
                    // handler show frame 0. If that handler finds no vibrations, it shows its
                    // warning and loading still finishes.
                    VibrationsDrawingCounter = 0;
                    sldTime.Value = 0;
                    RTReadVibrationStart.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));

                    LoadData2.Visibility = Visibility.Hidden;                   
                    LoadData.Visibility = Visibility.Hidden;
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    // These controls stay blocked after loading, including the start button that
                    // the start handler only hid. RTReadVibrationStop_Click enables them again.
                    RTStartVib2.Visibility = Visibility.Hidden;
                    RTStopVib2.Visibility = Visibility.Hidden;
                    VibFLDownload.IsEnabled = false;
                    VibBtnCarica.IsEnabled = false;
                    VibBtnPulisci.IsEnabled = false;
                    RTReadVibrationStart.IsEnabled = false;
                    VibbtnSalva.IsEnabled = false;


                    TimerFlash.Start();
                }
                else
                {
                    LoadData2.Visibility = Visibility.Hidden;                    
                    LoadData.Visibility = Visibility.Hidden;
                    System.Windows.Input.Mouse.OverrideCursor = null;
                }

            }
            catch (FormatException)
            {
                // A number that cannot be parsed in any row lands here. The reader is not closed
                // on this path.
                GifRead.Visibility = Visibility.Hidden;                
                LoadData.Visibility = Visibility.Hidden;
                GifRead2.Visibility = Visibility.Hidden;
                LoadData2.Visibility = Visibility.Hidden;
                System.Windows.Input.Mouse.OverrideCursor = null;
                System.Windows.MessageBox.Show(SolvoNia.Resources.Resource.ErrLoadCSV, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                LoadData2.Visibility = Visibility.Hidden;                
                LoadData.Visibility = Visibility.Hidden;
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }
        /// <summary>
        /// Starts the flash download through DownloadFAT with the arguments true and false.
        /// </summary>
        private void VibFLDownload_Click(object sender, RoutedEventArgs e)
        {
            DownloadFAT(true, false);
        }
        /// <summary>
        /// Runs once after a flash download: it stops itself and the watchdog, restores the
        /// controls, returns serial use to configuration, caches the flight and starts replay.
        /// </summary>
        private void TimerFlashVibs_Tick(object sender, EventArgs e)
        {
            TimerFlashVibs.Stop();
            watchdogTimer.Stop();

            var ViewModel = this.DataContext as BrainViewModel;
            if (ViewModel == null) return; 
            // The controls are restored only when InterfaceLogsEnable is set. The download state
            // is cleared in either case.
            if (ViewModel.InterfaceLogsEnable)
            {
                Binding binding = new Binding();
                binding.Path = new PropertyPath("SampleRate");
                binding.Mode = BindingMode.OneWay;

                RTStartVib2.IsEnabled = true;
                VibFLDownload.SetBinding(IsEnabledProperty, binding);
                RTStopVib2.Visibility = Visibility.Hidden;
                VibBtnCarica.IsEnabled = false;
                VibBtnPulisci.IsEnabled = false;
                RTReadVibrationStart.IsEnabled = false;
                VibbtnSalva.IsEnabled = false;
            }
            IsFlashLogs = false;
            ViewModel.IsLogDownload = false;
            // Clearing StreamReceived leaves PacketChannel with no stream handler, and SerialUsage
            // goes back to Configuration.
            SolvoNia.Communication.PacketChannel.StreamReceived = null;
            ViewModel.SerialUsage = SerialUsage.Configuration;

            // A flight already cached under DownloadedFly is not added again. ToArray copies each
            // array, so later loads into the shared FlashLogs arrays do not change the cached
            // entry.
            var el = RegisterdFlyghts.FirstOrDefault(p => p.IDFlight == DownloadedFly);
            if (el == null)
            {
                RegisterdFlyghts.Add(new RegisterdFlyght() { FlashLogsCount = FlashLogsCount.ToArray(), FlashLogsVal1 = FlashLogsVal1.ToArray(), FlashLogsVal2 = FlashLogsVal2.ToArray(), FlashLogsVal3 = FlashLogsVal3.ToArray(), FlashLogsVal4 = FlashLogsVal4.ToArray(), FlashLogsVal5 = FlashLogsVal5.ToArray(), FlashLogsVal6 = FlashLogsVal6.ToArray(), FlashLogsVal7 = FlashLogsVal7.ToArray(), FlashLogsVal8 = FlashLogsVal8.ToArray(), FlashLogsVal9 = FlashLogsVal9.ToArray(), FlashLogsVal10 = FlashLogsVal10.ToArray(), FlashLogsVal11 = FlashLogsVal11.ToArray(), FlashLogsVal12 = FlashLogsVal12.ToArray(), FlashLogsLenght = FlashLogsLenght, FlashLogVariable = FlashLogVariable.ToArray(), IDFlight = DownloadedFly, FlashLastReadIndex = FlashLastReadIndex });
            }

            VibrationsDrawingCounter = 0;
            sldTime.Value = 0;
            // Replay starts from frame 0 through the start button's Click, as after a CSV load.
            RTReadVibrationStart.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
            GifRead.Visibility = Visibility.Hidden;
            LoadData.Visibility = Visibility.Hidden;
            LoadData2.Visibility = Visibility.Hidden;
            GifRead2.Visibility = Visibility.Hidden;
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Maps the millisecond gap between log records to the seconds one frame covers. For most
        /// cases this is 48 records × the gap, so 4 gives 0.192 and 20 gives 0.96. The string match
        /// is exact, so a gap such as 4.5 or any unlisted value returns 0.
        /// </summary>
        double GetSecondVibsFromSampleRate(double tTime)
        {
            double Result = 0;
            switch (tTime.ToString())
            {
                // 0 -> 4ms
                case "4": Result = 0.192; break;
                // 1 -> 6ms
                case "6": Result = 0.289156626506024; break;
                // 2 -> 8ms
                case "8": Result = 0.384; break;
                // 3 -> 10ms
                case "10": Result = 0.48; break;
                // 4 -> 20ms
                case "20": Result = 0.96; break;
                // 5 -> 50ms
                case "50": Result = 2.4; break;
                // 6 -> 100ms
                case "100": Result = 4.8; break;
                // 7 -> 200ms
                case "200": Result = 9.6; break;
                //8 -> 500 ms
                case "500": Result = 24d; break;
                // 9 -> 1s
                case sVibrationsTimeConst: Result = VibrationsTime; break;

            }
            return Result;
        }

        /// <summary>
        /// Does nothing while FlashLastReadIndex is 0. Otherwise it shows the LoadData overlay and
        /// starts TimerFlash with a 1 s interval.
        /// </summary>
        private void sldHD_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (FlashLastReadIndex == 0) return;

            LoadData.Visibility = Visibility.Visible;
            TimerFlash.Interval = TimeSpan.FromMilliseconds(1000);
            TimerFlash.Start();
            DoEvents();
        }
        /// <summary>
        /// Invokes an empty delegate at Background priority. The dispatcher handles queued render
        /// and input work of higher priority first, so the overlay shown before the call is drawn
        /// before the handler returns.
        /// </summary>
        public static void DoEvents()
        {
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate { }));
        }

        private void TimerTimeLogs_Tick(object sender, EventArgs e)
        {
            try
            {
                // Shows the last record's timestamp in seconds, rounded to 2 places, so 61234 ms
                // gives "61.23 sec.". With FlashLogsLenght 0 the index is -1, and the exception is
                // swallowed so the labels stay unchanged.
                lblTimeLogs.Content = Math.Round(FlashLogsCount[FlashLogsLenght - 1] / 1000, 2).ToString() + " sec.";
                lblTimeLogs2.Content = lblTimeLogs.Content;
                DoEvents();
            }
            catch { }

        }

        /// <summary>
        /// After confirmation, resets the flight time and counter values, clears events, logs and
        /// flash one after another, resets Bluetooth on BT units, and then calls FactoryReset.
        /// </summary>
        private void ResetUnity_Click(object sender, RoutedEventArgs e)
        {
            if (System.Windows.MessageBox.Show(SolvoNia.Resources.Resource.LogsFlashDeletingWarning, SolvoNia.Resources.Resource.Warning, MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.OK) == System.Windows.MessageBoxResult.OK)
            {
                var ViewModel = this.DataContext as BrainViewModel;
                if (ViewModel == null) return;

                ViewModel.Common.ResetFlightTime2();
                ViewModel.Common.ResetFlightTime3();
                ViewModel.Common.ResetFlightTime4();
                ViewModel.Common.ResetFlightTime5();
                ViewModel.Common.ResetFlightCounters();
                // The UI thread sleeps for one second between the counter resets and the clears.
                System.Threading.Thread.Sleep(1000);
                ViewModel.ClearEvents();
                // Each clear is followed by a modal progress window. ShowDialog blocks, so events,
                // logs and flash are cleared strictly in that order.
                ProgressDeleteFlash fe = new ProgressDeleteFlash("ClearEvents");
                fe.Owner = App.Current.MainWindow;
                fe.DataContext = DataContext;
                fe.ShowDialog();

                ViewModel.ClearLogs();
                ProgressDeleteFlash f2 = new ProgressDeleteFlash("ClearLogs");
                f2.Owner = App.Current.MainWindow;
                f2.DataContext = DataContext;
                f2.ShowDialog();

                ViewModel.ClearFlash();
                ProgressDeleteFlash f = new ProgressDeleteFlash("ClearFlash");
                f.Owner = App.Current.MainWindow;
                f.DataContext = DataContext;
                f.ShowDialog();

                // The Bluetooth reset and its message apply only when unitType is BrainBT2 or
                // BrainHDBT2.
                if (MainWindow.unitType == "BrainBT2" || MainWindow.unitType == "BrainHDBT2")
                {
                    ViewModel.SetBluetooth("BRAIN_BT", "0000");
                    System.Windows.MessageBox.Show("Reset modulo BT eseguito", SolvoNia.Resources.Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Question, MessageBoxResult.OK);
                }

                ViewModel.FactoryReset();
            }

        }
        /// <summary>
        /// Loads an event CSV into EventLogs and shows it sorted by event number in DataGrid1.
        /// </summary>
        private void BtnLoadEvent_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            GifEvent.Visibility = Visibility.Visible;

            try
            {
                System.Windows.Forms.OpenFileDialog theDialog = new System.Windows.Forms.OpenFileDialog();
                theDialog.Filter = "CSV files (*.csv)|*.csv";
                theDialog.RestoreDirectory = true;
                theDialog.ShowDialog();
                if (theDialog.FileName != "")
                {
                    EventLogs.Clear();
                    int offset = 1;
                    using (var csvReader = new StreamReader(File.OpenRead(theDialog.FileName)))
                    {
                    if (!csvReader.EndOfStream)
                    {
                        var Line = csvReader.ReadLine();
                        var Values = Line.Split(';');
                        // A header with exactly six fields supplies the first generated event
                        // number in field 5; otherwise numbering starts at 1.
                        if (Values.GetUpperBound(0) == 5) offset = Convert.ToInt32(Values[5]);
                    }

                    if (!csvReader.EndOfStream)
                    {
                        csvReader.ReadLine();
                    }
                    while (!csvReader.EndOfStream)
                    {
                        var line = csvReader.ReadLine();
                        var Values = line.Split(';');
                        int ev_ID = 0;
                        int flightNumber = 0;
                        int ev_Time = 0;
                        int ev_Type = 0;
                        // Rows with five fields carry their own ID in field 4. Other rows are
                        // numbered EventLogs.Count + offset, and only kept rows raise Count, so
                        // with offset 1 the kept rows get 1, 2, 3 and so on.
                        if (Values.GetUpperBound(0) == 4)
                        {
                            ev_ID = Convert.ToInt32(Values[4]);
                            // An empty flight field is read as 0 and shown as an empty string.
                            flightNumber = string.IsNullOrEmpty(Values[1]) ? 0 : Convert.ToInt32(Values[1]);
                            ev_Time = Convert.ToInt32(Values[0]);
                            ev_Type = Convert.ToInt32(Values[2]);
                        }
                        else
                        {
                            ev_ID = EventLogs.Count + offset;
                            flightNumber = string.IsNullOrEmpty(Values[1]) ? 0 : Convert.ToInt32(Values[1]);
                            ev_Time = Convert.ToInt32(Values[0]);
                            ev_Type = Convert.ToInt32(Values[2]);

                        }

                        // Rows with event type 0 are dropped.
                        if (ev_Type != 0)
                        {
                            EventLogs.Add(new EventLog()
                            {
                                EventsNumber = ev_ID,
                                EventsTime = ev_Time,
                                EventsType = ev_Type,
                                sEventsTime = FlightTime(ev_Time),
                                sEventsType = Number2Event(ev_Type),
                                sImage = Image2Event(ev_Type),
                                EventsNumberFlight = flightNumber == 0 ? "" : flightNumber.ToString()
                            });
                        }
                    }
                    }
                    EventLogs.Sort((x, y) => x.EventsNumber.CompareTo(y.EventsNumber));
                    // Clearing each column's SortDirection removes stale sort arrows. Setting
                    // ItemsSource to null and then back to EventLogs makes the grid rebind to the
                    // re-sorted list.
                    foreach (var item in DataGrid1.Columns) item.SortDirection = null;
                    DataGrid1.ItemsSource = null;
                    DataGrid1.Items.Refresh();
                    DataGrid1.ItemsSource = EventLogs;
                    DataGrid1.Items.Refresh();
                    DataGrid1.Visibility = Visibility.Visible;
                    btnPrintEvent.IsEnabled = true;
                    btnExportEvent.IsEnabled = true;
                    LoadedFileEvents = true;
                }
                GifEvent.Visibility = Visibility.Hidden;
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
            catch (FormatException)
            {
                GifEvent.Visibility = Visibility.Hidden;
                System.Windows.Input.Mouse.OverrideCursor = null;
                System.Windows.MessageBox.Show(SolvoNia.Resources.Resource.ErrLoadCSVEvt, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                GifEvent.Visibility = Visibility.Hidden;
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Switches to developer values, then re-runs the ten log combo handlers with null
        /// arguments so each series is refreshed with the new values.
        /// </summary>
        private void ChkEndUserValue_Unchecked(object sender, RoutedEventArgs e)
        {
            SetDelelopersValue(true);
            cmbLog1_SelectionChanged(null, null);
            cmbLog2_SelectionChanged(null, null);
            cmbLog3_SelectionChanged(null, null);
            cmbLog4_SelectionChanged(null, null);
            cmbLog5_SelectionChanged(null, null);
            cmbLog6_SelectionChanged(null, null);
            cmbLog7_SelectionChanged(null, null);
            cmbLog8_SelectionChanged(null, null);
            cmbLog9_SelectionChanged(null, null);
            cmbLog10_SelectionChanged(null, null);
            // Stores EndUserValue as "0" in the application settings and adds the key when it is
            // missing.
            if (MainWindow._configuration.AppSettings.Settings.AllKeys.Contains("EndUserValue")) MainWindow._configuration.AppSettings.Settings["EndUserValue"].Value = "0";
            else MainWindow._configuration.AppSettings.Settings.Add("EndUserValue", "0");

        }
    }
}
