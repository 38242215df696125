/*
 * Sets up the flash-log line chart after a download by filling up to eleven series slots from the
 * variable numbers in FlashLogVariable. For each non-zero slot, the matching entry in
 * LogsArrayDefinition supplies one axis's range, tick step and title, plus the name on a checkbox
 * and the multiplier, type and adder stored in per-slot fields. The slots alternate between the
 * left YAxes and the right Y2Axes collections. Each slot's initial checked state comes from one
 * '1' or other character in ShowSeries. An empty slot gets a fixed 0 to 1 axis titled "No Log",
 * and its checkbox and five SP elements are hidden.
 */
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using SolvoNia.ViewModels;
using MindFusion.Charting;
using MindFusion.Charting.Wpf;


namespace SolvoNia.Views.Logs
{
    public partial class BrainView : UserControl
    {


        /// <summary>
        /// Runs the same block once per slot and returns nothing. Each block touches only its own
        /// axis, checkbox, Flash fields and SP elements, so the blocks do not depend on one
        /// another's order. FlashLogVariable, LogsArrayDefinition and ShowSeries must be filled
        /// before the call. Element 11 of FlashLogVariable is read on every call, so the array
        /// needs at least twelve elements. LineChart1 needs at least five YAxes and six Y2Axes
        /// entries, or the indexers throw. Slot k goes to YAxes[k/2] when k is even and to
        /// Y2Axes[k/2] when k is odd, up to slot 9.
        /// </summary>
        private void SetFlashLogChartAfterDownload()
        {

            // Zero marks an empty slot, and any other value is treated as a variable number to
            // look up in LogsArrayDefinition by its index field. Slot 0 drives the left axis
            // YAxes[0], chkFLLog1 and the fields ending in 1.
            if (FlashLogVariable[0] != 0)
            {
                            // Clears the tick step before the range changes, so the step left by
                            // an earlier load is not in force while MinValue and MaxValue move to
                            // the new range. Scale is applied only after both bounds are set.
                            LineChart1.YAxes[0].Interval = double.NaN;
            // FindIndex returns the first entry whose index matches, so a duplicate index later in
            // the list is never used. If no entry matches, it returns -1, and the indexer on the
            // next line throws.
            int foundInd = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[0]);

            // The definition's bounds become the axis range as they stand. For example, MinVal 0
            // and MaxVal 100 with Scale 20 give ticks at 0, 20, 40, 60, 80 and 100.
            LineChart1.YAxes[0].MinValue = LogsArrayDefinition[foundInd].MinVal;
            LineChart1.YAxes[0].MaxValue = LogsArrayDefinition[foundInd].MaxVal;
            LineChart1.YAxes[0].Interval = LogsArrayDefinition[foundInd].Scale;
            LineChart1.YAxes[0].Title = LogsArrayDefinition[foundInd].Name;
            // The checkbox shows the same name as the axis title, so the user can tell which box
            // belongs to which axis.
            chkFLLog1.Content = LogsArrayDefinition[foundInd].Name;
            chkFLLog1.Visibility = Visibility.Visible;
            // Reads the first character of ShowSeries. Only "1" checks the box, and any other
            // character leaves it unchecked. With ShowSeries "1000000000", slot 0 starts checked.
            // ShowSeries must be at least one character long here, or Substring throws.
            if (ShowSeries.Substring(0, 1) == "1")
            {
                // RaiseEvent runs the Checked handlers even if IsChecked is already true, because
                // in WPF setting IsChecked to its current value raises nothing. If the box was
                // unchecked, the next line raises Checked a second time, so its handlers must cope
                // with running twice.
                chkFLLog1.RaiseEvent(new RoutedEventArgs(CheckBox.CheckedEvent));
                chkFLLog1.IsChecked = true;
            }
            else
            {
                // Same pairing for the unchecked case: the Unchecked handlers run once from
                // RaiseEvent, and again from the assignment only if the box had been checked.
                chkFLLog1.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
                chkFLLog1.IsChecked = false;
            }

            // Copies the entry's Multiplier, TypeVariable and Adder into the slot-1 fields. They
            // are set only when the slot is non-zero, so an empty slot keeps whatever values those
            // fields already held.
            FlashMul1 = LogsArrayDefinition[foundInd].Multiplier;
            FlashType1 = LogsArrayDefinition[foundInd].TypeVariable;
            FlashAdd1 = LogsArrayDefinition[foundInd].Adder;


            //SP1
            SP1_1.Visibility = Visibility.Visible;
            // SP1_1 through SP5_1 are the five elements tied to slot 0. They are shown together
            // with its checkbox and hidden together in the empty branch.
            SP2_1.Visibility = Visibility.Visible;
            SP3_1.Visibility = Visibility.Visible;
            SP4_1.Visibility = Visibility.Visible;
            SP5_1.Visibility = Visibility.Visible;
            }
            else 
            {
            
                // An empty slot gets a fixed placeholder axis: range 0 to 1 with step 1 gives just
                // the two ticks 0 and 1. Here the step is not cleared first, since the bounds are
                // constants.
                LineChart1.YAxes[0].MinValue = 0;
                LineChart1.YAxes[0].MaxValue = 1;
                LineChart1.YAxes[0].Title = "No Log";
                LineChart1.YAxes[0].Interval = 1;
            // The label is set even though the box is hidden on the next line, so its Content
            // never keeps an earlier variable's name.
            chkFLLog1.Content = "No Log";
            chkFLLog1.Visibility = Visibility.Hidden;
            // Only the Unchecked handlers are run here. IsChecked itself is not assigned in this
            // branch.
            chkFLLog1.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
            //SP1
            SP1_1.Visibility = Visibility.Hidden;
            // The five SP elements for slot 0 use Hidden rather than Collapsed, so they keep their
            // layout space.
            SP2_1.Visibility = Visibility.Hidden;
            SP3_1.Visibility = Visibility.Hidden;
            SP4_1.Visibility = Visibility.Hidden;
            SP5_1.Visibility = Visibility.Hidden;
            
            }


