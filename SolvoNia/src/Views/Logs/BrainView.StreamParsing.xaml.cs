/*
 * Decodes the byte stream from the serial packet channel into per-channel sample arrays, both for
 * live real-time capture and for downloading recorded flash logs, and trims old points from chart
 * series. Each parser is a static state machine that handles one byte per call. They share the
 * ReadByte position counter, the IsStartPacket flag and the TmpReadByte temporaries: header bytes
 * are consumed first, then fixed-length records whose two- or four-byte fields are assembled from
 * the temporaries and scaled as raw * Mul + Add. FLDownload_Click resets that shared state before
 * it installs AddArrayDataFlash as the channel's StreamReceived handler, so the first byte to
 * arrive is parsed as header.
 */
using System.Windows;
using System.Windows.Controls;
using SolvoNia.ViewModels;
using SolvoNia.Resources;
using MindFusion.RealTimeCharting.Wpf;


namespace SolvoNia.Views.Logs
{
    /// <summary>
    /// Interaction logic for BrainView.xaml
    /// </summary>
    public partial class BrainView : UserControl
    {
        /// <summary>
        /// Drops the oldest block of MaxLenFlash points once the series holds more than that many
        /// and the last point of that block has an X left of the X axis origin. For example, with
        /// MaxLenFlash 500 and 700 points whose index-499 X is below the origin, indices 0–499 are
        /// removed and 200 points remain.
        /// </summary>
        private void DisposeOldData(Series series)
        {
            if (series.Data.Count > MaxLenFlash && series.Data[MaxLenFlash - 1].X < RealChart1.XAxis.Origin)
            {
                series.Data.RemoveRange(0, MaxLenFlash);
            }
        }

