/*
 * Handles channel selection for log combo boxes 6 to 11 of RealChart1 and exports recorded log
 * buffers to a semicolon-separated CSV file. Each selection handler finds the chosen channel in
 * LogsArrayDefinition by the view model's LogChannel value. It then sets up one Y axis and the
 * matching checkbox from that definition and stores the definition's scaling fields in per-channel
 * members. SaveFile writes a header block and then one row per sample. When no path is given it
 * uses a save dialog and also writes a hidden .msh companion through SaveCFGFile; otherwise it
 * writes to the given path. btnSalva_Click passes it the Flash buffers after resolving their
 * column names.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;


namespace SolvoNia.Views.Logs
{
    /// <summary>
    /// Logica di interazione per BrainView.xaml
    /// </summary>

    public partial class BrainView: UserControl
    {
        /// <summary>
        /// Combo 6 drives Y2AxisCollection[2]. Selected index 0 is the No Log entry: it hides the
        /// axis and checkbox and clears LogCh6. Any other index sets them up from the definition
        /// that matches brain.LogChannel6. The handlers for combos 7 to 10 follow the same steps,
        /// each with its own axis, checkbox, ShowSeriesRealTime position and fields.
        /// </summary>
        private void cmbLog6_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var yax = RealChart1.Y2AxisCollection[2];
            if (cmbLog6.SelectedIndex != 0)
            {
                SolvoNia.ViewModels.BrainViewModel brain = (this.DataContext as SolvoNia.ViewModels.BrainViewModel);
                // Without a BrainViewModel as DataContext the handler returns before touching
                // anything, so the axis and checkbox keep their previous settings.
                if (brain == null) return;
                // FindIndex returns -1 when no definition has this index, and indexing the list
                // with -1 throws. The channel number must therefore exist in LogsArrayDefinition.
                var index = LogsArrayDefinition.FindIndex(x => x.index == (int)brain.LogChannel6);
                yax.Title = LogsArrayDefinition[index].Name;
                yax.Interval = LogsArrayDefinition[index].Scale;
                yax.Origin = LogsArrayDefinition[index].MinVal;
                // The axis starts at MinVal and spans the sum of both magnitudes. For MinVal -10
                // and MaxVal 50 the length is 10 + 50 = 60, so the axis covers -10 to 50.
                yax.Length = Math.Abs(LogsArrayDefinition[index].MaxVal) + Math.Abs(LogsArrayDefinition[index].MinVal);
                yax.Visibility = Visibility.Visible;
                yax.Background = Brushes.Transparent;

                // The checkbox shows the channel's name and is visible only while a channel is
                // selected.
                chkLog6.Content = LogsArrayDefinition[index].Name;
                chkLog6.Visibility = Visibility.Visible;

                // ShowSeriesRealTime holds one zero-based flag character per channel, so channel 6
                // reads position 5, and a '1' shows the series checked. The string must be at
                // least six characters long or Substring throws.
                if (ShowSeriesRealTime.Substring(5, 1) == "1")
                {
                    // JumpSaveCFG is true only while IsChecked is set here. WPF raises Checked or
                    // Unchecked synchronously during the assignment, so a handler that runs then
                    // can tell the change came from this code and not from the user.
                    JumpSaveCFG = true;
                    chkLog6.IsChecked = true;
                    JumpSaveCFG = false;
                }
                else
                {
                    JumpSaveCFG = true;
                    chkLog6.IsChecked = false;
                    JumpSaveCFG = false;
                }

                // Stores the definition's Multiplier, TypeVariable and Adder in the channel 6
                // fields and keeps the whole definition in LogCh6. The No Log branch resets LogCh6
                // to null.
                RealTimeMul6 = LogsArrayDefinition[index].Multiplier;
                RealTimeType6 = LogsArrayDefinition[index].TypeVariable;
                RealTimeAdd6 = LogsArrayDefinition[index].Adder;
                LogCh6 = LogsArrayDefinition[index];

            }
            else
            {
                // No Log state: the axis gets placeholder values of 1 and is hidden, and the
                // checkbox is hidden with its text reset.
                yax.Title = "No Log";
                yax.Interval = 1d;
                yax.Origin = 1d;
                yax.Length = 1d;
                yax.Visibility = Visibility.Hidden;
                yax.Background = Brushes.Transparent;

                chkLog6.Content = "No Log";
                chkLog6.Visibility = Visibility.Hidden;

                LogCh6 = null;
            }

        }

        private void cmbLog7_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Combo 7 drives YAxisCollection[1] rather than a Y2 axis and reads flag position 6.
            var yax = RealChart1.YAxisCollection[1];
            if (cmbLog7.SelectedIndex != 0)
            {
                SolvoNia.ViewModels.BrainViewModel brain = (this.DataContext as SolvoNia.ViewModels.BrainViewModel);
                if (brain == null) return;
                var index = LogsArrayDefinition.FindIndex(x => x.index == (int)brain.LogChannel7);
                yax.Title = LogsArrayDefinition[index].Name;
                yax.Interval = LogsArrayDefinition[index].Scale;
                yax.Origin = LogsArrayDefinition[index].MinVal;
                yax.Length = Math.Abs(LogsArrayDefinition[index].MaxVal) + Math.Abs(LogsArrayDefinition[index].MinVal);
                yax.Visibility = Visibility.Visible;
                yax.Background = Brushes.Transparent;

                chkLog7.Content = LogsArrayDefinition[index].Name;
                chkLog7.Visibility = Visibility.Visible;

                if (ShowSeriesRealTime.Substring(6, 1) == "1")
                {
                    JumpSaveCFG = true;
                    chkLog7.IsChecked = true;
                    JumpSaveCFG = false;
                }
                else
                {
                    JumpSaveCFG = true;
                    chkLog7.IsChecked = false;
                    JumpSaveCFG = false;
                }

                RealTimeMul7 = LogsArrayDefinition[index].Multiplier;
                RealTimeType7 = LogsArrayDefinition[index].TypeVariable;
                RealTimeAdd7 = LogsArrayDefinition[index].Adder;
                LogCh7 = LogsArrayDefinition[index];
            }
            else
            {
                yax.Title = "No Log";
                yax.Interval = 1d;
                yax.Origin = 1d;
                yax.Length = 1d;
                yax.Visibility = Visibility.Hidden;
                yax.Background = Brushes.Transparent;

                chkLog7.Content = "No Log";
                chkLog7.Visibility = Visibility.Hidden;

                LogCh7 = null;
            }
        }

        private void cmbLog8_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Combo 8 drives Y2AxisCollection[3] and reads flag position 7.
            var yax = RealChart1.Y2AxisCollection[3];
            if (cmbLog8.SelectedIndex != 0)
            {
                SolvoNia.ViewModels.BrainViewModel brain = (this.DataContext as SolvoNia.ViewModels.BrainViewModel);
                if (brain == null) return;
                var index = LogsArrayDefinition.FindIndex(x => x.index == (int)brain.LogChannel8);
                yax.Title = LogsArrayDefinition[index].Name;
                yax.Interval = LogsArrayDefinition[index].Scale;
                yax.Origin = LogsArrayDefinition[index].MinVal;
                yax.Length = Math.Abs(LogsArrayDefinition[index].MaxVal) + Math.Abs(LogsArrayDefinition[index].MinVal);
                yax.Visibility = Visibility.Visible;
                yax.Background = Brushes.Transparent;

                chkLog8.Content = LogsArrayDefinition[index].Name;
                chkLog8.Visibility = Visibility.Visible;

                if (ShowSeriesRealTime.Substring(7, 1) == "1")
                {
                    JumpSaveCFG = true;
                    chkLog8.IsChecked = true;
                    JumpSaveCFG = false;
                }
                else
                {
                    JumpSaveCFG = true;
                    chkLog8.IsChecked = false;
                    JumpSaveCFG = false;
                }

                RealTimeMul8 = LogsArrayDefinition[index].Multiplier;
                RealTimeType8 = LogsArrayDefinition[index].TypeVariable;
                RealTimeAdd8 = LogsArrayDefinition[index].Adder;
                LogCh8 = LogsArrayDefinition[index];
            }
            else
            {
                yax.Title = "No Log";
                yax.Interval = 1d;
                yax.Origin = 1d;
                yax.Length = 1d;
                yax.Visibility = Visibility.Hidden;
                yax.Background = Brushes.Transparent;

                chkLog8.Content = "No Log";
                chkLog8.Visibility = Visibility.Hidden;

                LogCh8 = null;
            }
        }

        private void cmbLog9_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Combo 9 drives YAxisCollection[0] and reads flag position 8.
            var yax = RealChart1.YAxisCollection[0];
            if (cmbLog9.SelectedIndex != 0)
            {
                SolvoNia.ViewModels.BrainViewModel brain = (this.DataContext as SolvoNia.ViewModels.BrainViewModel);
                if (brain == null) return;
                var index = LogsArrayDefinition.FindIndex(x => x.index == (int)brain.LogChannel9);
                yax.Title = LogsArrayDefinition[index].Name;
                yax.Interval = LogsArrayDefinition[index].Scale;
                yax.Origin = LogsArrayDefinition[index].MinVal;
                yax.Length = Math.Abs(LogsArrayDefinition[index].MaxVal) + Math.Abs(LogsArrayDefinition[index].MinVal);
                yax.Visibility = Visibility.Visible;
                yax.Background = Brushes.Transparent;

                chkLog9.Content = LogsArrayDefinition[index].Name;
                chkLog9.Visibility = Visibility.Visible;

                if (ShowSeriesRealTime.Substring(8, 1) == "1")
                {
                    JumpSaveCFG = true;
                    chkLog9.IsChecked = true;
                    JumpSaveCFG = false;
                }
                else
                {
                    JumpSaveCFG = true;
                    chkLog9.IsChecked = false;
                    JumpSaveCFG = false;
                }

                RealTimeMul9 = LogsArrayDefinition[index].Multiplier;
                RealTimeType9 = LogsArrayDefinition[index].TypeVariable;
                RealTimeAdd9 = LogsArrayDefinition[index].Adder;
                LogCh9 = LogsArrayDefinition[index];
            }
            else
            {
                yax.Title = "No Log";
                yax.Interval = 1d;
                yax.Origin = 1d;
                yax.Length = 1d;
                yax.Visibility = Visibility.Hidden;
                yax.Background = Brushes.Transparent;

                chkLog9.Content = "No Log";
                chkLog9.Visibility = Visibility.Hidden;

                LogCh9 = null;
            }
        }

        private void cmbLog10_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Combo 10 drives Y2AxisCollection[4] and reads flag position 9.
            var yax = RealChart1.Y2AxisCollection[4];
            if (cmbLog10.SelectedIndex != 0)
            {
                SolvoNia.ViewModels.BrainViewModel brain = (this.DataContext as SolvoNia.ViewModels.BrainViewModel);
                if (brain == null) return;
                var index = LogsArrayDefinition.FindIndex(x => x.index == (int)brain.LogChannel10);
                yax.Title = LogsArrayDefinition[index].Name;
                yax.Interval = LogsArrayDefinition[index].Scale;
                yax.Origin = LogsArrayDefinition[index].MinVal;
                yax.Length = Math.Abs(LogsArrayDefinition[index].MaxVal) + Math.Abs(LogsArrayDefinition[index].MinVal);
                yax.Visibility = Visibility.Visible;
                yax.Background = Brushes.Transparent;

                chkLog10.Content = LogsArrayDefinition[index].Name;
                chkLog10.Visibility = Visibility.Visible;


                if (ShowSeriesRealTime.Substring(9, 1) == "1")
                {
                    JumpSaveCFG = true;
                    chkLog10.IsChecked = true;
                    JumpSaveCFG = false;
                }
                else
                {
                    JumpSaveCFG = true;
                    chkLog10.IsChecked = false;
                    JumpSaveCFG = false;
                }

                RealTimeMul10 = LogsArrayDefinition[index].Multiplier;
                RealTimeType10 = LogsArrayDefinition[index].TypeVariable;
                RealTimeAdd10= LogsArrayDefinition[index].Adder;
                LogCh10 = LogsArrayDefinition[index];
            }
            else
            {
                yax.Title = "No Log";
                yax.Interval = 1d;
                yax.Origin = 1d;
                yax.Length = 1d;
                yax.Visibility = Visibility.Hidden;
                yax.Background = Brushes.Transparent;

                chkLog10.Content = "No Log";
                chkLog10.Visibility = Visibility.Hidden;

                LogCh10 = null;
            }
        }

        /// <summary>
        /// Combo 11 drives Y2AxisCollection[5] and reads flag position 10. Unlike combos 6 to 10,
        /// it picks its branch from IsEnabled rather than SelectedIndex. A disabled combo therefore
        /// shows No Log, and an enabled one always looks up brain.LogChannel11, even at index 0. It
        /// keeps no LogCh reference.
        /// </summary>
        private void cmbLog11_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var yax = RealChart1.Y2AxisCollection[5];
            if (cmbLog11.IsEnabled)
            {
                SolvoNia.ViewModels.BrainViewModel brain = (this.DataContext as SolvoNia.ViewModels.BrainViewModel);
                if (brain == null) return;
                var index = LogsArrayDefinition.FindIndex(x => x.index == (int)brain.LogChannel11);
                yax.Title = LogsArrayDefinition[index].Name;
                yax.Interval = LogsArrayDefinition[index].Scale;
                yax.Origin = LogsArrayDefinition[index].MinVal;
                yax.Length = Math.Abs(LogsArrayDefinition[index].MaxVal) + Math.Abs(LogsArrayDefinition[index].MinVal);
                yax.Visibility = Visibility.Visible;
                yax.Background = Brushes.Transparent;

                chkLog11.Content = LogsArrayDefinition[index].Name;
                chkLog11.Visibility = Visibility.Visible;

                if (ShowSeriesRealTime.Substring(10, 1) == "1")
                {
                    JumpSaveCFG = true;
                    chkLog11.IsChecked = true;
                    JumpSaveCFG = false;
                }
                else
                {
                    JumpSaveCFG = true;
                    chkLog11.IsChecked = false;
                    JumpSaveCFG = false;
                }

                // This handler stores the channel's scaling fields in RealTimeMul12,
                // RealTimeType12 and RealTimeAdd12, matching the twelfth Flash slot used below.
                RealTimeMul12 = LogsArrayDefinition[index].Multiplier;
                RealTimeType12 = LogsArrayDefinition[index].TypeVariable;
                RealTimeAdd12 = LogsArrayDefinition[index].Adder;

                DoEvents();
                // When RegisterdFlyghts has at least one entry, the channel number goes into
                // FlashLogVariable[11] and TimerFlash is started. FlashLogVariable[11] is the
                // twelfth slot, which SaveFile labels Log12 and writes as the last value column.
                if (RegisterdFlyghts.Count > 0)
                {
                    FlashLogVariable[11] = (int)brain.LogChannel11;
                    TimerFlash.Start();
                }
            }
            else
            {
                yax.Title = "No Log";
                yax.Interval = 1d;
                yax.Origin = 1d;
                yax.Length = 1d;
                yax.Visibility = Visibility.Hidden;
                yax.Background = Brushes.Transparent;

                chkLog11.Content = "No Log";
                chkLog11.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Writes LastReadIndex + 1 samples from twelve value arrays to a CSV file. LogVariable
        /// gives the channel number of each of the twelve slots, with 0 meaning unused, and
        /// LogDefinition1 to 12 give their column names. An empty sPath opens a save dialog and
        /// also writes the .msh companion. A non-empty sPath writes straight to that file with a
        /// shorter header and no companion. Any exception is shown in a message box and not
        /// rethrown.
        /// </summary>
        private void SaveFile(Int32 [] LogVariable, Double[] LogsVal1, Double[] LogsVal2, Double[] LogsVal3, Double[] LogsVal4, Double[] LogsVal5, Double[] LogsVal6, Double[] LogsVal7, Double[] LogsVal8, Double[] LogsVal9, Double[] LogsVal10, Double[] LogsVal11, Double[] LogsVal12, Double[] LogsCount, String LogDefinition1, String LogDefinition2, String LogDefinition3, String LogDefinition4, String LogDefinition5, String LogDefinition6, String LogDefinition7, String LogDefinition8, String LogDefinition9, String LogDefinition10, String LogDefinition11, String LogDefinition12, long LastReadIndex, Boolean IsRealtimeGraph, Int32 SampleRate, String sPath = "")
        {
            try
            {
                if (String.IsNullOrEmpty(sPath))
                {
                    System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                    saveFileDialog.Filter = "CSV files (*.csv)|*.csv";
                    saveFileDialog.RestoreDirectory = true;
                    // The suggested name is RealTime for real-time graphs; otherwise it is
                    // TitleGraph, or TitleGraphVib when TitleGraph is empty.
                    saveFileDialog.FileName = (IsRealtimeGraph ? "RealTime" : (String.IsNullOrEmpty(TitleGraph) ? TitleGraphVib : TitleGraph));
                    // A cancelled dialog or an empty file name writes nothing.
                    if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && saveFileDialog.FileName != "")
                    {
                        // Every write below uses AppendAllText, so an existing file is deleted
                        // first. Without this, the new log would be appended after the old
                        // content.
                        if (System.IO.File.Exists(saveFileDialog.FileName))
                            System.IO.File.Delete(saveFileDialog.FileName);
                        SolvoNia.ViewModels.BrainViewModel brain = (this.DataContext as SolvoNia.ViewModels.BrainViewModel);
                        // The $N$ line carries both multipliers, with any comma decimal separator
                        // from the current culture turned into a dot. It continues with the
                        // governor Div value (empty without a view model), the FW- and SW-prefixed
                        // versions, the serial number or Demo, and the title or Realtime Log.
                        String sData = "$N$;Brain Logs;" + VibsRPMultiplier.ToString().Replace(",", ".") + ";" + VibsRPMultiplierTail.ToString().Replace(",", ".") + ";" + (brain == null ? "" : brain.Common.Governor.Div.ToString()) + ";" + "FW " + MainWindow.FwVersion + ";" + "SW " + MainWindow.GetCurrentVersion().ToString() + ";" + (String.IsNullOrEmpty(MainWindow.SerialNumber) ? "Demo" : MainWindow.SerialNumber) + ";" + (String.IsNullOrEmpty(TitleGraph) ? "Realtime Log" : TitleGraph) + ";\r\n";
                        // The $T$ line is a fixed literal.
                        sData += "$T$;2;mmssff\r\n";
                        // The first $C$ line holds the sample rate, then the channel number of
                        // each of the twelve slots, so LogVariable needs at least twelve entries.
                        // An unused slot i is written as -i: with LogVariable {7, 0, 0, ...} the
                        // line reads 7;-1;-2;... and an unused first slot shows as 0.
                        sData += "$C$;Session;" + SampleRate.ToString();
                        for (int i = 0; i < 12; i++)

                            sData += ";" + (LogVariable[i] == 0 ? -i : LogVariable[i]).ToString();
                        sData += ";Chksum\r\n";

                        // The second $C$ line holds the column names: the given definition for
                        // used slots, and Log1 to Log12 for unused ones. Only this branch rewrites
                        // unfiltered to filtered in the twelfth name.
                        sData += "$C$;Session;Time";
                        sData += ";" + (LogVariable[0] != 0 ? LogDefinition1 : "Log1");
                        sData += ";" + (LogVariable[1] != 0 ? LogDefinition2 : "Log2");
                        sData += ";" + (LogVariable[2] != 0 ? LogDefinition3 : "Log3");
                        sData += ";" + (LogVariable[3] != 0 ? LogDefinition4 : "Log4");
                        sData += ";" + (LogVariable[4] != 0 ? LogDefinition5 : "Log5");
                        sData += ";" + (LogVariable[5] != 0 ? LogDefinition6 : "Log6");
                        sData += ";" + (LogVariable[6] != 0 ? LogDefinition7 : "Log7");
                        sData += ";" + (LogVariable[7] != 0 ? LogDefinition8 : "Log8");
                        sData += ";" + (LogVariable[8] != 0 ? LogDefinition9 : "Log9");
                        sData += ";" + (LogVariable[9] != 0 ? LogDefinition10 : "Log10");
                        sData += ";" + (LogVariable[10] != 0 ? LogDefinition11 : "Log11");
                        sData += ";" + (LogVariable[11] != 0 ? LogDefinition12.Replace("unfiltered", "filtered") : "Log12");
                        sData += ";Chksum\r\n";
                        System.IO.File.AppendAllText(saveFileDialog.FileName, sData);


                        // The loop bound is inclusive, so LastReadIndex 99 writes 100 rows, and
                        // every array must hold at least LastReadIndex + 1 entries. Each row is
                        // appended with its own AppendAllText call.
                        for (long i = 0; i <= LastReadIndex; i++)
                        {
                            String sDataTemp = "$1;1;";
                            // LogsCount is divided by 1000 and rounded to three decimals, so 12345
                            // becomes 12.345. The twelve values are rounded to two decimals, and
                            // each row ends with a constant 0 in the Chksum column.
                            sDataTemp += Math.Round(LogsCount[i] / 1000, 3).ToString() + ";";
                            sDataTemp += Math.Round(LogsVal1[i], 2).ToString() + ";"
                                     + Math.Round(LogsVal2[i], 2).ToString() + ";"
                                     + Math.Round(LogsVal3[i], 2).ToString() + ";" + Math.Round(LogsVal4[i], 2).ToString() + ";"
                                     + Math.Round(LogsVal5[i], 2).ToString() + ";" + Math.Round(LogsVal6[i], 2).ToString() + ";"
                                     + Math.Round(LogsVal7[i], 2).ToString() + ";" + Math.Round(LogsVal8[i], 2).ToString() + ";"
                                     + Math.Round(LogsVal9[i], 2).ToString() + ";" + Math.Round(LogsVal10[i], 2).ToString() + ";"
                                     + Math.Round(LogsVal11[i], 2).ToString() + ";" + Math.Round(LogsVal12[i], 2).ToString()
                                     + ";0\r\n";
                            System.IO.File.AppendAllText(saveFileDialog.FileName, sDataTemp);
                        }
                        // The .msh companion takes the CSV's name with the extension swapped, so
                        // Run.csv gives Run.msh. It is marked hidden after SaveCFGFile has written
                        // it.
                        SaveCFGFile(System.IO.Path.ChangeExtension(saveFileDialog.FileName, ".msh"), IsRealtimeGraph);
                        System.IO.File.SetAttributes(System.IO.Path.ChangeExtension(saveFileDialog.FileName, ".msh"), System.IO.FileAttributes.Hidden);
                    }
                }
                else
                {
                    // The given-path branch deletes any existing file for the same append reason.
                    // Its header has no FW or SW prefixes and no title field.
                    if (System.IO.File.Exists(sPath)) System.IO.File.Delete(sPath);
                    SolvoNia.ViewModels.BrainViewModel brain = (this.DataContext as SolvoNia.ViewModels.BrainViewModel);
                    String sData = "$N$;Brain Logs;" + VibsRPMultiplier.ToString().Replace(",", ".") + ";" + VibsRPMultiplierTail.ToString().Replace(",", ".") + ";" + (brain == null ? "" : brain.Common.Governor.Div.ToString()) + ";" + MainWindow.FwVersion + ";" + MainWindow.GetCurrentVersion().ToString() + ";" + (String.IsNullOrEmpty(MainWindow.SerialNumber) ? "Demo" : MainWindow.SerialNumber) + "\r\n";
                    sData += "$T$;2;mmssff\r\n";
                    sData += "$C$;Session;" + SampleRate.ToString();
                    for (int i = 0; i < 12; i++)

                        sData += ";" + (LogVariable[i] == 0 ? -i : LogVariable[i]).ToString();
                    sData += ";Chksum\r\n";
                    sData += "$C$;Session;Time";
                    // Column names follow the same rule as in the dialog branch, except that the
                    // twelfth name is written unchanged.
                    sData += ";" + (LogVariable[0] != 0 ? LogDefinition1 : "Log1");
                    sData += ";" + (LogVariable[1] != 0 ? LogDefinition2 : "Log2");
                    sData += ";" + (LogVariable[2] != 0 ? LogDefinition3 : "Log3");
                    sData += ";" + (LogVariable[3] != 0 ? LogDefinition4 : "Log4");
                    sData += ";" + (LogVariable[4] != 0 ? LogDefinition5 : "Log5");
                    sData += ";" + (LogVariable[5] != 0 ? LogDefinition6 : "Log6");
                    sData += ";" + (LogVariable[6] != 0 ? LogDefinition7 : "Log7");
                    sData += ";" + (LogVariable[7] != 0 ? LogDefinition8 : "Log8");
                    sData += ";" + (LogVariable[8] != 0 ? LogDefinition9 : "Log9");
                    sData += ";" + (LogVariable[9] != 0 ? LogDefinition10 : "Log10");
                    sData += ";" + (LogVariable[10] != 0 ? LogDefinition11 : "Log11");
                    sData += ";" + (LogVariable[11] != 0 ? LogDefinition12 : "Log12");
                    sData += ";Chksum\r\n";
                    System.IO.File.AppendAllText(sPath, sData);

                    // Rows use the same inclusive loop and format as the dialog branch, and no
                    // .msh file is written for a given path.
                    for (long i = 0; i <= LastReadIndex; i++)
                    {
                        String sDataTemp = "$1;1;";
                        sDataTemp += Math.Round(LogsCount[i] / 1000, 3).ToString() + ";";
                        sDataTemp += Math.Round(LogsVal1[i], 2).ToString() + ";" 
                                    +Math.Round(LogsVal2[i], 2).ToString() +";"
                                    + Math.Round(LogsVal3[i], 2).ToString() + ";" + Math.Round(LogsVal4[i], 2).ToString() + ";"
                                    + Math.Round(LogsVal5[i], 2).ToString() + ";" + Math.Round(LogsVal6[i], 2).ToString() + ";"
                                    + Math.Round(LogsVal7[i], 2).ToString() + ";" + Math.Round(LogsVal8[i], 2).ToString() + ";"
                                    + Math.Round(LogsVal9[i], 2).ToString() + ";" + Math.Round(LogsVal10[i], 2).ToString() + ";"
                                    + Math.Round(LogsVal11[i], 2).ToString() + ";" + Math.Round(LogsVal12[i], 2).ToString()
                                    + ";0\r\n";
                        System.IO.File.AppendAllText(sPath, sDataTemp);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the dialog or the file writes end the save here, and any rows
                // already appended stay in the file.
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Saves the Flash buffers through SaveFile with IsRealtimeGraph false and no path, so the
        /// user always picks the file in the save dialog.
        /// </summary>
        private void btnSalva_Click(object sender, RoutedEventArgs e)
        {
            // The wait cursor and the SaveData indicator are set before the save and reset after
            // the try block. Since the catch does not rethrow, the reset runs on both success and
            // failure.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            SaveData.Visibility = Visibility.Visible;
            try
            {

                // Each column name is resolved here. A nonzero slot looks up the definition whose
                // index equals its channel number, and a zero slot gets Log1 to Log12. A channel
                // missing from LogsArrayDefinition makes FindIndex return -1 and the indexer
                // throw, and the catch below reports this before SaveFile runs.
                SaveFile(FlashLogVariable, FlashLogsVal1, FlashLogsVal2, FlashLogsVal3, FlashLogsVal4, FlashLogsVal5, FlashLogsVal6, FlashLogsVal7, FlashLogsVal8, FlashLogsVal9, FlashLogsVal10, FlashLogsVal11, FlashLogsVal12, FlashLogsCount,
                    (FlashLogVariable[0] != 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[0])].Name : "Log1"),
                    (FlashLogVariable[1] != 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[1])].Name : "Log2"),
                    (FlashLogVariable[2] != 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[2])].Name : "Log3"),
                    (FlashLogVariable[3] != 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[3])].Name : "Log4"),
                    (FlashLogVariable[4] != 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[4])].Name : "Log5"),
                    (FlashLogVariable[5] != 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[5])].Name : "Log6"),
                    (FlashLogVariable[6] != 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[6])].Name : "Log7"),
                    (FlashLogVariable[7] != 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[7])].Name : "Log8"),
                    (FlashLogVariable[8] != 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[8])].Name : "Log9"),
                    (FlashLogVariable[9] != 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[9])].Name : "Log10"),
                    (FlashLogVariable[10] != 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[10])].Name : "Log11"),
                    (FlashLogVariable[11] != 0 ? LogsArrayDefinition[LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[11])].Name : "Log12"),
                     FlashLastReadIndex, false, FlashLogSampleRate);
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            System.Windows.Input.Mouse.OverrideCursor = null;
            SaveData.Visibility = Visibility.Hidden;
        }
    }
}