            // Slot 1 goes to the right axis Y2Axes[0], beside slot 0's left axis with the same
            // index. It uses chkFLLog2 and the fields ending in 2.
            if (FlashLogVariable[1] != 0)
            {
                LineChart1.Y2Axes[0].Interval = double.NaN;
                // Each block declares its own foundInd inside its if, so the lookups do not share
                // a variable.
                int foundInd = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[1]);

                LineChart1.Y2Axes[0].MinValue = LogsArrayDefinition[foundInd].MinVal;
                LineChart1.Y2Axes[0].MaxValue = LogsArrayDefinition[foundInd].MaxVal;
                LineChart1.Y2Axes[0].Interval = LogsArrayDefinition[foundInd].Scale;
                LineChart1.Y2Axes[0].Title = LogsArrayDefinition[foundInd].Name;
                chkFLLog2.Content = LogsArrayDefinition[foundInd].Name;
                chkFLLog2.Visibility = Visibility.Visible;
                // Reads the second character of ShowSeries. For example, "01" leaves slot 0
                // unchecked and checks slot 1. The string must have at least two characters when
                // this slot is non-zero.
                if (ShowSeries.Substring(1, 1) == "1")
                {
                    // As with slot 0, the explicit Checked event makes sure the handlers run even
                    // when the box was already checked.
                    chkFLLog2.RaiseEvent(new RoutedEventArgs(CheckBox.CheckedEvent));
                    chkFLLog2.IsChecked = true;
                }
                else
                {
                    chkFLLog2.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
                    chkFLLog2.IsChecked = false;
                }


                // Stores the slot-2 scaling values: multiplier, type and adder from the same
                // definition entry that set the axis.
                FlashMul2 = LogsArrayDefinition[foundInd].Multiplier;
                FlashType2 = LogsArrayDefinition[foundInd].TypeVariable;
                FlashAdd2 = LogsArrayDefinition[foundInd].Adder;

                //SP1
                SP1_2.Visibility = Visibility.Visible;
                // Shows the slot-1 group SP1_2 to SP5_2 together with chkFLLog2.
                SP2_2.Visibility = Visibility.Visible;
                SP3_2.Visibility = Visibility.Visible;
                SP4_2.Visibility = Visibility.Visible;
                SP5_2.Visibility = Visibility.Visible;
            }       
            else 
            {
                // Placeholder 0 to 1 range titled "No Log" on the right axis Y2Axes[0].
                LineChart1.Y2Axes[0].MinValue = 0;
                LineChart1.Y2Axes[0].MaxValue = 1;
                LineChart1.Y2Axes[0].Title = "No Log";
                LineChart1.Y2Axes[0].Interval = 1;
            chkFLLog2.Content = "No Log";
            chkFLLog2.Visibility = Visibility.Hidden;
            // Runs the Unchecked handlers of chkFLLog2 without changing its IsChecked value.
            chkFLLog2.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
            SP1_2.Visibility = Visibility.Hidden;
                SP2_2.Visibility = Visibility.Hidden;
                SP3_2.Visibility = Visibility.Hidden;
                SP4_2.Visibility = Visibility.Hidden;
                SP5_2.Visibility = Visibility.Hidden;
            }


