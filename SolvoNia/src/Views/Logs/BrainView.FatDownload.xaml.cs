/*
 * Reads recorded flash logs back from the device and runs the real-time vibration stream.
 * RTStartVib_Click and RTStopVib_Click install and remove the byte handler AddArrayData and switch
 * the view model's SerialUsage. DownloadFAT reads the device's table of recorded logs and lets the
 * user pick one in FATTreeSelect. It then either polls that log through GetLogs in chunks of eight
 * 30-byte records, scaling each field into the FlashLogsVal arrays, or copies a cached
 * RegisterdFlyght; TimerFlash and TimerFlashVibs take over the display. AddArrayDataFlashFAT is
 * the streaming route for the same table: it fills FlashLogsFATFile byte by byte and starts
 * TimerFlashFAT, whose tick opens the same picker.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using SolvoNia.ViewModels;
using SolvoNia.Resources;
using MindFusion.Charting.Wpf;
using Microsoft.Win32;


namespace SolvoNia.Views.Logs
{
    /// <summary>
    /// Interaction logic for BrainView.xaml
    /// </summary>
    public partial class BrainView
    {
        private void RTStartVib_Click(object sender, RoutedEventArgs e)
        {
            var b = DataContext as BrainViewModel;
            if (b == null) return;

            // Starting needs a nonzero SampleRate and at least one selected variable. A failed
            // check only shows a warning and leaves the serial link and the handler as they were.
            if (b.SampleRate==0)
            {
                MessageBox.Show(Resource.LogsFlashWarningNoSamplerate, Resource.Warning, MessageBoxButton.OK,
                        MessageBoxImage.Asterisk, MessageBoxResult.OK);
            }
            else if (!AtLeastOneVarSelected())
            {
                MessageBox.Show(Resource.LogsFlashWarningNoVar, Resource.Warning, MessageBoxButton.OK,
                        MessageBoxImage.Asterisk, MessageBoxResult.OK);
            }
            else
            {
                // Channels 1-10 receive a fixed set of LogType values for the vibration view,
                // replacing whatever was assigned to them before.
                b.LogChannel1 = LogType.Log37;
                b.LogChannel2 = LogType.Log36;
                b.LogChannel3 = LogType.Log35;
                b.LogChannel4 = LogType.Log34;
                b.LogChannel5 = LogType.Log33;
                b.LogChannel6 = LogType.Log32;
                b.LogChannel7 = LogType.Log31;
                b.LogChannel8 = LogType.Log17;
                b.LogChannel9 = LogType.Log30;
                b.LogChannel10 = LogType.Log29;

                // Start and Stop are toggled so that only one of them is available while the
                // stream runs.
                RTStartVib.IsEnabled = false;
                RTStopVib.IsEnabled = true;

                // Parser state is reset (header pending, ReadByte 0) before AddArrayData is
                // installed, so the first byte that arrives is read as header.
                IsRealTime = true;
                IsStartPacket = true;
                ReadByte = 0;
                IsRealTimeVib = true;

                b.IsLogDownload = true;
                SolvoNia.Communication.PacketChannel.StreamReceived = AddArrayData;
                // SerialUsage changes last, once the flags and the handler are in place.
                b.SerialUsage = SerialUsage.RealTimeLogs;
            }

        }

        /// <summary>
        /// Undoes RTStartVib_Click: the flags are cleared, the stream handler is removed, then
        /// serial usage goes back to Configuration.
        /// </summary>
        private void RTStopVib_Click(object sender, RoutedEventArgs e)
        {
            var b = DataContext as BrainViewModel;
            if (b == null) return;

            RTStartVib.IsEnabled = true;
            RTStopVib.IsEnabled = false;
            IsRealTime = false;
            IsRealTimeVib = false;

            b.IsLogDownload = false;

            SolvoNia.Communication.PacketChannel.StreamReceived = null;
            b.SerialUsage = SerialUsage.Configuration;
        }

        /// <summary>
        /// Maps the chart crosshair to a stored sample. XValue is scaled by 1000 to match
        /// FlashLogsCount, and the readout divides by 1000 again. Example: counts {0, 100, 200} and
        /// XValue 0.15 give 150; the first count at or above 150 is 200, at index 2, and
        /// CrossFlashX becomes "0.20 sec".
        /// </summary>
        private void LineChart1_CrosshairPositionChanged(object sender, CrosshairPositionChangedArgs e)
        {
            // Any exception inside is swallowed; readout values set before it stay in place.
            try
            {

            var b = DataContext as BrainViewModel;
            if (b == null) return;
                // Array.Find returns 0 when no count reaches the cursor.
                var cursorTime = Array.Find(FlashLogsCount, x => x >= e.XValue * 1000);

                // Only indices 0..FlashLastReadIndex are searched. BinarySearch needs those counts
                // in ascending order, and a cursor time outside that prefix gives a negative
                // index, so nothing is updated.
                var times = new Double[FlashLastReadIndex + 1];
                Array.Copy(FlashLogsCount.ToArray(), times, FlashLastReadIndex + 1);
                int i = Array.BinarySearch(times, cursorTime);
                if (i < 0) return;
                if (i > FlashLastReadIndex) return;

                b.CrossFlash1 = FlashLogsVal1[i];
                b.CrossFlash2 = FlashLogsVal2[i];
                b.CrossFlash3 = FlashLogsVal3[i];
                b.CrossFlash4 = FlashLogsVal4[i];
                b.CrossFlash5 = FlashLogsVal5[i];
                b.CrossFlash6 = FlashLogsVal6[i];
                b.CrossFlash7 = FlashLogsVal7[i];
                b.CrossFlash8 = FlashLogsVal8[i];
                b.CrossFlash9 = FlashLogsVal9[i];
                b.CrossFlash10 = FlashLogsVal10[i];
                b.CrossFlash12 = FlashLogsVal12[i];

                b.CrossFlashX = String.Format("{0:0.00}", (Math.Round(FlashLogsCount[i] / 1000, 2))) + " sec";

            }
            catch
            {
            }
        }

        /// <summary>
        /// The button path reads the table for the standard graph and starts the display timers.
        /// </summary>
        private void FLDownloadFAT_Click(object sender, RoutedEventArgs e)
        {
            DownloadFAT(false,false);
        }





        /// <summary>
        /// IsVibration chooses which busy animation and controls are used while reading. When
        /// IsSupport is true, the display timers are not started after a device read. Demo mode
        /// returns at once; every other path turns AutoRefresh off here and back on before
        /// returning.
        /// </summary>
        private void DownloadFAT(bool IsVibration,bool IsSupport)
        {

            var b = DataContext as BrainViewModel;
            if (b == null) return;

            if (MainWindow._DemoMode) return;

            b.Info.AutoRefresh = false;
            b.IsLogDownload = true;

            FlashLogsLenght = 0;

            // GetFAT's reply is read in 2-byte pairs: entry i/2 of FlashLogsFATFile comes from
            // bytes i and i+1, so a 28-byte reply fills entries 0-13.
            byte[] bFAT = b.GetFAT();

            for (int i = 0; i <= (bFAT.GetUpperBound(0)); i += 2)
                FlashLogsFATFile[i / 2] = ConvertValue(bFAT[i], bFAT[i + 1]);

            // The increment leaves FlashLogsLenght at 1; the device path sets it back to 0 before
            // reading records.
            FlashLogsLenght++;

            var FatTree = new FATTreeSelect(FlashLogsFATFile) {Owner = Application.Current.MainWindow};
            
            bool? Result = FatTree.ShowDialog();

            // On cancel, the controls of the visible tab are restored, IsEnabled is bound to
            // SampleRate again, the download flags are cleared, and the method returns.
            if ((Result != true) || string.IsNullOrEmpty(FatTree.SelectedFATFile))
            {
                if (TabLogs.SelectedIndex == 2)
                {
                    FLDownload.IsEnabled = true;
                    var myBinding = new Binding("SampleRate") {Mode = BindingMode.OneWay};
                    BindingOperations.SetBinding(FLDownloadFAT, IsEnabledProperty, myBinding);
                    BindingOperations.SetBinding(ResetDati, IsEnabledProperty, myBinding);
                }
                else
                {
                    var myBinding = new Binding("SampleRate") {Mode = BindingMode.OneWay};
                    RTStartVib2.IsEnabled = true;
                    BindingOperations.SetBinding(VibFLDownload, IsEnabledProperty, myBinding);
                    VibBtnCarica.IsEnabled = true;
                    VibBtnPulisci.IsEnabled = true;
                    RTReadVibrationStart.IsEnabled = true;
                    VibbtnSalva.IsEnabled = true;
                    GifRead2.Visibility = Visibility.Collapsed;
                }

                IsFlashFATLogs = false;
                b.IsLogDownload = false;

                b.Info.AutoRefresh = true;
                GifRead.Visibility = Visibility.Collapsed;
                return;
            }

            // FlashLastReadIndex starts at 0 for both the device and the cached path; the cached
            // path overwrites it from the flight.
            FlashLastReadIndex = 0;

            if (!IsVibration)
            {
                GifRead.Visibility = Visibility.Visible;
                lblTimeLogs2.Content = "0 sec.";
                lblTimeLogs.Content = "0 sec.";
                FLDownload.IsEnabled = false;
                FLDownloadFAT.IsEnabled = false;
                ResetDati.IsEnabled = false;
                pbFlashStatus.Value = 0;
            }
            else
            {
                GifRead2.Visibility = Visibility.Visible;
                lblTimeLogs2.Content = "0 sec.";
                lblTimeLogs.Content = "0 sec.";
            }

            // The same tab rule as the FAT tick applies: index 2 means the standard graph.
            if (TabLogs.SelectedIndex == 2) IsVibrationGraph = false;
            else IsVibrationGraph = true;

            // Convert.ToUInt16 throws when the picker's text is not a number in ushort range.
            DownloadedFly = Convert.ToUInt16(FatTree.SelectedFATFile);

            RegisterdFlyght Fly = RegisterdFlyghts.FirstOrDefault(p => p.IDFlight == DownloadedFly);

            // No cached flight: the log is read synchronously here through GetLogs rather than
            // through a stream parser, and IsFlashFATLogs stays off.
            if (Fly == null)// dati su dispositivo
            {
                b.SetDownloadFAT(DownloadedFly);
                GifRead.Visibility = Visibility.Visible;
                lblTimeLogs2.Content = "0 sec.";
                lblTimeLogs.Content = "0 sec.";
                TitleGraph = "Recorded Log number " + FatTree.SelectedFATFile + " - " + MainWindow.FwVersion;
                TitleGraphVib = "Recorded Log number " + FatTree.SelectedFATFile + " - " + MainWindow.FwVersion;
                LineChart1.Title = TitleGraph;
                LineChartVibs.Title = TitleGraphVib;

                RTReadVibrationStart.IsEnabled = true;
                FLDownload.IsEnabled = false;
                pbFlashStatus.Value = 0;
                IsFlashFATLogs = false;
                FlashLogsLenght = 0;
                ReadByte = 0;
                FlashLastReadIndex = 0;

                TimerTimeLogs.Start();

                // GetLogs with 0xFFFFFFFF returns the log header: bytes 0-3 packet length, byte 4
                // sample rate, bytes 5-16 the twelve variable codes. Slot 11 is then replaced by
                // the view model's LogChannel11.
                byte[] bVars = b.GetLogs(0xFFFFFFFF);

                FlashLogLenghtPacket = ConvertValue(bVars[0], bVars[1], bVars[2], bVars[3]);
                FlashLogSampleRate = bVars[4];
                for (int tt = 0; tt <= 11; tt++) FlashLogVariable[tt] = bVars[tt + 5];
                FlashLogVariable[11] = (int)b.LogChannel11;
                // For each nonzero code, the matching LogsArrayDefinition entry supplies
                // multiplier, type and adder. A zero code keeps whatever FlashMul, FlashType and
                // FlashAdd values that slot already had.
                if (FlashLogVariable[0] != 0)
                {
                    int t = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[0]));
                    FlashMul1 = LogsArrayDefinition[t].Multiplier;
                    FlashType1 = LogsArrayDefinition[t].TypeVariable;
                    FlashAdd1 = LogsArrayDefinition[t].Adder;
                }
                if (FlashLogVariable[1] != 0)
                {
                    int t = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[1]));
                    FlashMul2 = LogsArrayDefinition[t].Multiplier;
                    FlashType2 = LogsArrayDefinition[t].TypeVariable;
                    FlashAdd2 = LogsArrayDefinition[t].Adder;
                }
                if (FlashLogVariable[2] != 0)
                {
                    int t = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[2]));
                    FlashMul3 = LogsArrayDefinition[t].Multiplier;
                    FlashType3 = LogsArrayDefinition[t].TypeVariable;
                    FlashAdd3 = LogsArrayDefinition[t].Adder;
                }
                if (FlashLogVariable[3] != 0)
                {
                    int t = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[3]));
                    FlashMul4 = LogsArrayDefinition[t].Multiplier;
                    FlashType4 = LogsArrayDefinition[t].TypeVariable;
                    FlashAdd4 = LogsArrayDefinition[t].Adder;
                }
                if (FlashLogVariable[4] != 0)
                {
                    int t = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[4]));
                    FlashMul5 = LogsArrayDefinition[t].Multiplier;
                    FlashType5 = LogsArrayDefinition[t].TypeVariable;
                    FlashAdd5 = LogsArrayDefinition[t].Adder;
                }
                if (FlashLogVariable[5] != 0)
                {
                    int t = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[5]));
                    FlashMul6 = LogsArrayDefinition[t].Multiplier;
                    FlashType6 = LogsArrayDefinition[t].TypeVariable;
                    FlashAdd6 = LogsArrayDefinition[t].Adder;
                }
                if (FlashLogVariable[6] != 0)
                {
                    int t = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[6]));
                    FlashMul7 = LogsArrayDefinition[t].Multiplier;
                    FlashType7 = LogsArrayDefinition[t].TypeVariable;
                    FlashAdd7 = LogsArrayDefinition[t].Adder;
                }
                if (FlashLogVariable[7] != 0)
                {
                    int t = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[7]));
                    FlashMul8 = LogsArrayDefinition[t].Multiplier;
                    FlashType8 = LogsArrayDefinition[t].TypeVariable;
                    FlashAdd8 = LogsArrayDefinition[t].Adder;
                }
                if (FlashLogVariable[8] != 0)
                {
                    int t = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[8]));
                    FlashMul9 = LogsArrayDefinition[t].Multiplier;
                    FlashType9 = LogsArrayDefinition[t].TypeVariable;
                    FlashAdd9 = LogsArrayDefinition[t].Adder;
                }
                if (FlashLogVariable[9] != 0)
                {
                    int t = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[9]));
                    FlashMul10 = LogsArrayDefinition[t].Multiplier;
                    FlashType10 = LogsArrayDefinition[t].TypeVariable;
                    FlashAdd10 = LogsArrayDefinition[t].Adder;
                }
                if (FlashLogVariable[10] != 0)
                {
                    int t = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[10]));
                    FlashMul11 = LogsArrayDefinition[t].Multiplier;
                    FlashType11 = LogsArrayDefinition[t].TypeVariable;
                    FlashAdd11 = LogsArrayDefinition[t].Adder;
                }
                if (FlashLogVariable[11] != 0)
                {
                    int t = LogsArrayDefinition.FindIndex(x => (x.index == FlashLogVariable[11]));
                    FlashMul12 = LogsArrayDefinition[t].Multiplier;
                    FlashType12 = LogsArrayDefinition[t].TypeVariable;
                    FlashAdd12 = LogsArrayDefinition[t].Adder;
                }


                // The loop has no end test of its own. It requests chunks at kk = 0, 8, 16, … and
                // leaves only through the EndFF check below. Each reply holds eight 30-byte
                // records, with record k1 starting at byte k1*30, so k1 = 2 starts at byte 60. kk
                // is a UInt16 and wraps to 0 after 65528.
                for (UInt16 kk = 0; (true); kk += 8)
                {

                    byte[] bb = b.GetLogs(kk);

                    for (int k1 = 0; k1 <= 7; k1++)
                    {
                        // Record layout: bytes 0-3 time counter; ten 2-byte values at 4-23, value
                        // n at bytes 2+2n and 3+2n; one 4-byte value at 24-27; one 2-byte value at
                        // 28-29. Every field is written at index FlashLogsLenght.
                        FlashLogsCount[FlashLogsLenght] = ConvertValue(bb[k1 * 30], bb[1 + k1 * 30], bb[2 + k1 * 30], bb[3 + k1 * 30]);

                        // When this time counter is more than 500 below the previous one,
                        // TimerFlash is started while reading continues.
                        if (FlashLogsLenght > 0) if (FlashLogsCount[FlashLogsLenght - 1] - FlashLogsCount[FlashLogsLenght] > 500) TimerFlash.Start();
                        
                        // FlashType 0 decodes with ConvertValue and any other type with
                        // ConvertValueInt16; values 2-10 and 12 follow the same rule with their
                        // own type, multiplier and adder.
                        if (FlashType1 == 0) FlashLogsVal1[FlashLogsLenght] = ConvertValue(bb[4 + k1 * 30], bb[5 + k1 * 30]);
                        else FlashLogsVal1[FlashLogsLenght] = ConvertValueInt16(bb[4 + k1 * 30], bb[5 + k1 * 30]);

                        // The pair 0xFF 0xFF is left unscaled and calls
                        // ReachedEndOfTransmission(2). Any other pair becomes raw * multiplier +
                        // adder; raw 250 with multiplier 0.1 and adder -10 gives 15. After that,
                        // 0xFF in the second byte alone calls ReachedEndOfTransmission(1), and any
                        // other second byte clears EndFF.
                        if ((bb[4 + k1 * 30] != 0xFF) || (bb[5 + k1 * 30] != 0xFF))
                        {
                            FlashLogsVal1[FlashLogsLenght] = FlashLogsVal1[FlashLogsLenght] * FlashMul1 + FlashAdd1;
                            if (bb[5 + k1 * 30] == 0xFF)
                            {
                                // A true result breaks only out of the record loop. The rest of
                                // this chunk is dropped, FlashLogsLenght is not advanced so the
                                // next chunk writes over this slot, and the outer loop then tests
                                // EndFF.
                                if (ReachedEndOfTransmission(1))
                                {
                                    break;
                                }
                            }
                            else
                                EndFF = 0;

                        }
                        else
                        {
                            if (ReachedEndOfTransmission(2))
                            {
                                break;
                            }
                        }

                        // Value 2, at bytes 6-7, follows the same decode, scale and end-marker
                        // rules as value 1.
                        if (FlashType2 == 0) FlashLogsVal2[FlashLogsLenght] = ConvertValue(bb[6 + k1 * 30], bb[7 + k1 * 30]);
                        else FlashLogsVal2[FlashLogsLenght] = ConvertValueInt16(bb[6 + k1 * 30], bb[7 + k1 * 30]);
                        if ((bb[6 + k1 * 30] != 0xFF) || (bb[7 + k1 * 30] != 0xFF))
                        {
                            FlashLogsVal2[FlashLogsLenght] = FlashLogsVal2[FlashLogsLenght] * FlashMul2 + FlashAdd2;
                            if (bb[7 + k1 * 30] == 0xFF)
                            {
                                if (ReachedEndOfTransmission(1))
                                {
                                    break;
                                }
                            }
                            else
                                EndFF = 0;

                        }
                        else
                        {
                            if (ReachedEndOfTransmission(2))
                            {
                                break;
                            }
                        }

                        if (FlashType3 == 0) FlashLogsVal3[FlashLogsLenght] = ConvertValue(bb[8 + k1 * 30], bb[9 + k1 * 30]);
                        else FlashLogsVal3[FlashLogsLenght] = ConvertValueInt16(bb[8 + k1 * 30], bb[9 + k1 * 30]);
                        if ((bb[8 + k1 * 30] != 0xFF) || (bb[9 + k1 * 30] != 0xFF))
                        {
                            FlashLogsVal3[FlashLogsLenght] = FlashLogsVal3[FlashLogsLenght] * FlashMul3 + FlashAdd3;
                            if (bb[9 + k1 * 30] == 0xFF)
                            {
                                if (ReachedEndOfTransmission(1))
                                {
                                    break;
                                }
                            }
                            else
                                EndFF = 0;
                        }
                        else
                        {
                            if (ReachedEndOfTransmission(2))
                            {
                                break;
                            }
                        }

                        if (FlashType4 == 0) FlashLogsVal4[FlashLogsLenght] = ConvertValue(bb[10 + k1 * 30], bb[11 + k1 * 30]);
                        else FlashLogsVal4[FlashLogsLenght] = ConvertValueInt16(bb[10 + k1 * 30], bb[11 + k1 * 30]);
                        if ((bb[10 + k1 * 30] != 0xFF) || (bb[11 + k1 * 30] != 0xFF))
                        {
                            FlashLogsVal4[FlashLogsLenght] = FlashLogsVal4[FlashLogsLenght] * FlashMul4 + FlashAdd4;
                            if (bb[11 + k1 * 30] == 0xFF)
                            {
                                if (ReachedEndOfTransmission(1))
                                {
                                    break;
                                }
                            }
                            else
                                EndFF = 0;
                        }
                        else
                        {
                            if (ReachedEndOfTransmission(2))
                            {
                                break;
                            }
                        }

                        if (FlashType5 == 0) FlashLogsVal5[FlashLogsLenght] = ConvertValue(bb[12 + k1 * 30], bb[13 + k1 * 30]);
                        else FlashLogsVal5[FlashLogsLenght] = ConvertValueInt16(bb[12 + k1 * 30], bb[13 + k1 * 30]);
                        if ((bb[12 + k1 * 30] != 0xFF) || (bb[13 + k1 * 30] != 0xFF))
                        {
                            FlashLogsVal5[FlashLogsLenght] = FlashLogsVal5[FlashLogsLenght] * FlashMul5 + FlashAdd5;
                            if (bb[13 + k1 * 30] == 0xFF)
                            {
                                if (ReachedEndOfTransmission(1))
                                {
                                    break;
                                }
                            }
                            else
                                EndFF = 0;
                        }
                        else
                        {
                            if (ReachedEndOfTransmission(2))
                            {
                                break;
                            }
                        }

                        if (FlashType6 == 0) FlashLogsVal6[FlashLogsLenght] = ConvertValue(bb[14 + k1 * 30], bb[15 + k1 * 30]);
                        else FlashLogsVal6[FlashLogsLenght] = ConvertValueInt16(bb[14 + k1 * 30], bb[15 + k1 * 30]);
                        if ((bb[14 + k1 * 30] != 0xFF) || (bb[15 + k1 * 30] != 0xFF))
                        {
                            FlashLogsVal6[FlashLogsLenght] = FlashLogsVal6[FlashLogsLenght] * FlashMul6 + FlashAdd6;
                            if (bb[15 + k1 * 30] == 0xFF)
                            {
                                if (ReachedEndOfTransmission(1))
                                {
                                    break;
                                }
                            }
                            else
                                EndFF = 0;
                        }
                        else
                        {
                            if (ReachedEndOfTransmission(2))
                            {
                                break;
                            }
                        }

                        if (FlashType7 == 0) FlashLogsVal7[FlashLogsLenght] = ConvertValue(bb[16 + k1 * 30], bb[17 + k1 * 30]);
                        else FlashLogsVal7[FlashLogsLenght] = ConvertValueInt16(bb[16 + k1 * 30], bb[17 + k1 * 30]);
                        if ((bb[16 + k1 * 30] != 0xFF) || (bb[17 + k1 * 30] != 0xFF))
                        {
                            FlashLogsVal7[FlashLogsLenght] = FlashLogsVal7[FlashLogsLenght] * FlashMul7 + FlashAdd7;
                            if (bb[17 + k1 * 30] == 0xFF)
                            {
                                if (ReachedEndOfTransmission(1))
                                {
                                    break;
                                }
                            }
                            else
                                EndFF = 0;
                        }
                        else
                        {
                            if (ReachedEndOfTransmission(2))
                            {
                                break;
                            }
                        }

                        if (FlashType8 == 0) FlashLogsVal8[FlashLogsLenght] = ConvertValue(bb[18 + k1 * 30], bb[19 + k1 * 30]);
                        else FlashLogsVal8[FlashLogsLenght] = ConvertValueInt16(bb[18 + k1 * 30], bb[19 + k1 * 30]);
                        if ((bb[18 + k1 * 30] != 0xFF) || (bb[19 + k1 * 30] != 0xFF))
                        {
                            FlashLogsVal8[FlashLogsLenght] = FlashLogsVal8[FlashLogsLenght] * FlashMul8 + FlashAdd8;
                            if (bb[19 + k1 * 30] == 0xFF)
                            {
                                if (ReachedEndOfTransmission(1))
                                {
                                    break;
                                }
                            }
                            else
                                EndFF = 0;
                        }
                        else
                        {
                            if (ReachedEndOfTransmission(2))
                            {
                                break;
                            }
                        }

                        if (FlashType9 == 0) FlashLogsVal9[FlashLogsLenght] = ConvertValue(bb[20 + k1 * 30], bb[21 + k1 * 30]);
                        else FlashLogsVal9[FlashLogsLenght] = ConvertValueInt16(bb[20 + k1 * 30], bb[21 + k1 * 30]);
                        if ((bb[20 + k1 * 30] != 0xFF) || (bb[21 + k1 * 30] != 0xFF))
                        {
                            FlashLogsVal9[FlashLogsLenght] = FlashLogsVal9[FlashLogsLenght] * FlashMul9 + FlashAdd9;
                            if (bb[21 + k1 * 30] == 0xFF)
                            {
                                if (ReachedEndOfTransmission(1))
                                {
                                    break;
                                }
                            }
                            else
                                EndFF = 0;
                        }
                        else
                        {
                            if (ReachedEndOfTransmission(2))
                            {
                                break;
                            }
                        }

                        if (FlashType10 == 0) FlashLogsVal10[FlashLogsLenght] = ConvertValue(bb[22 + k1 * 30], bb[23 + k1 * 30]);
                        else FlashLogsVal10[FlashLogsLenght] = ConvertValueInt16(bb[22 + k1 * 30], bb[23 + k1 * 30]);
                        if ((bb[22 + k1 * 30] != 0xFF) || (bb[23 + k1 * 30] != 0xFF))
                        {
                            FlashLogsVal10[FlashLogsLenght] = FlashLogsVal10[FlashLogsLenght] * FlashMul10 + FlashAdd10;
                            if (bb[23 + k1 * 30] == 0xFF)
                            {
                                if (ReachedEndOfTransmission(1))
                                {
                                    break;
                                }
                            }
                            else
                                EndFF = 0;
                        }
                        else
                        {
                            if (ReachedEndOfTransmission(2))
                            {
                                break;
                            }
                        }

                        // The 4-byte value always uses ConvertValue, whatever its type. It counts
                        // as empty only when all four bytes are 0xFF, and that case passes 4.
                        FlashLogsVal11[FlashLogsLenght] = ConvertValue(bb[24 + k1 * 30], bb[25 + k1 * 30], bb[26 + k1 * 30], bb[27 + k1 * 30]);
                        if ((bb[24 + k1 * 30] != 0xFF) || (bb[25 + k1 * 30] != 0xFF) || (bb[26 + k1 * 30] != 0xFF) || (bb[27 + k1 * 30] != 0xFF))
                        {
                            FlashLogsVal11[FlashLogsLenght] = FlashLogsVal11[FlashLogsLenght] * FlashMul11 + FlashAdd11;

                            // A 0xFF in any of bytes 25-27 passes 3 to ReachedEndOfTransmission;
                            // when none of them is 0xFF, EndFF is cleared.
                            if ((bb[25 + k1 * 30] == 0xFF) || (bb[26 + k1 * 30] == 0xFF) || (bb[27 + k1 * 30] == 0xFF))
                            {
                                if (ReachedEndOfTransmission(3))
                                {
                                    break;
                                }
                            }
                            else
                                if ((bb[26 + k1 * 30] == 0xFF) || (bb[27 + k1 * 30] == 0xFF))
                                {
                                    if (ReachedEndOfTransmission(2))
                                    {
                                        break;
                                    }
                                }
                                else if (bb[27 + k1 * 30] == 0xFF)
                                {
                                    if (ReachedEndOfTransmission(1))
                                    {
                                        break;
                                    }
                                }
                                else
                                    EndFF = 0;
                        }
                        else
                        {
                            if (ReachedEndOfTransmission(4))
                            {
                                break;
                            }
                        }

                        // The last field, bytes 28-29, follows the same 2-byte rules as values
                        // 1-10.
                        if (FlashType12 == 0) FlashLogsVal12[FlashLogsLenght] = ConvertValue(bb[28 + k1 * 30], bb[29 + k1 * 30]);
                        else FlashLogsVal12[FlashLogsLenght] = ConvertValueInt16(bb[28 + k1 * 30], bb[29 + k1 * 30]);
                        if ((bb[28 + k1 * 30] != 0xFF) || (bb[29 + k1 * 30] != 0xFF))
                        {
                            FlashLogsVal12[FlashLogsLenght] = FlashLogsVal12[FlashLogsLenght] * FlashMul12 + FlashAdd12;
                            if (bb[29 + k1 * 30] == 0xFF)
                            {
                                if (ReachedEndOfTransmission(1))
                                {
                                    break;
                                }
                            }
                            else
                                EndFF = 0;
                        }
                        else
                        {
                            if (ReachedEndOfTransmission(2))
                            {
                                break;
                            }
                        }

                        // A record counts only after all twelve fields were read without a break.
                        FlashLogsLenght++;

                        // At MAX_BUFFER records the user is warned, FlashLastReadIndex marks the
                        // last stored record, and EndFF is set to MaxLenFlash before the record
                        // loop is left.
                        if (FlashLogsLenght == MAX_BUFFER)
                        {
                            MessageBox.Show(Resource.LogsOutBufferFlash, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                            EndFF = MaxLenFlash;
                            FlashLastReadIndex = FlashLogsLenght - 1;
                            break;
                        }
                    }

                    // EndFF is tested once per chunk, and DoEvents runs between chunk requests.
                    if (EndFF >= 80) break;

                    DoEvents();
                }

                // The display timers start only when IsSupport is false. The standard graph also
                // sets AutoStartVibration; the vibration graph starts both TimerFlashVibs and
                // TimerFlash.
                if (!IsSupport)
                {
                    if (!IsVibrationGraph)
                    {
                        AutoStartVibration = true;
                        TimerFlash.Start();

                    }
                    else
                    {
                        TimerFlashVibs.Start();
                        TimerFlash.Start();
                    }
                }
            }
            else
            {
                // Cached flight: the arrays are copied as in TimerFlashFAT_Tick, and here the
                // firmware version is added to the titles.
                Mouse.OverrideCursor = Cursors.Wait;
                LoadData.Visibility = Visibility.Visible;

                FlashLogVariable = Fly.FlashLogVariable.ToArray();

                if (!IsVibrationGraph) TimerFlashLoadVar.Start();
                // The 250 ms pause holds the calling thread after TimerFlashLoadVar starts and
                // before the value arrays are copied.
                System.Threading.Thread.Sleep(250);
                FlashLogsCount = Fly.FlashLogsCount.ToArray();
                FlashLogsVal1 = Fly.FlashLogsVal1.ToArray();
                FlashLogsVal2 = Fly.FlashLogsVal2.ToArray();
                FlashLogsVal3 = Fly.FlashLogsVal3.ToArray();
                FlashLogsVal4 = Fly.FlashLogsVal4.ToArray();
                FlashLogsVal5 = Fly.FlashLogsVal5.ToArray();
                FlashLogsVal6 = Fly.FlashLogsVal6.ToArray();
                FlashLogsVal7 = Fly.FlashLogsVal7.ToArray();
                FlashLogsVal8 = Fly.FlashLogsVal8.ToArray();
                FlashLogsVal9 = Fly.FlashLogsVal9.ToArray();
                FlashLogsVal10 = Fly.FlashLogsVal10.ToArray();
                FlashLogsVal11 = Fly.FlashLogsVal11.ToArray();
                FlashLogsVal12 = Fly.FlashLogsVal12.ToArray();
                FlashLogsLenght = Fly.FlashLogsLenght;
                FlashLastReadIndex = Fly.FlashLastReadIndex;

                if (!IsVibrationGraph)
                {
                    TitleGraph = "Recorded Log number " + FatTree.SelectedFATFile + " - " + MainWindow.FwVersion;
                    TitleGraphVib = "Recorded Log number " + FatTree.SelectedFATFile + " - " + MainWindow.FwVersion;
                    LineChart1.Title = TitleGraph;
                    LineChartVibs.Title = TitleGraphVib;
                    RTReadVibrationStart.IsEnabled = true;
                    TimerFlash.Start();
                }
                else
                {
                    TitleGraph = "Recorded Log number " + FatTree.SelectedFATFile + " - " + MainWindow.FwVersion;
                    TitleGraphVib = "Recorded Log number " + FatTree.SelectedFATFile + " - " + MainWindow.FwVersion;
                    LineChart1.Title = TitleGraph;
                    LineChartVibs.Title = TitleGraphVib;
                    
                    TimerFlashVibs.Start();
                }
            }

            // The device and cached paths both end by turning AutoRefresh back on and hiding the
            // read animation.
            b.Info.AutoRefresh = true;
            GifRead.Visibility = Visibility.Collapsed;
            
        }




        /// <summary>
        /// Static stream parser for the log table, active only while IsFlashFATLogs is set. After
        /// the 10-byte header, odd positions park a byte in TmpReadByte, and even positions 2-28
        /// combine it with the current byte into FlashLogsFATFile[position/2 - 1], fourteen entries
        /// in all; position 6, for example, fills entry 2.
        /// </summary>
        public static bool AddArrayDataFlashFAT(Byte bReceive)
        {
            if (!IsFlashFATLogs) return false;

            // watchdog is set for each byte while active, header bytes included.
            watchdog = true;

            ReadByte++;

            if (IsStartPacket)
            {
                if (ReadByte == 10)
                {
                    ReadByte = 0;
                    IsStartPacket = false;
                }

                // Header bytes return false; every byte after the header returns true.
                return false; 
            }

            if ((ReadByte % 2) == 0)
            {

                if (ReadByte == 2)
                {
                    FlashLogsFATFile[0] = ConvertValue(TmpReadByte, bReceive);
                }

                if (ReadByte == 4)
                {
                    FlashLogsFATFile[1] = ConvertValue(TmpReadByte, bReceive);
                }
                else if (ReadByte == 6)
                {
                    FlashLogsFATFile[2] = ConvertValue(TmpReadByte, bReceive);
                }
                else if (ReadByte == 8)
                {
                    FlashLogsFATFile[3] = ConvertValue(TmpReadByte, bReceive);
                }
                else if (ReadByte == 10)
                {
                    FlashLogsFATFile[4] = ConvertValue(TmpReadByte, bReceive);
                }
                else if (ReadByte == 12)
                {
                    FlashLogsFATFile[5] = ConvertValue(TmpReadByte, bReceive);
                }
                else if (ReadByte == 14)
                {
                    FlashLogsFATFile[6] = ConvertValue(TmpReadByte, bReceive);
                }
                else if (ReadByte == 16)
                {
                    FlashLogsFATFile[7] = ConvertValue(TmpReadByte, bReceive);
                }
                else if (ReadByte == 18)
                {
                    FlashLogsFATFile[8] = ConvertValue(TmpReadByte, bReceive);
                }
                else if (ReadByte == 20)
                {
                    FlashLogsFATFile[9] = ConvertValue(TmpReadByte, bReceive);
                }
                else if (ReadByte == 22)
                {
                    FlashLogsFATFile[10] = ConvertValue(TmpReadByte, bReceive);
                }
                else if (ReadByte == 24)
                {
                    FlashLogsFATFile[11] = ConvertValue(TmpReadByte, bReceive);
                }
                else if (ReadByte == 26)
                {
                    FlashLogsFATFile[12] = ConvertValue(TmpReadByte, bReceive);
                }
                else if (ReadByte == 28)
                {
                    FlashLogsFATFile[13] = ConvertValue(TmpReadByte, bReceive);
                }


            }
            else
            {
                // The first byte of each pair waits in TmpReadByte until the even position that
                // follows combines it with the next byte.
                TmpReadByte = bReceive;
            }

            // Position 29 ends the table: the parser turns itself off, FlashLogsLenght counts one
            // table, and TimerFlashFAT starts so that its tick opens the picker.
            if (ReadByte == 29)
            {
                ReadByte = 0;
                FlashLogsLenght++;
                IsFlashFATLogs = false;
                TimerFlashFAT.Start();

                return true;
            }

            return true;
        }


    }
}