        /// <summary>
        /// Consumes one byte of a real-time stream. It returns true when the byte was taken as
        /// record data, or when the buffer is already full. It returns false when real-time mode is
        /// off or the byte belongs to the 11-byte start header. A record is 25 bytes: odd positions
        /// 1–23 park the first byte of a pair in TmpReadByte, each even position completes a field,
        /// and position 25 closes the record.
        /// </summary>
        public static bool AddArrayData(byte bReceive)
        {
            if (!IsRealTime) return false;

            // Set before the buffer-full check, so bytes still count as activity even when they
            // are discarded.
            watchdog = true;

            // Once currCountRead reaches MAX_BUFFER, the byte is ignored without advancing
            // ReadByte, so nothing is written past the arrays' last filled slot.
            if (currCountRead >= MAX_BUFFER) return true;

            ReadByte++;

            // ReadByte is incremented before this test, so the reset happens on the 11th byte
            // after IsStartPacket was set; the following byte then becomes record position 1.
            if (IsStartPacket)
            {
                if (ReadByte == 11)
                {
                    ReadByte = 0;
                    IsStartPacket = false;
                }
                return false;
            }

            // Each even position completes a field from TmpReadByte (the preceding odd byte) and
            // the current byte: positions 4, 6, …, 22 fill channels 1–10 in order, and 24 fills
            // channel 12.
            if (ReadByte % 2 == 0)
            {
                if (ReadByte == 2)
                {
                    // Position 2 decodes nothing, because the time axis is derived from the record
                    // index. For example, record 3 with FramerateMultipler 2 gets 3 * 2 * 1000 =
                    // 6000.
                    RealTimeLogsCount[currCountRead] = currCountRead * FramerateMultipler * 1000;
                }
                else if (ReadByte == 4)
                {
                    // RealTimeType1 selects the decoding: 0 uses ConvertValue on the two bytes,
                    // and any other value uses ConvertValueInt16.
                    if (RealTimeType1 == 0) RealTimeLogsVal1[currCountRead] = ConvertValue(TmpReadByte, bReceive);
                    else RealTimeLogsVal1[currCountRead] = ConvertValueInt16(TmpReadByte, bReceive);

                    // Scaling is applied in place after decoding, as raw * RealTimeMul1 +
                    // RealTimeAdd1. For example, raw 200 with multiplier 0.5 and adder 10 stores
                    // 110. Channels 2–10 and 12 below repeat this pattern with their own type,
                    // multiplier and adder.
                    RealTimeLogsVal1[currCountRead] = RealTimeLogsVal1[currCountRead] * RealTimeMul1 + RealTimeAdd1;
                }
                else if (ReadByte == 6)
                {
                    if (RealTimeType2 == 0) RealTimeLogsVal2[currCountRead] = ConvertValue(TmpReadByte, bReceive);
                    else RealTimeLogsVal2[currCountRead] = ConvertValueInt16(TmpReadByte, bReceive);

                    RealTimeLogsVal2[currCountRead] = RealTimeLogsVal2[currCountRead] * RealTimeMul2 + RealTimeAdd2;
                }
                else if (ReadByte == 8)
                {
                    if (RealTimeType3 == 0) RealTimeLogsVal3[currCountRead] = ConvertValue(TmpReadByte, bReceive);
                    else RealTimeLogsVal3[currCountRead] = ConvertValueInt16(TmpReadByte, bReceive);

                    RealTimeLogsVal3[currCountRead] = RealTimeLogsVal3[currCountRead] * RealTimeMul3 + RealTimeAdd3;
                }
                else if (ReadByte == 10)
                {
                    if (RealTimeType4 == 0) RealTimeLogsVal4[currCountRead] = ConvertValue(TmpReadByte, bReceive);
                    else RealTimeLogsVal4[currCountRead] = ConvertValueInt16(TmpReadByte, bReceive);

                    RealTimeLogsVal4[currCountRead] = RealTimeLogsVal4[currCountRead] * RealTimeMul4 + RealTimeAdd4;
                }
                else if (ReadByte == 12)
                {
                    if (RealTimeType5 == 0) RealTimeLogsVal5[currCountRead] = ConvertValue(TmpReadByte, bReceive);
                    else RealTimeLogsVal5[currCountRead] = ConvertValueInt16(TmpReadByte, bReceive);

                    RealTimeLogsVal5[currCountRead] = RealTimeLogsVal5[currCountRead] * RealTimeMul5 + RealTimeAdd5;
                }
                else if (ReadByte == 14)
                {
                    if (RealTimeType6 == 0) RealTimeLogsVal6[currCountRead] = ConvertValue(TmpReadByte, bReceive);
                    else RealTimeLogsVal6[currCountRead] = ConvertValueInt16(TmpReadByte, bReceive);

                    RealTimeLogsVal6[currCountRead] = RealTimeLogsVal6[currCountRead] * RealTimeMul6 + RealTimeAdd6;
                }
                else if (ReadByte == 16)
                {
                    if (RealTimeType7 == 0) RealTimeLogsVal7[currCountRead] = ConvertValue(TmpReadByte, bReceive);
                    else RealTimeLogsVal7[currCountRead] = ConvertValueInt16(TmpReadByte, bReceive);

                    RealTimeLogsVal7[currCountRead] = RealTimeLogsVal7[currCountRead] * RealTimeMul7 + RealTimeAdd7;
                }
                else if (ReadByte == 18)
                {
                    if (RealTimeType8 == 0) RealTimeLogsVal8[currCountRead] = ConvertValue(TmpReadByte, bReceive);
                    else RealTimeLogsVal8[currCountRead] = ConvertValueInt16(TmpReadByte, bReceive);

                    RealTimeLogsVal8[currCountRead] = RealTimeLogsVal8[currCountRead] * RealTimeMul8 + RealTimeAdd8;
                }
                else if (ReadByte == 20)
                {
                    if (RealTimeType9 == 0) RealTimeLogsVal9[currCountRead] = ConvertValue(TmpReadByte, bReceive);
                    else RealTimeLogsVal9[currCountRead] = ConvertValueInt16(TmpReadByte, bReceive);

                    RealTimeLogsVal9[currCountRead] = RealTimeLogsVal9[currCountRead] * RealTimeMul9 + RealTimeAdd9;
                }
                else if (ReadByte == 22)
                {
                    if (RealTimeType10 == 0) RealTimeLogsVal10[currCountRead] = ConvertValue(TmpReadByte, bReceive);
                    else RealTimeLogsVal10[currCountRead] = ConvertValueInt16(TmpReadByte, bReceive);

                    RealTimeLogsVal10[currCountRead] = RealTimeLogsVal10[currCountRead] * RealTimeMul10 + RealTimeAdd10;
                }
                else if (ReadByte == 24)
                {
                    if (RealTimeType12 == 0) RealTimeLogsVal12[currCountRead] = ConvertValue(TmpReadByte, bReceive);
                    else RealTimeLogsVal12[currCountRead] = ConvertValueInt16(TmpReadByte, bReceive);

                    RealTimeLogsVal12[currCountRead] = RealTimeLogsVal12[currCountRead] * RealTimeMul12 + RealTimeAdd12;
                }
            }
            else
            {
                // Odd positions other than 25 only buffer the first byte of the next pair.
                if (ReadByte != 25)
                {
                    TmpReadByte = bReceive;
                }
                else
                {
                    // Position 25 ends the record: the just-completed sample of channels 1–10 is
                    // copied to the RealTimeVal fields before currCountRead advances, because
                    // afterwards the index points at the next, still empty slot.
                    RealTimeVal1 = RealTimeLogsVal1[currCountRead];
                    RealTimeVal2 = RealTimeLogsVal2[currCountRead];
                    RealTimeVal3 = RealTimeLogsVal3[currCountRead];
                    RealTimeVal4 = RealTimeLogsVal4[currCountRead];
                    RealTimeVal5 = RealTimeLogsVal5[currCountRead];
                    RealTimeVal6 = RealTimeLogsVal6[currCountRead];
                    RealTimeVal7 = RealTimeLogsVal7[currCountRead];
                    RealTimeVal8 = RealTimeLogsVal8[currCountRead];
                    RealTimeVal9 = RealTimeLogsVal9[currCountRead];
                    RealTimeVal10 = RealTimeLogsVal10[currCountRead];
                    currCountRead++;
                    // Resetting ReadByte makes the next byte position 1 of a new record.
                    // IsStartPacket stays false, so the header is not skipped again until
                    // something sets that flag.
                    ReadByte = 0;
                    // IsRealTimeVib selects which of the two timers is started after each
                    // completed record.
                    if (!IsRealTimeVib) TimerRealTime.Start();
                    else TimerVibs.Start();
                }
            }
            return true;
        }

