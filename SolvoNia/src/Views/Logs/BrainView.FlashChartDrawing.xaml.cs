/*
 * Draws a finished flash-log download on LineChart1 and registers it in the list of registered
 * flights, all within one timer tick of the BrainView partial class. The tick stops its timers and
 * resets download state on the view model. Unless nothing was read, it then builds one line series
 * for each of eleven slots from the shared FlashLogsCount time base and the FlashLogsValN value
 * lists. Each configured slot is thinned by a deadband taken from its LogsArrayDefinition entry
 * and the sldHD slider, and its minimum, maximum and average over all read samples go to the view
 * model. AlReadyDrawing and JumpSaveCFGFile stay true while the chart is built, and the ShowSeries
 * string then decides which series checkboxes receive an Unchecked event.
 */
using System;
using System.IO;
using System.Linq;
using SolvoNia.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Collections.ObjectModel;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using MindFusion.Charting.Wpf;

using System.Windows.Automation.Peers;
using Microsoft.Win32;
using System.Runtime.CompilerServices;

namespace SolvoNia.Views.Logs
{
    /// <summary>
    /// Interaction logic for BrainView.xaml
    /// </summary>
    public partial class BrainView : UserControl
    {
        /// <summary>
        /// Reads the download results kept in fields of this class (FlashLogsCount, the
        /// FlashLogsValN lists, FlashLogVariable, FlashLastReadIndex) and expects them complete
        /// when the timer fires, since every configured slot indexes them from 0 up to
        /// FlashLastReadIndex.
        /// </summary>
        private void TimerFlash_Tick(object sender, EventArgs e)
        {
            // All three timers are stopped before any other work, so none of them ticks again
            // while the chart is being built.
            TimerFlash.Stop();
            watchdogTimer.Stop();
            TimerTimeLogs.Stop();
            // Re-entry guard: a call made while AlReadyDrawing is true returns at once. The flag
            // is cleared again on the no-data exit and after the chart is finished.
            if (AlReadyDrawing) return;
            AlReadyDrawing = true;

            // The view model comes from DataContext. When it is not a BrainViewModel the handler
            // stops here, with the timers already stopped.
            BrainViewModel vm = DataContext as BrainViewModel;

            if (vm == null) return;

            // Marks the flash download as over, both on the view and on the view model, before
            // anything is drawn.
            IsFlashLogs = false;
            vm.IsLogDownload = false;

            SolvoNia.Communication.PacketChannel.StreamReceived = null;
            vm.SerialUsage = SolvoNia.ViewModels.SerialUsage.Configuration;
            // The progress bar is forced to full because the download is treated as complete from
            // here on.
            pbFlashStatus.Value = 100;

            PulisciFLGrafico();

            // Zoom is reset before the X axes are rescaled below, so the new ranges are shown
            // unzoomed.
            LineChart1.ResetZoom();

            // The download buttons are enabled only when the view model allows interface logs.
            // Otherwise they keep whatever state they had.
            if (vm.InterfaceLogsEnable)
            {
                FLDownload.IsEnabled = true;

                // The binding has no Source, so it resolves SampleRate against each button's
                // inherited DataContext. FLDownloadFAT and ResetDati then follow that property one
                // way, and this replaces any IsEnabled value set on them before.
                Binding b = new Binding();
                b.Path = new PropertyPath("SampleRate");
                b.Mode = BindingMode.OneWay;
                BindingOperations.SetBinding(FLDownloadFAT, System.Windows.Controls.Button.IsEnabledProperty, b);
                BindingOperations.SetBinding(ResetDati, System.Windows.Controls.Button.IsEnabledProperty, b);
            }

            // Save, clear and print become available whether or not any sample was read.
            btnSalva.IsEnabled = true;
            btnPulisci.IsEnabled = true;
            btnPrint.IsEnabled = true;

            // A FlashLastReadIndex of -1 means no sample was read. The user is told, the loading
            // animations and texts are hidden, the busy cursor is released and AlReadyDrawing is
            // cleared so a later tick can draw again. No series are added in this case.
            if (FlashLastReadIndex == -1)
            {
                MessageBox.Show("No data to display", "Memory cleared", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                AlReadyDrawing = false;
                GifRead.Visibility = Visibility.Collapsed;
                LoadData.Visibility = Visibility.Collapsed;
                GifRead2.Visibility = Visibility.Collapsed;
                LoadData2.Visibility = Visibility.Collapsed;
                Mouse.OverrideCursor = null;
                return;
            }

            // Set only once data is known to exist, and kept true for the whole drawing until it
            // is cleared near the end of the method.
            JumpSaveCFGFile = true; //Salto il salvataggio in Setting FLSettings_OnIncomingValueChanged

            SetFlashLogChartAfterDownload();
            // The title's sample rate is derived from the spacing of the first two time stamps:
            // with FlashLogsCount starting 0, 100, GetSampleRate receives 100. At least two time
            // stamps must exist here.
            LineChart1.Title = TitleGraph + " - Sample Rate " + GetSampleRate(FlashLogsCount[1] - FlashLogsCount[0]);

            // Cleared before the slots are processed. Any slot with a symmetric range sets it
            // again, and its final value picks the axis layout at the end.
            ThereIsSimmetric = false;

            // 0 Flash 1
            {
                // Both X axes get the same range. The maximum is the last time stamp divided by
                // 1000 and the interval is one tenth of that, giving ten divisions; a last time
                // stamp of 60000 gives a maximum of 60 and an interval of 6.
                ObservableCollection<Axis> Axes = LineChart1.XAxes;
                Axis XAxis1 = Axes[0];
                XAxis1.MaxValue = FlashLogsCount[FlashLastReadIndex] / 1000;
                XAxis1.Interval = (FlashLogsCount[FlashLastReadIndex] / 1000) / 10;
                Axis XAxis2 = Axes[1];
                XAxis2.MaxValue = FlashLogsCount[FlashLastReadIndex] / 1000;
                XAxis2.Interval = (FlashLogsCount[FlashLastReadIndex] / 1000) / 10;

                // Last and first are shared by all slots, but each configured slot resets them
                // before its loop, so nothing carries from one slot to the next. The loop variable
                // i is reassigned by each loop.
                double Last = 0;
                int v = 0, i = 0;
                bool first = false;

                // Slot 0 holds a variable when its FlashLogVariable entry is nonzero. A zero
                // leaves the slot empty and sends it to the placeholder series in the else branch.
                if (FlashLogVariable[0] != 0) //FLASH 1
                {
                    // The variable's definition is found by its index field. A nonzero
                    // FlashLogVariable entry has to match one, because FindIndex returns -1
                    // otherwise and the lookups below use id directly as a list index.
                    int id = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[0]);

                    // A variable whose range is symmetric about zero (absolute MinVal equal to
                    // MaxVal, such as -50 to 50, or 0 to 0) is drawn against the second X axis;
                    // all others use the first. This slot plots on the first primary Y axis with
                    // an opaque blue stroke.
                    LineSeries myLineSeries0 = new LineSeries(LineChart1.XAxes[Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal ? 1 : 0], LineChart1.YAxes[0]);
                    myLineSeries0.Strokes.Add(new SolidColorBrush(Color.FromArgb(0xFF, 0, 0, 0xFF)));
                    myLineSeries0.StrokeThickness = 1;
                    myLineSeries0.ScatterType = MindFusion.Charting.Wpf.ScatterType.PlusCross;
                    myLineSeries0.Title = LogsArrayDefinition[id].Name;
                    myLineSeries0.XData.Clear();
                    myLineSeries0.YData.Clear();

                    // The first sample is always plotted and becomes the reference value Last for
                    // the deadband test.
                    myLineSeries0.XData.Add(FlashLogsCount[0] / 1000);
                    myLineSeries0.YData.Add(FlashLogsVal1[0]);

                    Last = FlashLogsVal1[0];
                    first = true;
                    // The deadband is the variable's Discard value scaled by the sldHD slider, so
                    // Discard 0.5 with the slider at 2 gives 1.0. With the slider at 0 every
                    // sample passes the test, first never turns false, and each sample is plotted
                    // once.
                    double Deadband = LogsArrayDefinition[id].Discard * sldHD.Value;

                    // Only samples 1 to FlashLastReadIndex-1 are filtered, and the final one is
                    // appended after the loop. A sample is plotted when it differs from the last
                    // plotted value by at least the deadband. With deadband 1 and values 10, 10.2,
                    // 10.4, 12, 12.1 (last index 4): 10 is plotted first, 10.2 and 10.4 are
                    // skipped and clear first, 12 adds 10.4 and then 12, and 12.1 is added after
                    // the loop.
                    for (i = 1; i <= FlashLastReadIndex - 1; i++)
                    {
                        if (Math.Abs(FlashLogsVal1[i] - Last) >= Deadband)
                        {
                            // When samples were skipped just before this one, the previous sample
                            // is added first. The line then follows the skipped stretch up to the
                            // sample before the change instead of sloping straight from the last
                            // plotted point. In this slot first is never set back to true, so
                            // after the first skip every later change also adds its previous
                            // sample.
                            if (!first)
                            {
                                myLineSeries0.XData.Add(FlashLogsCount[i - 1] / 1000);
                                myLineSeries0.YData.Add(FlashLogsVal1[i - 1]);
                                v++;
                            }

                            myLineSeries0.XData.Add(FlashLogsCount[i] / 1000);
                            myLineSeries0.YData.Add(FlashLogsVal1[i]);
                            Last = FlashLogsVal1[i];
                            v++;
                        }
                        else first = false;
                    }
                    // The last read sample is always plotted, so the series reaches the end of the
                    // X range set above. If FlashLastReadIndex is 0 the loop does not run, and
                    // sample 0 is added both as the first and the last point.
                    myLineSeries0.XData.Add(FlashLogsCount[FlashLastReadIndex] / 1000);
                    myLineSeries0.YData.Add(FlashLogsVal1[FlashLastReadIndex]);

                    // Statistics cover every read sample, indexes 0 to FlashLastReadIndex, not
                    // just the plotted ones, so the value list needs at least FlashLastReadIndex+1
                    // entries for Array.Copy. The average is rounded to two decimals: 10, 10.2,
                    // 10.4, 12, 12.1 average to 10.94.
                    double[] newArray = new double[FlashLastReadIndex + 1];
                    Array.Copy(FlashLogsVal1.ToArray(), newArray, FlashLastReadIndex + 1);
                    vm.MinFlash1 = newArray.Min();
                    vm.MaxFlash1 = newArray.Max();
                    vm.AvgFlash1 = Math.Round(newArray.Average(), 2);

                    // A symmetric range moves this series' Y axis crossing to zero and records
                    // that at least one such variable is on the chart.
                    if (Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal)
                    {
                        myLineSeries0.YAxis.AxisCrossingPoint = 0;
                        ThereIsSimmetric = true;
                    }

                    // Series are added slot by slot, slots 0 to 9 and then the final slot, each
                    // before its DoEvents call.
                    LineChart1.Series.Add(myLineSeries0);

                    DoEvents();
                }
                else
                {
                    // An unconfigured slot still gets a series: a single point at (0, 0) on the
                    // first X axis and this slot's Y axis, with no title or stroke set. Each slot
                    // therefore adds one series either way, eleven in all.
                    LineSeries myLineSeries0 = new LineSeries(LineChart1.XAxes[0], LineChart1.YAxes[0]);
                    myLineSeries0.XData.Clear();
                    myLineSeries0.YData.Clear();

                    myLineSeries0.XData.Add(0);
                    myLineSeries0.YData.Add(0);

                    LineChart1.Series.Add(myLineSeries0);
                }

                // 1 Flash 2
                if (FlashLogVariable[1] != 0) //FLASH 2
                {
                    // Slot 1 repeats the slot 0 steps with FlashLogsVal2, plotted on the first
                    // secondary Y axis with an opaque red stroke; its minimum, maximum and average
                    // go to the Flash2 properties.
                    int id = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[1]);


                    LineSeries myLineSeries1 = new LineSeries(LineChart1.XAxes[Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal ? 1 : 0], LineChart1.Y2Axes[0]);
                    myLineSeries1.Strokes.Add(new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00)));
                    myLineSeries1.StrokeThickness = 1;
                    myLineSeries1.ScatterType = MindFusion.Charting.Wpf.ScatterType.PlusCross;
                    myLineSeries1.Title = LogsArrayDefinition[id].Name;
                    myLineSeries1.XData.Clear();
                    myLineSeries1.YData.Clear();