            // Slot 2 returns to the left side on YAxes[1], using chkFLLog3, ShowSeries character 2
            // and the fields ending in 3.
            if (FlashLogVariable[2] != 0)
            {
                LineChart1.YAxes[1].Interval = double.NaN;
                // An unmatched variable number makes FindIndex return -1, and the YAxes[1]
                // assignments below then throw.
                int foundInd = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[2]);

                LineChart1.YAxes[1].MinValue = LogsArrayDefinition[foundInd].MinVal;
                LineChart1.YAxes[1].MaxValue = LogsArrayDefinition[foundInd].MaxVal;
                LineChart1.YAxes[1].Interval = LogsArrayDefinition[foundInd].Scale;
                LineChart1.YAxes[1].Title = LogsArrayDefinition[foundInd].Name;
                chkFLLog3.Content = LogsArrayDefinition[foundInd].Name;
                chkFLLog3.Visibility = Visibility.Visible;
                // Third character of ShowSeries. With "001", only slot 2 of the first three starts
                // checked.
                if (ShowSeries.Substring(2, 1) == "1")
                {
                    chkFLLog3.RaiseEvent(new RoutedEventArgs(CheckBox.CheckedEvent));
                    chkFLLog3.IsChecked = true;
                }
                else
                {
                    chkFLLog3.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
                    chkFLLog3.IsChecked = false;
                }