        /// <summary>
        /// Consumes one byte of a flash-log download. It returns false when flash mode is off or
        /// the byte is part of the 28-byte header, and true otherwise. Each record is 31 bytes: a
        /// four-byte counter at positions 1–4, two-byte channels 1–10 at 5–24, a four-byte channel
        /// 11 at 25–28, a two-byte channel 12 at 29–30, and a final byte at 31 that only closes the
        /// record.
        /// </summary>
        public static bool AddArrayDataFlash(byte bReceive)
        {
            if (!IsFlashLogs) return false;

            watchdog = true;

            ReadByte++;

            // Header layout as read here: positions 1–10 are skipped, 11–14 form the four-byte
            // FlashLogLenghtPacket, 15 is the sample rate, and 16–27 fill the twelve
            // FlashLogVariable entries that SaveLogs later uses to look up each channel's
            // definition.
            if (IsStartPacket)
            {
                if (ReadByte == 11) TmpReadByte = bReceive;   // File size byte2
                if (ReadByte == 12) TmpReadByte1 = bReceive;  // File size byte3
                if (ReadByte == 13) TmpReadByte2 = bReceive;  // File size byte4
                if (ReadByte == 14) FlashLogLenghtPacket = ConvertValue(TmpReadByte, TmpReadByte1, TmpReadByte2, bReceive);
                if (ReadByte == 15) FlashLogSampleRate = bReceive;
                if (ReadByte >= 16 & ReadByte <= 27) FlashLogVariable[ReadByte - 16] = bReceive;

                // Position 28 ends the header: TimerFlashLoadVar is started, and ReadByte, the
                // temporaries and EndFF are cleared so record parsing begins at position 1.
                if (ReadByte == 28)
                {
                    TimerFlashLoadVar.Start();
                    ReadByte = 0;
                    IsStartPacket = false;
                    TmpReadByte1 = 0;
                    TmpReadByte2 = 0;
                    EndFF = 0;
                }
                return false;
            }

            if (ReadByte % 2 == 0)
            {
                if (ReadByte == 2)
                {
                    TmpReadByte1 = bReceive;
                }
                else if (ReadByte == 4)
                {
                    // Positions 1–4 assemble the record counter from TmpReadByte, TmpReadByte1,
                    // TmpReadByte2 and the current byte, which are filled at positions 1, 2 and 3.
                    FlashLogsCount[FlashLogsLenght] = ConvertValue(TmpReadByte, TmpReadByte1, TmpReadByte2, bReceive);
                    // The outer test keeps the first record from reading index -1. When the
                    // counter drops by more than 500 from the previous record, TimerFlash is
                    // started. For example, previous 12000 and current 11000 gives 1000 > 500. A
                    // rising counter, or a drop of 500 or less, does nothing.
                    if (FlashLogsLenght > 0) if (FlashLogsCount[FlashLogsLenght - 1] - FlashLogsCount[FlashLogsLenght] > 500) TimerFlash.Start();
                }
                else if (ReadByte == 6)
                {
                    // Uses the same decode-then-scale scheme as the real-time parser, with
                    // FlashType1 selecting the conversion.
                    if (FlashType1 == 0) FlashLogsVal1[FlashLogsLenght] = ConvertValue(TmpReadByte, bReceive);
                    else FlashLogsVal1[FlashLogsLenght] = ConvertValueInt16(TmpReadByte, bReceive);

                    // A pair of two 0xFF bytes is not scaled: the raw decoded value stays in the
                    // array and EndTrasmission(2) is called instead, while any other pair is
                    // scaled and clears EndFF. The non-short-circuit | gives the same result as ||
                    // for these comparisons. Channels 2–10 and 12 repeat this check.
                    if (TmpReadByte != 0xFF | bReceive != 0xFF)
                    {
                        FlashLogsVal1[FlashLogsLenght] = FlashLogsVal1[FlashLogsLenght] * FlashMul1 + FlashAdd1;
                        EndFF = 0;
                    }
                    else EndTrasmission(2);
                }
                else if (ReadByte == 8)
                {
                    if (FlashType2 == 0) FlashLogsVal2[FlashLogsLenght] = ConvertValue(TmpReadByte, bReceive);
                    else FlashLogsVal2[FlashLogsLenght] = ConvertValueInt16(TmpReadByte, bReceive);

                    if (TmpReadByte != 0xFF | bReceive != 0xFF)
                    {
                        FlashLogsVal2[FlashLogsLenght] = FlashLogsVal2[FlashLogsLenght] * FlashMul2 + FlashAdd2;
                        EndFF = 0;
                    }
                    else EndTrasmission(2);
                }
                else if (ReadByte == 10)
                {
                    if (FlashType3 == 0) FlashLogsVal3[FlashLogsLenght] = ConvertValue(TmpReadByte, bReceive);
                    else FlashLogsVal3[FlashLogsLenght] = ConvertValueInt16(TmpReadByte, bReceive);

                    if (TmpReadByte != 0xFF | bReceive != 0xFF)
                    {
                        FlashLogsVal3[FlashLogsLenght] = FlashLogsVal3[FlashLogsLenght] * FlashMul3 + FlashAdd3;
                        EndFF = 0;
                    }
                    else EndTrasmission(2);
                }
                else if (ReadByte == 12)
                {
                    if (FlashType4 == 0) FlashLogsVal4[FlashLogsLenght] = ConvertValue(TmpReadByte, bReceive);
                    else FlashLogsVal4[FlashLogsLenght] = ConvertValueInt16(TmpReadByte, bReceive);

                    if (TmpReadByte != 0xFF | bReceive != 0xFF)
                    {
                        FlashLogsVal4[FlashLogsLenght] = FlashLogsVal4[FlashLogsLenght] * FlashMul4 + FlashAdd4;
                        EndFF = 0;
                    }
                    else EndTrasmission(2);
                }
                else if (ReadByte == 14)
                {
                    if (FlashType5 == 0) FlashLogsVal5[FlashLogsLenght] = ConvertValue(TmpReadByte, bReceive);
                    else FlashLogsVal5[FlashLogsLenght] = ConvertValueInt16(TmpReadByte, bReceive);

                    if (TmpReadByte != 0xFF | bReceive != 0xFF)
                    {
                        FlashLogsVal5[FlashLogsLenght] = FlashLogsVal5[FlashLogsLenght] * FlashMul5 + FlashAdd5;
                        EndFF = 0;
                    }
                    else EndTrasmission(2);
                }
                else if (ReadByte == 16)
                {
                    if (FlashType6 == 0) FlashLogsVal6[FlashLogsLenght] = ConvertValue(TmpReadByte, bReceive);
                    else FlashLogsVal6[FlashLogsLenght] = ConvertValueInt16(TmpReadByte, bReceive);

                    if (TmpReadByte != 0xFF | bReceive != 0xFF)
                    {
                        FlashLogsVal6[FlashLogsLenght] = FlashLogsVal6[FlashLogsLenght] * FlashMul6 + FlashAdd6;
                        EndFF = 0;
                    }
                    else EndTrasmission(2);
                }
                else if (ReadByte == 18)
                {
                    if (FlashType7 == 0) FlashLogsVal7[FlashLogsLenght] = ConvertValue(TmpReadByte, bReceive);
                    else FlashLogsVal7[FlashLogsLenght] = ConvertValueInt16(TmpReadByte, bReceive);

                    if (TmpReadByte != 0xFF | bReceive != 0xFF)
                    {
                        FlashLogsVal7[FlashLogsLenght] = FlashLogsVal7[FlashLogsLenght] * FlashMul7 + FlashAdd7;
                        EndFF = 0;
                    }
                    else EndTrasmission(2);
                }
                else if (ReadByte == 20)
                {
                    if (FlashType8 == 0) FlashLogsVal8[FlashLogsLenght] = ConvertValue(TmpReadByte, bReceive);
                    else FlashLogsVal8[FlashLogsLenght] = ConvertValueInt16(TmpReadByte, bReceive);

                    if (TmpReadByte != 0xFF | bReceive != 0xFF)
                    {
                        FlashLogsVal8[FlashLogsLenght] = FlashLogsVal8[FlashLogsLenght] * FlashMul8 + FlashAdd8;
                        EndFF = 0;
                    }
                    else EndTrasmission(2);
                }
                else if (ReadByte == 22)
                {
                    if (FlashType9 == 0) FlashLogsVal9[FlashLogsLenght] = ConvertValue(TmpReadByte, bReceive);
                    else FlashLogsVal9[FlashLogsLenght] = ConvertValueInt16(TmpReadByte, bReceive);

                    if (TmpReadByte != 0xFF | bReceive != 0xFF)
                    {
                        FlashLogsVal9[FlashLogsLenght] = FlashLogsVal9[FlashLogsLenght] * FlashMul9 + FlashAdd9;
                        EndFF = 0;
                    }
                    else EndTrasmission(2);
                }
                else if (ReadByte == 24)
                {
                    if (FlashType10 == 0) FlashLogsVal10[FlashLogsLenght] = ConvertValue(TmpReadByte, bReceive);
                    else FlashLogsVal10[FlashLogsLenght] = ConvertValueInt16(TmpReadByte, bReceive);

                    if (TmpReadByte != 0xFF | bReceive != 0xFF)
                    {
                        FlashLogsVal10[FlashLogsLenght] = FlashLogsVal10[FlashLogsLenght] * FlashMul10 + FlashAdd10;
                        EndFF = 0;
                    }
                    else EndTrasmission(2);

                }
                else if (ReadByte == 26)
                {
                    // Position 26 is the second byte of the four-byte channel 11 field; positions
                    // 25 and 27 fill TmpReadByte and TmpReadByte2 in the odd branch.
                    TmpReadByte1 = bReceive;
                }
                else if (ReadByte == 28)
                {
                    // Channel 11 counts as all-0xFF only when all four bytes are 0xFF, and in that
                    // case EndTrasmission receives 4 instead of 2.
                    FlashLogsVal11[FlashLogsLenght] = ConvertValue(TmpReadByte, TmpReadByte1, TmpReadByte2, bReceive);

                    if (TmpReadByte != 0xFF | TmpReadByte1 != 0xFF | TmpReadByte2 != 0xFF | bReceive != 0xFF)
                    {
                        FlashLogsVal11[FlashLogsLenght] = FlashLogsVal11[FlashLogsLenght] * FlashMul11 + FlashAdd11;
                        EndFF = 0;
                    }
                    else EndTrasmission(4);

                    TmpReadByte = 0;
                    TmpReadByte1 = 0;
                    TmpReadByte2 = 0;
                }
                else if (ReadByte == 30)
                {
                    if (FlashType12 == 0) FlashLogsVal12[FlashLogsLenght] = ConvertValue(TmpReadByte, bReceive);
                    else FlashLogsVal12[FlashLogsLenght] = ConvertValueInt16(TmpReadByte, bReceive);

                    if (TmpReadByte != 0xFF | bReceive != 0xFF)
                    {
                        FlashLogsVal12[FlashLogsLenght] = FlashLogsVal12[FlashLogsLenght] * FlashMul12 + FlashAdd12;
                        EndFF = 0;
                    }
                    else EndTrasmission(2);
                }
            }
            else
            {
                // Odd positions go to the temporaries: 1 and 25 start a four-byte field in
                // TmpReadByte, 3 and 27 fill TmpReadByte2, and every other odd position except 31
                // buffers the first byte of a two-byte pair.
                if (ReadByte == 1 | ReadByte == 3)
                {
                    if (ReadByte == 1) TmpReadByte = bReceive;
                    else TmpReadByte2 = bReceive;
                }
                else if (ReadByte == 25 | ReadByte == 27)
                {
                    if (ReadByte == 25) TmpReadByte = bReceive;
                    else TmpReadByte2 = bReceive;
                }
                else if (ReadByte == 31)
                {
                    // Position 31 closes the record: its byte is not stored, and FlashLogsLenght
                    // advances to the next slot.
                    ReadByte = 0;
                    FlashLogsLenght++;

                    // Reaching MAX_BUFFER records starts TimerFlash and warns the user. The test
                    // is equality, so it fires once, on the record that fills the buffer.
                    if (FlashLogsLenght == MAX_BUFFER)
                    {
                        TimerFlash.Start();                        
                        MessageBox.Show(Resource.LogsOutBufferFlash, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);                        
                    }
                }
                else TmpReadByte = bReceive;
            }
            return true;
        }