                    myLineSeries1.XData.Add(FlashLogsCount[0] / 1000);
                    myLineSeries1.YData.Add(FlashLogsVal2[0]);

                    Last = FlashLogsVal2[0];
                    first = true;

                    double Deadband = LogsArrayDefinition[id].Discard * sldHD.Value;

                    i = 1;

                    // Same point selection as slot 0, including first staying false once a sample
                    // has been skipped.
                    for (i = 1; i <= FlashLastReadIndex - 1; i++)
                    {
                        if (Math.Abs(FlashLogsVal2[i] - Last) >= Deadband)
                        {
                            if (!first)
                            {
                                myLineSeries1.XData.Add(FlashLogsCount[i - 1] / 1000);
                                myLineSeries1.YData.Add(FlashLogsVal2[i - 1]);
                                v++;
                            }

                            myLineSeries1.XData.Add(FlashLogsCount[i] / 1000);
                            myLineSeries1.YData.Add(FlashLogsVal2[i]);
                            Last = FlashLogsVal2[i];
                            v++;
                        }
                        else first = false;
                    }
                    myLineSeries1.XData.Add(FlashLogsCount[FlashLastReadIndex] / 1000);
                    myLineSeries1.YData.Add(FlashLogsVal2[FlashLastReadIndex]);

