/*
 * Saves and loads logged channel data for BrainView, and toggles which series of the loaded chart
 * are shown. Two save handlers pass SaveFile twelve value arrays, a time array, twelve channel
 * names and a sample rate. One takes these from the Flash* arrays filled by loading, the other
 * from the RealTime* arrays and the channel combo boxes. The load handler parses a
 * semicolon-separated CSV into the Flash* arrays and FlashLogVariable, reads or computes
 * ShowSeries from a sibling .msh file, then starts TimerFlash. The checkbox handlers pass
 * ShowSeriesFilename, set during loading, to SaveCFGFile before showing or hiding a series and its
 * axis on LineChart1.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Timers;
using System.Windows.Controls;
using SolvoNia.Models;
using SolvoNia.Resources;
using SolvoNia.ViewModels;
using System.Windows.Input;
using SolvoNia.Views.Logs;
using Point = System.Windows.Point;
using System.Globalization;
using MindFusion.Charting.Wpf;
using MindFusion.RealTimeCharting.Wpf;

namespace SolvoNia.Views.Logs
{
    public partial class BrainView : UserControl
    {
        /// <summary>
        /// Writes the channels read by the load handler back out through SaveFile. Each of the
        /// twelve names comes from FlashLogVariable. A zero slot gets the placeholder "LogN", and
        /// any other value is looked up by index in LogsArrayDefinition. An index with no
        /// definition makes FindIndex return -1, so the indexer throws and the catch below shows
        /// the message.
        /// </summary>
        private void VibbtnSalva_Click(object sender, RoutedEventArgs e)
        {
            // The wait cursor and the SaveData indicator are set before the try, so the lines
            // after the catch clear them whether SaveFile succeeds or throws.
            Mouse.OverrideCursor = Cursors.Wait;
            SaveData.Visibility = System.Windows.Visibility.Visible;

            try
            {
                // FlashLastReadIndex, which loading sets to the last filled row, is passed
                // together with false, FlashLogSampleRate and an empty string as the trailing
                // arguments.
                SaveFile(FlashLogVariable,
                    FlashLogsVal1,
                    FlashLogsVal2,
                    FlashLogsVal3,
                    FlashLogsVal4,
                    FlashLogsVal5,
                    FlashLogsVal6,
                    FlashLogsVal7,
                    FlashLogsVal8,
                    FlashLogsVal9,
                    FlashLogsVal10,
                    FlashLogsVal11,
                    FlashLogsVal12,
                    FlashLogsCount,
                    (FlashLogVariable[0] != 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[0])].Name : "Log1",
                    (FlashLogVariable[1] != 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[1])].Name : "Log2",
                    (FlashLogVariable[2] != 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[2])].Name : "Log3",
                    (FlashLogVariable[3] != 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[3])].Name : "Log4",
                    (FlashLogVariable[4] != 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[4])].Name : "Log5",
                    (FlashLogVariable[5] != 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[5])].Name : "Log6",
                    (FlashLogVariable[6] != 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[6])].Name : "Log7",
                    (FlashLogVariable[7] != 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[7])].Name : "Log8",
                    (FlashLogVariable[8] != 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[8])].Name : "Log9",
                    (FlashLogVariable[9] != 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[9])].Name : "Log10",
                    (FlashLogVariable[10] != 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[10])].Name : "Log11",
                    (FlashLogVariable[11] != 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[11])].Name : "Log12",
                    FlashLastReadIndex, 
                    false,
                    FlashLogSampleRate,
                    "");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            Mouse.OverrideCursor = null;
            SaveData.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Saves the realtime buffers. Channel indices and names come from the BrainViewModel
        /// LogChannel properties only where the matching combo box has a selection above 0.
        /// Otherwise index 0 and the placeholder name are used.
        /// </summary>
        private void btnSalva2_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            SaveData2.Visibility = System.Windows.Visibility.Visible;

            try
            {
                // Without a BrainViewModel as DataContext, the handler returns before any channel
                // lookup.
                var vm = this.DataContext as BrainViewModel; if (vm == null) return;

                // Slot 10 is always 0, and its name below is always "Log11". Slot 11 holds
                // vm.LogChannel11 when cmbLog11 is enabled, while its name below is chosen by
                // cmbLog12.IsEnabled. Both read the same view-model property.
                int[] logs = new int[12] {
            cmbLog1.SelectedIndex > 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel1)].index : 0,
            cmbLog2.SelectedIndex > 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel2)].index : 0,
            cmbLog3.SelectedIndex > 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel3)].index : 0,
            cmbLog4.SelectedIndex > 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel4)].index : 0,
            cmbLog5.SelectedIndex > 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel5)].index : 0,
            cmbLog6.SelectedIndex > 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel6)].index : 0,
            cmbLog7.SelectedIndex > 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel7)].index : 0,
            cmbLog8.SelectedIndex > 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel8)].index : 0,
            cmbLog9.SelectedIndex > 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel9)].index : 0,
            cmbLog10.SelectedIndex > 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel10)].index : 0,
            0,
            cmbLog11.IsEnabled ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel11)].index : 0 };

                // currCountRead - 1 is passed as the last row index, so a currCountRead of 500
                // gives 499, matching how the load handler sets FlashLastReadIndex to rows read
                // minus one. The sample rate is the selected value of cmbSamplerate.
                SaveFile(logs,
                    RealTimeLogsVal1,
                    RealTimeLogsVal2,
                    RealTimeLogsVal3,
                    RealTimeLogsVal4,
                    RealTimeLogsVal5,
                    RealTimeLogsVal6,
                    RealTimeLogsVal7,
                    RealTimeLogsVal8,
                    RealTimeLogsVal9,
                    RealTimeLogsVal10,
                    RealTimeLogsVal11,
                    RealTimeLogsVal12,
                    RealTimeLogsCount,
                    (cmbLog1.SelectedIndex > 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel1)].Name : "Log1",
                    (cmbLog2.SelectedIndex > 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel2)].Name : "Log2",
                    (cmbLog3.SelectedIndex > 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel3)].Name : "Log3",
                    (cmbLog4.SelectedIndex > 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel4)].Name : "Log4",
                    (cmbLog5.SelectedIndex > 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel5)].Name : "Log5",
                    (cmbLog6.SelectedIndex > 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel6)].Name : "Log6",
                    (cmbLog7.SelectedIndex > 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel7)].Name : "Log7",
                    (cmbLog8.SelectedIndex > 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel8)].Name : "Log8",
                    (cmbLog9.SelectedIndex > 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel9)].Name : "Log9",
                    (cmbLog10.SelectedIndex > 0) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel10)].Name : "Log10",
                    "Log11",
                    (cmbLog12.IsEnabled) ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == (int)vm.LogChannel11)].Name : "Log12",
                    currCountRead - 1,
                    true,
                    Convert.ToInt32(cmbSamplerate.SelectedValue),
                    "");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            Mouse.OverrideCursor = null;
            SaveData2.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Loads a saved CSV into the Flash* arrays. The parser expects a header row, a skipped
        /// row, a row of channel indices starting at field 3, another skipped row, and then one
        /// data row per sample. Each data row holds the time in field 2 and twelve values in fields
        /// 3 to 14.
        /// </summary>
        private void btnCarica_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            LoadData.Visibility = System.Windows.Visibility.Visible;

            try
            {

                // A WinForms dialog is used. Its return value is ignored, and an empty FileName
                // afterwards is treated as a cancel.
                System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
                openFileDialog1.Filter = "CSV files (*.csv)|*.csv";
                openFileDialog1.RestoreDirectory = true;
                openFileDialog1.ShowDialog();

                if (openFileDialog1.FileName != "")
                {
                    // The elapsed-time labels are reset, and both chart titles start as the bare
                    // file name; a tag from the header may be appended below.
                    GifRead.Visibility = System.Windows.Visibility.Visible;
                    lblTimeLogs2.Content = "0 sec.";
                    lblTimeLogs.Content = "0 sec.";

                    TitleGraph = System.IO.Path.GetFileName(openFileDialog1.FileName);
                    TitleGraphVib = System.IO.Path.GetFileName(openFileDialog1.FileName);
                    LineChart1.Title = TitleGraph;
                    LineChartVibs.Title = TitleGraphVib;

                    // Use a StreamReader to read the file.    
                    StreamReader reader = new StreamReader(File.OpenRead(openFileDialog1.FileName));
                    // The inner try/finally disposes the reader even when parsing throws, and the
                    // exception still reaches the outer catches.
                    try
                    {
                    // RigaLetta counts data rows and is also the write position in every Flash*
                    // array. SampleTimeLogsMultiplier stays 1 unless the header is short.
                    int RigaLetta = 0;
                    double SampleTimeLogsMultiplier = 1;
                    if (!reader.EndOfStream)
                    {
                        string strLineValue1 = reader.ReadLine();
                        // In the header, fields 2 and 3 set VibsRPMultiplier and
                        // VibsRPMultiplierTail. The field count picks the time scale, and field 8,
                        // when present, is appended to the titles.
                        string[] Firstrecords = strLineValue1.Split(';');

                        if (Firstrecords.GetUpperBound(0) >= 2)
                        {
                            // Dots become commas and the text is parsed with the it-IT number
                            // format, whose decimal separator is a comma. So "0.25" becomes "0,25"
                            // and parses as 0.25, and fields already written with a comma parse
                            // the same way.
                            VibsRPMultiplier = Convert.ToDouble(Firstrecords[2].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                            if (Firstrecords.GetUpperBound(0) >= 3)
                                VibsRPMultiplierTail = Convert.ToDouble(Firstrecords[3].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        }

                        // GetUpperBound(0) is the field count minus one, so a header with fewer
                        // than six fields sets the divisor to 10. The twelfth value of every data
                        // row is then divided by it; for example, 50 is stored as 5.
                        if (Firstrecords.GetUpperBound(0) < 5) 
                            SampleTimeLogsMultiplier = 10;
                        // With nine or more fields, the ninth is appended in parentheses, giving
                        // for example "run.csv (tag)".
                        if (Firstrecords.GetUpperBound(0) >= 8)
                        {
                            TitleGraph = TitleGraph + " (" + Firstrecords[8] + ")";
                            TitleGraphVib = TitleGraphVib + " (" + Firstrecords[8] + ")";

                            LineChart1.Title = TitleGraph;
                            LineChartVibs.Title = TitleGraphVib;
                        }

                      }
                      // The second row is read and discarded.
                      if (!reader.EndOfStream)
                      {
                          reader.ReadLine();
                      }
                      if (!reader.EndOfStream)
                      {
                        string strLineValue3 = reader.ReadLine();
                        string[] records = strLineValue3.Split(';');
                        // maxindex is the largest index in LogsArrayDefinition, and no stored
                        // channel index may exceed it.
                        int maxindex = LogsArrayDefinition.Max(t => t.index);

                        // The field count of the third row selects how many channel indices it
                        // holds, starting at field 3: 16 fields give 12, 15 give 11, and any other
                        // count gives 10. A row with fewer than 13 fields indexes past the array
                        // and ends in the generic catch. Each index outside 0 to maxindex is
                        // stored as 0, and a non-numeric index raises FormatException.
                        if (records.GetUpperBound(0) == 15)
                        {
                            for (int i = 0; i < 12; i++)
                                FlashLogVariable[i] = ((Convert.ToInt32(records[i + 3]) >= 0) && (Convert.ToInt32(records[i + 3]) <= maxindex)) ? Convert.ToInt32(records[i + 3]) : 0;

                            // In the 12-channel case, the last slot is then overwritten with the
                            // view model's LogChannel11, replacing the value from the file.
                            // Without a BrainViewModel, the handler returns here.
                            var vm = this.DataContext as BrainViewModel; if (vm == null) return;

                            FlashLogVariable[11] = (int)vm.LogChannel11;
                        }
                        else if (records.GetUpperBound(0) == 14)
                        {
                            // Slot 11 is not written here and keeps whatever value it held before.
                            for (int i = 0; i < 11; i++)
                                FlashLogVariable[i] = ((Convert.ToInt32(records[i + 3]) >= 0) && (Convert.ToInt32(records[i + 3]) <= maxindex)) ? Convert.ToInt32(records[i + 3]) : 0;
                        }
                        else
                        {
                            // Slots 10 and 11 are not written here and keep whatever values they
                            // held before.
                            for (int i = 0; i < 10; i++)
                                FlashLogVariable[i] = ((Convert.ToInt32(records[i + 3]) >= 0) && (Convert.ToInt32(records[i + 3]) <= maxindex)) ? Convert.ToInt32(records[i + 3]) : 0;
                        }
                    }
                    // The fourth row is skipped, and data rows start after it.
                    if (!reader.EndOfStream)
                    {
                        reader.ReadLine();
                    }

                    // Each remaining row fills one position of the thirteen arrays. A row with
                    // fewer than 15 fields raises IndexOutOfRangeException, reported by the
                    // generic catch. A non-numeric field raises FormatException and shows the
                    // ErrLoadCSV message.
                    while (!reader.EndOfStream)
                    {
                        string strLineValue = reader.ReadLine();
                        string[] items = strLineValue.Split(';');
                        // Field 2 is multiplied by 1000, so 1.5 is stored as 1500.
                        FlashLogsCount[RigaLetta] = Convert.ToDouble(items[2].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat) * 1000;
                        FlashLogsVal1[RigaLetta] = Convert.ToDouble(items[3].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal2[RigaLetta] = Convert.ToDouble(items[4].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal3[RigaLetta] = Convert.ToDouble(items[5].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal4[RigaLetta] = Convert.ToDouble(items[6].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal5[RigaLetta] = Convert.ToDouble(items[7].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal6[RigaLetta] = Convert.ToDouble(items[8].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal7[RigaLetta] = Convert.ToDouble(items[9].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal8[RigaLetta] = Convert.ToDouble(items[10].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal9[RigaLetta] = Convert.ToDouble(items[11].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal10[RigaLetta] = Convert.ToDouble(items[12].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        FlashLogsVal11[RigaLetta] = Convert.ToDouble(items[13].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat);
                        // Only the twelfth value is scaled, by SampleTimeLogsMultiplier, which is
                        // 1 or 10 depending on the header field count.
                        FlashLogsVal12[RigaLetta] = Convert.ToDouble(items[14].Replace(".", ","), CultureInfo.GetCultureInfo("it-IT").NumberFormat) / SampleTimeLogsMultiplier;
                        RigaLetta++;
                    }
                    // FlashLastReadIndex is the last filled row, so a file with no data rows
                    // leaves it at -1.
                    FlashLastReadIndex = RigaLetta - 1;
                    }
                    finally
                    {
                        reader.Dispose();
                    }

                    // Series visibility is kept in a file beside the CSV with the .msh extension,
                    // so run.csv gives run.msh. The path is stored in ShowSeriesFilename, which
                    // the checkbox handlers pass to SaveCFGFile.
                    ShowSeriesFilename = System.IO.Path.ChangeExtension(openFileDialog1.FileName, ".msh");
                    // A missing .msh file, or an empty one, falls back to CalculateShowSeries.
                    if (File.Exists(ShowSeriesFilename))
                    {
                        // The reader variable, already disposed, is reused for the .msh file, and
                        // only its first line is read.
                        using (reader = new StreamReader(File.OpenRead(ShowSeriesFilename)))
                        if (!reader.EndOfStream)
                        {
                            ShowSeries = reader.ReadLine();
                            // A 10-character string is extended to 11 characters by appending "1".
                            if (ShowSeries.Length == 10)
                                ShowSeries += "1";
                        }
                        else
                            CalculateShowSeries();
                    }
                    else
                        CalculateShowSeries();

                    // Only this successful path sets AutoStartVibration and starts TimerFlash,
                    // after the arrays, FlashLastReadIndex and ShowSeries are in place. The wait
                    // cursor and LoadData are not cleared on this path; only the cancel and error
                    // branches clear them.
                    AutoStartVibration = true;
                    TimerFlash.Start();
                }
                else
                {
                    // On cancel, all four load indicators and the wait cursor are cleared,
                    // including GifRead2 and LoadData2.
                    GifRead.Visibility = System.Windows.Visibility.Hidden;
                    LoadData.Visibility = System.Windows.Visibility.Hidden;
                    GifRead2.Visibility = System.Windows.Visibility.Hidden;
                    LoadData2.Visibility = System.Windows.Visibility.Hidden;
                    Mouse.OverrideCursor = null;
                }
            }
            catch (FormatException)
            {
                // A FormatException, raised by any non-numeric field, shows the localized
                // ErrLoadCSV text instead of the raw message.
                GifRead.Visibility = System.Windows.Visibility.Hidden;
                LoadData.Visibility = System.Windows.Visibility.Hidden;
                GifRead2.Visibility = System.Windows.Visibility.Hidden;
                LoadData2.Visibility = System.Windows.Visibility.Hidden;
                Mouse.OverrideCursor = null;
                MessageBox.Show(Resource.ErrLoadCSV, "Error", MessageBoxButton.OK, MessageBoxImage.Error);

            }
            catch (Exception ex)
            {
                // Every other failure, such as a row with too few fields, shows the exception
                // message after the same clean-up.
                GifRead.Visibility = System.Windows.Visibility.Hidden;
                LoadData.Visibility = System.Windows.Visibility.Hidden;
                GifRead2.Visibility = System.Windows.Visibility.Hidden;
                LoadData2.Visibility = System.Windows.Visibility.Hidden;
                Mouse.OverrideCursor = null;
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }


        }

        /// <summary>
        /// A SampleRate of 1 is replaced by the SampleRate setting of MainWindow._configuration,
        /// converted to UInt16. A missing or non-numeric setting throws, and nothing in this method
        /// catches it. The realtime chart title and X-axis label formatter are then rebuilt from
        /// the selected value of cmbSamplerate.
        /// </summary>
        private void chkSamplerate_Checked(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as BrainViewModel; if (vm == null) return;

            if (vm.SampleRate == 1)
            {
                vm.SampleRate = Convert.ToUInt16(MainWindow._configuration.AppSettings.Settings["SampleRate"].Value);
            }

            RealChart1.TitleText = "RealTime - Sample Rate " + GetSampleRate(Convert.ToInt32(cmbSamplerate.SelectedValue));
            RealChart1.XAxis.LabelFormat = GetSampleRateHerzFormatter(Convert.ToInt32(cmbSamplerate.SelectedValue));
        }

        /// <summary>
        /// Each checkbox pair below calls SaveCFGFile on ShowSeriesFilename, then shows or hides
        /// one series and its axis on LineChart1. The series index is the log number minus one. Odd
        /// logs use YAxes and even logs use Y2Axes, each at index (n-1)/2 with integer division, so
        /// Log5 maps to YAxes[2] and Log6 to Y2Axes[2].
        /// </summary>
        private void chkFLLog1_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // SaveCFGFile runs first. If it or a chart access throws, the empty catch swallows
                // the exception and any visibility change not yet made is skipped.
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.YAxes[0].Visibility = System.Windows.Visibility.Visible;
                LineChart1.Series[0].Visibility = System.Windows.Visibility.Visible;
            }
            catch { }
        }
        /// <summary>
        /// Hides YAxes[0] and Series[0] after the same SaveCFGFile call.
        /// </summary>
        private void chkFLLog1_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.YAxes[0].Visibility = System.Windows.Visibility.Hidden;
                LineChart1.Series[0].Visibility = System.Windows.Visibility.Hidden;
            }
            catch { }
        }
        /// <summary>
        /// Log2 sits on the secondary axis list, pairing Y2Axes[0] with Series[1].
        /// </summary>
        private void chkFLLog2_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.Y2Axes[0].Visibility = System.Windows.Visibility.Visible;
                LineChart1.Series[1].Visibility = System.Windows.Visibility.Visible;
            }
            catch { }
        }
        private void chkFLLog2_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.Y2Axes[0].Visibility = System.Windows.Visibility.Hidden;
                LineChart1.Series[1].Visibility = System.Windows.Visibility.Hidden;
            }
            catch { }
        }
        /// <summary>
        /// Log3 pairs YAxes[1] with Series[2].
        /// </summary>
        private void chkFLLog3_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.YAxes[1].Visibility = System.Windows.Visibility.Visible;
                LineChart1.Series[2].Visibility = System.Windows.Visibility.Visible;
            }
            catch { }
        }
        private void chkFLLog3_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.YAxes[1].Visibility = System.Windows.Visibility.Hidden;
                LineChart1.Series[2].Visibility = System.Windows.Visibility.Hidden;
            }
            catch { }
        }
        /// <summary>
        /// Log4 pairs Y2Axes[1] with Series[3].
        /// </summary>
        private void chkFLLog4_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.Y2Axes[1].Visibility = System.Windows.Visibility.Visible;
                LineChart1.Series[3].Visibility = System.Windows.Visibility.Visible;
            }
            catch { }
        }
        private void chkFLLog4_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.Y2Axes[1].Visibility = System.Windows.Visibility.Hidden;
                LineChart1.Series[3].Visibility = System.Windows.Visibility.Hidden;
            }
            catch { }
        }
        /// <summary>
        /// Log5 pairs YAxes[2] with Series[4].
        /// </summary>
        private void chkFLLog5_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.YAxes[2].Visibility = System.Windows.Visibility.Visible;
                LineChart1.Series[4].Visibility = System.Windows.Visibility.Visible;
            }
            catch { }
        }
        private void chkFLLog5_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.YAxes[2].Visibility = System.Windows.Visibility.Hidden;
                LineChart1.Series[4].Visibility = System.Windows.Visibility.Hidden;
            }
            catch { }
        }
        /// <summary>
        /// Log6 pairs Y2Axes[2] with Series[5].
        /// </summary>
        private void chkFLLog6_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.Y2Axes[2].Visibility = System.Windows.Visibility.Visible;
                LineChart1.Series[5].Visibility = System.Windows.Visibility.Visible;
            }
            catch { }
        }
        private void chkFLLog6_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.Y2Axes[2].Visibility = System.Windows.Visibility.Hidden;
                LineChart1.Series[5].Visibility = System.Windows.Visibility.Hidden;
            }
            catch { }
        }
        /// <summary>
        /// Log7, the last pair in this file, pairs YAxes[3] with Series[6].
        /// </summary>
        private void chkFLLog7_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.YAxes[3].Visibility = System.Windows.Visibility.Visible;
                LineChart1.Series[6].Visibility = System.Windows.Visibility.Visible;
            }
            catch { }
        }
        private void chkFLLog7_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFGFile(ShowSeriesFilename, false);
                LineChart1.YAxes[3].Visibility = System.Windows.Visibility.Hidden;
                LineChart1.Series[6].Visibility = System.Windows.Visibility.Hidden;
            }
            catch { }
        }
    }
}
