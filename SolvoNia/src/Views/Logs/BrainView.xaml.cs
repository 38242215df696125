/*
 * Drives an eleven-channel real-time log chart inside a partial user control. SetRealTimeChart
 * builds the chart once. It creates eleven value axes split between the left and right
 * collections, and eleven point-line series, each tied to the axis that shares its title and
 * colour. It also reads the per-series flag string from the app settings and creates a UI-thread
 * timer. RTStart_Click checks the view model's sample rate and variable selection, disables the
 * save, print and clear buttons, and starts the protocol timer at a period derived from the sample
 * rate. RTStop_Click stops that timer and undoes each of those changes, including flags and
 * auto-refresh.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Threading;
using SolvoNia.Resources;
using SolvoNia.ViewModels;
using Button = System.Windows.Controls.Button;
using MessageBox = System.Windows.MessageBox;
using MindFusion.RealTimeCharting.Wpf;
using UserControl = System.Windows.Controls.UserControl;

using System.ComponentModel;
using System.Windows.Data;
using MindFusion.Licensing;
using System.Linq;

namespace SolvoNia.Views.Logs
{
    /// <summary>
    /// Interaction logic for BrainView.xaml
    /// </summary>
    #region public methods

    public partial class BrainView : UserControl
    {
        #region buttons event handlers
        //-------------------------------------------REAL TIME BUTTONS EVENT HANDLERS--------------------------------------------

        private void RTStart_Click(object sender, RoutedEventArgs e)
        {
            // The handler needs the view model for the sample rate and the flags it sets. Any
            // other DataContext, including null, makes the click do nothing.
            var context = DataContext as BrainViewModel;
            if (context == null)
                return;

            // Both checks run before any button, flag or timer is touched. A refused click
            // therefore only shows the warning and leaves the view exactly as it was.
            if (context.SampleRate == 0)
            {
                MessageBox.Show(Resource.LogsFlashWarningNoSamplerate, Resource.Warning, MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
                return;
            }

            // Starting with no variable selected is refused with its own warning text. The warning
            // is shown with the asterisk icon and an OK button only.
            if (!AtLeastOneVarSelected())
            {
                MessageBox.Show(Resource.LogsFlashWarningNoVar, Resource.Warning, MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
                return;
            }
            // The chart is cleared and the counter reset only when the read count equals
            // MAX_BUFFER exactly. Below that value, a new run keeps plotting onto the existing
            // points.
            if (currCountRead==MAX_BUFFER)
            {
                PulisciRTGrafico();
                currCountRead = 0;
            }

            // Auto-refresh stays off for the whole run. RTStop_Click turns it back on after the
            // timer has stopped.
            context.Info.AutoRefresh = false;

            // Start is collapsed and Stop is shown, so only one of the two buttons is visible at a
            // time. Save, print and clear stay disabled while data is being read.
            RTStart.Visibility = Visibility.Collapsed;
            btnSalva2.IsEnabled = false;
            btnPrint2.IsEnabled = false;
            btnPulisci2.IsEnabled = false;

            RTStop.Visibility = Visibility.Visible;
            
            // Both flags are raised here and lowered in RTStop_Click. Code that reads them sees
            // the same state for the whole run.
            context.IsLogDownload = true;
            IsRealTime = true;
            // The interval is set before Start, so the first tick already uses the period computed
            // for the current sample rate.
            TimerRealTimeProtocol.Interval = TimeSpan.FromMilliseconds(ConvertSampleRateToMillisecond(context.SampleRate));
            TimerRealTimeProtocol.Start();
        }

        private void RTStop_Click(object sender, RoutedEventArgs e)
        {
            // The timer is stopped before the DataContext check. Ticks therefore end even when the
            // method returns early because the context is not a BrainViewModel.
            TimerRealTimeProtocol.Stop();

            var context = DataContext as BrainViewModel;
            if (context == null)
                return;

            RTStart.Visibility = Visibility.Visible;
            // The binding has no Source, so it resolves SampleRate against RTStart's inherited
            // DataContext. It updates one way only, from the view model to the button.
            var binding = new System.Windows.Data.Binding { Path = new PropertyPath("SampleRate"), Mode = BindingMode.OneWay };
            System.Windows.Data.BindingOperations.SetBinding(RTStart, UIElement.IsEnabledProperty, binding);

            // These three buttons were disabled in RTStart_Click and are enabled again so the
            // finished run can be saved, printed or cleared.
            btnSalva2.IsEnabled = true;
            btnPrint2.IsEnabled = true;
            btnPulisci2.IsEnabled = true;
                        
            RTStop.Visibility = Visibility.Collapsed;

            // IsRealTime is cleared before IsLogDownload, the reverse of the order RTStart_Click
            // sets them in.
            IsRealTime = false;

            context.IsLogDownload = false;

            btnSalva2.IsEnabled = true;
            btnPrint2.IsEnabled = true;
            btnPulisci2.IsEnabled = true;

            // This restores the auto-refresh that RTStart_Click switched off at the start of the
            // run.
            context.Info.AutoRefresh = true;

            
        }
        #endregion

        #endregion

        #region private methods

        /// <summary>
        /// Configures RealChart1 in one pass: frame, title, legend, grid, the X axis, eleven Y axes
        /// and eleven series, then the visibility flags and TimerRealTime. Each call adds to the
        /// axis and series collections, so a second call would add a second full set.
        /// </summary>
        private void SetRealTimeChart()
        {
            MindFusion.Licensing.LicenseManager.AddLicense("YOUR-MINDFUSION-LICENSE-KEY");
            // The left and right frames are given equal thickness because value axes are placed on
            // both sides of the plot.
            RealChart1.FrameLeftThickness = 50;
            RealChart1.FrameRightThickness = 50;

            RealChart1.FastScrollMode = true;
            RealChart1.TitleText = "Brain Realtime";

            RealChart1.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            RealChart1.Foreground = Brushes.Black;
            RealChart1.TooltipVisibility = Visibility.Visible;
            RealChart1.ShowFallbackTooltip = true;
            RealChart1.LegendOrientation = System.Windows.Controls.Orientation.Horizontal;
            RealChart1.LegendWidth = Double.NaN;
            RealChart1.LegendHeight = 30;
            RealChart1.ShowLegend = true;

            RealChart1.MajorGridSizeY = 50;
            RealChart1.MajorGridSizeX = 25;
            RealChart1.MinorGridSizeX = 5;

            RealChart1.XAxis.Title = "Time sec.";
            RealChart1.XAxis.PinLabels = false;
            // The "A" specifier in LabelFormat is handed to HerzFormatter, so the text of the time
            // labels comes from that class rather than from standard numeric formatting.
            RealChart1.XAxis.LabelFormatProvider = new HerzFormatter();
            RealChart1.XAxis.LabelFormat = "{0:A}";

            // Channel 1's axis runs from 0 to 10 in steps of 1, which gives eleven labels (0, 1, …
            // 10). F0 prints them with no decimals.
            Axis yAxis1 = new Axis();
            yAxis1.Origin = 0;
            yAxis1.Length = 10;
            yAxis1.Interval = 1;
            yAxis1.Title = "Log Channel 1";
            // A rotation of -90 turns each axis title to run vertically beside its axis.
            yAxis1.TitleRotationAngle = -90;
            yAxis1.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            yAxis1.LabelFontFamily = new System.Windows.Media.FontFamily("Verdana");
            yAxis1.TickLength = 5;
            yAxis1.TitleOffset = 10;
            yAxis1.LabelFormat = "F0";
            yAxis1.LabelBrush = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
            yAxis1.TitleBrush = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));

            // Channel 2's axis spans 0 to 3 in steps of 1, so it has four labels: 0, 1, 2 and 3.
            Axis y2Axis1 = new Axis();
            y2Axis1.Origin = 0;
            y2Axis1.Length = 3;
            y2Axis1.Interval = 1;
            y2Axis1.Title = "Log Channel 2";
            y2Axis1.TitleRotationAngle = -90;
            y2Axis1.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            y2Axis1.LabelFontFamily = new System.Windows.Media.FontFamily("Verdana");
            // Axes placed in the right-hand collection get right-aligned labels. yAxis6 is set up
            // the same way further down because it also goes into that collection.
            y2Axis1.LabelHorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            y2Axis1.TickLength = 5;
            y2Axis1.TitleOffset = 10;
            y2Axis1.LabelFormat = "F0";
            y2Axis1.LabelBrush = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
            y2Axis1.TitleBrush = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

            // Channels 3 to 11 share this scale: 0 to 2000 in steps of 250. That gives nine
            // labels: 0, 250, 500 … 2000.
            Axis yAxis2 = new Axis();
            yAxis2.Origin = 0;
            yAxis2.Length = 2000;
            yAxis2.Interval = 250;
            yAxis2.Title = "Log Channel 3";
            yAxis2.TitleRotationAngle = -90;
            yAxis2.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            yAxis2.LabelFontFamily = new System.Windows.Media.FontFamily("Verdana");
            yAxis2.TickLength = 5;
            yAxis2.TitleOffset = 10;
            yAxis2.LabelFormat = "F0";
            yAxis2.LabelBrush = new SolidColorBrush(Color.FromArgb(255, 0, 192, 0));
            yAxis2.TitleBrush = new SolidColorBrush(Color.FromArgb(255, 0, 192, 0));

            Axis y2Axis2 = new Axis();
            y2Axis2.Origin = 0;
            y2Axis2.Length = 2000;
            y2Axis2.Interval = 250;
            y2Axis2.Title = "Log Channel 4";
            y2Axis2.TitleRotationAngle = -90;
            y2Axis2.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            y2Axis2.LabelFontFamily = new System.Windows.Media.FontFamily("Verdana");
            y2Axis2.LabelHorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            y2Axis2.TickLength = 5;
            y2Axis2.TitleOffset = 10;
            y2Axis2.LabelFormat = "F0";
            y2Axis2.LabelBrush = new SolidColorBrush(Color.FromArgb(255, 192, 192, 0));
            y2Axis2.TitleBrush = new SolidColorBrush(Color.FromArgb(255, 192, 192, 0));

            Axis yAxis3 = new Axis();
            yAxis3.Origin = 0;
            yAxis3.Length = 2000;
            yAxis3.Interval = 250;
            yAxis3.Title = "Log Channel 5";
            yAxis3.TitleRotationAngle = -90;
            yAxis3.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            yAxis3.LabelFontFamily = new System.Windows.Media.FontFamily("Verdana");
            yAxis3.TickLength = 5;
            yAxis3.TitleOffset = 10;
            yAxis3.LabelFormat = "F0";
            yAxis3.LabelBrush = new SolidColorBrush(Color.FromArgb(255, 255, 0, 255));
            yAxis3.TitleBrush = new SolidColorBrush(Color.FromArgb(255, 255, 0, 255));

            Axis y2Axis3 = new Axis();
            y2Axis3.Origin = 0;
            y2Axis3.Length = 2000;
            y2Axis3.Interval = 250;
            y2Axis3.Title = "Log Channel 6";
            y2Axis3.TitleRotationAngle = -90;
            y2Axis3.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            y2Axis3.LabelFontFamily = new System.Windows.Media.FontFamily("Verdana");
            y2Axis3.TickLength = 5;
            y2Axis3.TitleOffset = 10;
            y2Axis3.LabelHorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            y2Axis3.LabelFormat = "F0";
            y2Axis3.LabelBrush = new SolidColorBrush(Color.FromArgb(255, 0, 192, 176));
            y2Axis3.TitleBrush = new SolidColorBrush(Color.FromArgb(255, 0, 192, 176));

            Axis yAxis4 = new Axis();
            yAxis4.Origin = 0;
            yAxis4.Length = 2000;
            yAxis4.Interval = 250;
            yAxis4.Title = "Log Channel 7";
            yAxis4.TitleRotationAngle = -90;
            yAxis4.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            yAxis4.LabelFontFamily = new System.Windows.Media.FontFamily("Verdana");
            yAxis4.TickLength = 5;
            yAxis4.TitleOffset = 10;
            yAxis4.LabelFormat = "F0";
            yAxis4.LabelBrush = new SolidColorBrush(Color.FromArgb(255, 0, 102, 0));
            yAxis4.TitleBrush = new SolidColorBrush(Color.FromArgb(255, 0, 102, 0));

            Axis y2Axis4 = new Axis();
            y2Axis4.Origin = 0;
            y2Axis4.Length = 2000;
            y2Axis4.Interval = 250;
            y2Axis4.Title = "Log Channel 8";
            y2Axis4.TitleRotationAngle = -90;
            y2Axis4.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            y2Axis4.LabelFontFamily = new System.Windows.Media.FontFamily("Verdana");
            y2Axis4.TickLength = 5;
            y2Axis4.TitleOffset = 10;
            y2Axis4.LabelHorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            y2Axis4.LabelFormat = "F0";
            y2Axis4.LabelBrush = Brushes.Chocolate;
            y2Axis4.TitleBrush = Brushes.Chocolate;

            Axis yAxis5 = new Axis();
            yAxis5.Origin = 0;
            yAxis5.Length = 2000;
            yAxis5.Interval = 250;
            yAxis5.Title = "Log Channel 9";
            yAxis5.TitleRotationAngle = -90;
            yAxis5.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            yAxis5.LabelFontFamily = new System.Windows.Media.FontFamily("Verdana");
            yAxis5.TickLength = 5;
            yAxis5.TitleOffset = 10;
            yAxis5.LabelFormat = "F0";
            yAxis5.LabelBrush = Brushes.Gray;
            yAxis5.TitleBrush = Brushes.Gray;

            Axis y2Axis5 = new Axis();
            y2Axis5.Origin = 0;
            y2Axis5.Length = 2000;
            y2Axis5.Interval = 250;
            y2Axis5.Title = "Log Channel 10";
            y2Axis5.TitleRotationAngle = -90;
            y2Axis5.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            y2Axis5.LabelFontFamily = new System.Windows.Media.FontFamily("Verdana");
            y2Axis5.TickLength = 5;
            y2Axis5.TitleOffset = 10;
            y2Axis5.LabelHorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            y2Axis5.LabelFormat = "F0";
            y2Axis5.LabelBrush = Brushes.DarkGoldenrod;
            y2Axis5.TitleBrush = Brushes.DarkGoldenrod;

            Axis yAxis6 = new Axis();
            yAxis6.Origin = 0;
            yAxis6.Length = 2000;
            yAxis6.Interval = 250;
            yAxis6.Title = "Log Channel 11";
            yAxis6.TitleRotationAngle = -90;
            yAxis6.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            yAxis6.LabelFontFamily = new System.Windows.Media.FontFamily("Verdana");
            yAxis6.TickLength = 5;
            yAxis6.TitleOffset = 10;
            yAxis6.LabelHorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            yAxis6.LabelFormat = "F0";
            yAxis6.LabelBrush = Brushes.DarkViolet;
            yAxis6.TitleBrush = Brushes.DarkViolet;

            // The axes are added in reverse order, so index 0 is yAxis5 (channel 9) and index 4 is
            // yAxis1 (channel 1). The series below pick their axis by index, so reordering these
            // calls changes which scale each channel is drawn against.
            RealChart1.YAxisCollection.Add(yAxis5);
            RealChart1.YAxisCollection.Add(yAxis4);
            RealChart1.YAxisCollection.Add(yAxis3);
            RealChart1.YAxisCollection.Add(yAxis2);
            RealChart1.YAxisCollection.Add(yAxis1);
            
            // Index 0 to 4 here are y2Axis1 to y2Axis5 (channels 2, 4, 6, 8 and 10). Index 5 is
            // yAxis6 (channel 11), despite its name.
            RealChart1.Y2AxisCollection.Add(y2Axis1);
            RealChart1.Y2AxisCollection.Add(y2Axis2);
            RealChart1.Y2AxisCollection.Add(y2Axis3);
            RealChart1.Y2AxisCollection.Add(y2Axis4);
            RealChart1.Y2AxisCollection.Add(y2Axis5);
            RealChart1.Y2AxisCollection.Add(yAxis6);

            RealChart1.XAxis.LabelFontFamily = new System.Windows.Media.FontFamily("Verdana");
            RealChart1.XAxis.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");

            // Create new TimeSeries
            RTseries1 = new Series(RealChart1.YAxisCollection[4]);
            // YAxisCollection[4] is yAxis1, so channel 1 uses the 0–10 axis. Its blue stroke and
            // fill match that axis's labels.
            RTseries1.Stroke = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
            RTseries1.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
            RTseries1.Title = "Log Channel 1";
            RTseries1.ScatterType = ScatterType.PointLine;
            RTseries1.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            RTseries1.TitleFontSize = 12;

            // Y2AxisCollection[0] is y2Axis1, so channel 2 is drawn against the 0–3 scale, in the
            // same red as that axis.
            RTseries2 = new Series(RealChart1.Y2AxisCollection[0]);
            RTseries2.Stroke = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
            RTseries2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
            RTseries2.Title = "Log Channel 2";
            RTseries2.ScatterType = ScatterType.PointLine;
            RTseries2.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            RTseries2.TitleFontSize = 12;

            // Index 3 of the left collection is yAxis2, titled channel 3 and coloured the same
            // green.
            RTseries3 = new Series(RealChart1.YAxisCollection[3]);
            RTseries3.Stroke = new SolidColorBrush(Color.FromArgb(255, 0,192, 0));
            RTseries3.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 192, 0));
            RTseries3.Title = "Log Channel 3";
            RTseries3.ScatterType = ScatterType.PointLine;
            RTseries3.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            RTseries3.TitleFontSize = 12;

            RTseries4 = new Series(RealChart1.Y2AxisCollection[1]);
            RTseries4.Stroke = new SolidColorBrush(Color.FromArgb(255, 192, 192, 0));
            RTseries4.Fill = new SolidColorBrush(Color.FromArgb(255, 192, 192, 0));
            RTseries4.Title = "Log Channel 4";
            RTseries4.ScatterType = ScatterType.PointLine;
            RTseries4.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            RTseries4.TitleFontSize = 12;

            // Index 2 is yAxis3 (channel 5). Index 1, used by series 7, is yAxis4, and index 0,
            // used by series 9, is yAxis5.
            RTseries5 = new Series(RealChart1.YAxisCollection[2]);
            RTseries5.Stroke = new SolidColorBrush(Color.FromArgb(255, 255, 0, 255));
            RTseries5.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 255));
            RTseries5.Title = "Log Channel 5";
            RTseries5.ScatterType = ScatterType.PointLine;
            RTseries5.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            RTseries5.TitleFontSize = 12;

            RTseries6 = new Series(RealChart1.Y2AxisCollection[2]);
            RTseries6.Stroke = new SolidColorBrush(Color.FromArgb(255, 0, 192, 176));
            RTseries6.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 192, 176));
            RTseries6.Title = "Log Channel 6";
            RTseries6.ScatterType = ScatterType.PointLine;
            RTseries6.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            RTseries6.TitleFontSize = 12;

            RTseries7 = new Series(RealChart1.YAxisCollection[1]);
            RTseries7.Stroke = new SolidColorBrush(Color.FromArgb(255, 0, 102, 0));
            RTseries7.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 102, 0));
            RTseries7.Title = "Log Channel 7";
            RTseries7.ScatterType = ScatterType.PointLine;
            RTseries7.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            RTseries7.TitleFontSize = 12;

            RTseries8 = new Series(RealChart1.Y2AxisCollection[3]);
            RTseries8.Stroke = Brushes.Chocolate;
            RTseries8.Fill = Brushes.Chocolate;
            RTseries8.Title = "Log Channel 8";
            RTseries8.ScatterType = ScatterType.PointLine;
            RTseries8.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            RTseries8.TitleFontSize = 12;

            RTseries9 = new Series(RealChart1.YAxisCollection[0]);
            RTseries9.Stroke = Brushes.Gray;
            RTseries9.Fill = Brushes.Gray;
            RTseries9.Title = "Log Channel 9";
            RTseries9.ScatterType = ScatterType.PointLine;
            RTseries9.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            RTseries9.TitleFontSize = 12;

            RTseries10 = new Series(RealChart1.Y2AxisCollection[4]);
            RTseries10.Stroke = Brushes.DarkGoldenrod;
            RTseries10.Fill = Brushes.DarkGoldenrod;
            RTseries10.Title = "Log Channel 10";
            RTseries10.ScatterType = ScatterType.PointLine;
            RTseries10.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            RTseries10.TitleFontSize = 12;

            // Y2AxisCollection[5] is yAxis6, the only axis with a "yAxis" name in the right-hand
            // collection. It carries channel 11.
            RTseries11 = new Series(RealChart1.Y2AxisCollection[5]);
            RTseries11.Stroke = Brushes.DarkViolet;
            RTseries11.Fill = Brushes.DarkViolet;
            RTseries11.Title = "Log Channel 11";
            RTseries11.ScatterType = ScatterType.PointLine;
            RTseries11.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
            RTseries11.TitleFontSize = 12;
            // Add series to chart

            RealChart1.SeriesCollection.Add(RTseries1);
            // Series are added in channel order, so SeriesCollection index n holds channel n+1,
            // whatever the order of the axes.
            RealChart1.SeriesCollection.Add(RTseries2);
            RealChart1.SeriesCollection.Add(RTseries3);
            RealChart1.SeriesCollection.Add(RTseries4);
            RealChart1.SeriesCollection.Add(RTseries5);
            RealChart1.SeriesCollection.Add(RTseries6);
            RealChart1.SeriesCollection.Add(RTseries7);
            RealChart1.SeriesCollection.Add(RTseries8);
            RealChart1.SeriesCollection.Add(RTseries9);
            RealChart1.SeriesCollection.Add(RTseries10);
            RealChart1.SeriesCollection.Add(RTseries11);

            // The RTCheck setting is used only when its key exists. Otherwise the eleven-character
            // default below applies, one '1' for each series added above.
            if (MainWindow._configuration.AppSettings.Settings.AllKeys.Contains("RTCheck"))
            {
                ShowSeriesRealTime = MainWindow._configuration.AppSettings.Settings["RTCheck"].Value;
                // A stored value of exactly 10 characters gets a trailing "1", which brings it to
                // eleven characters, one per series. A value of any other length is kept as read.
                if(ShowSeriesRealTime.Length==10)
                    ShowSeriesRealTime = ShowSeriesRealTime + "1";
            }
            else
                ShowSeriesRealTime = "11111111111";
            
            // TimerRealTime ticks on this control's dispatcher thread at Send, the highest
            // dispatcher priority. It is created with a zero interval and is not started in this
            // method.
            TimerRealTime = new DispatcherTimer(DispatcherPriority.Send);
            TimerRealTime.Tick += new EventHandler(TimerRealTime_Tick);
            TimerRealTime.Interval = TimeSpan.FromMilliseconds(0);
        }
        #endregion
    }
}