                    double[] newArray = new double[FlashLastReadIndex + 1];
                    Array.Copy(FlashLogsVal2.ToArray(), newArray, FlashLastReadIndex + 1);
                    vm.MinFlash2 = newArray.Min();
                    vm.MaxFlash2 = newArray.Max();
                    vm.AvgFlash2 = Math.Round(newArray.Average(), 2);

                    if (Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal)
                    {
                        myLineSeries1.YAxis.AxisCrossingPoint = 0;
                        ThereIsSimmetric = true;
                    }

                    LineChart1.Series.Add(myLineSeries1);

                    DoEvents();
                }
                else
                {
                    // Placeholder for an empty slot 1, on the first secondary Y axis.
                    LineSeries myLineSeries1 = new LineSeries(LineChart1.XAxes[0], LineChart1.Y2Axes[0]);
                    myLineSeries1.XData.Clear();
                    myLineSeries1.YData.Clear();

                    myLineSeries1.XData.Add(0);
                    myLineSeries1.YData.Add(0);

                    LineChart1.Series.Add(myLineSeries1);
                }

                // 2 Flash 3
                if (FlashLogVariable[2] != 0)
                {
                    // Slot 2 uses FlashLogsVal3 on the second primary Y axis with a green stroke,
                    // selects points as slot 0 does, and fills the Flash3 statistics.
                    int id = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[2]);

