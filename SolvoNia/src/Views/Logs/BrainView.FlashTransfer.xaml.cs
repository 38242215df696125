/*
 * Handles the flash-log side of the view. The checkbox handlers save the series configuration,
 * then show or hide one chart series and its axis. The log buttons set the view model's
 * LogTrigger, and the clear buttons reset the flash and real-time charts. CheckEndTx and its two
 * helpers share the static counter EndFF. Each trailing all-ones value adds its byte width, any
 * other value resets the counter to zero, and reaching 80 sets FlashLastReadIndex. EndTrasmission
 * also starts the flash or vibration timer at that point. PulisciFLGrafico removes every series
 * and re-checks the boxes before calling SetFlashLogsChart to rebuild the chart.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SolvoNia.Resources;
using SolvoNia.ViewModels;
using MindFusion.RealTimeCharting.Wpf;
using Microsoft.Win32;

namespace SolvoNia.Views.Logs
{
    /// <summary>
    /// Interaction logic for BrainView.xaml
    /// </summary>
    public partial class BrainView : UserControl
    {
        /// <summary>
        /// Saves through SaveCFGFile before showing channel 8, so the save always runs before the
        /// visibility change. The series index is one less than the channel number (Series[7]),
        /// while the axis comes from the Y2 set at index 3. Any exception is swallowed, for
        /// instance while the chart has no series after PulisciFLGrafico, and then the visibility
        /// is left as it was.
        /// </summary>
        private void chkFLLog8_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.Y2Axes[3].Visibility = Visibility.Visible;
                LineChart1.Series[7].Visibility = Visibility.Visible;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Mirror of the Checked handler: it saves first, then collapses Y2Axes[3] and Series[7].
        /// Collapsing instead of removing leaves the series indices used by the other channels
        /// unchanged.
        /// </summary>
        private void chkFLLog8_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.Y2Axes[3].Visibility = Visibility.Collapsed;
                LineChart1.Series[7].Visibility = Visibility.Collapsed;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Channel 9 uses the primary YAxes set (index 4) instead of Y2Axes, paired with Series[8].
        /// The axis and series indices are paired by hand, so they must stay in step with the order
        /// in which the chart's axes and series are built.
        /// </summary>
        private void chkFLLog9_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.YAxes[4].Visibility = Visibility.Visible;
                LineChart1.Series[8].Visibility = Visibility.Visible;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Collapses YAxes[4] and Series[8] after saving; exceptions are dropped as in the other
        /// handlers.
        /// </summary>
        private void chkFLLog9_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.YAxes[4].Visibility = Visibility.Collapsed;
                LineChart1.Series[8].Visibility = Visibility.Collapsed;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Channel 10 pairs Y2Axes[4] with Series[9], using the same save-then-show order.
        /// </summary>
        private void chkFLLog10_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.Y2Axes[4].Visibility = Visibility.Visible;
                LineChart1.Series[9].Visibility = Visibility.Visible;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Saves, then collapses Y2Axes[4] and Series[9]; failures are silently ignored.
        /// </summary>
        private void chkFLLog10_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.Y2Axes[4].Visibility = Visibility.Collapsed;
                LineChart1.Series[9].Visibility = Visibility.Collapsed;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Channel 11 pairs Y2Axes[5] with Series[10], the last of eleven series (indices 0 to 10).
        /// If the chart holds fewer series the indexing fails and the empty catch hides it.
        /// </summary>
        private void chkFLLog11_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.Y2Axes[5].Visibility = Visibility.Visible;
                LineChart1.Series[10].Visibility = Visibility.Visible;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Saves, then collapses Y2Axes[5] and Series[10].
        /// </summary>
        private void chkFLLog11_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.Y2Axes[5].Visibility = Visibility.Collapsed;
                LineChart1.Series[10].Visibility = Visibility.Collapsed;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Starts flash logging only after two guards. A sample rate of zero shows a warning and
        /// returns, and so does having no log variable chosen. Only when both pass is LogTrigger
        /// set to 1, and LogStopToFlash_Click sets it back to 0. A DataContext that is not a
        /// BrainViewModel makes the click do nothing.
        /// </summary>
        private void LogToFlash_Click(object sender, RoutedEventArgs e)
        {
            var model = DataContext as BrainViewModel;
            if (model == null) return;

            if (model.SampleRate == 0)
            {
                MessageBox.Show(Resource.LogsFlashWarningNoSamplerate, Resource.Warning, MessageBoxButton.OK,
                    MessageBoxImage.Asterisk, MessageBoxResult.OK);

                return;
            }

            if(!AtLeastOneVarSelected())
            {
                MessageBox.Show(Resource.LogsFlashWarningNoVar, Resource.Warning, MessageBoxButton.OK,
                    MessageBoxImage.Asterisk, MessageBoxResult.OK);

                return;
            }

            model.LogTrigger = 1;
        }

        /// <summary>
        /// Checks the last sample of each of the eleven log buffers for an all-ones marker. For
        /// channels 1 to 10 the type flag picks the marker: UInt16.MaxValue (65535) when the type
        /// is 0, and -1 otherwise. Each match calls EndTrasmission with the value's width in bytes.
        /// Each mismatch sets EndFF to 0, wiping what earlier channels in the same call added.
        /// FlashLogsLenght must be at least 1 so that FlashLogsLenght - 1 is a valid index.
        /// </summary>
        private static void CheckEndTx()
        {
            if (FlashType1 == 0)
            {
                if (FlashLogsVal1[FlashLogsLenght - 1] == UInt16.MaxValue) EndTrasmission(2);
                else EndFF = 0;
            }
            else
            {
                if (FlashLogsVal1[FlashLogsLenght - 1] == -1) EndTrasmission(2);
                else EndFF = 0;
            }

            if (FlashType2 == 0)
            {
                if (FlashLogsVal2[FlashLogsLenght - 1] == UInt16.MaxValue) EndTrasmission(2);
                else EndFF = 0;
            }
            else
            {
                if (FlashLogsVal2[FlashLogsLenght - 1] == -1) EndTrasmission(2);
                else EndFF = 0;
            }

            if (FlashType3 == 0)
            {
                if (FlashLogsVal3[FlashLogsLenght - 1] == UInt16.MaxValue) EndTrasmission(2);
                else EndFF = 0;
            }
            else
            {
                if (FlashLogsVal3[FlashLogsLenght - 1] == -1) EndTrasmission(2);
                else EndFF = 0;
            }

            if (FlashType4 == 0)
            {
                if (FlashLogsVal4[FlashLogsLenght - 1] == UInt16.MaxValue) EndTrasmission(2);
                else EndFF = 0;
            }
            else
            {
                if (FlashLogsVal4[FlashLogsLenght - 1] == -1) EndTrasmission(2);
                else EndFF = 0;
            }

            if (FlashType5 == 0)
            {
                if (FlashLogsVal5[FlashLogsLenght - 1] == UInt16.MaxValue) EndTrasmission(2);
                else EndFF = 0;
            }
            else
            {
                if (FlashLogsVal5[FlashLogsLenght - 1] == -1) EndTrasmission(2);
                else EndFF = 0;
            }

            if (FlashType6 == 0)
            {
                if (FlashLogsVal6[FlashLogsLenght - 1] == UInt16.MaxValue) EndTrasmission(2);
                else EndFF = 0;
            }
            else
            {
                if (FlashLogsVal6[FlashLogsLenght - 1] == -1) EndTrasmission(2);
                else EndFF = 0;
            }

            if (FlashType7 == 0)
            {
                if (FlashLogsVal7[FlashLogsLenght - 1] == UInt16.MaxValue) EndTrasmission(2);
                else EndFF = 0;
            }
            else
            {
                if (FlashLogsVal7[FlashLogsLenght - 1] == -1) EndTrasmission(2);
                else EndFF = 0;
            }

            if (FlashType8 == 0)
            {
                if (FlashLogsVal8[FlashLogsLenght - 1] == UInt16.MaxValue) EndTrasmission(2);
                else EndFF = 0;
            }
            else
            {
                if (FlashLogsVal8[FlashLogsLenght - 1] == -1) EndTrasmission(2);
                else EndFF = 0;
            }

            if (FlashType9 == 0)
            {
                if (FlashLogsVal9[FlashLogsLenght - 1] == UInt16.MaxValue) EndTrasmission(2);
                else EndFF = 0;
            }
            else
            {
                if (FlashLogsVal9[FlashLogsLenght - 1] == -1) EndTrasmission(2);
                else EndFF = 0;
            }

            if (FlashType10 == 0)
            {
                if (FlashLogsVal10[FlashLogsLenght - 1] == UInt16.MaxValue) EndTrasmission(2);
                else EndFF = 0;
            }
            else
            {
                if (FlashLogsVal10[FlashLogsLenght - 1] == -1) EndTrasmission(2);
                else EndFF = 0;
            }

            // Channel 11 has no type flag; it is compared with UInt32.MaxValue and counts 4 bytes
            // per match. With all eleven channels matching, one call adds 10 × 2 + 4 = 24. EndFF
            // then goes 24, 48, 72 over three calls and reaches 80 at the fourth channel of the
            // fourth call (72 + 2 + 2 + 2 + 2).
            if (FlashLogsVal11[FlashLogsLenght - 1] == UInt32.MaxValue) EndTrasmission(4);
            else EndFF = 0;
        }

        /// <summary>
        /// Adds nByte to the shared EndFF counter. Once the counter reaches 80, it sets
        /// FlashLastReadIndex to four before the buffer length (a length of 100 gives 96). It then
        /// starts TimerFlash, or TimerFlashVibs when IsVibrationGraph is set. EndFF is not reset
        /// here, so every further call while it stays at or above 80 calls Start again.
        /// </summary>
        private static void EndTrasmission(int nByte)
        {
            EndFF += nByte;

            if (EndFF >= 80)
            {
                FlashLastReadIndex = FlashLogsLenght - 4;
                if(!IsVibrationGraph)
                    TimerFlash.Start();
                else
                    TimerFlashVibs.Start();
            }
        }

        /// <summary>
        /// Same counting and FlashLastReadIndex rule as EndTrasmission. The difference is that it
        /// reports reaching 80 through its return value instead of starting a timer, leaving the
        /// next step to the caller.
        /// </summary>
        private bool ReachedEndOfTransmission(int nByte)
        {
            bool End = false;
            EndFF += nByte;

            if (EndFF >= 80)
            {
                FlashLastReadIndex = FlashLogsLenght - 4;
                End = true;
            }

            return End;
        }

        /// <summary>
        /// The first clear button resets the flash-log chart, the second the real-time chart.
        /// </summary>
        private void btnPulisci_Click(object sender, RoutedEventArgs e)
        {
            PulisciFLGrafico();
        }

        private void btnPulisci2_Click(object sender, RoutedEventArgs e)
        {
            PulisciRTGrafico();
        }

        /// <summary>
        /// Returns the flash-log view to its starting state. It zeroes the statistics in the view
        /// model, restores the default checkbox labels and disables save and print. It then empties
        /// the chart, shows and re-checks every channel, and rebuilds the chart. The whole body
        /// sits in a try with an empty catch, so a failure part-way leaves the earlier steps
        /// applied and the rest skipped.
        /// </summary>
        private void PulisciFLGrafico()
        {
            try
            {
                var model = DataContext as BrainViewModel;
                if (model == null) return;

                // Because ShowSeriesFilename is cleared first, the SaveCFGFile calls raised by
                // re-checking the boxes below receive an empty name.
                ShowSeriesFilename = "";

                // Statistics are cleared for channels 1 to 10 and 12. CrossFlashX is text and goes
                // back to the string "0 sec".
                model.MinFlash1 = 0;
                model.MaxFlash1 = 0;
                model.AvgFlash1 = 0;
                model.CrossFlash1 = 0;

                model.MinFlash2 = 0;
                model.MaxFlash2 = 0;
                model.AvgFlash2 = 0;
                model.CrossFlash2 = 0;

                model.MinFlash3 = 0;
                model.MaxFlash3 = 0;
                model.AvgFlash3 = 0;
                model.CrossFlash3 = 0;

                model.MinFlash4 = 0;
                model.MaxFlash4 = 0;
                model.AvgFlash4 = 0;
                model.CrossFlash4 = 0;

                model.MinFlash5 = 0;
                model.MaxFlash5 = 0;
                model.AvgFlash5 = 0;
                model.CrossFlash5 = 0;

                model.MinFlash6 = 0;
                model.MaxFlash6 = 0;
                model.AvgFlash6 = 0;
                model.CrossFlash6 = 0;

                model.MinFlash7 = 0;
                model.MaxFlash7 = 0;
                model.AvgFlash7 = 0;
                model.CrossFlash7 = 0;

                model.MinFlash8 = 0;
                model.MaxFlash8 = 0;
                model.AvgFlash8 = 0;
                model.CrossFlash8 = 0;

                model.MinFlash9 = 0;
                model.MaxFlash9 = 0;
                model.AvgFlash9 = 0;
                model.CrossFlash9 = 0;

                model.MinFlash10 = 0;
                model.MaxFlash10 = 0;
                model.AvgFlash10 = 0;
                model.CrossFlash10 = 0;

                model.MinFlash12 = 0;
                model.MaxFlash12 = 0;
                model.AvgFlash12 = 0;
                model.CrossFlash12 = 0;

                model.CrossFlashX = "0 sec";

                chkFLLog1.Content = "Log Ch. 1";
                chkFLLog2.Content = "Log Ch. 2";
                chkFLLog3.Content = "Log Ch. 3";
                chkFLLog4.Content = "Log Ch. 4";
                chkFLLog5.Content = "Log Ch. 5";
                chkFLLog6.Content = "Log Ch. 6";
                chkFLLog7.Content = "Log Ch. 7";
                chkFLLog8.Content = "Log Ch. 8";
                chkFLLog9.Content = "Log Ch. 9";
                chkFLLog10.Content = "Log Ch. 10";
                chkFLLog11.Content = "Log Ch. 11";

                btnSalva.IsEnabled = false;
                btnPrint.IsEnabled = false;

                // Series are removed from the last index down, so each RemoveAt leaves the indices
                // still to be visited unchanged. Counting upward from 0 with the same loop would
                // skip every other series.
                for (int ix = LineChart1.Series.Count - 1; ix >= 0; ix--) LineChart1.Series.RemoveAt(ix);

                chkFLLog1.Visibility = Visibility.Visible;
                chkFLLog2.Visibility = Visibility.Visible;
                chkFLLog3.Visibility = Visibility.Visible;
                chkFLLog4.Visibility = Visibility.Visible;
                chkFLLog5.Visibility = Visibility.Visible;
                chkFLLog6.Visibility = Visibility.Visible;
                chkFLLog7.Visibility = Visibility.Visible;
                chkFLLog8.Visibility = Visibility.Visible;
                chkFLLog9.Visibility = Visibility.Visible;
                chkFLLog10.Visibility = Visibility.Visible;
                chkFLLog11.Visibility = Visibility.Visible;

                SP1_1.Visibility = Visibility.Visible;
                SP2_1.Visibility = Visibility.Visible;
                SP3_1.Visibility = Visibility.Visible;
                SP4_1.Visibility = Visibility.Visible;
                SP5_1.Visibility = Visibility.Visible;

                SP1_2.Visibility = Visibility.Visible;
                SP2_2.Visibility = Visibility.Visible;
                SP3_2.Visibility = Visibility.Visible;
                SP4_2.Visibility = Visibility.Visible;
                SP5_2.Visibility = Visibility.Visible;

                SP1_3.Visibility = Visibility.Visible;
                SP2_3.Visibility = Visibility.Visible;
                SP3_3.Visibility = Visibility.Visible;
                SP4_3.Visibility = Visibility.Visible;
                SP5_3.Visibility = Visibility.Visible;

                SP1_4.Visibility = Visibility.Visible;
                SP2_4.Visibility = Visibility.Visible;
                SP3_4.Visibility = Visibility.Visible;
                SP4_4.Visibility = Visibility.Visible;
                SP5_4.Visibility = Visibility.Visible;

                SP1_5.Visibility = Visibility.Visible;
                SP2_5.Visibility = Visibility.Visible;
                SP3_5.Visibility = Visibility.Visible;
                SP4_5.Visibility = Visibility.Visible;
                SP5_5.Visibility = Visibility.Visible;

                SP1_6.Visibility = Visibility.Visible;
                SP2_6.Visibility = Visibility.Visible;
                SP3_6.Visibility = Visibility.Visible;
                SP4_6.Visibility = Visibility.Visible;
                SP5_6.Visibility = Visibility.Visible;

                SP1_7.Visibility = Visibility.Visible;
                SP2_7.Visibility = Visibility.Visible;
                SP3_7.Visibility = Visibility.Visible;
                SP4_7.Visibility = Visibility.Visible;
                SP5_7.Visibility = Visibility.Visible;

                SP1_8.Visibility = Visibility.Visible;
                SP2_8.Visibility = Visibility.Visible;
                SP3_8.Visibility = Visibility.Visible;
                SP4_8.Visibility = Visibility.Visible;
                SP5_8.Visibility = Visibility.Visible;

                SP1_9.Visibility = Visibility.Visible;
                SP2_9.Visibility = Visibility.Visible;
                SP3_9.Visibility = Visibility.Visible;
                SP4_9.Visibility = Visibility.Visible;
                SP5_9.Visibility = Visibility.Visible;

                SP1_10.Visibility = Visibility.Visible;
                SP1_10.Visibility = Visibility.Visible;
                SP2_10.Visibility = Visibility.Visible;
                SP3_10.Visibility = Visibility.Visible;
                SP4_10.Visibility = Visibility.Visible;
                SP5_10.Visibility = Visibility.Visible;

                SP1_11.Visibility = Visibility.Visible;
                SP1_11.Visibility = Visibility.Visible;
                SP2_11.Visibility = Visibility.Visible;
                SP3_11.Visibility = Visibility.Visible;
                SP4_11.Visibility = Visibility.Visible;
                SP5_11.Visibility = Visibility.Visible;

                // Setting IsChecked to true raises Checked only for boxes that were unchecked;
                // boxes already checked raise nothing. Those handlers index series that no longer
                // exist until SetFlashLogsChart runs, and their own try/catch absorbs the
                // resulting exception.
                chkFLLog1.IsChecked = true;
                chkFLLog2.IsChecked = true;
                chkFLLog3.IsChecked = true;
                chkFLLog4.IsChecked = true;
                chkFLLog5.IsChecked = true;
                chkFLLog6.IsChecked = true;
                chkFLLog7.IsChecked = true;
                chkFLLog8.IsChecked = true;
                chkFLLog9.IsChecked = true;
                chkFLLog10.IsChecked = true;
                chkFLLog11.IsChecked = true;

                // Called last, so the chart is re-created only after all checkbox and panel state
                // is in place.
                SetFlashLogsChart();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Resets the real-time chart. It empties all eleven real-time series, moves the X axis
        /// origin back to 0, commits and clears the chart cache. It then restores the counters to
        /// their field initial values (clusterSize 1, the others 0) and disables save, print and
        /// clear. With the empty catch, a series field that is still null stops the reset at its
        /// Clear call.
        /// </summary>
        private void PulisciRTGrafico()
        {
            try
            {
                RTseries1.Data.Clear();
                RTseries2.Data.Clear();
                RTseries3.Data.Clear();
                RTseries4.Data.Clear();
                RTseries5.Data.Clear();
                RTseries6.Data.Clear();
                RTseries7.Data.Clear();
                RTseries8.Data.Clear();
                RTseries9.Data.Clear();
                RTseries10.Data.Clear();
                RTseries11.Data.Clear();


                RealChart1.XAxis.Origin = 0;
                RealChart1.Commit(0);
                RealChart1.ClearCache();


                clusterSize = 1;
                currCount = 0;
                currCountRead = 0;
                PPS = 0;

                btnSalva2.IsEnabled = false;
                btnPrint2.IsEnabled = false;
                btnPulisci2.IsEnabled = false;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Stops logging by switching SerialUsage to Configuration and clearing LogTrigger. Unlike
        /// the start handler, its only guard is needing a BrainViewModel.
        /// </summary>
        private void LogStopToFlash_Click(object sender, RoutedEventArgs e)
        {
            var model = DataContext as BrainViewModel;
            if (model == null) return;

            model.SerialUsage = SerialUsage.Configuration;
            model.LogTrigger = 0;
        }

        /// <summary>
        /// Each of the ten combo boxes treats index 0 as "no variable". The first box with any
        /// other index returns true, including -1 when nothing is selected.
        /// </summary>
        private bool AtLeastOneVarSelected()
        {
            if (cmbLog1.SelectedIndex != 0) return true;
            if (cmbLog2.SelectedIndex != 0) return true;
            if (cmbLog3.SelectedIndex != 0) return true;
            if (cmbLog4.SelectedIndex != 0) return true;
            if (cmbLog5.SelectedIndex != 0) return true;
            if (cmbLog6.SelectedIndex != 0) return true;
            if (cmbLog7.SelectedIndex != 0) return true;
            if (cmbLog8.SelectedIndex != 0) return true;
            if (cmbLog9.SelectedIndex != 0) return true;
            if (cmbLog10.SelectedIndex != 0) return true;

            return false;
        }
    }
}
