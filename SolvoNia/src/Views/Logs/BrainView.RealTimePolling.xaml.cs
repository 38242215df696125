/*
 * Builds the per-channel log definitions, then runs the real-time polling used by this view: a
 * sample-rate timer, per-channel real-time sampling and vibration spectra. Vibration frames arrive
 * either from TimerVibrationProtocol_Tick, which asks the view model for a whole frame, or byte by
 * byte through AddArrayDataVibs. Both paths pack each frame into the same FlashLogsVal11,
 * FlashLogsVal12 and FlashLogsCount arrays at FlashLastReadIndex, stamp them with
 * VibrationsRealtimeTime and start TimerVibs2. RTStartVib2_Click resets that shared state before
 * polling starts, and RTStopVib2_Click clears IsRealTimeVib2 so the byte parser stops accepting
 * input.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using SolvoNia.Resources;
using SolvoNia.ViewModels;

namespace SolvoNia.Views.Logs
{
    /// <summary>
    /// Interaction logic for BrainView.xaml
    /// </summary>
    public partial class BrainView
    {
        #region Properties
       
        /// <summary>
        /// Imposta i valori di default dei log per i programmatori del firmware.
        /// </summary>
        /// <param name="IsDebug">True se debug è attivo.</param>
        private void SetDelelopersValue(bool IsDebug)
        {
            // Both branches overwrite the same 16 slots (1–6, 8–11, 26, 27, 52–54 and 69); every
            // other slot of LogsArrayDefinition keeps whatever it already held. When IsDebug is
            // true, every entry uses Multiplier 1, Adder 0 and a ±35000 range with Scale 5000.
            if (IsDebug)
            {
                // The first twelve debug entries do not set RndVal or RndValOffSet, so those two
                // fields keep the LogDefinition defaults rather than the values the non-debug
                // branch gives them.
                LogsArrayDefinition[1] = new LogDefinition { index = 2, Name = Resource.LogsNameRxRoll, TypeVariable = 1, Multiplier = 1, MinVal = -35000, MaxVal = 35000, Scale = 5000, Adder = 0, Discard = 1500, nDiscardPeak = 2, DiscardGradient = 300000};
                LogsArrayDefinition[2] = new LogDefinition { index = 3, Name = Resource.LogsNameRxNick, TypeVariable = 1, Multiplier = 1, MinVal = -35000, MaxVal = 35000, Scale = 5000, Adder = 0, Discard = 1500, nDiscardPeak = 2, DiscardGradient = 300000 };
                LogsArrayDefinition[3] = new LogDefinition { index = 4, Name = Resource.LogsNameRxTail, TypeVariable = 1, Multiplier = 1, MinVal = -35000, MaxVal = 35000, Scale = 5000, Adder = 0, Discard = 1500, nDiscardPeak = 2, DiscardGradient = 300000 };
                LogsArrayDefinition[4] = new LogDefinition { index = 5, Name = Resource.LogsNameRxPitch, TypeVariable = 1, Multiplier = 1, MinVal = -35000, MaxVal = 35000, Scale = 5000, Adder = 0, Discard = 1500, nDiscardPeak = 2, DiscardGradient = 300000 };
                // The throttle channel is the only one in either branch whose DiscardGradient is
                // 1000000 instead of 300000.
                LogsArrayDefinition[5] = new LogDefinition { index = 6, Name = Resource.LogsNameRxThrottle, TypeVariable = 1, Multiplier = 1, MinVal = -35000, MaxVal = 35000, Scale = 5000, Adder = 0, Discard = 1500, nDiscardPeak = 2, DiscardGradient = 1000000 };
                LogsArrayDefinition[6] = new LogDefinition { index = 7, Name = "RxB-Aux1 %", TypeVariable = 1, Multiplier = 1, MinVal = -35000, MaxVal = 35000, Scale = 5000, Adder = 0, Discard = 1500, nDiscardPeak = 2, DiscardGradient = 300000 };
                LogsArrayDefinition[8] = new LogDefinition { index = 9, Name = Resource.LogsNameSwashRoll, TypeVariable = 1, Multiplier = 1, MinVal = -35000, MaxVal = 35000, Scale = 5000, Adder = 0, Discard = 1500, nDiscardPeak = 2, DiscardGradient = 300000 };
                LogsArrayDefinition[9] = new LogDefinition { index = 10, Name = Resource.LogsNameSwashNick, TypeVariable = 1, Multiplier = 1, MinVal = -35000, MaxVal = 35000, Scale = 5000, Adder = 0, Discard = 1500, nDiscardPeak = 2, DiscardGradient = 300000 };
                LogsArrayDefinition[10] = new LogDefinition { index = 11, Name = "PitchOut", TypeVariable = 1, Multiplier = 1, MinVal = -35000, MaxVal = 35000, Scale = 5000, Adder = 0, Discard = 1500, nDiscardPeak = 2, DiscardGradient = 300000 };
                LogsArrayDefinition[11] = new LogDefinition { index = 12, Name = Resource.LogsNameThrottleOut, TypeVariable = 1, Multiplier = 1, MinVal = -35000, MaxVal = 35000, Scale = 5000, Adder = 0, Discard = 1500, nDiscardPeak = 2, DiscardGradient = 300000 };
                LogsArrayDefinition[26] = new LogDefinition { index = 27, Name = "Rx/SwTailGain %", TypeVariable = 1, Multiplier = 1, MinVal = -35000, MaxVal = 35000, Scale = 5000, Adder = 0, Discard = 1500, nDiscardPeak = 2, DiscardGradient = 300000 };
                LogsArrayDefinition[27] = new LogDefinition { index = 28, Name = "TailOut", TypeVariable = 1, Multiplier = 1, MinVal = -35000, MaxVal = 35000, Scale = 5000, Adder = 0, Discard = 1500, nDiscardPeak = 2, DiscardGradient = 300000 };
                 
                //Vibration
                LogsArrayDefinition[52] = new LogDefinition { index = 61, Name = "X-Acceleration", TypeVariable = 1, Multiplier = 1, MinVal = -35000, MaxVal = 35000, Scale = 5000, Adder = 0, Discard = 470, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 15000, RndValOffSet = 1000 };
                LogsArrayDefinition[53] = new LogDefinition { index = 62, Name = "Y-Acceleration", TypeVariable = 1, Multiplier = 1, MinVal = -35000, MaxVal = 35000, Scale = 5000, Adder = 0, Discard = 470, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 15000, RndValOffSet = 1000 };
                LogsArrayDefinition[54] = new LogDefinition { index = 63, Name = "Z-Acceleration", TypeVariable = 1, Multiplier = 1, MinVal = -35000, MaxVal = 35000, Scale = 5000, Adder = 0, Discard = 470, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 15000, RndValOffSet = 1000 };
                // For slots 1–27 the index field is the slot plus one, but slots 52–54 carry 61–63
                // and slot 69 carries 78. Do not derive one from the other. These four entries
                // also use Discard 470 instead of 1500.
                LogsArrayDefinition[69] = new LogDefinition { index = 78, Name = "Ext. std. PWM Input %", TypeVariable = 1, Multiplier = 1, MinVal = -35000, MaxVal = 35000, Scale = 5000, Adder = 0, Discard = 470, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 15000, RndValOffSet = 1000 };
            }
            else
            {
                // Non-debug entries use fractional multipliers and ranges of ±120 with Scale 20.
                // Discard shrinks accordingly: 1.2 here against 1500 in the debug branch.
                LogsArrayDefinition[1] = new LogDefinition { index = 2, Name = Resource.LogsNameRxRoll, TypeVariable = 1, Multiplier = 0.003513572579517451, MinVal = -120, MaxVal = 120, Scale = 20, Adder = 0, Discard = 1.2, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 0, RndValOffSet = 1000 };
                LogsArrayDefinition[2] = new LogDefinition { index = 3, Name = Resource.LogsNameRxNick, TypeVariable = 1, Multiplier = 0.003513572579517451, MinVal = -120, MaxVal = 120, Scale = 20, Adder = 0, Discard = 1.2, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 0, RndValOffSet = 1000 };
                LogsArrayDefinition[3] = new LogDefinition { index = 4, Name = Resource.LogsNameRxTail, TypeVariable = 1, Multiplier = 0.003513572579517451, MinVal = -120, MaxVal = 120, Scale = 20, Adder = 0, Discard = 1.2, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 0, RndValOffSet = 1000 };
                LogsArrayDefinition[4] = new LogDefinition { index = 5, Name = Resource.LogsNameRxPitch, TypeVariable = 1, Multiplier = 0.003513572579517451, MinVal = -120, MaxVal = 120, Scale = 20, Adder = 0, Discard = 1.2, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 15000, RndValOffSet = 1000 };
                // Both throttle channels (slots 5 and 11) use a −10 to 110 range, Scale 10, Adder
                // 50.65 and Discard 0.6, unlike the symmetric ±120 channels.
                LogsArrayDefinition[5] = new LogDefinition { index = 6, Name = Resource.LogsNameRxThrottle, TypeVariable = 1, Multiplier = 0.0017439794051164, MinVal = -10, MaxVal = 110, Scale = 10, Adder = 50.65, Discard = 0.6, nDiscardPeak = 2, DiscardGradient = 1000000, RndVal = 15000, RndValOffSet = 1000 };
                LogsArrayDefinition[6] = new LogDefinition { index = 7, Name = "RxB-Aux1 %", TypeVariable = 1, Multiplier = 0.003513572579517451, MinVal = -120, MaxVal = 120, Scale = 20, Adder = 0, Discard = 1.2, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 15000, RndValOffSet = 0 };
                LogsArrayDefinition[8] = new LogDefinition { index = 9, Name = Resource.LogsNameSwashRoll, TypeVariable = 1, Multiplier = 0.0030631145565023932, MinVal = -120, MaxVal = 120, Scale = 20, Adder = 0, Discard = 1.2, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 0, RndValOffSet = 1000 };
                LogsArrayDefinition[9] = new LogDefinition { index = 10, Name = Resource.LogsNameSwashNick, TypeVariable = 1, Multiplier = 0.0030631145565023932, MinVal = -120, MaxVal = 120, Scale = 20, Adder = 0, Discard = 1.2, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 0, RndValOffSet = 1000 };
                LogsArrayDefinition[10] = new LogDefinition { index = 11, Name = "PitchOut", TypeVariable = 1, Multiplier = 0.0030631145565023932, MinVal = -120, MaxVal = 120, Scale = 20, Adder = 0, Discard = 1.2, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 15000, RndValOffSet = 1000 };
                LogsArrayDefinition[11] = new LogDefinition { index = 12, Name = Resource.LogsNameThrottleOut, TypeVariable = 1, Multiplier = 0.0015488267637265, MinVal = -10, MaxVal = 110, Scale = 10, Adder = 50.65, Discard = 0.6, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 15000, RndValOffSet = 1000 };
                LogsArrayDefinition[26] = new LogDefinition { index = 27, Name = "Rx/SwTailGain %", TypeVariable = 1, Multiplier = 0.0035838440311078, MinVal = -120, MaxVal = 120, Scale = 20, Adder = 0, Discard = 1.2, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 15000, RndValOffSet = 0 };
                LogsArrayDefinition[27] = new LogDefinition { index = 28, Name = "TailOut", TypeVariable = 1, Multiplier = 0.0030631145565023932, MinVal = -120, MaxVal = 120, Scale = 20, Adder = 0, Discard = 1.2, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 0, RndValOffSet = 1000 };
                //Vibration
                LogsArrayDefinition[52] = new LogDefinition { index = 61, Name = "X-Acceleration", TypeVariable = 1, Multiplier = 0.0004885197850512946, MinVal = -18, MaxVal = 18, Scale = 3, Adder = 0, Discard = 0.01, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 15000, RndValOffSet = 1000 };
                LogsArrayDefinition[53] = new LogDefinition { index = 62, Name = "Y-Acceleration", TypeVariable = 1, Multiplier = 0.0004885197850512946, MinVal = -18, MaxVal = 18, Scale = 3, Adder = 0, Discard = 0.01, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 15000, RndValOffSet = 1000 };
                LogsArrayDefinition[54] = new LogDefinition { index = 63, Name = "Z-Acceleration", TypeVariable = 1, Multiplier = 0.0004885197850512946, MinVal = -18, MaxVal = 18, Scale = 3, Adder = 0, Discard = 0.01, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 15000, RndValOffSet = 1000 };
                // The three acceleration entries above use a ±18 range, Scale 3 and Discard 0.01.
                // The PWM input entry uses the same settings as the ±120 channels.
                LogsArrayDefinition[69] = new LogDefinition { index = 78, Name = "Ext. std. PWM Input %", TypeVariable = 1, Multiplier = 0.003513572579517451, MinVal = -120, MaxVal = 120, Scale = 20, Adder = 0, Discard = 1.2, nDiscardPeak = 2, DiscardGradient = 300000, RndVal = 0, RndValOffSet = 1000 };
            }
        }
        #endregion

        #region Timers
        
        /// <summary>
        /// Polls until the view model reports a sample rate. A non-zero SampleRate ends the
        /// polling; zero asks the device again, unless a log download is running.
        /// EnableLogInterface runs on every tick that has a BrainViewModel, whichever branch was
        /// taken.
        /// </summary>
        private void TimerSampleRate_Tick(object sender, EventArgs e)
        {
            var smodel = DataContext as BrainViewModel;
            if (smodel == null)
                return;
            if (smodel.SampleRate != 0)
            {
                // The timer is stopped before the refresh and the simulated click, so a download
                // started here is not triggered a second time by a later tick.
                TimerSampleRate.Stop();
                // When the ReadLogs tab is open, raising ClickEvent on DownloadEvents starts the
                // download exactly as a user click on that control would.
                smodel.RefreshSampleRate();
                if (ReadLogs.IsSelected)
                    DownloadEvents.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
            }
            else
            {
                // The timer is not stopped in this branch, so the next tick checks SampleRate
                // again.
                if (!smodel.IsLogDownload)
                    smodel.Info.ForceSampleRate();
            }
            EnableLogInterface(MainWindow.SerialNumber, MainWindow.Batch_Produzione);
        }
        #endregion

        #region Save config logs checkbox Real time
        /// <summary>
        /// Stores the state of the eleven real-time checkboxes as one string under the RTCheck key.
        /// This only changes MainWindow._configuration in memory; nothing here writes it out. The
        /// method does nothing while JumpSaveCFG is set.
        /// </summary>
        private void SaveCFG()
        {
            if (JumpSaveCFG) return;
            // Any exception, for example from the configuration object, is discarded, and the
            // setting is left as it was.
            try
                {
                    // Character k holds checkbox chkLog(k+1). A checkbox whose IsChecked is null
                    // counts as unchecked and gives "0".
                    string[] sValue = new string[11];

                    if (chkLog1.IsChecked == true)
                    {
                        sValue[0] = "1";
                    }
                    else
                    {
                        sValue[0] = "0";
                    }
                    if (chkLog2.IsChecked == true)
                    {
                        sValue[1] = "1";
                    }
                    else
                    {
                        sValue[1] = "0";
                    }
                    if (chkLog3.IsChecked == true)
                    {
                        sValue[2] = "1";
                    }
                    else
                    {
                        sValue[2] = "0";
                    }
                    if (chkLog4.IsChecked == true)
                    {
                        sValue[3] = "1";
                    }
                    else
                    {
                        sValue[3] = "0";
                    }
                    if (chkLog5.IsChecked == true)
                    {
                        sValue[4] = "1";
                    }
                    else
                    {
                        sValue[4] = "0";
                    }
                    if (chkLog6.IsChecked == true)
                    {
                        sValue[5] = "1";
                    }
                    else
                    {
                        sValue[5] = "0";
                    }
                    if (chkLog7.IsChecked == true)
                    {
                        sValue[6] = "1";
                    }
                    else
                    {
                        sValue[6] = "0";
                    }
                    if (chkLog8.IsChecked == true)
                    {
                        sValue[7] = "1";
                    }
                    else
                    {
                        sValue[7] = "0";
                    }
                    if (chkLog9.IsChecked == true)
                    {
                        sValue[8] = "1";
                    }
                    else
                    {
                        sValue[8] = "0";
                    }
                    if (chkLog10.IsChecked == true)
                    {
                        sValue[9] = "1";
                    }
                    else
                    {
                        sValue[9] = "0";
                    }
                    if (chkLog11.IsChecked == true)
                    {
                        sValue[10] = "1";
                    }
                    else
                    {
                        sValue[10] = "0";
                    }
                    // Example: with only chkLog1 and chkLog3 ticked, the string is "10100000000".
                    string FinalString = String.Concat(sValue);
                    // The key is updated when present and added otherwise, so calling this
                    // repeatedly never creates a duplicate RTCheck entry.
                    if (MainWindow._configuration.AppSettings.Settings.AllKeys.Contains("RTCheck"))
                        MainWindow._configuration.AppSettings.Settings["RTCheck"].Value = FinalString;
                    else
                        MainWindow._configuration.AppSettings.Settings.Add("RTCheck", FinalString);
                }
                catch
                {
                }
        }
        #endregion

        #region Framerate Multipler
        /// <summary>
        /// Maps the view model's SampleRate to _frameratemultipler. For most listed rates the value
        /// is SampleRate / 1000, for example 50 gives 0.050.
        /// </summary>
        private void setFramerateMultipler()
        {
            var smodel = DataContext as BrainViewModel;
            if (smodel == null)
                return;
            // Any rate not listed, including 0, leaves _frameratemultipler at its previous value.
            switch (smodel.SampleRate)
            {
                case 2:
                    _frameratemultipler = 0.004;
                    break;
                case 6:
                    _frameratemultipler = 0.006;
                    break;
                case 8:
                    _frameratemultipler = 0.008;
                    break;
                case 10:
                    _frameratemultipler = 0.010;
                    break;
                case 20:
                    _frameratemultipler = 0.020;
                    break;
                case 50:
                    _frameratemultipler = 0.050;
                    break;
                case 100:
                    _frameratemultipler = 0.1;
                    break;
                case 200:
                    _frameratemultipler = 0.2;
                    break;
                case 500:
                    _frameratemultipler = 0.5;
                    break;
            }
        }
        #endregion

        #region Real time Vibrations

        /// <summary>
        /// Switches the vibration view into real-time mode. It hides the start button, shows the
        /// stop button and disables the download, load, clear, save and time controls until
        /// RTStopVib2_Click restores them.
        /// </summary>
        private void RTStartVib2_Click(object sender, RoutedEventArgs e)
        {
            var smodel = DataContext as BrainViewModel;
            if (smodel == null)
                return;
            // Auto refresh stays off until TimerVibrationProtocol_Tick has processed a frame and
            // turns it back on.
            smodel.Info.AutoRefresh = false;
            smodel.IsLogDownload = true;
            TitleGraphVib = "Vibrations - Realtime - " + MainWindow.FwVersion;
            RTStartVib2.Visibility = Visibility.Collapsed;
            RTStopVib2.Visibility = Visibility.Visible;
            VibFLDownload.IsEnabled = false;
            VibBtnCarica.IsEnabled = false;
            VibBtnPulisci.IsEnabled = false;            
            RTReadVibrationStart.IsEnabled = false;
            VibbtnSalva.IsEnabled = false;
            sldTime.IsEnabled = false;
            txtTimeVibs.IsEnabled = false;
            // Setting IsRealTimeVib2 makes AddArrayDataVibs accept incoming bytes instead of
            // returning false.
            IsRealTimeVib2 = true;
            // Packed samples are written again from the start of the FlashLogs arrays.
            FlashLastReadIndex = 0;
            // Starting one step below zero makes the first frame, after its increment, carry time
            // 0.
            VibrationsRealtimeTime = -VibrationsTimeConst;
            TimerVibrationProtocol.Start();            
        }

        /// <summary>
        /// Fetches one vibration frame from the view model and appends it to the shared FlashLogs
        /// arrays. Any exception, for example from a frame shorter than 194 bytes or an index past
        /// the end of those arrays, ends the tick silently.
        /// </summary>
        private void TimerVibrationProtocol_Tick(object sender, EventArgs e)
        {
          try{
            var smodel = DataContext as BrainViewModel;
            if (smodel == null)
                return;
            // Frame layout: bytes 0–63 are X bins, 64–127 Y bins, 128–191 Z bins, and 192–193 hold
            // the RPM value.
            byte[] vibrationBytes = smodel.GetVibrations(0);
            for (int i = 0; i <= 63; i++)
                VibsXData[i] = Math.Round(vibrationBytes[i] * 1.160, 0);
            for (int i = 64; i <= 127; i++)
                VibsYData[i - 64] = Math.Round(vibrationBytes[i] * 1.160, 0);
            for (int i = 128; i <= 191; i++)
                VibsZData[i - 128] = Math.Round(vibrationBytes[i] * 1.160, 0);
            // Bin 0 of each axis is forced to 0 and does not contribute to the display or to the
            // packed values.
            VibsXData[0] = 0;
            VibsYData[0] = 0;
            VibsZData[0] = 0;
            // The RPM value is decoded from two bytes and multiplied by 0.1, so a decoded 12000
            // becomes 1200.
            VibsRPM = ConvertValue(vibrationBytes[192], vibrationBytes[193])*0.1;
            // Every sample written for this frame shares this one timestamp.
            VibrationsRealtimeTime += VibrationsTimeConst;
            // Each axis packs its 64 bins four at a time with the four-byte ConvertValue. That
            // gives 16 samples per axis and 48 per frame, with the RPM stored next to each packed
            // value.
            for (int i = 0; i <= 63; i += 4)
            {
                FlashLogsVal11[FlashLastReadIndex] = ConvertValue((byte)VibsXData[i], (byte)VibsXData[i + 1], (byte)VibsXData[i + 2], (byte)VibsXData[i + 3]);
                FlashLogsVal12[FlashLastReadIndex] = VibsRPM;
                // The bins are rescaled by 100/256 only after they have been packed, so the packed
                // value uses the unscaled bins. For example 128 becomes 50.
                VibsXData[i] = VibsXData[i] * (100.0 / 256.0);
                VibsXData[i + 1] = VibsXData[i + 1] * (100.0 / 256.0);
                VibsXData[i + 2] = VibsXData[i + 2] * (100.0 / 256.0);
                VibsXData[i + 3] = VibsXData[i + 3] * (100.0 / 256.0);
                FlashLogsCount[FlashLastReadIndex] = VibrationsRealtimeTime;
                FlashLastReadIndex++;
            }
            for (int i = 0; i <= 63; i += 4)
                {
                    FlashLogsVal11[FlashLastReadIndex] = ConvertValue((byte)VibsYData[i], (byte)VibsYData[i + 1], (byte)VibsYData[i + 2], (byte)VibsYData[i + 3]);
                    FlashLogsVal12[FlashLastReadIndex] = VibsRPM;
                    VibsYData[i] = VibsYData[i] * (100.0 / 256.0);
                    VibsYData[i + 1] = VibsYData[i + 1] * (100.0 / 256.0);
                    VibsYData[i + 2] = VibsYData[i + 2] * (100.0 / 256.0);
                    VibsYData[i + 3] = VibsYData[i + 3] * (100.0 / 256.0);
                    FlashLogsCount[FlashLastReadIndex] = VibrationsRealtimeTime;
                    FlashLastReadIndex++;
                }
            for (int i = 0; i <= 63; i += 4)
            {
                FlashLogsVal11[FlashLastReadIndex] = ConvertValue((byte)VibsZData[i], (byte)VibsZData[i + 1], (byte)VibsZData[i + 2], (byte)VibsZData[i + 3]);
                FlashLogsVal12[FlashLastReadIndex] = VibsRPM;
                VibsZData[i] = VibsZData[i] * (100.0 / 256.0);
                VibsZData[i + 1] = VibsZData[i + 1] * (100.0 / 256.0);
                VibsZData[i + 2] = VibsZData[i + 2] * (100.0 / 256.0);
                VibsZData[i + 3] = VibsZData[i + 3] * (100.0 / 256.0);
                FlashLogsCount[FlashLastReadIndex] = VibrationsRealtimeTime;
                FlashLastReadIndex++;
            }
            // Auto refresh is restored and TimerVibs2 is started so the newly filled arrays are
            // picked up.
            smodel.Info.AutoRefresh = true;
            TimerVibs2.Start();            
                      }
            catch
            {
            }
        }

        /// <summary>
        /// Reads one real-time sample set and appends one point per channel at position
        /// currCountRead. Any exception ends the tick silently. The timer is then restarted, so
        /// sampling continues until something else stops it.
        /// </summary>
        private void TimerRealTimeProtocol_Tick(object sender, EventArgs e)
        {
          try{
            var smodel = DataContext as BrainViewModel;
            if (smodel == null)
                return;
            // Bytes 2–23 hold eleven two-byte channel values, in channel order 1 to 10 and then
            // 12.
            byte[] realTimeBytes = smodel.GetRealTimeLogs();
            double tmpVal1 = ConvertValue(realTimeBytes[0], realTimeBytes[1]);
            // The timestamp is the sample number times FramerateMultipler times 1000. For example,
            // sample 5 with a multiplier of 0.02 gives 100.
            RealTimeLogsCount[currCountRead] = currCountRead * FramerateMultipler * 1000;
            // A RealTimeType of 0 decodes the pair with ConvertValue; any other value uses
            // ConvertValueInt16. The same rule applies to every channel below.
            if (RealTimeType1 == 0)
            {
                RealTimeLogsVal1[currCountRead] = ConvertValue(realTimeBytes[2], realTimeBytes[3]);
            }
            else
            {
                RealTimeLogsVal1[currCountRead] = ConvertValueInt16(realTimeBytes[2], realTimeBytes[3]);
            }
            // The decoded value is scaled in place, for example raw 1000 with Mul 0.5 and Add 2
            // gives 502.
            RealTimeLogsVal1[currCountRead] = RealTimeLogsVal1[currCountRead] * RealTimeMul1 + RealTimeAdd1;
            if (RealTimeType2 == 0)
            {
                RealTimeLogsVal2[currCountRead] = ConvertValue(realTimeBytes[4], realTimeBytes[5]);
            }
            else
            {
                RealTimeLogsVal2[currCountRead] = ConvertValueInt16(realTimeBytes[4], realTimeBytes[5]);
            }
            RealTimeLogsVal2[currCountRead] = RealTimeLogsVal2[currCountRead] * RealTimeMul2 + RealTimeAdd2;
            if (RealTimeType3 == 0)
            {
                RealTimeLogsVal3[currCountRead] = ConvertValue(realTimeBytes[6], realTimeBytes[7]);
            }
            else
            {
                RealTimeLogsVal3[currCountRead] = ConvertValueInt16(realTimeBytes[6], realTimeBytes[7]);
            }
            RealTimeLogsVal3[currCountRead] = RealTimeLogsVal3[currCountRead] * RealTimeMul3 + RealTimeAdd3;
            if (RealTimeType4 == 0)
            {
                RealTimeLogsVal4[currCountRead] = ConvertValue(realTimeBytes[8], realTimeBytes[9]);
            }
            else
            {
                RealTimeLogsVal4[currCountRead] = ConvertValueInt16(realTimeBytes[8], realTimeBytes[9]);
            }
            RealTimeLogsVal4[currCountRead] = RealTimeLogsVal4[currCountRead] * RealTimeMul4 + RealTimeAdd4;
            if (RealTimeType5 == 0)
            {
                RealTimeLogsVal5[currCountRead] = ConvertValue(realTimeBytes[10], realTimeBytes[11]);
            }
            else
            {
                RealTimeLogsVal5[currCountRead] = ConvertValueInt16(realTimeBytes[10], realTimeBytes[11]);
            }
            RealTimeLogsVal5[currCountRead] = RealTimeLogsVal5[currCountRead] * RealTimeMul5 + RealTimeAdd5;
            if (RealTimeType6 == 0)
            {
                RealTimeLogsVal6[currCountRead] = ConvertValue(realTimeBytes[12], realTimeBytes[13]);
            }
            else
            {
                RealTimeLogsVal6[currCountRead] = ConvertValueInt16(realTimeBytes[12], realTimeBytes[13]);
            }
            RealTimeLogsVal6[currCountRead] = RealTimeLogsVal6[currCountRead] * RealTimeMul6 + RealTimeAdd6;
            if (RealTimeType7 == 0)
            {
                RealTimeLogsVal7[currCountRead] = ConvertValue(realTimeBytes[14], realTimeBytes[15]);
            }
            else
            {
                RealTimeLogsVal7[currCountRead] = ConvertValueInt16(realTimeBytes[14], realTimeBytes[15]);
            }
            RealTimeLogsVal7[currCountRead] = RealTimeLogsVal7[currCountRead] * RealTimeMul7 + RealTimeAdd7;
            if (RealTimeType8 == 0)
            {
                RealTimeLogsVal8[currCountRead] = ConvertValue(realTimeBytes[16], realTimeBytes[17]);
            }
            else
            {
                RealTimeLogsVal8[currCountRead] = ConvertValueInt16(realTimeBytes[16], realTimeBytes[17]);
            }
            RealTimeLogsVal8[currCountRead] = RealTimeLogsVal8[currCountRead] * RealTimeMul8 + RealTimeAdd8;
            if (RealTimeType9 == 0)
            {
                RealTimeLogsVal9[currCountRead] = ConvertValue(realTimeBytes[18], realTimeBytes[19]);
            }
            else
            {
                RealTimeLogsVal9[currCountRead] = ConvertValueInt16(realTimeBytes[18], realTimeBytes[19]);
            }
            RealTimeLogsVal9[currCountRead] = RealTimeLogsVal9[currCountRead] * RealTimeMul9 + RealTimeAdd9;
            if (RealTimeType10 == 0)
            {
                RealTimeLogsVal10[currCountRead] = ConvertValue(realTimeBytes[20], realTimeBytes[21]);
            }
            else
            {
                RealTimeLogsVal10[currCountRead] = ConvertValueInt16(realTimeBytes[20], realTimeBytes[21]);
            }
            RealTimeLogsVal10[currCountRead] = RealTimeLogsVal10[currCountRead] * RealTimeMul10 + RealTimeAdd10;
            // Channel 11 is skipped, so bytes 22–23 fill the channel 12 arrays.
            if (RealTimeType12 == 0)
            {
                RealTimeLogsVal12[currCountRead] = ConvertValue(realTimeBytes[22], realTimeBytes[23]);
            }
            else
            {
                RealTimeLogsVal12[currCountRead] = ConvertValueInt16(realTimeBytes[22], realTimeBytes[23]);
            }
            RealTimeLogsVal12[currCountRead] = RealTimeLogsVal12[currCountRead] * RealTimeMul12 + RealTimeAdd12;
            // currCountRead is only advanced after all channels are written, so every channel's
            // point and the timestamp share one index.
            currCountRead++;
            smodel.Info.AutoRefresh = false;
            // Auto refresh is kept off while real-time sampling runs, and TimerRealTime is started
            // to take in the new points.
            TimerRealTime.Start();
          }
            catch
            {
            }
        }

        /// <summary>
        /// Leaves real-time vibration mode and returns the controls to the state RTStartVib2_Click
        /// changed.
        /// </summary>
        private void RTStopVib2_Click(object sender, RoutedEventArgs e)
        {
            // The protocol timer is stopped before the view model check, so polling ends even when
            // DataContext is not a BrainViewModel.
            TimerVibrationProtocol.Stop();
            var smodel = DataContext as BrainViewModel;
            if (smodel == null)
                return;
            // Instead of enabling VibFLDownload directly, its IsEnabled is bound one-way to the
            // view model's SampleRate. With a SampleRate of 0 no binding is set, and the control
            // stays disabled.
            if (smodel.SampleRate != 0)
            {
                var b = new Binding();
                b.Path = new PropertyPath("SampleRate");
                b.Mode = BindingMode.OneWay;
                BindingOperations.SetBinding(VibFLDownload, IsEnabledProperty, b);
            }
            RTStopVib2.Visibility = Visibility.Collapsed;
            RTStartVib2.Visibility = Visibility.Visible;
            VibBtnCarica.IsEnabled = true;
            VibBtnPulisci.IsEnabled = true;            
            RTReadVibrationStart.IsEnabled = true;
            VibbtnSalva.IsEnabled = true;
            RTReadVibrationStop.Visibility = Visibility.Collapsed;
            sldTime.IsEnabled = true;
            txtTimeVibs.IsEnabled = true;
            // From here on AddArrayDataVibs rejects every byte and returns false.
            IsRealTimeVib2 = false;
            smodel.IsLogDownload = false;
            smodel.Info.AutoRefresh = true;

        }

        /// <summary>
        /// Parses the vibration stream one byte at a time, using ReadByte as the position in the
        /// current frame. It returns false when real-time mode is off or while the 10-byte start
        /// header is being skipped, and true otherwise. The 197th byte completes a frame.
        /// </summary>
        public static Boolean AddArrayDataVibs(byte bReceive)
        {
            if (!IsRealTimeVib2)
                return false;
            // watchdog is raised on every byte accepted while real-time mode is on.
            watchdog = true;
            ReadByte++;
            // The first 10 bytes after IsStartPacket is set are discarded. The 10th clears the
            // flag, resets the position and resets the time so the first frame gets time 0.
            if (IsStartPacket)
            {
                if (ReadByte == 10)
                {
                    ReadByte = 0;
                    IsStartPacket = false;
                    VibrationsRealtimeTime = -VibrationsTimeConst;                     
                }
                return false;
            }
            // This check runs before the marker resync below, so byte 197 always completes the
            // frame, whatever its value.
            if (ReadByte == 197)
            {
                
                // The RPM is decoded from byte 196 (kept in TmpReadByte) and this byte. Unlike the
                // timer path, no 0.1 factor is applied here.
                VibsRPM = ConvertValue(TmpReadByte, bReceive);
                ReadByte = 0;                
                VibrationsRealtimeTime+=VibrationsTimeConst;                
                // Bin 0 of each axis received the marker byte (254, 253 or 252, see below), so it
                // is cleared before packing.
                VibsXData[0] = 0;
                VibsYData[0] = 0;
                VibsZData[0] = 0;
                for (int i = 0; i <= 63; i += 4)
                {
                    FlashLogsVal11[FlashLastReadIndex] = ConvertValue((byte) VibsXData[i], (byte) VibsXData[i + 1], (byte) VibsXData[i + 2], (byte) VibsXData[i + 3]);
                    FlashLogsVal12[FlashLastReadIndex] = VibsRPM;
                    VibsXData[i] = VibsXData[i]*(100.0/256.0);
                    VibsXData[i + 1] = VibsXData[i + 1] * (100.0 / 256.0);
                    VibsXData[i + 2] = VibsXData[i + 2] * (100.0 / 256.0);
                    VibsXData[i + 3] = VibsXData[i + 3] * (100.0 / 256.0);
                    FlashLogsCount[FlashLastReadIndex] = VibrationsRealtimeTime;
                    FlashLastReadIndex++;
                }
                for (int i = 0; i <= 63; i += 4)
                {
                    FlashLogsVal11[FlashLastReadIndex] = ConvertValue((byte)VibsYData[i], (byte)VibsYData[i + 1], (byte)VibsYData[i + 2], (byte)VibsYData[i + 3]);
                    FlashLogsVal12[FlashLastReadIndex] = VibsRPM;
                    VibsYData[i] = VibsYData[i] * (100.0 / 256.0);
                    VibsYData[i + 1] = VibsYData[i + 1] * (100.0 / 256.0);
                    VibsYData[i + 2] = VibsYData[i + 2] * (100.0 / 256.0);
                    VibsYData[i + 3] = VibsYData[i + 3] * (100.0 / 256.0);
                    FlashLogsCount[FlashLastReadIndex] = VibrationsRealtimeTime;
                    FlashLastReadIndex++;
                }
                for (int i = 0; i <= 63; i += 4)
                {
                    FlashLogsVal11[FlashLastReadIndex] = ConvertValue((byte)VibsZData[i], (byte)VibsZData[i + 1], (byte)VibsZData[i + 2], (byte)VibsZData[i + 3]);
                    FlashLogsVal12[FlashLastReadIndex] = VibsRPM;
                    VibsZData[i] = VibsZData[i] * (100.0 / 256.0);
                    VibsZData[i + 1] = VibsZData[i + 1] * (100.0 / 256.0);
                    VibsZData[i + 2] = VibsZData[i + 2] * (100.0 / 256.0);
                    VibsZData[i + 3] = VibsZData[i + 3] * (100.0 / 256.0);
                    FlashLogsCount[FlashLastReadIndex] = VibrationsRealtimeTime;
                    FlashLastReadIndex++;
                }
                // The packing above matches TimerVibrationProtocol_Tick: 48 samples per frame, all
                // with the same timestamp, with bins rescaled by 100/256 after packing.
                TimerVibs2.Start();
                return true;
            }

            // Marker bytes resync the position: 254 jumps to 1 (start of X), 253 to 66 (start of
            // Y) and 252 to 131 (start of Z). Any byte with one of these values, arriving anywhere
            // after the header, moves the position the same way.
            if (bReceive == 254 && ReadByte != 1)
                ReadByte = 1;
            else if (bReceive == 253 && ReadByte != 66)
                ReadByte = 66;
            else if (bReceive == 252 && ReadByte != 131)
                ReadByte = 131;

            // Positions 1–64 fill X bins 0–63, 66–129 fill Y bins and 131–194 fill Z bins.
            // Positions 65, 130 and 195 are not stored. Example: a 253 arrives, the position
            // becomes 66, and the byte lands in VibsYData[0].
            if (ReadByte <= 64)
            {                
                VibsXData[ReadByte - 1] = bReceive;
            }
            else if (ReadByte > 65 && ReadByte <= 129)
            {                
                VibsYData[ReadByte - 65 - 1] = bReceive;
            }
            else if (ReadByte > 130 && ReadByte <= 194)
            {                
                VibsZData[ReadByte - 130 - 1] = bReceive;
            }
            else if (ReadByte == 196)
            {
                // Byte 196 is held until byte 197 arrives to complete the RPM value.
                TmpReadByte = bReceive;
            }

            return true;
        }

        /// <summary>
        /// Writes each value's ToString() followed by a '.' separator, so {1.5, 2} gives "1.5.2."
        /// under a culture that uses '.' as the decimal mark. The decimal mark itself comes from
        /// the current culture. An empty array gives an empty string.
        /// </summary>
        private static String ConvertStringArrayToString(double[] array)
        {
            // Concatenate all the elements into a StringBuilder.
            StringBuilder builder = new StringBuilder();
            foreach (double value in array)
            {
                builder.Append(value.ToString());
                builder.Append('.');
            }
            return builder.ToString();
        }

        #endregion


    }
}