                    LineSeries myLineSeries2 = new LineSeries(LineChart1.XAxes[Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal ? 1 : 0], LineChart1.YAxes[1]);
                    myLineSeries2.Strokes.Add(new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0xC0, 00)));
                    myLineSeries2.StrokeThickness = 1;
                    myLineSeries2.ScatterType = MindFusion.Charting.Wpf.ScatterType.PlusCross;
                    myLineSeries2.Title = LogsArrayDefinition[id].Name;
                    myLineSeries2.XData.Clear();
                    myLineSeries2.YData.Clear();

                    myLineSeries2.XData.Add(FlashLogsCount[0] / 1000);
                    myLineSeries2.YData.Add(FlashLogsVal3[0]);

                    Last = FlashLogsVal3[0];
                    first = true;

                    double Deadband = LogsArrayDefinition[id].Discard * sldHD.Value;

                    i = 1;

                    for (i = 1; i <= FlashLastReadIndex - 1; i++)
                    {
                        if (Math.Abs(FlashLogsVal3[i] - Last) >= Deadband)
                        {
                            if (!first)
                            {
                                myLineSeries2.XData.Add(FlashLogsCount[i - 1] / 1000);
                                myLineSeries2.YData.Add(FlashLogsVal3[i - 1]);
                                v++;
                            }

                            myLineSeries2.XData.Add(FlashLogsCount[i] / 1000);
                            myLineSeries2.YData.Add(FlashLogsVal3[i]);
                            Last = FlashLogsVal3[i];
                            v++;
                        }
                        else first = false;
                    }
                    myLineSeries2.XData.Add(FlashLogsCount[FlashLastReadIndex] / 1000);
                    myLineSeries2.YData.Add(FlashLogsVal3[FlashLastReadIndex]);

                    double[] newArray = new double[FlashLastReadIndex + 1];
                    Array.Copy(FlashLogsVal3.ToArray(), newArray, FlashLastReadIndex + 1);
                    vm.MinFlash3 = newArray.Min();
                    vm.MaxFlash3 = newArray.Max();
                    vm.AvgFlash3 = Math.Round(newArray.Average(), 2);

                    if (Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal)
                    {
                        myLineSeries2.YAxis.AxisCrossingPoint = 0;
                        ThereIsSimmetric = true;
                    }

                    LineChart1.Series.Add(myLineSeries2);

                    DoEvents();
                }
                else
                {
                    // Placeholder for an empty slot 2, on the second primary Y axis.
                    LineSeries myLineSeries2 = new LineSeries(LineChart1.XAxes[0], LineChart1.YAxes[1]);
                    myLineSeries2.XData.Clear();
                    myLineSeries2.YData.Clear();

                    myLineSeries2.XData.Add(0);
                    myLineSeries2.YData.Add(0);

                    LineChart1.Series.Add(myLineSeries2);
                }

                // 3 Flash 4                    
                if (FlashLogVariable[3] != 0)
                {
                    // Slot 3 uses FlashLogsVal4 on the second secondary Y axis and fills the
                    // Flash4 statistics. Here the deadband is computed before the first point is
                    // added, which does not change which points are plotted.
                    int id = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[3]);

                    LineSeries myLineSeries3 = new LineSeries(LineChart1.XAxes[Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal ? 1 : 0], LineChart1.Y2Axes[1]);
                    myLineSeries3.Strokes.Add(new SolidColorBrush(Color.FromArgb(0xFF, 0xC0, 0xC0, 00)));
                    myLineSeries3.StrokeThickness = 1;
                    myLineSeries3.ScatterType = MindFusion.Charting.Wpf.ScatterType.PlusCross;
                    myLineSeries3.Title = LogsArrayDefinition[id].Name;
                    myLineSeries3.XData.Clear();
                    myLineSeries3.YData.Clear();

                    double Deadband = LogsArrayDefinition[id].Discard * sldHD.Value;

                    myLineSeries3.XData.Add(FlashLogsCount[0] / 1000);
                    myLineSeries3.YData.Add(FlashLogsVal4[0]);

                    Last = FlashLogsVal4[0];
                    first = true;

                    i = 1;

                    for (i = 1; i <= FlashLastReadIndex - 1; i++)
                    {
                        if (Math.Abs(FlashLogsVal4[i] - Last) >= Deadband)
                        {
                            if (!first)
                            {
                                myLineSeries3.XData.Add(FlashLogsCount[i - 1] / 1000);
                                myLineSeries3.YData.Add(FlashLogsVal4[i - 1]);
                                v++;
                            }

                            myLineSeries3.XData.Add(FlashLogsCount[i] / 1000);
                            myLineSeries3.YData.Add(FlashLogsVal4[i]);
                            Last = FlashLogsVal4[i];
                            v++;
                            // Unlike slots 0 to 2, first is set back to true after each plotted
                            // sample. A run of consecutive changes then adds each sample once, and
                            // the previous sample is added only for the first change after a
                            // skipped stretch.
                            first = true;
                        }
                        else first = false;
                    }
                    myLineSeries3.XData.Add(FlashLogsCount[FlashLastReadIndex] / 1000);
                    myLineSeries3.YData.Add(FlashLogsVal4[FlashLastReadIndex]);

                    double[] newArray = new double[FlashLastReadIndex + 1];
                    Array.Copy(FlashLogsVal4.ToArray(), newArray, FlashLastReadIndex + 1);
                    vm.MinFlash4 = newArray.Min();
                    vm.MaxFlash4 = newArray.Max();
                    vm.AvgFlash4 = Math.Round(newArray.Average(), 2);

                    if (Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal)
                    {
                        myLineSeries3.YAxis.AxisCrossingPoint = 0;
                        ThereIsSimmetric = true;
                    }

                    LineChart1.Series.Add(myLineSeries3);

                    DoEvents();
                }
                else
                {
                    // Placeholder for an empty slot 3, on the second secondary Y axis.
                    LineSeries myLineSeries3 = new LineSeries(LineChart1.XAxes[0], LineChart1.Y2Axes[1]);
                    myLineSeries3.XData.Clear();
                    myLineSeries3.YData.Clear();

                    myLineSeries3.XData.Add(0);
                    myLineSeries3.YData.Add(0);

                    LineChart1.Series.Add(myLineSeries3);
                }

                // 4 Flash 5
                if (FlashLogVariable[4] != 0)
                {
                    // Slot 4 uses FlashLogsVal5 on the third primary Y axis with a magenta stroke,
                    // fills the Flash5 statistics, and selects points as slot 3 does, resetting
                    // first after each plotted sample.
                    int id = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[4]);

                    LineSeries myLineSeries4 = new LineSeries(LineChart1.XAxes[Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal ? 1 : 0], LineChart1.YAxes[2]);
                    myLineSeries4.Strokes.Add(new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0xFF)));
                    myLineSeries4.StrokeThickness = 1;
                    myLineSeries4.ScatterType = MindFusion.Charting.Wpf.ScatterType.PlusCross;
                    myLineSeries4.Title = LogsArrayDefinition[id].Name;
                    myLineSeries4.XData.Clear();
                    myLineSeries4.YData.Clear();

                    myLineSeries4.XData.Add(FlashLogsCount[0] / 1000);
                    myLineSeries4.YData.Add(FlashLogsVal5[0]);

                    Last = FlashLogsVal5[0];
                    first = true;

                    double Deadband = LogsArrayDefinition[id].Discard * sldHD.Value;

                    i = 1;

                    for (i = 1; i <= FlashLastReadIndex - 1; i++)
                    {
                        if (Math.Abs(FlashLogsVal5[i] - Last) >= Deadband)
                        {
                            if (!first)
                            {
                                myLineSeries4.XData.Add(FlashLogsCount[i - 1] / 1000);
                                myLineSeries4.YData.Add(FlashLogsVal5[i - 1]);
                                v++;
                            }

                            myLineSeries4.XData.Add(FlashLogsCount[i] / 1000);
                            myLineSeries4.YData.Add(FlashLogsVal5[i]);
                            Last = FlashLogsVal5[i];
                            v++;
                            first = true;
                        }
                        else first = false;
                    }
                    myLineSeries4.XData.Add(FlashLogsCount[FlashLastReadIndex] / 1000);
                    myLineSeries4.YData.Add(FlashLogsVal5[FlashLastReadIndex]);

                    double[] newArray = new double[FlashLastReadIndex + 1];
                    Array.Copy(FlashLogsVal5.ToArray(), newArray, FlashLastReadIndex + 1);
                    vm.MinFlash5 = newArray.Min();
                    vm.MaxFlash5 = newArray.Max();
                    vm.AvgFlash5 = Math.Round(newArray.Average(), 2);

                    if (Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal)
                    {
                        myLineSeries4.YAxis.AxisCrossingPoint = 0;
                        ThereIsSimmetric = true;
                    }

                    LineChart1.Series.Add(myLineSeries4);

                    DoEvents();
                }
                else
                {
                    // Placeholder for an empty slot 4, on the third primary Y axis.
                    LineSeries myLineSeries4 = new LineSeries(LineChart1.XAxes[0], LineChart1.YAxes[2]);
                    myLineSeries4.XData.Clear();
                    myLineSeries4.YData.Clear();

                    myLineSeries4.XData.Add(0);
                    myLineSeries4.YData.Add(0);

                    LineChart1.Series.Add(myLineSeries4);
                }

                // 5 Flash 6
                if (FlashLogVariable[5] != 0)
                {
                    // Slot 5 uses FlashLogsVal6 on the third secondary Y axis and fills the Flash6
                    // statistics. Its point selection matches slots 0 to 2, where first is not
                    // reset after a plotted sample.
                    int id = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[5]);

                    LineSeries myLineSeries5 = new LineSeries(LineChart1.XAxes[Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal ? 1 : 0], LineChart1.Y2Axes[2]);
                    myLineSeries5.Strokes.Add(new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0xC0, 0xB0)));
                    myLineSeries5.StrokeThickness = 1;
                    myLineSeries5.ScatterType = MindFusion.Charting.Wpf.ScatterType.PlusCross;
                    myLineSeries5.Title = LogsArrayDefinition[id].Name;
                    myLineSeries5.XData.Clear();
                    myLineSeries5.YData.Clear();

                    myLineSeries5.XData.Add(FlashLogsCount[0] / 1000);
                    myLineSeries5.YData.Add(FlashLogsVal6[0]);

                    Last = FlashLogsVal6[0];
                    first = true;

                    double Deadband = LogsArrayDefinition[id].Discard * sldHD.Value;

                    i = 1;

                    for (i = 1; i <= FlashLastReadIndex - 1; i++)
                    {
                        if (Math.Abs(FlashLogsVal6[i] - Last) >= Deadband)
                        {
                            if (!first)
                            {
                                myLineSeries5.XData.Add(FlashLogsCount[i - 1] / 1000);
                                myLineSeries5.YData.Add(FlashLogsVal6[i - 1]);
                                v++;
                            }

                            myLineSeries5.XData.Add(FlashLogsCount[i] / 1000);
                            myLineSeries5.YData.Add(FlashLogsVal6[i]);
                            Last = FlashLogsVal6[i];
                            v++;
                        }
                        else first = false;
                    }
                    myLineSeries5.XData.Add(FlashLogsCount[FlashLastReadIndex] / 1000);
                    myLineSeries5.YData.Add(FlashLogsVal6[FlashLastReadIndex]);

                    double[] newArray = new double[FlashLastReadIndex + 1];
                    Array.Copy(FlashLogsVal6.ToArray(), newArray, FlashLastReadIndex + 1);
                    vm.MinFlash6 = newArray.Min();
                    vm.MaxFlash6 = newArray.Max();
                    vm.AvgFlash6 = Math.Round(newArray.Average(), 2);

                    if (Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal)
                    {
                        myLineSeries5.YAxis.AxisCrossingPoint = 0;
                        ThereIsSimmetric = true;
                    }

                    LineChart1.Series.Add(myLineSeries5);

                    DoEvents();
                }
                else
                {
                    // Placeholder for an empty slot 5, on the third secondary Y axis.
                    LineSeries myLineSeries5 = new LineSeries(LineChart1.XAxes[0], LineChart1.Y2Axes[2]);
                    myLineSeries5.XData.Clear();
                    myLineSeries5.YData.Clear();

                    myLineSeries5.XData.Add(0);
                    myLineSeries5.YData.Add(0);

                    LineChart1.Series.Add(myLineSeries5);
                }

                // 6 Flash 7                    
                if (FlashLogVariable[6] != 0)
                {
                    // Slot 6 uses FlashLogsVal7 on the fourth primary Y axis with a dark green
                    // stroke and fills the Flash7 statistics. Its points are chosen as in slot 5.
                    int id = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[6]);

                    LineSeries myLineSeries6 = new LineSeries(LineChart1.XAxes[Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal ? 1 : 0], LineChart1.YAxes[3]);
                    myLineSeries6.Strokes.Add(new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0x66, 0x00)));
                    myLineSeries6.StrokeThickness = 1;
                    myLineSeries6.ScatterType = MindFusion.Charting.Wpf.ScatterType.PlusCross;
                    myLineSeries6.Title = LogsArrayDefinition[id].Name;
                    myLineSeries6.XData.Clear();
                    myLineSeries6.YData.Clear();

                    myLineSeries6.XData.Add(FlashLogsCount[0] / 1000);
                    myLineSeries6.YData.Add(FlashLogsVal7[0]);

                    Last = FlashLogsVal7[0];
                    first = true;

                    double Deadband = LogsArrayDefinition[id].Discard * sldHD.Value;

                    i = 1;

                    for (i = 1; i <= FlashLastReadIndex - 1; i++)
                    {
                        if (Math.Abs(FlashLogsVal7[i] - Last) >= Deadband)
                        {
                            if (!first)
                            {
                                myLineSeries6.XData.Add(FlashLogsCount[i - 1] / 1000);
                                myLineSeries6.YData.Add(FlashLogsVal7[i - 1]);
                                v++;
                            }

                            myLineSeries6.XData.Add(FlashLogsCount[i] / 1000);
                            myLineSeries6.YData.Add(FlashLogsVal7[i]);
                            Last = FlashLogsVal7[i];
                            v++;
                            v++;
                        }
                        else { v++; first = false; }
                    }
                    myLineSeries6.XData.Add(FlashLogsCount[FlashLastReadIndex] / 1000);
                    myLineSeries6.YData.Add(FlashLogsVal7[FlashLastReadIndex]);

                    double[] newArray = new double[FlashLastReadIndex + 1];
                    Array.Copy(FlashLogsVal7.ToArray(), newArray, FlashLastReadIndex + 1);
                    vm.MinFlash7 = newArray.Min();
                    vm.MaxFlash7 = newArray.Max();
                    vm.AvgFlash7 = Math.Round(newArray.Average(), 2);

                    if (Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal)
                    {
                        myLineSeries6.YAxis.AxisCrossingPoint = 0;
                        ThereIsSimmetric = true;
                    }

                    LineChart1.Series.Add(myLineSeries6);

                    DoEvents();
                }
                else
                {
                    // Placeholder for an empty slot 6, on the fourth primary Y axis.
                    LineSeries myLineSeries6 = new LineSeries(LineChart1.XAxes[0], LineChart1.YAxes[3]);
                    myLineSeries6.XData.Clear();
                    myLineSeries6.YData.Clear();

                    myLineSeries6.XData.Add(0);
                    myLineSeries6.YData.Add(0);

                    LineChart1.Series.Add(myLineSeries6);
                }

                // 7 Flash 8                    
                if (FlashLogVariable[7] != 0)
                {
                    // Slot 7 uses FlashLogsVal8 on the fourth secondary Y axis with the Chocolate
                    // brush and fills the Flash8 statistics. Its points are chosen as in slot 5.
                    int id = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[7]);

                    LineSeries myLineSeries7 = new LineSeries(LineChart1.XAxes[Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal ? 1 : 0], LineChart1.Y2Axes[3]);
                    myLineSeries7.Strokes.Add(Brushes.Chocolate);
                    myLineSeries7.StrokeThickness = 1;
                    myLineSeries7.ScatterType = MindFusion.Charting.Wpf.ScatterType.PlusCross;
                    myLineSeries7.Title = LogsArrayDefinition[id].Name;
                    myLineSeries7.XData.Clear();
                    myLineSeries7.YData.Clear();

                    myLineSeries7.XData.Add(FlashLogsCount[0] / 1000);
                    myLineSeries7.YData.Add(FlashLogsVal8[0]);

                    Last = FlashLogsVal8[0];
                    first = true;

                    double Deadband = LogsArrayDefinition[id].Discard * sldHD.Value;

                    i = 1;

                    for (i = 1; i <= FlashLastReadIndex - 1; i++)
                    {
                        if (Math.Abs(FlashLogsVal8[i] - Last) >= Deadband)
                        {
                            if (!first)
                            {
                                myLineSeries7.XData.Add(FlashLogsCount[i - 1] / 1000);
                                myLineSeries7.YData.Add(FlashLogsVal8[i - 1]);
                                v++;
                            }

                            myLineSeries7.XData.Add(FlashLogsCount[i] / 1000);
                            myLineSeries7.YData.Add(FlashLogsVal8[i]);
                            Last = FlashLogsVal8[i];
                            v++;
                            v++;
                        }
                        else
                        {
                            v++;
                            first = false;
                        }
                    }
                    myLineSeries7.XData.Add(FlashLogsCount[FlashLastReadIndex] / 1000);
                    myLineSeries7.YData.Add(FlashLogsVal8[FlashLastReadIndex]);

                    double[] newArray = new double[FlashLastReadIndex + 1];
                    Array.Copy(FlashLogsVal8.ToArray(), newArray, FlashLastReadIndex + 1);
                    vm.MinFlash8 = newArray.Min();
                    vm.MaxFlash8 = newArray.Max();
                    vm.AvgFlash8 = Math.Round(newArray.Average(), 2);

                    if (Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal)
                    {
                        myLineSeries7.YAxis.AxisCrossingPoint = 0;
                        ThereIsSimmetric = true;
                    }

                    LineChart1.Series.Add(myLineSeries7);

                    DoEvents();
                }
                else
                {
                    // Placeholder for an empty slot 7, on the fourth secondary Y axis.
                    LineSeries myLineSeries7 = new LineSeries(LineChart1.XAxes[0], LineChart1.Y2Axes[3]);
                    myLineSeries7.XData.Clear();
                    myLineSeries7.YData.Clear();

                    myLineSeries7.XData.Add(0);
                    myLineSeries7.YData.Add(0);

                    LineChart1.Series.Add(myLineSeries7);
                }

                // 8 Flash 9
                if (FlashLogVariable[8] != 0)
                {
                    // Slot 8 uses FlashLogsVal9 on the fifth primary Y axis with the Gray brush
                    // and fills the Flash9 statistics. Its points are chosen as in slot 5.
                    int id = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[8]);

                    LineSeries myLineSeries8 = new LineSeries(LineChart1.XAxes[Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal ? 1 : 0], LineChart1.YAxes[4]);
                    myLineSeries8.Strokes.Add(Brushes.Gray);
                    myLineSeries8.StrokeThickness = 1;
                    myLineSeries8.ScatterType = MindFusion.Charting.Wpf.ScatterType.PlusCross;
                    myLineSeries8.Title = LogsArrayDefinition[id].Name;
                    myLineSeries8.XData.Clear();
                    myLineSeries8.YData.Clear();

                    myLineSeries8.XData.Add(FlashLogsCount[0] / 1000);
                    myLineSeries8.YData.Add(FlashLogsVal9[0]);

                    Last = FlashLogsVal9[0];
                    first = true;

                    double Deadband = LogsArrayDefinition[id].Discard * sldHD.Value;

                    i = 1;

                    for (i = 1; i <= FlashLastReadIndex - 1; i++)
                    {
                        if (Math.Abs(FlashLogsVal9[i] - Last) >= Deadband)
                        {
                            if (!first)
                            {
                                myLineSeries8.XData.Add(FlashLogsCount[i - 1] / 1000);
                                myLineSeries8.YData.Add(FlashLogsVal9[i - 1]);
                                v++;
                            }

                            myLineSeries8.XData.Add(FlashLogsCount[i] / 1000);
                            myLineSeries8.YData.Add(FlashLogsVal9[i]);
                            Last = FlashLogsVal9[i];
                            v++;
                            v++;
                        }
                        else
                        {
                            v++;
                            first = false;
                        }
                    }
                    myLineSeries8.XData.Add(FlashLogsCount[FlashLastReadIndex] / 1000);
                    myLineSeries8.YData.Add(FlashLogsVal9[FlashLastReadIndex]);

                    double[] newArray = new double[FlashLastReadIndex + 1];
                    Array.Copy(FlashLogsVal9.ToArray(), newArray, FlashLastReadIndex + 1);
                    vm.MinFlash9 = newArray.Min();
                    vm.MaxFlash9 = newArray.Max();
                    vm.AvgFlash9 = Math.Round(newArray.Average(), 2);

                    if (Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal)
                    {
                        myLineSeries8.YAxis.AxisCrossingPoint = 0;
                        ThereIsSimmetric = true;
                    }

                    LineChart1.Series.Add(myLineSeries8);

                    DoEvents();
                }
                else
                {
                    // Placeholder for an empty slot 8, on the fifth primary Y axis.
                    LineSeries myLineSeries8 = new LineSeries(LineChart1.XAxes[0], LineChart1.YAxes[4]);
                    myLineSeries8.XData.Clear();
                    myLineSeries8.YData.Clear();

                    myLineSeries8.XData.Add(0);
                    myLineSeries8.YData.Add(0);

                    LineChart1.Series.Add(myLineSeries8);
                }

                // 9 Flash 10                   
                if (FlashLogVariable[9] != 0)
                {
                    // Slot 9 uses FlashLogsVal10 on the fifth secondary Y axis with the
                    // DarkGoldenrod brush and fills the Flash10 statistics. Its points are chosen
                    // as in slot 5.
                    int id = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[9]);

                    LineSeries myLineSeries9 = new LineSeries(LineChart1.XAxes[Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal ? 1 : 0], LineChart1.Y2Axes[4]);
                    myLineSeries9.Strokes.Add(Brushes.DarkGoldenrod);
                    myLineSeries9.StrokeThickness = 1;
                    myLineSeries9.ScatterType = MindFusion.Charting.Wpf.ScatterType.PlusCross;
                    myLineSeries9.Title = LogsArrayDefinition[id].Name;
                    myLineSeries9.XData.Clear();
                    myLineSeries9.YData.Clear();

                    myLineSeries9.XData.Add(FlashLogsCount[0] / 1000);
                    myLineSeries9.YData.Add(FlashLogsVal10[0]);

                    Last = FlashLogsVal10[0];
                    first = true;

                    double Deadband = LogsArrayDefinition[id].Discard * sldHD.Value;

                    i = 1;

                    for (i = 1; i <= FlashLastReadIndex - 1; i++)
                    {
                        if (Math.Abs(FlashLogsVal10[i] - Last) >= Deadband)
                        {
                            if (!first)
                            {
                                myLineSeries9.XData.Add(FlashLogsCount[i - 1] / 1000);
                                myLineSeries9.YData.Add(FlashLogsVal10[i - 1]);
                                v++;
                            }

                            myLineSeries9.XData.Add(FlashLogsCount[i] / 1000);
                            myLineSeries9.YData.Add(FlashLogsVal10[i]);
                            Last = FlashLogsVal10[i];
                            v++;
                        }
                        else
                        {
                            v++;
                            first = false;
                        }
                    }
                    myLineSeries9.XData.Add(FlashLogsCount[FlashLastReadIndex] / 1000);
                    myLineSeries9.YData.Add(FlashLogsVal10[FlashLastReadIndex]);

                    double[] newArray = new double[FlashLastReadIndex + 1];
                    Array.Copy(FlashLogsVal10.ToArray(), newArray, FlashLastReadIndex + 1);
                    vm.MinFlash10 = newArray.Min();
                    vm.MaxFlash10 = newArray.Max();
                    vm.AvgFlash10 = Math.Round(newArray.Average(), 2);

                    if (Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal)
                    {
                        myLineSeries9.YAxis.AxisCrossingPoint = 0;
                        ThereIsSimmetric = true;
                    }

                    LineChart1.Series.Add(myLineSeries9);

                    DoEvents();
                }
                else
                {
                    // Placeholder for an empty slot 9, on the fifth secondary Y axis.
                    LineSeries myLineSeries9 = new LineSeries(LineChart1.XAxes[0], LineChart1.Y2Axes[4]);

                    myLineSeries9.XData.Clear();
                    myLineSeries9.YData.Clear();

                    myLineSeries9.XData.Add(0);
                    myLineSeries9.YData.Add(0);

                    LineChart1.Series.Add(myLineSeries9);
                }

                // 10 Flash 12                   
                if (FlashLogVariable[11] != 0)
                {
                    // The last slot reads FlashLogVariable[11] and FlashLogsVal12, plots on the
                    // sixth secondary Y axis with the DarkViolet brush, and sends its statistics
                    // to the Flash12 properties. Its points are chosen as in slot 5.
                    int id = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[11]);

                    LineSeries myLineSeries10 = new LineSeries(LineChart1.XAxes[Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal ? 1 : 0], LineChart1.Y2Axes[5]);
                    myLineSeries10.Strokes.Add(Brushes.DarkViolet);
                    myLineSeries10.StrokeThickness = 1;
                    myLineSeries10.ScatterType = MindFusion.Charting.Wpf.ScatterType.PlusCross;
                    myLineSeries10.Title = LogsArrayDefinition[id].Name;
                    myLineSeries10.XData.Clear();
                    myLineSeries10.YData.Clear();

                    myLineSeries10.XData.Add(FlashLogsCount[0] / 1000);
                    myLineSeries10.YData.Add(FlashLogsVal12[0]);

                    Last = FlashLogsVal12[0];
                    first = true;

                    double Deadband = LogsArrayDefinition[id].Discard * sldHD.Value;

                    i = 1;

                    for (i = 1; i <= FlashLastReadIndex - 1; i++)
                    {
                        if (Math.Abs(FlashLogsVal12[i] - Last) >= Deadband)
                        {
                            if (!first)
                            {
                                myLineSeries10.XData.Add(FlashLogsCount[i - 1] / 1000);
                                myLineSeries10.YData.Add(FlashLogsVal12[i - 1]);
                                v++;
                            }

                            myLineSeries10.XData.Add(FlashLogsCount[i] / 1000);
                            myLineSeries10.YData.Add(FlashLogsVal12[i]);
                            Last = FlashLogsVal12[i];
                            v++;
                        }
                        else
                        {
                            v++;
                            first = false;
                        }
                    }
                    myLineSeries10.XData.Add(FlashLogsCount[FlashLastReadIndex] / 1000);
                    myLineSeries10.YData.Add(FlashLogsVal12[FlashLastReadIndex]);

                    double[] newArray = new double[FlashLastReadIndex + 1];
                    Array.Copy(FlashLogsVal12.ToArray(), newArray, FlashLastReadIndex + 1);
                    vm.MinFlash12 = newArray.Min();
                    vm.MaxFlash12 = newArray.Max();
                    vm.AvgFlash12 = Math.Round(newArray.Average(), 2);

                    if (Math.Abs(LogsArrayDefinition[id].MinVal) == LogsArrayDefinition[id].MaxVal)
                    {
                        myLineSeries10.YAxis.AxisCrossingPoint = 0;
                        ThereIsSimmetric = true;
                    }

                    LineChart1.Series.Add(myLineSeries10);

                    DoEvents();
                }
                else
                {
                    // Placeholder for an empty last slot, on the sixth secondary Y axis.
                    LineSeries myLineSeries10 = new LineSeries(LineChart1.XAxes[0], LineChart1.Y2Axes[5]);

                    myLineSeries10.XData.Clear();
                    myLineSeries10.YData.Clear();

                    myLineSeries10.XData.Add(0);
                    myLineSeries10.YData.Add(0);

                    LineChart1.Series.Add(myLineSeries10);
                }

                // ShowSeries holds one character per series checkbox and must have at least eleven
                // characters for the checks below. A ten-character value gets a trailing '0',
                // which marks the eleventh checkbox as hidden.
                if(ShowSeries.Length == 10) ShowSeries = ShowSeries + "0"; //flash 11 aggiunta successivamente non compatibile con shoeseries

                // Each '0' raises Unchecked on the matching checkbox, so that checkbox's Unchecked
                // handlers run. Raising the routed event does not change IsChecked, and any other
                // character leaves the series as drawn.
                if (ShowSeries.Substring(0, 1) == "0") chkFLLog1.RaiseEvent(new RoutedEventArgs(ToggleButton.UncheckedEvent));
                if (ShowSeries.Substring(1, 1) == "0") chkFLLog2.RaiseEvent(new RoutedEventArgs(ToggleButton.UncheckedEvent));
                if (ShowSeries.Substring(2, 1) == "0") chkFLLog3.RaiseEvent(new RoutedEventArgs(ToggleButton.UncheckedEvent));
                if (ShowSeries.Substring(3, 1) == "0") chkFLLog4.RaiseEvent(new RoutedEventArgs(ToggleButton.UncheckedEvent));
                if (ShowSeries.Substring(4, 1) == "0") chkFLLog5.RaiseEvent(new RoutedEventArgs(ToggleButton.UncheckedEvent));
                if (ShowSeries.Substring(5, 1) == "0") chkFLLog6.RaiseEvent(new RoutedEventArgs(ToggleButton.UncheckedEvent));
                if (ShowSeries.Substring(6, 1) == "0") chkFLLog7.RaiseEvent(new RoutedEventArgs(ToggleButton.UncheckedEvent));
                if (ShowSeries.Substring(7, 1) == "0") chkFLLog8.RaiseEvent(new RoutedEventArgs(ToggleButton.UncheckedEvent));
                if (ShowSeries.Substring(8, 1) == "0") chkFLLog9.RaiseEvent(new RoutedEventArgs(ToggleButton.UncheckedEvent));
                if (ShowSeries.Substring(9, 1) == "0") chkFLLog10.RaiseEvent(new RoutedEventArgs(ToggleButton.UncheckedEvent));
                // chkFLLog11 is the only checkbox whose position can come from the padding above.
                if (ShowSeries.Substring(10, 1) == "0") chkFLLog11.RaiseEvent(new RoutedEventArgs(ToggleButton.UncheckedEvent));

                // Both branches make the second X axis visible and clear the first X axis title.
                // They differ in what happens to the first X axis and in which Y axis gets a
                // crossing point.
                if (ThereIsSimmetric)   // se c'è almeno una grandezza centrata sullo zero
                {
                    LineChart1.XAxes[1].Visibility = System.Windows.Visibility.Visible;
                    LineChart1.XAxes[0].Title = "";
                    // The first primary Y axis crosses at the midpoint of its own range, so -10 to
                    // 30 gives 10. In this branch the first X axis keeps its current visibility.
                    LineChart1.YAxes[0].AxisCrossingPoint = (LineChart1.YAxes[0].MinValue + LineChart1.YAxes[0].MaxValue) / 2;
                }
                else
                {
                    // With no symmetric variable on the chart, the first X axis is collapsed,
                    // leaving only the second X axis shown.
                    LineChart1.XAxes[1].Visibility = System.Windows.Visibility.Visible;
                    LineChart1.XAxes[0].Visibility = System.Windows.Visibility.Collapsed;
                    LineChart1.XAxes[0].Title = "";
                    // The second primary Y axis takes its crossing point from the first primary Y
                    // axis range, so -10 to 30 on YAxes[0] places it at 10.
                    LineChart1.YAxes[1].AxisCrossingPoint = (LineChart1.YAxes[0].MinValue + LineChart1.YAxes[0].MaxValue) / 2;
                }
            }

            // Cleared only after all series and axes are set, so a later tick can draw again.
            AlReadyDrawing = false;
            JumpSaveCFGFile = false; //riattivo il salvataggio in Setting FLSettings_OnIncomingValueChanged

            // The loading indicators and busy cursor are released here just as on the no-data exit
            // above.
            GifRead.Visibility = Visibility.Collapsed;
            LoadData.Visibility = Visibility.Collapsed;
            LoadData2.Visibility = Visibility.Collapsed;
            GifRead2.Visibility = Visibility.Collapsed;
            Mouse.OverrideCursor = null;

            // A full garbage collection is requested once the temporary statistic arrays and
            // series data have been built.
            System.GC.Collect();

            // The flight is registered under DownloadedFly only when no entry with that ID exists,
            // so a flight downloaded again keeps its first stored entry. The entry receives
            // ToArray results of the time base, all twelve value lists and the variable map,
            // together with FlashLogsLenght and FlashLastReadIndex.
            RegisterdFlyght f = RegisterdFlyghts.FirstOrDefault(p => p.IDFlight == DownloadedFly);
            if (f == null)
                RegisterdFlyghts.Add(new RegisterdFlyght
                {
                    FlashLogsCount = FlashLogsCount.ToArray(),
                    FlashLogsVal1 = FlashLogsVal1.ToArray(),
                    FlashLogsVal2 = FlashLogsVal2.ToArray(),
                    FlashLogsVal3 = FlashLogsVal3.ToArray(),
                    FlashLogsVal4 = FlashLogsVal4.ToArray(),
                    FlashLogsVal5 = FlashLogsVal5.ToArray(),
                    FlashLogsVal6 = FlashLogsVal6.ToArray(),
                    FlashLogsVal7 = FlashLogsVal7.ToArray(),
                    FlashLogsVal8 = FlashLogsVal8.ToArray(),
                    FlashLogsVal9 = FlashLogsVal9.ToArray(),
                    FlashLogsVal10 = FlashLogsVal10.ToArray(),
                    FlashLogsVal11 = FlashLogsVal11.ToArray(),
                    FlashLogsVal12 = FlashLogsVal12.ToArray(),
                    FlashLogsLenght = FlashLogsLenght,
                    FlashLogVariable = FlashLogVariable.ToArray(),
                    IDFlight = DownloadedFly,
                    FlashLastReadIndex = FlashLastReadIndex});
        }
    }
}
