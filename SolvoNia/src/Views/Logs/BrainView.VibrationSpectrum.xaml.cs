/*
 * Draws a live vibration spectrum for three sensor axes on LineChartVibs. SetRealTimeVibChart2
 * sets up the axes: RPM 0 to 30000 on X and 0 to 100 on Y. It also adds a static limit curve and
 * creates TimerVibs2 without starting it. Each TimerVibs2_Tick stops the timer, copies the shared
 * 64-bin VibsXData, VibsYData and VibsZData buffers and VibsRPM, and updates a summed vibration
 * readout. It then rebuilds every series in this order: X, Y, Z, the limit curve, then optional
 * Motor, Head and Tail RPM markers. The checkbox handlers depend on that order and address series
 * 0, 1 and 2 directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ServiceModel.Configuration;
using System.ServiceModel;
using System.Configuration;
using System.Windows.Threading;
using SolvoNia.ViewModels;
using SolvoNia.Resources;
using System.IO.Ports;
using MindFusion.Charting.Wpf;
using MindFusion.Charting;
using MindFusion.Licensing;

namespace SolvoNia.Views.Logs
{
    public partial class BrainView : UserControl
    {
        /// <summary>
        /// Must run before the first TimerVibs2 tick, because the tick reads XAxes[0] and YAxes[0]
        /// and uses TimerVibs2. The axes are cleared first, so calling this again does not stack
        /// extra axes.
        /// </summary>
        private void SetRealTimeVibChart2()
        {
            // Registers the MindFusion license before any chart property is set.
            LicenseManager.AddLicense("YOUR_MINDFUSION_LICENSE_KEY");

            //First clearing all the axes
            LineChartVibs.YAxes.Clear();
            LineChartVibs.XAxes.Clear();

            //Setting the main grapth settings
            LineChartVibs.Title = "Vibrations";
            LineChartVibs.TitleFontFamily = new FontFamily("Verdana");
            LineChartVibs.Foreground = Brushes.Black;

            LineChartVibs.GridType = GridType.Both;
            LineChartVibs.LineType = LineType.Simple;
            LineChartVibs.ShowCrosshair = true;
            LineChartVibs.CrosshairType = CrosshairType.Combined;

            //Setting RPM Hz axis settings
            LineChartVibs.XAxes.Add(new Axis()
            {
                Title = "RPM",
                MinValue = 0,
                MaxValue = 30000,
                Interval = 5000,
                Tick = 3,
                LabelStroke = Brushes.Black,
                TitleStroke = Brushes.Black,
                TitleFontFamily = new FontFamily("Verdana"),
                LabelFontFamily = new FontFamily("Verdana"),
                LabelFormat = "F0"
            });

            //Setting 0 to 100 % axis settings
            LineChartVibs.YAxes.Add(new Axis()
            {
                MinValue = 0,
                MaxValue = 100,
                LabelType = LabelType.Value,
                Title = "Vib (100% = 16G)",
                Interval = 20,
                Tick = 1,
                LabelStroke = new SolidColorBrush(Color.FromRgb(0, 0, 0)),
                TitleStroke = new SolidColorBrush(Color.FromRgb(0, 0, 0)),
                TitleRotationAngle = 270,
                LabelFontFamily = new FontFamily("Verdana"),
                TitleFontFamily = new FontFamily("Verdana"),
                LabelFormat = "F0"
            });


            // Add a line series
            LineSeries LimitSeries = new LineSeries(LineChartVibs.XAxes[0], LineChartVibs.YAxes[0]);
            // Every brush on the limit uses alpha 50 of 255, so it draws faint black.
            // StrokeThickness 0 leaves no visible connecting line.
            LimitSeries.Strokes.Add(new SolidColorBrush(Color.FromArgb(50, 0, 0, 0)));
            LimitSeries.StrokeThickness = 0;
            LimitSeries.ScatterType = ScatterType.Ellipse;
            LimitSeries.ScatterFills.Add(new SolidColorBrush(Color.FromArgb(50, 0, 0, 0)));
            LimitSeries.ScatterStrokes.Add(new SolidColorBrush(Color.FromArgb(50, 0, 0, 0)));
            LimitSeries.Fills.Add(new SolidColorBrush(Color.FromArgb(50, 0, 0, 0)));
            LimitSeries.XData.Clear();
            LimitSeries.YData.Clear();
            // The limit rises from 0 at RPM 468 to 60 at RPM 2000, then stays at 60 up to the X
            // axis end at 30000. The tick redraws the same three points.
            LimitSeries.XData.Add(468); //Head lowest rpm
            LimitSeries.YData.Add(0);

            LimitSeries.XData.Add(2000);
            LimitSeries.YData.Add(60);

            LimitSeries.XData.Add(30000); //Tail higher rpm
            LimitSeries.YData.Add(60);


            LimitSeries.Title = "Limit";
            LineChartVibs.Series.Add(LimitSeries);

            //Setting the update of the real time graph
            TimerVibs2 = new DispatcherTimer(DispatcherPriority.Send);
            TimerVibs2.Tick += new EventHandler(TimerVibs2_Tick);
            // The timer is not started here. Each tick stops it first, so with a zero interval
            // every Start call elsewhere gives one redraw as soon as the dispatcher reaches it.
            TimerVibs2.Interval = TimeSpan.FromMilliseconds(0);

        }

        void TimerVibs2_Tick(object sender, EventArgs e)
        {

            // Stopping first makes the tick one-shot; the next redraw needs another Start.
            TimerVibs2.Stop();

            // Working copies of the first 64 bins, so the sum and all three curves read the same
            // copied values. The sources must hold at least 64 entries. The copy runs before the
            // try block below, so a shorter buffer throws out of the tick.
            var vX = new double[64];
            var vY = new double[64];
            var vZ = new double[64];

            Array.Copy(VibsXData, vX, 64);
            Array.Copy(VibsYData, vY, 64);
            Array.Copy(VibsZData, vZ, 64);
            double thisrpm = VibsRPM;
            // The first three bins of each axis are weighted twice and all other bins once.
            // Example: if every bin holds 1, each axis gives 3*2 + 61 = 67 and the total is 201,
            // which is at least 200, so the readout turns red.
            double TotalVibration = (vX.Take(3).Sum() * 2 + vX.Skip(3).Sum() + vY.Take(3).Sum() * 2 + vY.Skip(3).Sum() + vZ.Take(3).Sum() * 2 + vZ.Skip(3).Sum());
            txtGlobalVibration.Text = Math.Round(TotalVibration, 0).ToString();
            //Trigger warning from global vibration on the real time vibrations tab
            if (TotalVibration >= 200)
                txtGlobalVibration.Foreground = System.Windows.Media.Brushes.Red;
            else
                txtGlobalVibration.Foreground = System.Windows.Media.Brushes.Green;

            // The rate text comes from the gap between the first two FlashLogsCount entries when
            // that gap is non-zero, otherwise from the sample rate combo box. The gap is a double,
            // so it goes to the text-matching overload. Example: a gap of 10 gives "100 Hz", and a
            // gap not in that list gives an empty rate.
            LineChartVibs.Title = TitleGraphVib + " - Sample Rate " + (FlashLogsCount[1] - FlashLogsCount[0] != 0 ? GetSampleRate(FlashLogsCount[1] - FlashLogsCount[0]) : GetSampleRate(Convert.ToInt32(cmbSamplerate.SelectedValue)));

            // Any exception in the rebuild below is swallowed, which can leave the chart holding
            // only the series added before the failure.
            try
            {

                #region Set Circular Vibrations Logs

                // The threshold is 382 * 194 = 74108. From there on, acquisition is stopped by
                // simulating a click on the stop button and DoEvents is called. The read index is
                // then stepped back by one 194-entry block and the out-of-buffer warning is shown.
                if (FlashLastReadIndex >= Math.Round(382d, 0) * 194)
                {
                    RTStopVib2.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    DoEvents();

                    FlashLastReadIndex = FlashLastReadIndex - 194;
                    MessageBox.Show(SolvoNia.Resources.Resource.LogsOutBuffer, SolvoNia.Resources.Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }

                #endregion

                #region Setting the temporal graphes

                // Temporal vibrations, one per Axis and the limit
                for (int i = LineChartVibs.Series.Count - 1; i >= 0; i--)
                    LineChartVibs.Series.RemoveAt(i);

                #region X Graph
                // X is added first, then Y and Z, so after the reverse clear above they sit at
                // indexes 0, 1 and 2, the positions the checkbox handlers change.
                LineSeries linechartvibX = new LineSeries(LineChartVibs.XAxes[0], LineChartVibs.YAxes[0]);
                linechartvibX.Strokes.Add(new SolidColorBrush(Color.FromArgb(255, 255, 0, 0)));
                linechartvibX.StrokeThickness = 1;
                linechartvibX.ScatterType = ScatterType.Ellipse;
                linechartvibX.Fills.Add(new SolidColorBrush(Color.FromArgb(125, 255, 0, 0)));
                linechartvibX.Curve = true;
                // Visibility is read from the checkbox on every rebuild, so an axis the user hid
                // stays hidden across refreshes.
                linechartvibX.Visibility = chkLogVibX.IsChecked.Value ? Visibility.Visible : Visibility.Hidden;
                linechartvibX.Title = "Vib X";

                linechartvibX.XData.Clear();
                linechartvibX.YData.Clear();

                for (int i = 0; i <= 64 - 1; i++)
                {
                    // Bin i is placed at i * 60 * 7.936507936507937 RPM. Bin 1 lands near 476 and
                    // bin 63 at 30000, the X axis maximum, so the 64 bins span the axis exactly.
                    linechartvibX.XData.Add(i * 60 * 7.936507936507937);
                    linechartvibX.YData.Add(vX[i]);
                }

                LineChartVibs.Series.Add(linechartvibX);
                #endregion

                #region Y Graph
                LineSeries linechartvibY = new LineSeries(LineChartVibs.XAxes[0], LineChartVibs.YAxes[0]);
                linechartvibY.Strokes.Add(new SolidColorBrush(Color.FromArgb(255, 0, 0, 255)));
                linechartvibY.StrokeThickness = 1;
                linechartvibY.ScatterType = ScatterType.Ellipse;
                linechartvibY.Fills.Add(new SolidColorBrush(Color.FromArgb(125, 0, 0, 255)));
                linechartvibY.Curve = true;
                linechartvibY.Visibility = chkLogVibY.IsChecked.Value ? Visibility.Visible : Visibility.Hidden;
                linechartvibY.Title = "Vib Y";

                linechartvibY.XData.Clear();
                linechartvibY.YData.Clear();

                for (int i = 0; i <= 64 - 1; i++)
                {
                    // Same RPM spacing as the X curve, so all three curves share bin positions.
                    linechartvibY.XData.Add(i * 60 * 7.936507936507937);
                    linechartvibY.YData.Add(vY[i]);
                }

                LineChartVibs.Series.Add(linechartvibY);
                #endregion

                #region Z Graph
                LineSeries linechartvibZ = new LineSeries(LineChartVibs.XAxes[0], LineChartVibs.YAxes[0]);
                linechartvibZ.Strokes.Add(new SolidColorBrush(Color.FromArgb(255, 0, 255, 0)));
                linechartvibZ.StrokeThickness = 1;
                linechartvibZ.ScatterType = ScatterType.Ellipse;
                linechartvibZ.Fills.Add(new SolidColorBrush(Color.FromArgb(125, 0, 255, 0)));
                linechartvibZ.Curve = true;
                linechartvibZ.Visibility = chkLogVibZ.IsChecked.Value ? Visibility.Visible : Visibility.Hidden;
                linechartvibZ.Title = "Vib Z";

                linechartvibZ.XData.Clear();
                linechartvibZ.YData.Clear();

                for (int i = 0; i <= 64 - 1; i++)
                {
                    linechartvibZ.XData.Add(i * 60 * 7.936507936507937);
                    linechartvibZ.YData.Add(vZ[i]);
                }

                LineChartVibs.Series.Add(linechartvibZ);
                #endregion

                #region Limit Graph
                // The limit has to be re-added because the loop above removed every series. It
                // uses the same three points as SetRealTimeVibChart2 and always sits at index 3.
                LineSeries LimitSeriesT = new LineSeries(LineChartVibs.XAxes[0], LineChartVibs.YAxes[0]);
                LimitSeriesT.Strokes.Add(new SolidColorBrush(Color.FromArgb(50, 0, 0, 0)));
                LimitSeriesT.StrokeThickness = 0;
                LimitSeriesT.ScatterType = ScatterType.Ellipse;
                LimitSeriesT.Fills.Add(new SolidColorBrush(Color.FromArgb(50, 0, 0, 0)));

                LimitSeriesT.XData.Clear();
                LimitSeriesT.YData.Clear();
                LimitSeriesT.XData.Add(468); //Head lowest rpm
                LimitSeriesT.YData.Add(0);
                LimitSeriesT.XData.Add(2000);
                LimitSeriesT.YData.Add(60);
                LimitSeriesT.XData.Add(30000); //Tail higher rpm
                LimitSeriesT.YData.Add(60);



                LimitSeriesT.Title = "Limit";
                LineChartVibs.Series.Add(LimitSeriesT);
                #endregion

                #region RPMs Positions

                // Head uses the reported RPM directly, while motor and tail scale it by
                // VibsRPMultiplier and VibsRPMultiplierTail. Example: RPM 2000 with a multiplier
                // of 10 puts the motor marker at 20000.
                double RPMHead = thisrpm;
                double RPMMotor = thisrpm * VibsRPMultiplier;
                double RPMTail = thisrpm * VibsRPMultiplierTail;

                #region Motor
                // A marker is added only when its RPM is strictly between 0 and 30000, the X axis
                // range. So after X, Y, Z and the limit, the chart holds between 4 and 7 series.
                if (RPMMotor > 0 && RPMMotor < 30000)
                {
                    LineSeries LimitSeriesMotor = new LineSeries(LineChartVibs.XAxes[0], LineChartVibs.YAxes[0]);
                    LimitSeriesMotor.Strokes.Add(new SolidColorBrush(Color.FromArgb(255, 0, 102, 0)));
                    LimitSeriesMotor.StrokeThickness = 0;
                    LimitSeriesMotor.ScatterType = ScatterType.Ellipse;
                    LimitSeriesMotor.Fills.Add(new SolidColorBrush(Color.FromArgb(255, 0, 102, 0)));

                    LimitSeriesMotor.XData.Clear();
                    LimitSeriesMotor.YData.Clear();
                    // Two points one RPM apart at Y 100, the top of the Y axis, with no stroke, so
                    // the marker shows as labelled dots at that RPM.
                    LimitSeriesMotor.XData.Add(RPMMotor - 1); //RPM
                    LimitSeriesMotor.YData.Add(100);
                    LimitSeriesMotor.XData.Add(RPMMotor + 1);
                    LimitSeriesMotor.YData.Add(100);

                    LimitSeriesMotor.Title = "Motor";
                    LimitSeriesMotor.Labels = new List<string> { "Motor" };
                    LimitSeriesMotor.LabelBackground = new SolidColorBrush(Colors.LightBlue);
                    LimitSeriesMotor.LabelForeground = Brushes.Fuchsia;
                    LimitSeriesMotor.LabelBorderBrush = new SolidColorBrush(Colors.DarkBlue);
                    LimitSeriesMotor.LabelFontFamily = new FontFamily("Verdana");



                    LineChartVibs.Series.Add(LimitSeriesMotor);
                }
                #endregion

                #region Head
                // Same marker layout as Motor, placed at the unscaled RPM.
                if (RPMHead > 0 && RPMHead < 30000)
                {
                    LineSeries LimitSeriesHead = new LineSeries(LineChartVibs.XAxes[0], LineChartVibs.YAxes[0]);
                    LimitSeriesHead.Strokes.Add(new SolidColorBrush(Color.FromArgb(255, 0, 102, 0)));
                    LimitSeriesHead.StrokeThickness = 0;
                    LimitSeriesHead.ScatterType = ScatterType.Ellipse;
                    LimitSeriesHead.Fills.Add(new SolidColorBrush(Color.FromArgb(255, 0, 102, 0)));

                    LimitSeriesHead.XData.Clear();
                    LimitSeriesHead.YData.Clear();
                    LimitSeriesHead.XData.Add(RPMHead - 1); //RPM
                    LimitSeriesHead.YData.Add(100);
                    LimitSeriesHead.XData.Add(RPMHead + 1);
                    LimitSeriesHead.YData.Add(100);


                    LimitSeriesHead.Title = "Head";
                    LimitSeriesHead.Labels = new List<string> { "Head" };
                    LimitSeriesHead.LabelBackground = new SolidColorBrush(Colors.LightBlue);
                    LimitSeriesHead.LabelForeground = Brushes.Fuchsia;
                    LimitSeriesHead.LabelBorderBrush = new SolidColorBrush(Colors.DarkBlue);
                    LimitSeriesHead.LabelFontFamily = new FontFamily("Verdana");


                    LineChartVibs.Series.Add(LimitSeriesHead);
                }
                #endregion

                #region Tail
                // Same marker layout, placed at the RPM scaled by VibsRPMultiplierTail.
                if (RPMTail > 0 && RPMTail < 30000)
                {
                    LineSeries LimitSeriesTail = new LineSeries(LineChartVibs.XAxes[0], LineChartVibs.YAxes[0]);
                    LimitSeriesTail.Strokes.Add(new SolidColorBrush(Color.FromArgb(255, 0, 102, 0)));
                    LimitSeriesTail.StrokeThickness = 0;
                    LimitSeriesTail.ScatterType = ScatterType.Ellipse;
                    LimitSeriesTail.Fills.Add(new SolidColorBrush(Color.FromArgb(255, 0, 102, 0)));

                    LimitSeriesTail.XData.Clear();
                    LimitSeriesTail.YData.Clear();
                    LimitSeriesTail.XData.Add(RPMTail - 1); //RPM
                    LimitSeriesTail.YData.Add(100);
                    LimitSeriesTail.XData.Add(RPMTail + 1);
                    LimitSeriesTail.YData.Add(100);


                    LimitSeriesTail.Title = "Tail";
                    LimitSeriesTail.Labels = new List<string> { "Tail" };
                    LimitSeriesTail.LabelBackground = new SolidColorBrush(Colors.LightBlue);
                    LimitSeriesTail.LabelForeground = Brushes.Fuchsia;
                    LimitSeriesTail.LabelBorderBrush = new SolidColorBrush(Colors.DarkBlue);
                    LimitSeriesTail.LabelFontFamily = new FontFamily("Verdana");



                    LineChartVibs.Series.Add(LimitSeriesTail);
                }
                #endregion

                #endregion

                #endregion

                #region Time and RPMs



                // The text readouts change only while IsRealTimeVib2 is set; otherwise they keep
                // their previous values.
                if (IsRealTimeVib2)
                {


                    txtTimeVibs.Text = (VibrationsRealtimeTime / 1000).ToString("F2") + " sec";
                    // Only head and motor RPM get text readouts; the tail value is drawn as a
                    // marker but not shown as text.
                    txtRPM.Text = RPMHead.ToString("F1") + " RPM";
                    txtRPMMotor.Text = RPMMotor.ToString("F1") + " RPM";



                }
                #endregion
            }
            catch
            {
            }



            return;
        }

        #region Event checking
        /// <summary>
        /// Graph vibX checked callback
        /// </summary>
        private void chkLogVibX_Checked(object sender, RoutedEventArgs e)
        {
            // Series 0 is the X curve once a tick has rebuilt the chart. If no series exists at
            // that index, the error is swallowed and nothing changes.
            try
            {
                (LineChartVibs.Series[0]).Visibility = Visibility.Visible;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Graph vibX unchecked callback
        /// </summary>
        private void chkLogVibX_Unchecked(object sender, RoutedEventArgs e)
        {
            // Hides series 0, the X curve after a rebuild.
            try
            {
                (LineChartVibs.Series[0]).Visibility = Visibility.Hidden;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Graph vibY checked callback
        /// </summary>
        private void chkLogVibY_Checked(object sender, RoutedEventArgs e)
        {
            // Series 1 is the Y curve after a rebuild; a missing series is ignored.
            try
            {
                (LineChartVibs.Series[1]).Visibility = Visibility.Visible;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Graph vibY unchecked callback
        /// </summary>
        private void chkLogVibY_Unchecked(object sender, RoutedEventArgs e)
        {
            // Hides series 1, the Y curve after a rebuild.
            try
            {
                (LineChartVibs.Series[1]).Visibility = Visibility.Hidden;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Graph vibZ checked callback
        /// </summary>
        private void chkLogVibZ_Checked(object sender, RoutedEventArgs e)
        {
            // Series 2 is the Z curve after a rebuild; a missing series is ignored.
            try
            {
                (LineChartVibs.Series[2]).Visibility = Visibility.Visible;
            }
            catch
            {
            }
        }
        #endregion
    }
}
