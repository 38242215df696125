/*
 * Handles the logs view's flash-variable bookkeeping, the connection watchdog, sample-rate labels
 * and chart utilities. TimerFlashLoadVar_Tick and ClearArrayPeak both look up each selected flash
 * variable in LogsArrayDefinition by its index. The first caches scaling values; the second
 * filters spikes in the FlashLogsVal arrays using that variable's gradient limit.
 * watchdogTimer_Tick expects the watchdog flag to be set true between ticks and tears down every
 * logging mode when it is not. LineChart1_ZoomChanged turns a zoomed range into per-series min,
 * max and average values on the view model.
 */
using System;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SolvoNia.Resources;
using MindFusion.Charting.Wpf;
using System.Configuration;
using SolvoNia.ViewModels;
using System.Windows.Data;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace SolvoNia.Views.Logs
{
    public partial class BrainView
    {
        #region Flash

        /// <summary>
        /// One-shot: the timer stops itself, then handles twelve slots in turn. For each slot
        /// holding a non-zero variable index, it copies that definition's Multiplier, TypeVariable
        /// and Adder into the matching FlashMul, FlashType and FlashAdd fields. Slots holding 0
        /// leave their fields at whatever values they already had.
        /// </summary>
        private void TimerFlashLoadVar_Tick(object sender, EventArgs e)
        {
            TimerFlashLoadVar.Stop();
            if (FlashLogVariable[0] != 0)
            {
                // FindIndex returns -1 when no definition has that index. The list indexer then
                // throws, nothing here catches it, and the remaining slots are not updated.
                int indexVar = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[0]));
                FlashMul1 = LogsArrayDefinition[indexVar].Multiplier;
                FlashType1 = LogsArrayDefinition[indexVar].TypeVariable;
                FlashAdd1 = LogsArrayDefinition[indexVar].Adder;
            }
            if (FlashLogVariable[1] != 0)
            {
                int indexVar = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[1]));
                FlashMul2 = LogsArrayDefinition[indexVar].Multiplier;
                FlashType2 = LogsArrayDefinition[indexVar].TypeVariable;
                FlashAdd2 = LogsArrayDefinition[indexVar].Adder;
            }
            if (FlashLogVariable[2] != 0)
            {
                int indexVar = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[2]));
                FlashMul3 = LogsArrayDefinition[indexVar].Multiplier;
                FlashType3 = LogsArrayDefinition[indexVar].TypeVariable;
                FlashAdd3 = LogsArrayDefinition[indexVar].Adder;
            }
            if (FlashLogVariable[3] != 0)
            {
                int indexVar = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[3]));
                FlashMul4 = LogsArrayDefinition[indexVar].Multiplier;
                FlashType4 = LogsArrayDefinition[indexVar].TypeVariable;
                FlashAdd4 = LogsArrayDefinition[indexVar].Adder;
            }
            if (FlashLogVariable[4] != 0)
            {
                int indexVar = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[4]));
                FlashMul5 = LogsArrayDefinition[indexVar].Multiplier;
                FlashType5 = LogsArrayDefinition[indexVar].TypeVariable;
                FlashAdd5 = LogsArrayDefinition[indexVar].Adder;
            }
            if (FlashLogVariable[5] != 0)
            {
                int indexVar = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[5]));
                FlashMul6 = LogsArrayDefinition[indexVar].Multiplier;
                FlashType6 = LogsArrayDefinition[indexVar].TypeVariable;
                FlashAdd6 = LogsArrayDefinition[indexVar].Adder;
            }
            if (FlashLogVariable[6] != 0)
            {
                int indexVar = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[6]));
                FlashMul7 = LogsArrayDefinition[indexVar].Multiplier;
                FlashType7 = LogsArrayDefinition[indexVar].TypeVariable;
                FlashAdd7 = LogsArrayDefinition[indexVar].Adder;
            }
            if (FlashLogVariable[7] != 0)
            {
                int indexVar = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[7]));
                FlashMul8 = LogsArrayDefinition[indexVar].Multiplier;
                FlashType8 = LogsArrayDefinition[indexVar].TypeVariable;
                FlashAdd8 = LogsArrayDefinition[indexVar].Adder;
            }
            if (FlashLogVariable[8] != 0)
            {
                int indexVar = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[8]));
                FlashMul9 = LogsArrayDefinition[indexVar].Multiplier;
                FlashType9 = LogsArrayDefinition[indexVar].TypeVariable;
                FlashAdd9 = LogsArrayDefinition[indexVar].Adder;
            }
            if (FlashLogVariable[9] != 0)
            {
                int indexVar = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[9]));
                FlashMul10 = LogsArrayDefinition[indexVar].Multiplier;
                FlashType10 = LogsArrayDefinition[indexVar].TypeVariable;
                FlashAdd10 = LogsArrayDefinition[indexVar].Adder;
            }
            if (FlashLogVariable[10] != 0)
            {
                int indexVar = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[10]));
                FlashMul11 = LogsArrayDefinition[indexVar].Multiplier;
                FlashType11 = LogsArrayDefinition[indexVar].TypeVariable;
                FlashAdd11 = LogsArrayDefinition[indexVar].Adder;
            }
            if (FlashLogVariable[11] != 0)
            {
                int indexVar = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[11]));
                FlashMul12 = LogsArrayDefinition[indexVar].Multiplier;
                FlashType12 = LogsArrayDefinition[indexVar].TypeVariable;
                FlashAdd12 = LogsArrayDefinition[indexVar].Adder;
            }
           
        }
        #endregion
        #region Watchdog
        /// <summary>
        /// Each tick consumes the flag. A tick that finds watchdog true just clears it. The next
        /// tick finds false unless something set it true in between, and only then does the timeout
        /// path below run.
        /// </summary>
        private void watchdogTimer_Tick(object sender, EventArgs e)
        {
            if (watchdog == false)
            {
                // The timer is stopped before the teardown and the modal message box, so the
                // timeout is handled once. Without a BrainViewModel the method returns with the
                // timer already stopped.
                watchdogTimer.Stop();
                BrainViewModel viewmodel = this.DataContext as BrainViewModel;
                if (viewmodel == null)
                    return;
                // Detaches the packet stream handler and hands the serial link back to
                // Configuration use. It then clears every logging mode flag, including the
                // download flag on the view model, and hides the busy indicators.
                SolvoNia.Communication.PacketChannel.StreamReceived = null;
                viewmodel.SerialUsage = SerialUsage.Configuration;
                IsRealTime = false;
                IsFlashLogs = false;
                IsFlashFATLogs = false;
                IsFlashEventsLogs = false;
                IsDownloadFlash = false;
                IsRealTimeVib = false;
                IsRealTimeVib2 = false;
                viewmodel.IsLogDownload = false;
                GifEvent.Visibility = Visibility.Hidden;
                GifRead.Visibility = Visibility.Hidden;
                GifRead2.Visibility = Visibility.Hidden;
                // SetBinding replaces whatever IsEnabled value the buttons had. Start and download
                // buttons follow SampleRate one way, and the events download button follows
                // InterfaceLogsEnable.
                Binding sampleRateBinding = new Binding();
                sampleRateBinding.Path = new PropertyPath("SampleRate");
                sampleRateBinding.Mode = BindingMode.OneWay;
                RTStartVib2.Visibility = Visibility.Visible;
                RTStartVib2.SetBinding(UIElement.IsEnabledProperty, sampleRateBinding);
                RTStart.SetBinding(UIElement.IsEnabledProperty, sampleRateBinding);
                VibFLDownload.SetBinding(UIElement.IsEnabledProperty, sampleRateBinding);
                FLDownloadFAT.SetBinding(UIElement.IsEnabledProperty, sampleRateBinding);

                Binding interfaceLogsBinding = new Binding();
                interfaceLogsBinding.Path = new PropertyPath("InterfaceLogsEnable");
                interfaceLogsBinding.Mode = BindingMode.OneWay;
                DownloadEvents.SetBinding(UIElement.IsEnabledProperty, interfaceLogsBinding);
                // DoEvents runs before the modal box appears; ResetConnection runs only after the
                // user dismisses it.
                DoEvents();
                MessageBox.Show("Comunication Timeout", Resource.Warning, MessageBoxButton.OK);
                MainWindow.ResetConnection();
            }
            // Cleared on every tick, including right after a timeout, so the next tick checks
            // afresh.
            watchdog = false;

        }
        #endregion
        #region Flash Chart functions
        private void LineChart1_ZoomChanged(object sender, ZoomChangedArgs e)
        {
            try
            {
                // Zoom bounds are multiplied by 1000 before being compared with FlashLogsCount.
                // Array.Find returns the first entry at or above each bound, or 0 when none is.
                double selectStart = Array.Find<double>(FlashLogsCount, p => (p >= e.StartNum[0] * 1000));
                double selectEnd = Array.Find<double>(FlashLogsCount, p => (p >= e.EndNum[0] * 1000));
                // Only the first FlashLastReadIndex + 1 entries are searched, and BinarySearch
                // needs them in ascending order. A bound beyond that range gives a negative index,
                // and an end at position 0 is also rejected; both return without updating any
                // statistics.
                double[] selectTimes = new double[FlashLastReadIndex + 1];
                Array.Copy(FlashLogsCount.ToArray(), selectTimes, FlashLastReadIndex + 1);
                int indexStart = Array.BinarySearch(selectTimes, selectStart);
                int indexEnd = Array.BinarySearch(selectTimes, selectEnd);
                if (indexStart < 0 || indexEnd <= 0)
                    return;
                BrainViewModel viewmodel = this.DataContext as BrainViewModel;
                if (viewmodel == null)
                    return;

                // The slice runs from indexStart to indexEnd inclusive. Example: counts 0, 10, 20,
                // 30 with zoom 0.012 to 0.025 give bounds 12 and 25. The first entries at or above
                // those are 20 and 30, at indexes 2 and 3, so each slice holds 2 values.
                double[] chartSelectedValue1 = new double[indexEnd + 1 - indexStart];
                Array.Copy(FlashLogsVal1.ToArray(), indexStart, chartSelectedValue1, 0, indexEnd + 1 - indexStart);
                // Min and max go to the view model as they are, and the average is rounded to 2
                // decimals. The same steps repeat for FlashLogsVal1 to 10 and 12.
                viewmodel.MinFlash1 = chartSelectedValue1.Min();
                viewmodel.MaxFlash1 = chartSelectedValue1.Max();
                viewmodel.AvgFlash1 = Math.Round(chartSelectedValue1.Average(), 2);

                double[] chartSelectedValue2 = new double[indexEnd + 1 - indexStart];
                Array.Copy(FlashLogsVal2.ToArray(), indexStart, chartSelectedValue2, 0, indexEnd + 1 - indexStart);
                viewmodel.MinFlash2 = chartSelectedValue2.Min();
                viewmodel.MaxFlash2 = chartSelectedValue2.Max();
                viewmodel.AvgFlash2 = Math.Round(chartSelectedValue2.Average(), 2);

                double[] chartSelectedValue3 = new double[indexEnd + 1 - indexStart];
                Array.Copy(FlashLogsVal3.ToArray(), indexStart, chartSelectedValue3, 0, indexEnd + 1 - indexStart);
                viewmodel.MinFlash3 = chartSelectedValue3.Min();
                viewmodel.MaxFlash3 = chartSelectedValue3.Max();
                viewmodel.AvgFlash3 = Math.Round(chartSelectedValue3.Average(), 2);

                double[] chartSelectedValue4 = new double[indexEnd + 1 - indexStart];
                Array.Copy(FlashLogsVal4.ToArray(), indexStart, chartSelectedValue4, 0, indexEnd + 1 - indexStart);
                viewmodel.MinFlash4 = chartSelectedValue4.Min();
                viewmodel.MaxFlash4 = chartSelectedValue4.Max();
                viewmodel.AvgFlash4 = Math.Round(chartSelectedValue4.Average(), 2);


                double[] chartSelectedValue5 = new double[indexEnd + 1 - indexStart];
                Array.Copy(FlashLogsVal5.ToArray(), indexStart, chartSelectedValue5, 0, indexEnd + 1 - indexStart);
                viewmodel.MinFlash5 = chartSelectedValue5.Min();
                viewmodel.MaxFlash5 = chartSelectedValue5.Max();
                viewmodel.AvgFlash5 = Math.Round(chartSelectedValue5.Average(), 2);

                double[] chartSelectedValue6 = new double[indexEnd + 1 - indexStart];
                Array.Copy(FlashLogsVal6.ToArray(), indexStart, chartSelectedValue6, 0, indexEnd + 1 - indexStart);
                viewmodel.MinFlash6 = chartSelectedValue6.Min();
                viewmodel.MaxFlash6 = chartSelectedValue6.Max();
                viewmodel.AvgFlash6 = Math.Round(chartSelectedValue6.Average(), 2);

                double[] chartSelectedValue7 = new double[indexEnd + 1 - indexStart];
                Array.Copy(FlashLogsVal7.ToArray(), indexStart, chartSelectedValue7, 0, indexEnd + 1 - indexStart);
                viewmodel.MinFlash7 = chartSelectedValue7.Min();
                viewmodel.MaxFlash7 = chartSelectedValue7.Max();
                viewmodel.AvgFlash7 = Math.Round(chartSelectedValue7.Average(), 2);

                double[] chartSelectedValue8 = new double[indexEnd + 1 - indexStart];
                Array.Copy(FlashLogsVal8.ToArray(), indexStart, chartSelectedValue8, 0, indexEnd + 1 - indexStart);
                viewmodel.MinFlash8 = chartSelectedValue8.Min();
                viewmodel.MaxFlash8 = chartSelectedValue8.Max();
                viewmodel.AvgFlash8 = Math.Round(chartSelectedValue8.Average(), 2);

                double[] chartSelectedValue9 = new double[indexEnd + 1 - indexStart];
                Array.Copy(FlashLogsVal9.ToArray(), indexStart, chartSelectedValue9, 0, indexEnd + 1 - indexStart);
                viewmodel.MinFlash9 = chartSelectedValue9.Min();
                viewmodel.MaxFlash9 = chartSelectedValue9.Max();
                viewmodel.AvgFlash9 = Math.Round(chartSelectedValue9.Average(), 2);

                double[] chartSelectedValue10 = new double[indexEnd + 1 - indexStart];
                Array.Copy(FlashLogsVal10.ToArray(), indexStart, chartSelectedValue10, 0, indexEnd + 1 - indexStart);
                viewmodel.MinFlash10 = chartSelectedValue10.Min();
                viewmodel.MaxFlash10 = chartSelectedValue10.Max();
                viewmodel.AvgFlash10 = Math.Round(chartSelectedValue10.Average(), 2);

                double[] chartSelectedValue12 = new double[indexEnd + 1 - indexStart];
                Array.Copy(FlashLogsVal12.ToArray(), indexStart, chartSelectedValue12, 0, indexEnd + 1 - indexStart);
                viewmodel.MinFlash12 = chartSelectedValue12.Min();
                viewmodel.MaxFlash12 = chartSelectedValue12.Max();
                viewmodel.AvgFlash12 = Math.Round(chartSelectedValue12.Average(), 2);

            }
            catch (Exception ex)
            {
                // Any failure, such as a slice reaching past the end of a value array, is shown in
                // a message box instead of propagating.
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        #endregion
        #region Private functions
        /// <summary>
        /// Turns InterfaceLogsEnable on in three cases: the serial starts with "C", the batch code
        /// is in the listed set, or the batch is "FFFF". Any other input leaves the property
        /// unchanged; it is never set false here. Example: serial "B1" with batch "0014" enables
        /// it, but batch "0012" does not.
        /// </summary>
        private void EnableLogInterface(string sSerial, string sBatch)
        {
            if (sSerial.StartsWith("C"))
            {
                BrainViewModel viewmodel = this.DataContext as BrainViewModel;
                if (viewmodel == null)
                    return;
                viewmodel.InterfaceLogsEnable = true;
            }
            else if (sBatch == "0011" || sBatch == "0014" || sBatch == "0015" || sBatch == "0016" || sBatch == "0017" || sBatch == "0018" || sBatch == "0019" || sBatch == "001A" || sBatch == "001B")
            {
                BrainViewModel viewmodel = this.DataContext as BrainViewModel;
                if (viewmodel == null)
                    return;
                viewmodel.InterfaceLogsEnable = true;
            }
            else if (sBatch == "FFFF")
            {
                BrainViewModel viewmodel = this.DataContext as BrainViewModel;
                if (viewmodel == null)
                    return;
                viewmodel.InterfaceLogsEnable = true;
            }
        }
        /// <summary>
        /// Filters spikes in the first ten flash value arrays, each with the DiscardGradient of the
        /// variable assigned to its slot. Slots with variable 0 are skipped. An index with no
        /// definition makes FindIndex return -1 and the indexer throw.
        /// </summary>
        private void ClearArrayPeak()
        {
            if (FlashLogVariable[0] != 0) DoClearArrayPeak(ref FlashLogsVal1, LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[0]))].DiscardGradient);
            if (FlashLogVariable[1] != 0) DoClearArrayPeak(ref FlashLogsVal2, LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[1]))].DiscardGradient);
            if (FlashLogVariable[2] != 0) DoClearArrayPeak(ref FlashLogsVal3, LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[2]))].DiscardGradient);
            if (FlashLogVariable[3] != 0) DoClearArrayPeak(ref FlashLogsVal4, LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[3]))].DiscardGradient);
            if (FlashLogVariable[4] != 0) DoClearArrayPeak(ref FlashLogsVal5, LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[4]))].DiscardGradient);
            if (FlashLogVariable[5] != 0) DoClearArrayPeak(ref FlashLogsVal6, LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[5]))].DiscardGradient);
            if (FlashLogVariable[6] != 0) DoClearArrayPeak(ref FlashLogsVal7, LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[6]))].DiscardGradient);
            if (FlashLogVariable[7] != 0) DoClearArrayPeak(ref FlashLogsVal8, LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[7]))].DiscardGradient);
            if (FlashLogVariable[8] != 0) DoClearArrayPeak(ref FlashLogsVal9, LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[8]))].DiscardGradient);
            if (FlashLogVariable[9] != 0) DoClearArrayPeak(ref FlashLogsVal10, LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[9]))].DiscardGradient);

        }

        /// <summary>
        /// Walks samples 1 to FlashLastReadIndex and replaces any sample whose slope from the
        /// previous one exceeds the limit with that previous value. Example: values 10, 50, 12 with
        /// counts 0, 100, 200 and a limit of 100. First |50-10|/0.1 = 400, so 50 becomes 10. Then
        /// |12-10|/0.1 = 20, so 12 is kept.
        /// </summary>
        private void DoClearArrayPeak(ref double[] FlashLogsVal, double DiscardGradient)
        {
            for (long j = 1; j <= FlashLastReadIndex; j++)
            {
                // The slope uses the already-corrected previous value, so a run of steep samples
                // is all held at the last accepted level. Equal counts give a zero divisor. A
                // changed value then yields infinity and is replaced; an unchanged one yields NaN,
                // the comparison fails and it is kept.
                if (Math.Abs(FlashLogsVal[j] - FlashLogsVal[j - 1]) / ((FlashLogsCount[j] - FlashLogsCount[j - 1]) / 1000) > DiscardGradient)
                    FlashLogsVal[j] = FlashLogsVal[j - 1];
            }
        }
        /// <summary>
        /// Does nothing while JumpSaveCFGFile is true or when the name is empty. Otherwise it
        /// records the name in ShowSeriesFilename and writes the visible-series flags of either the
        /// realtime or the flash checkbox set.
        /// </summary>
        private void SaveCFGFile(string sFileName, bool IsRealtimeGraph)
        {
            if (JumpSaveCFGFile == true)
                return;
            if (sFileName == "")
                return;
            try
            {
                ShowSeriesFilename = sFileName;
                string cfgString = "";
                if (IsRealtimeGraph)
                {
                   // Eleven characters, one per checkbox in order 1 to 11, with '1' only when
                   // IsChecked is true. Unchecked or indeterminate boxes write '0'. Example: only
                   // boxes 1 and 3 checked gives "10100000000".
                   cfgString =    (chkLog1.IsChecked == true ? "1": "0") +
                                  (chkLog2.IsChecked == true ? "1" : "0") +
                                  (chkLog3.IsChecked == true ? "1" : "0") +
                                  (chkLog4.IsChecked == true ? "1" : "0") +
                                  (chkLog5.IsChecked == true ? "1" : "0") +
                                  (chkLog6.IsChecked == true ? "1" : "0") +
                                  (chkLog7.IsChecked == true ? "1" : "0") +
                                  (chkLog8.IsChecked == true ? "1" : "0") +
                                  (chkLog9.IsChecked == true ? "1" : "0") +
                                  (chkLog10.IsChecked == true ? "1" : "0") +
                                  (chkLog11.IsChecked == true ? "1" : "0");
                }
                else
                {
                    cfgString = (chkFLLog1.IsChecked == true ? "1" : "0") +
                                  (chkFLLog2.IsChecked == true ? "1" : "0") +
                                  (chkFLLog3.IsChecked == true ? "1" : "0") +
                                  (chkFLLog4.IsChecked == true ? "1" : "0") +
                                  (chkFLLog5.IsChecked == true ? "1" : "0") +
                                  (chkFLLog6.IsChecked == true ? "1" : "0") +
                                  (chkFLLog7.IsChecked == true ? "1" : "0") +
                                  (chkFLLog8.IsChecked == true ? "1" : "0") +
                                  (chkFLLog9.IsChecked == true ? "1" : "0") +
                                  (chkFLLog10.IsChecked == true ? "1" : "0") +
                                  (chkFLLog11.IsChecked == true ? "1" : "0");
                }
                
                // The old file is deleted first because AppendAllText would add to its contents;
                // the new file is then marked hidden. Any IO error is swallowed and the flags are
                // simply not saved.
                if (File.Exists(ShowSeriesFilename)) File.Delete(ShowSeriesFilename);
                File.AppendAllText(ShowSeriesFilename, cfgString);
                File.SetAttributes(ShowSeriesFilename, FileAttributes.Hidden);
            }
            catch (Exception) { }

        }
        /// <summary>
        /// Matches on the value's text, so only whole numbers spelled exactly as a case label are
        /// recognised. Example: 4 gives "250 Hz", while 4.5 or any unlisted value gives an empty
        /// string.
        /// </summary>
        private string GetSampleRate(double tTime)
        {
            string rateText = "";
            switch (tTime.ToString())
            {
                case "4":
                    rateText = "250 Hz";
                    break;
                case "6":
                    rateText = "166 Hz";
                    break;
                case "8":
                    rateText = "125 Hz";
                    break;
                case "10":
                    rateText = "100 Hz";
                    break;
                case "20":
                    rateText = "50 Hz";
                    break;
                case "50":
                    rateText = "20 Hz";
                    break;
                case "100":
                    rateText = "10 Hz";
                    break;
                case "200":
                    rateText = "5 Hz";
                    break;
                case "500":
                    rateText = "2 Hz";
                    break;
            }

            return rateText;
        }
        /// <summary>
        /// Maps an integer rate code to display text. 0 gives "Disabled", and an unlisted code such
        /// as 1 or 4 gives an empty string.
        /// </summary>
        private string GetSampleRate(int tTime)
        {
            string rateText = "";
            switch (tTime)
            {
                case 0:
                    rateText = "Disabled";
                    break;
                case 2:
                    rateText = "250 Hz";
                    break;
                case 6:
                    rateText = "166 Hz";
                    break;
                case 8:
                    rateText = "125 Hz";
                    break;
                case 10:
                    rateText = "100 Hz";
                    break;
                case 20:
                    rateText = "50 Hz";
                    break;
                case 50:
                    rateText = "20 Hz";
                    break;
                case 100:
                    rateText = "10 Hz";
                    break;
                case 200:
                    rateText = "5 Hz";
                    break;
                case 500:
                    rateText = "2 Hz";
                    break;
            }

            return rateText;
        }
        /// <summary>
        /// Maps the same rate codes to a composite format string with a one-letter specifier for
        /// RealChart1's X axis labels. Codes 0 and 10 share "{0:A}", and an unlisted code gives an
        /// empty format.
        /// </summary>
        private string GetSampleRateHerzFormatter(int tTime)
        {
            string labelFormat = "";
            switch (tTime)
            {
                case 0:
                    labelFormat = "{0:A}";
                    break;
                case 2:
                    labelFormat = "{0:I}";
                    break;
                case 6:
                    labelFormat = "{0:H}";
                    break;
                case 8:
                    labelFormat = "{0:G}";
                    break;
                case 10:
                    labelFormat = "{0:A}";
                    break;
                case 20:
                    labelFormat = "{0:B}";
                    break;
                case 50:
                    labelFormat = "{0:C}";
                    break;
                case 100:
                    labelFormat = "{0:D}";
                    break;
                case 200:
                    labelFormat = "{0:E}";
                    break;
                case 500:
                    labelFormat = "{0:F}";
                    break;
            }

            return labelFormat;
        }
        #endregion
        #region Realtime functions

        /// <summary>
        /// The order of steps matters. The frame multiplier is set first, then the title and axis
        /// format are recomputed from the view model's SampleRate. PulisciRTGrafico runs before the
        /// value is saved, so the realtime chart is cleared even when nothing is persisted.
        /// </summary>
        private void cmbSamplerate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BrainViewModel viewmodel = this.DataContext as BrainViewModel;
            if (viewmodel == null)
                return;
            setFramerateMultipler();
            RealChart1.TitleText = "RealTime - Sample Rate " + GetSampleRate(Convert.ToInt32(viewmodel.SampleRate));
            RealChart1.XAxis.LabelFormat = GetSampleRateHerzFormatter(Convert.ToInt32(viewmodel.SampleRate));
            this.PulisciRTGrafico();
            
            // Codes 0 and 1 are never written to the configuration, although the title and format
            // above still change for them. Example: choosing 10 titles the chart "RealTime -
            // Sample Rate 100 Hz" and saves "10".
            if (viewmodel.SampleRate == 0 || viewmodel.SampleRate == 1)
                return;
            // If AppSettings has no SampleRate key, the indexer returns null and this assignment
            // throws. Saving with Modified writes only changed settings.
            MainWindow._configuration.AppSettings.Settings["SampleRate"].Value = viewmodel.SampleRate.ToString();
            MainWindow._configuration.Save(ConfigurationSaveMode.Modified);
        }
        private void chkSamplerate_Unchecked(object sender, RoutedEventArgs e)
        {
            BrainViewModel viewmodel = this.DataContext as BrainViewModel;
            if (viewmodel == null)
                return;
            viewmodel.LogTrigger = 0;
            // Relabels from the combo box rather than the view model. A null selection converts to
            // 0 and shows "Disabled".
            RealChart1.TitleText = "RealTime - Sample Rate " + GetSampleRate(Convert.ToInt32(cmbSamplerate.SelectedValue));
            RealChart1.XAxis.LabelFormat = GetSampleRateHerzFormatter(Convert.ToInt32(cmbSamplerate.SelectedValue));
        }

        #endregion
        #region Graph Printings
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // PrintVisual without ShowDialog sends the chart straight to the default printer,
            // using the chart title as the job description.
            System.Windows.Controls.PrintDialog dlg = new System.Windows.Controls.PrintDialog();
            dlg.PrintVisual(LineChart1, LineChart1.Title);
        }
        private void btnPrint2_Click(object sender, RoutedEventArgs e)
        {
            // Same direct print for the realtime chart, titled from TitleText.
            System.Windows.Controls.PrintDialog dlg = new System.Windows.Controls.PrintDialog();
            dlg.PrintVisual(RealChart1, RealChart1.TitleText);
        }
        #endregion
        #region Events Retrivial
        private void TimerVibs_Tick(object sender, EventArgs e)
        {
            // One-shot: the bar chart refreshes once per Start made elsewhere.
            TimerVibs.Stop();

            BarSeries cs1 = barChart1.Series[0] as BarSeries;
            cs1.XData.Clear();
            cs1.YData.Clear();
            // New collections replace the old ones, so the Clear calls above only empty
            // collections that are then discarded. Bars sit at X 1 to 10 in RealTimeVal order.
            cs1.YData = new System.Windows.Media.DoubleCollection() { RealTimeVal1, RealTimeVal2, RealTimeVal3, RealTimeVal4, RealTimeVal5, RealTimeVal6, RealTimeVal7, RealTimeVal8, RealTimeVal9, RealTimeVal10 };
            cs1.XData = new System.Windows.Media.DoubleCollection() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

            // The DoubleCollection already holds copies of the numbers, so zeroing does not change
            // the bars just drawn. The next refresh shows 0 for any value not set again before it.
            RealTimeVal1 = 0;
            RealTimeVal2 = 0;
            RealTimeVal3 = 0;
            RealTimeVal4 = 0;
            RealTimeVal5 = 0;
            RealTimeVal6 = 0;
            RealTimeVal7 = 0;
            RealTimeVal8 = 0;
            RealTimeVal9 = 0;
            RealTimeVal10 = 0;

        }

        #endregion
    }
}