        /// <summary>
        /// Starts a flash-log download. It shows the progress indicator and resets labels and
        /// captions, then clears the shared parser state: IsFlashLogs on, IsStartPacket on so the
        /// 28-byte header is parsed first, and the record and byte counters at zero. Only then does
        /// it point the packet channel at AddArrayDataFlash and switch the view model to log
        /// download. Disabling FLDownload stops a second click from resetting the counters
        /// mid-stream. Nothing happens when DataContext is not a BrainViewModel.
        /// </summary>
        private void FLDownload_Click(object sender, RoutedEventArgs e)
        {
            BrainViewModel Viewmodel = DataContext as BrainViewModel;
            if (Viewmodel == null) return;

            //Show the gif who show that the logs are reading.
            GifRead.Visibility = Visibility.Visible;
            lblTimeLogs2.Content = "0 sec.";
            lblTimeLogs.Content = "0 sec.";
            
            //Variable to graphic captions
            TitleGraph = "Recorded Log number";
            TitleGraphVib = "Recorded Log number";

            //variable to load logs from memory info
            FLDownload.IsEnabled = false;
            pbFlashStatus.Value = 0;
            IsFlashLogs = true;
            IsStartPacket = true;
            FlashLogsLenght = 0;
            
            ReadByte = 0;
            FlashLastReadIndex = 0;
            
            // this is to start stream information, when the structures is saved in USB
            Viewmodel.IsLogDownload = true;
            SolvoNia.Communication.PacketChannel.StreamReceived = AddArrayDataFlash;
            Viewmodel.SerialUsage = SerialUsage.DownloadLogs;

            //start a timer to watchdog.
            watchdogTimer.Start();
        }
    }
}