                // Slot-3 scaling fields, assigned only when this slot holds a variable.
                FlashMul3 = LogsArrayDefinition[foundInd].Multiplier;
                FlashType3 = LogsArrayDefinition[foundInd].TypeVariable;
                FlashAdd3 = LogsArrayDefinition[foundInd].Adder;
                //SP1
                SP1_3.Visibility = Visibility.Visible;
                // Makes the slot-2 group SP1_3 to SP5_3 visible.
                SP2_3.Visibility = Visibility.Visible;
                SP3_3.Visibility = Visibility.Visible;
                SP4_3.Visibility = Visibility.Visible;
                SP5_3.Visibility = Visibility.Visible;
            }
            else 
            {
                // Empty slot 2 leaves YAxes[1] as a fixed 0 to 1 axis with step 1.
                LineChart1.YAxes[1].MinValue = 0;
                LineChart1.YAxes[1].MaxValue = 1;
                LineChart1.YAxes[1].Title = "No Log";
                LineChart1.YAxes[1].Interval = 1;
            chkFLLog3.Content = "No Log";
            chkFLLog3.Visibility = Visibility.Hidden;
            // Unchecked handlers of chkFLLog3 run while the box is hidden.
            chkFLLog3.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
            SP1_3.Visibility = Visibility.Hidden;
                SP2_3.Visibility = Visibility.Hidden;
                SP3_3.Visibility = Visibility.Hidden;
                SP4_3.Visibility = Visibility.Hidden;
                SP5_3.Visibility = Visibility.Hidden;
            }


            // Slot 3 goes to the right axis Y2Axes[1], using chkFLLog4, ShowSeries character 3 and
            // the fields ending in 4.
            if (FlashLogVariable[3] != 0)
            {
                // The step is cleared before the new bounds are set and restored from Scale
                // afterwards, as in the other slots.
                LineChart1.Y2Axes[1].Interval = double.NaN;
                int foundInd = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[3]);

                LineChart1.Y2Axes[1].MinValue = LogsArrayDefinition[foundInd].MinVal;
                LineChart1.Y2Axes[1].MaxValue = LogsArrayDefinition[foundInd].MaxVal;
                LineChart1.Y2Axes[1].Interval = LogsArrayDefinition[foundInd].Scale;
                LineChart1.Y2Axes[1].Title = LogsArrayDefinition[foundInd].Name;
                chkFLLog4.Content = LogsArrayDefinition[foundInd].Name;
                chkFLLog4.Visibility = Visibility.Visible;
                // Fourth character of ShowSeries decides the initial state of chkFLLog4.
                if (ShowSeries.Substring(3, 1) == "1")
                {
                    chkFLLog4.RaiseEvent(new RoutedEventArgs(CheckBox.CheckedEvent));
                    chkFLLog4.IsChecked = true;
                }
                else
                {
                    chkFLLog4.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
                    chkFLLog4.IsChecked = false;
                }

                // Slot-4 multiplier, type and adder from the matched definition.
                FlashMul4 = LogsArrayDefinition[foundInd].Multiplier;
                FlashType4 = LogsArrayDefinition[foundInd].TypeVariable;
                FlashAdd4 = LogsArrayDefinition[foundInd].Adder;

                //SP1
                SP1_4.Visibility = Visibility.Visible;
                // Shows SP1_4 to SP5_4 for slot 3.
                SP2_4.Visibility = Visibility.Visible;
                SP3_4.Visibility = Visibility.Visible;
                SP4_4.Visibility = Visibility.Visible;
                SP5_4.Visibility = Visibility.Visible;
            }
            else 
            {
                // Placeholder range for Y2Axes[1] when slot 3 is empty.
                LineChart1.Y2Axes[1].MinValue = 0;
                LineChart1.Y2Axes[1].MaxValue = 1;
                LineChart1.Y2Axes[1].Title = "No Log";
                LineChart1.Y2Axes[1].Interval = 1;
            chkFLLog4.Content = "No Log";
            chkFLLog4.Visibility = Visibility.Hidden;
            // Unchecked handlers of chkFLLog4 run, and its IsChecked is left as it was.
            chkFLLog4.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
            SP1_4.Visibility = Visibility.Hidden;
                SP2_4.Visibility = Visibility.Hidden;
                SP3_4.Visibility = Visibility.Hidden;
                SP4_4.Visibility = Visibility.Hidden;
                SP5_4.Visibility = Visibility.Hidden;
            }


            // Slot 4 goes to the left axis YAxes[2], using chkFLLog5, ShowSeries character 4 and
            // the fields ending in 5.
            if (FlashLogVariable[4] != 0)
            {
                LineChart1.YAxes[2].Interval = double.NaN;
                int foundInd = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[4]);

                LineChart1.YAxes[2].MinValue = LogsArrayDefinition[foundInd].MinVal;
                LineChart1.YAxes[2].MaxValue = LogsArrayDefinition[foundInd].MaxVal;
                LineChart1.YAxes[2].Interval = LogsArrayDefinition[foundInd].Scale;
                LineChart1.YAxes[2].Title = LogsArrayDefinition[foundInd].Name;
                chkFLLog5.Content = LogsArrayDefinition[foundInd].Name;
                chkFLLog5.Visibility = Visibility.Visible;
                // Fifth character of ShowSeries. For example, "00001" starts only slot 4 checked
                // among the first five slots.
                if (ShowSeries.Substring(4, 1) == "1")
                {
                    chkFLLog5.RaiseEvent(new RoutedEventArgs(CheckBox.CheckedEvent));
                    chkFLLog5.IsChecked = true;
                }
                else
                {
                    chkFLLog5.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
                    chkFLLog5.IsChecked = false;
                }

                // Slot-5 scaling values, taken from the same entry as the YAxes[2] range.
                FlashMul5 = LogsArrayDefinition[foundInd].Multiplier;
                FlashType5 = LogsArrayDefinition[foundInd].TypeVariable;
                FlashAdd5 = LogsArrayDefinition[foundInd].Adder;
                //SP1
                SP1_5.Visibility = Visibility.Visible;
                // Shows the slot-4 group SP1_5 to SP5_5.
                SP2_5.Visibility = Visibility.Visible;
                SP3_5.Visibility = Visibility.Visible;
                SP4_5.Visibility = Visibility.Visible;
                SP5_5.Visibility = Visibility.Visible;
            }
            else 
            {
                // Empty slot 4 turns YAxes[2] into the 0 to 1 "No Log" placeholder.
                LineChart1.YAxes[2].MinValue = 0;
                LineChart1.YAxes[2].MaxValue = 1;
                LineChart1.YAxes[2].Title = "No Log";
                LineChart1.YAxes[2].Interval = 1;
            chkFLLog5.Content = "No Log";
            chkFLLog5.Visibility = Visibility.Hidden ;
            // Unchecked handlers of chkFLLog5 run, and its IsChecked is not assigned.
            chkFLLog5.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
            SP1_5.Visibility = Visibility.Hidden;
                SP2_5.Visibility = Visibility.Hidden;
                SP3_5.Visibility = Visibility.Hidden;
                SP4_5.Visibility = Visibility.Hidden;
                SP5_5.Visibility = Visibility.Hidden;
            }


            // Slot 5 goes to the right axis Y2Axes[2], using chkFLLog6, ShowSeries character 5 and
            // the fields ending in 6.
            if (FlashLogVariable[5] != 0)
            {
                LineChart1.Y2Axes[2].Interval = double.NaN;
                int foundInd = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[5]);

                LineChart1.Y2Axes[2].MinValue = LogsArrayDefinition[foundInd].MinVal;
                LineChart1.Y2Axes[2].MaxValue = LogsArrayDefinition[foundInd].MaxVal;
                LineChart1.Y2Axes[2].Interval = LogsArrayDefinition[foundInd].Scale;
                LineChart1.Y2Axes[2].Title = LogsArrayDefinition[foundInd].Name;
                chkFLLog6.Content = LogsArrayDefinition[foundInd].Name;
                chkFLLog6.Visibility = Visibility.Visible;
                // Sixth character of ShowSeries sets chkFLLog6. The string needs at least six
                // characters when this slot is non-zero.
                if (ShowSeries.Substring(5, 1) == "1")
                {
                    chkFLLog6.RaiseEvent(new RoutedEventArgs(CheckBox.CheckedEvent));
                    chkFLLog6.IsChecked = true;
                }
                else
                {
                    chkFLLog6.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
                    chkFLLog6.IsChecked = false;
                }

                // Slot-6 scaling fields from the matched entry.
                FlashMul6 = LogsArrayDefinition[foundInd].Multiplier;
                FlashType6 = LogsArrayDefinition[foundInd].TypeVariable;
                FlashAdd6 = LogsArrayDefinition[foundInd].Adder;

                //SP1
                SP1_6.Visibility = Visibility.Visible;
                // Shows SP1_6 to SP5_6 for slot 5.
                SP2_6.Visibility = Visibility.Visible;
                SP3_6.Visibility = Visibility.Visible;
                SP4_6.Visibility = Visibility.Visible;
                SP5_6.Visibility = Visibility.Visible;
            }
            else 
            {
                // Placeholder 0 to 1 axis on Y2Axes[2] for an empty slot 5.
                LineChart1.Y2Axes[2].MinValue = 0;
                LineChart1.Y2Axes[2].MaxValue = 1;
                LineChart1.Y2Axes[2].Title = "No Log";
                LineChart1.Y2Axes[2].Interval = 1;
            chkFLLog6.Content = "No Log";
            chkFLLog6.Visibility = Visibility.Hidden;
            // Unchecked handlers of chkFLLog6 run in the empty case.
            chkFLLog6.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
            SP1_6.Visibility = Visibility.Hidden;
                SP2_6.Visibility = Visibility.Hidden;
                SP3_6.Visibility = Visibility.Hidden;
                SP4_6.Visibility = Visibility.Hidden;
                SP5_6.Visibility = Visibility.Hidden;
            }


            // Slot 6 goes to the left axis YAxes[3], using chkFLLog7, ShowSeries character 6 and
            // the fields ending in 7.
            if (FlashLogVariable[6] != 0)
            {
                LineChart1.YAxes[3].Interval = double.NaN;
                int foundInd = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[6]);

                LineChart1.YAxes[3].MinValue = LogsArrayDefinition[foundInd].MinVal;
                LineChart1.YAxes[3].MaxValue = LogsArrayDefinition[foundInd].MaxVal;
                LineChart1.YAxes[3].Interval = LogsArrayDefinition[foundInd].Scale;
                LineChart1.YAxes[3].Title = LogsArrayDefinition[foundInd].Name;
                chkFLLog7.Content = LogsArrayDefinition[foundInd].Name;
                chkFLLog7.Visibility = Visibility.Visible;
                // Seventh character of ShowSeries selects Checked or Unchecked for chkFLLog7.
                if (ShowSeries.Substring(6, 1) == "1")
                {
                    chkFLLog7.RaiseEvent(new RoutedEventArgs(CheckBox.CheckedEvent));
                    chkFLLog7.IsChecked = true;
                }
                else
                {
                    chkFLLog7.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
                    chkFLLog7.IsChecked = false;
                }

                // Slot-7 multiplier, type and adder.
                FlashMul7 = LogsArrayDefinition[foundInd].Multiplier;
                FlashType7 = LogsArrayDefinition[foundInd].TypeVariable;
                FlashAdd7 = LogsArrayDefinition[foundInd].Adder;
                //SP1
                SP1_7.Visibility = Visibility.Visible;
                // Shows the slot-6 group SP1_7 to SP5_7.
                SP2_7.Visibility = Visibility.Visible;
                SP3_7.Visibility = Visibility.Visible;
                SP4_7.Visibility = Visibility.Visible;
                SP5_7.Visibility = Visibility.Visible;
            }
            else 
            {
                // Empty slot 6 gives YAxes[3] the fixed 0 to 1 range with step 1.
                LineChart1.YAxes[3].MinValue = 0;
                LineChart1.YAxes[3].MaxValue = 1;
                LineChart1.YAxes[3].Title = "No Log";
                LineChart1.YAxes[3].Interval = 1;
            chkFLLog7.Content = "No Log";
            chkFLLog7.Visibility = Visibility.Hidden;
            // Unchecked handlers of chkFLLog7 run, and its IsChecked is unchanged.
            chkFLLog7.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
            SP1_7.Visibility = Visibility.Hidden;
                SP2_7.Visibility = Visibility.Hidden;
                SP3_7.Visibility = Visibility.Hidden;
                SP4_7.Visibility = Visibility.Hidden;
                SP5_7.Visibility = Visibility.Hidden;
            }


            // Slot 7 goes to the right axis Y2Axes[3], using chkFLLog8, ShowSeries character 7 and
            // the fields ending in 8.
            if (FlashLogVariable[7] != 0)
            {
                LineChart1.Y2Axes[3].Interval = double.NaN;
                int foundInd = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[7]);

                LineChart1.Y2Axes[3].MinValue = LogsArrayDefinition[foundInd].MinVal;
                LineChart1.Y2Axes[3].MaxValue = LogsArrayDefinition[foundInd].MaxVal;
                LineChart1.Y2Axes[3].Interval = LogsArrayDefinition[foundInd].Scale;
                LineChart1.Y2Axes[3].Title = LogsArrayDefinition[foundInd].Name;
                chkFLLog8.Content = LogsArrayDefinition[foundInd].Name;
                chkFLLog8.Visibility = Visibility.Visible;
                // Eighth character of ShowSeries sets chkFLLog8.
                if (ShowSeries.Substring(7, 1) == "1")
                {
                    chkFLLog8.RaiseEvent(new RoutedEventArgs(CheckBox.CheckedEvent));
                    chkFLLog8.IsChecked = true;
                }
                else
                {
                    chkFLLog8.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
                    chkFLLog8.IsChecked = false;
                }

                // Slot-8 scaling values from the same definition entry.
                FlashMul8 = LogsArrayDefinition[foundInd].Multiplier;
                FlashType8 = LogsArrayDefinition[foundInd].TypeVariable;
                FlashAdd8 = LogsArrayDefinition[foundInd].Adder;

                //SP1
                SP1_8.Visibility = Visibility.Visible;
                // Shows SP1_8 to SP5_8 for slot 7.
                SP2_8.Visibility = Visibility.Visible;
                SP3_8.Visibility = Visibility.Visible;
                SP4_8.Visibility = Visibility.Visible;
                SP5_8.Visibility = Visibility.Visible;
            }
            else 
            {
                // Placeholder range on Y2Axes[3] for an empty slot 7.
                LineChart1.Y2Axes[3].MinValue = 0;
                LineChart1.Y2Axes[3].MaxValue = 1;
                LineChart1.Y2Axes[3].Title = "No Log";
                LineChart1.Y2Axes[3].Interval = 1;
            chkFLLog8.Content = "No Log";
            chkFLLog8.Visibility = Visibility.Hidden;
            // Unchecked handlers of chkFLLog8 run while it is hidden.
            chkFLLog8.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
            SP1_8.Visibility = Visibility.Hidden;
                SP2_8.Visibility = Visibility.Hidden;
                SP3_8.Visibility = Visibility.Hidden;
                SP4_8.Visibility = Visibility.Hidden;
                SP5_8.Visibility = Visibility.Hidden;
            }

            // Slot 8 goes to the left axis YAxes[4], the last left axis this method sets. It uses
            // chkFLLog9, ShowSeries character 8 and the fields ending in 9.
            if (FlashLogVariable[8] != 0)
            {
                LineChart1.YAxes[4].Interval = double.NaN;
                int foundInd = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[8]);

                LineChart1.YAxes[4].MinValue = LogsArrayDefinition[foundInd].MinVal;
                LineChart1.YAxes[4].MaxValue = LogsArrayDefinition[foundInd].MaxVal;
                LineChart1.YAxes[4].Interval = LogsArrayDefinition[foundInd].Scale;
                LineChart1.YAxes[4].Title = LogsArrayDefinition[foundInd].Name;
                chkFLLog9.Content = LogsArrayDefinition[foundInd].Name;
                chkFLLog9.Visibility = Visibility.Visible;
                // Ninth character of ShowSeries sets chkFLLog9.
                if (ShowSeries.Substring(8, 1) == "1")
                {
                    chkFLLog9.RaiseEvent(new RoutedEventArgs(CheckBox.CheckedEvent));
                    chkFLLog9.IsChecked = true;
                }
                else
                {
                    chkFLLog9.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
                    chkFLLog9.IsChecked = false;
                }

                // Slot-9 multiplier, type and adder.
                FlashMul9 = LogsArrayDefinition[foundInd].Multiplier;
                FlashType9 = LogsArrayDefinition[foundInd].TypeVariable;
                FlashAdd9 = LogsArrayDefinition[foundInd].Adder;
                //SP1
                SP1_9.Visibility = Visibility.Visible;
                // Shows the slot-8 group SP1_9 to SP5_9.
                SP2_9.Visibility = Visibility.Visible;
                SP3_9.Visibility = Visibility.Visible;
                SP4_9.Visibility = Visibility.Visible;
                SP5_9.Visibility = Visibility.Visible;
            }
            else 
            {
                // Empty slot 8 leaves YAxes[4] as the 0 to 1 "No Log" axis.
                LineChart1.YAxes[4].MinValue = 0;
                LineChart1.YAxes[4].MaxValue = 1;
                LineChart1.YAxes[4].Title = "No Log";
                LineChart1.YAxes[4].Interval = 1;
            chkFLLog9.Content = "No Log";
            chkFLLog9.Visibility = Visibility.Hidden;
            // Unchecked handlers of chkFLLog9 run, and its IsChecked is not assigned.
            chkFLLog9.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
            SP1_9.Visibility = Visibility.Hidden;
                SP2_9.Visibility = Visibility.Hidden;
                SP3_9.Visibility = Visibility.Hidden;
                SP4_9.Visibility = Visibility.Hidden;
                SP5_9.Visibility = Visibility.Hidden;
            }


            // Slot 9 goes to the right axis Y2Axes[4], using chkFLLog10, ShowSeries character 9
            // and the fields ending in 10.
            if (FlashLogVariable[9] != 0)
            {
                LineChart1.Y2Axes[4].Interval = double.NaN;
                int foundInd = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[9]);

                LineChart1.Y2Axes[4].MinValue = LogsArrayDefinition[foundInd].MinVal;
                LineChart1.Y2Axes[4].MaxValue = LogsArrayDefinition[foundInd].MaxVal;
                LineChart1.Y2Axes[4].Interval = LogsArrayDefinition[foundInd].Scale;
                LineChart1.Y2Axes[4].Title = LogsArrayDefinition[foundInd].Name;
                chkFLLog10.Content = LogsArrayDefinition[foundInd].Name;
                chkFLLog10.Visibility = Visibility.Visible;
                // Tenth character of ShowSeries sets chkFLLog10. The string needs at least ten
                // characters when this slot is non-zero.
                if (ShowSeries.Substring(9, 1) == "1")
                {
                    chkFLLog10.RaiseEvent(new RoutedEventArgs(CheckBox.CheckedEvent));
                    chkFLLog10.IsChecked = true;
                }
                else
                {
                    chkFLLog10.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
                    chkFLLog10.IsChecked = false;
                }

                // Slot-10 scaling fields from the matched entry.
                FlashMul10 = LogsArrayDefinition[foundInd].Multiplier;
                FlashType10 = LogsArrayDefinition[foundInd].TypeVariable;
                FlashAdd10 = LogsArrayDefinition[foundInd].Adder;
                //SP1
                SP1_10.Visibility = Visibility.Visible;
                // Shows SP1_10 to SP5_10 for slot 9.
                SP2_10.Visibility = Visibility.Visible;
                SP3_10.Visibility = Visibility.Visible;
                SP4_10.Visibility = Visibility.Visible;
                SP5_10.Visibility = Visibility.Visible;
            }
            else 
            {
                // Placeholder 0 to 1 range on Y2Axes[4] for an empty slot 9.
                LineChart1.Y2Axes[4].MinValue = 0;
                LineChart1.Y2Axes[4].MaxValue = 1;
                LineChart1.Y2Axes[4].Title = "No Log";
                LineChart1.Y2Axes[4].Interval = 1;
            chkFLLog10.Content = "No Log";
            chkFLLog10.Visibility = Visibility.Hidden;
            // Unchecked handlers of chkFLLog10 run in the empty case.
            chkFLLog10.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
            SP1_10.Visibility = Visibility.Hidden;
                SP2_10.Visibility = Visibility.Hidden;
                SP3_10.Visibility = Visibility.Hidden;
                SP4_10.Visibility = Visibility.Hidden;
                SP5_10.Visibility = Visibility.Hidden;
            }
            
            // This block reads element 11 of FlashLogVariable and drives Y2Axes[5], chkFLLog11,
            // ShowSeries character 10, the fields ending in 12 and the SP elements ending in _11.
            // Element 10 of FlashLogVariable is not read anywhere in this method.
            if (FlashLogVariable[11] != 0)
            {
                LineChart1.Y2Axes[5].Interval = double.NaN;
                // The lookup key is FlashLogVariable[11], so the definition matched here follows
                // element 11, not element 10.
                int foundInd = LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[11]);

                LineChart1.Y2Axes[5].MinValue = LogsArrayDefinition[foundInd].MinVal;
                LineChart1.Y2Axes[5].MaxValue = LogsArrayDefinition[foundInd].MaxVal;
                LineChart1.Y2Axes[5].Interval = LogsArrayDefinition[foundInd].Scale;
                LineChart1.Y2Axes[5].Title = LogsArrayDefinition[foundInd].Name;
                chkFLLog11.Content = LogsArrayDefinition[foundInd].Name;
                chkFLLog11.Visibility = Visibility.Visible;
                // Eleventh character of ShowSeries (index 10) sets chkFLLog11. ShowSeries must
                // have at least eleven characters whenever FlashLogVariable[11] is non-zero, or
                // Substring throws.
                if (ShowSeries.Substring(10, 1) == "1")
                {
                    chkFLLog11.RaiseEvent(new RoutedEventArgs(CheckBox.CheckedEvent));
                    chkFLLog11.IsChecked = true;
                }
                else
                {
                    chkFLLog11.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
                    chkFLLog11.IsChecked = false;
                }

                // The matched entry's values go into FlashMul12, FlashType12 and FlashAdd12. The
                // fields ending in 11 are not assigned by this method.
                FlashMul12 = LogsArrayDefinition[foundInd].Multiplier;
                FlashType12 = LogsArrayDefinition[foundInd].TypeVariable;
                FlashAdd12 = LogsArrayDefinition[foundInd].Adder;
                //SP1
                SP1_11.Visibility = Visibility.Visible;
                // Shows SP1_11 to SP5_11 together with chkFLLog11.
                SP2_11.Visibility = Visibility.Visible;
                SP3_11.Visibility = Visibility.Visible;
                SP4_11.Visibility = Visibility.Visible;
                SP5_11.Visibility = Visibility.Visible;
            }
            else 
            {
                // When FlashLogVariable[11] is zero, Y2Axes[5] becomes the 0 to 1 "No Log"
                // placeholder with step 1.
                LineChart1.Y2Axes[5].MinValue = 0;
                LineChart1.Y2Axes[5].MaxValue = 1;
                LineChart1.Y2Axes[5].Title = "No Log";
                LineChart1.Y2Axes[5].Interval = 1;
            chkFLLog11.Content = "No Log";
            chkFLLog11.Visibility = Visibility.Hidden;
            // Unchecked handlers of chkFLLog11 run, and its IsChecked keeps its earlier value.
            chkFLLog11.RaiseEvent(new RoutedEventArgs(CheckBox.UncheckedEvent));
            SP1_11.Visibility = Visibility.Hidden;
                SP2_11.Visibility = Visibility.Hidden;
                SP3_11.Visibility = Visibility.Hidden;
                SP4_11.Visibility = Visibility.Hidden;
                SP5_11.Visibility = Visibility.Hidden;
            }
           
                    }


    }
}
