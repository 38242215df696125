/*
 * Builds the two MindFusion charts of the brain log page and feeds the live chart.
 * SetRealTimeVibChart resets barChart1 into a vibration bar chart with a colour legend and creates
 * TimerVibs. SetFlashLogsChart resets LineChart1 into a zoomable line chart with one value axis
 * per log channel and creates the TimerFlash, TimerFlashVibs, TimerFlashLoadVar, TimerFlashFAT and
 * TimerEvents timers. TimerRealTime_Tick takes the newest sample index from currCountRead, appends
 * one point per channel to the RTseries collections of RealChart1, commits the scrolled view and
 * trims old data. Each setup method must run before its timers are started, since they are created
 * there.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using SolvoNia.Resources;

namespace SolvoNia.Views.Logs
{
  public partial class BrainView : UserControl
  {
    void SetRealTimeVibChart()
    {
      // Registers the charting library's license before any chart property is set;
      // SetFlashLogsChart makes the same call, so each setup works whichever of the two runs
      // first.
      MindFusion.Licensing.LicenseManager.AddLicense("YOUR-MINDFUSION-LICENSE-KEY");

      // Both axis collections are emptied first, so a repeated call rebuilds the chart instead of
      // stacking a second set of axes.
      barChart1.YAxes.Clear();
      barChart1.XAxes.Clear();

      this.barChart1.Title = "Brain Realtime Vib X";
      this.barChart1.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");

      this.barChart1.Foreground = System.Windows.Media.Brushes.Black;

      barChart1.GridType = MindFusion.Charting.Wpf.GridType.Horizontal;
      // The category axis spans 0 to 10 in steps of 1 with its labels turned off, as the bars are
      // named by the legend instead.
      barChart1.XAxes.Add(new MindFusion.Charting.Wpf.Axis
      {
        Title = "Vib (100% = 16G)",
        MinValue = 0,
        MaxValue = 10,
        Interval = 1,
        Tick = 3,
        LabelStroke = System.Windows.Media.Brushes.Black,
        TitleStroke = System.Windows.Media.Brushes.Black,
        TitleFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        LabelFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        LabelType = MindFusion.Charting.Wpf.LabelType.None,
      });
      // The value axis runs from 0 to 65000 with a gridline every 5000, which gives 13 steps; the
      // F0 format prints whole numbers only.
      barChart1.YAxes.Add(new MindFusion.Charting.Wpf.Axis
      {
        MinValue = 0,
        MaxValue = 65000,
        LabelType = MindFusion.Charting.Wpf.LabelType.AutoScale,
        Title = "Vib (100% = 16G)",
        Interval = 5000,
        Tick = 1,
        LabelStroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 255)),
        TitleStroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 255)),
        TitleRotationAngle = 270.0,
        LabelFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        TitleFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        LabelFormat = "F0"
      });

      // Old series are removed for the same reason as the axes, so the bars are not drawn twice
      // after a second call.
      barChart1.Series.Clear();

      // A stroke of 0 draws the bars with no outline; the drop shadow at 0.7 opacity and 3 units
      // deep sets them off instead.
      MindFusion.Charting.Wpf.BarSeries series = (new MindFusion.Charting.Wpf.BarSeries
      {
        StrokeThickness = 0,
        Effect = new System.Windows.Media.Effects.DropShadowEffect() { Opacity = 0.7, ShadowDepth = 3.0 }
      });
      // Tomato is added before the RGB brushes below, so it sits at index 0 of Fills, ahead of
      // them.
      series.Fills.Add(System.Windows.Media.Brushes.Tomato);

      series.Title = "Vib (100% = 16G)";
      series.LabelFontFamily = new System.Windows.Media.FontFamily("Verdana");
      series.LabelForeground = System.Windows.Media.Brushes.Black;

      series.Fills.Add(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(230, 255, 102)));
      series.Fills.Add(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 204, 102)));
      series.Fills.Add(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(235, 156, 0)));
      series.Fills.Add(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 127, 102)));
      series.Fills.Add(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(204, 102, 255)));
      series.Fills.Add(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 102, 230)));
      series.Fills.Add(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(102, 255, 127)));
      series.Fills.Add(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(127, 102, 255)));
      series.Fills.Add(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(155, 102, 255)));
      series.Fills.Add(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(127, 102, 155)));


      barChart1.Series.Add(series);

      MindFusion.Charting.Wpf.SeriesLegend seriesLegend;
      // The legend takes its brushes straight from series.Fills, so adding, removing or reordering
      // a fill changes the legend colours too; labels and brushes pair up by position.
      barChart1.Legends.Add((seriesLegend = new MindFusion.Charting.Wpf.SeriesLegend
      {
        LabelsSource = new String[] { "1Krpm", "2Krpm", "2K8rpm", "3Krpm", "3K7rpm", "5Krpm", "7K5rpm", "10Krpm", "15Krpm", "30Krpm" },
        BrushesSource = series.Fills
      }));

      // Dock.Right places the legend at the right edge of the chart's layout panel.
      MindFusion.Charting.Wpf.LayoutPanel.SetDock(seriesLegend, Dock.Right);

      // Send is the highest dispatcher priority, and a zero interval lets the timer fire again as
      // soon as the dispatcher is free once it runs; the timer is only created and wired here, not
      // started.
      TimerVibs = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Send);
      TimerVibs.Tick += new EventHandler(TimerVibs_Tick);
      TimerVibs.Interval = TimeSpan.FromMilliseconds(0);
    }

    /// <summary>
    /// Runs on the UI thread as a DispatcherTimer handler, reading the sample counter currCountRead
    /// and the RealTimeLogsVal arrays held in fields of this class.
    /// </summary>
    void TimerRealTime_Tick(object sender, EventArgs e)
    {
      // The timer is stopped on entry, so each tick handles one batch and the timer has to be
      // started again for the next one.
      TimerRealTime.Stop();

      // Once the counter equals MAX_BUFFER, the stop button's Click event is raised in code so its
      // handlers run as on a user click, a localised warning is shown, and nothing more is
      // plotted.
      if (currCountRead == MAX_BUFFER)
      {
        RTStop.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        MessageBox.Show(SolvoNia.Resources.Resource.LogsOutBuffer,
          SolvoNia.Resources.Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
        return;
      }



      // Fast scroll mode is switched on before the points are added and Commit is called below.
      RealChart1.FastScrollMode = true;
      // One point array per live series, eleven in all, matching RTseries1 to RTseries11 below.
      System.Windows.Point[] pts1 = new System.Windows.Point[clusterSize];
      System.Windows.Point[] pts2 = new System.Windows.Point[clusterSize];
      System.Windows.Point[] pts3 = new System.Windows.Point[clusterSize];
      System.Windows.Point[] pts4 = new System.Windows.Point[clusterSize];
      System.Windows.Point[] pts5 = new System.Windows.Point[clusterSize];
      System.Windows.Point[] pts6 = new System.Windows.Point[clusterSize];
      System.Windows.Point[] pts7 = new System.Windows.Point[clusterSize];
      System.Windows.Point[] pts8 = new System.Windows.Point[clusterSize];
      System.Windows.Point[] pts9 = new System.Windows.Point[clusterSize];
      System.Windows.Point[] pts10 = new System.Windows.Point[clusterSize];
      System.Windows.Point[] pts11 = new System.Windows.Point[clusterSize];

      // currCountRead counts samples, so the newest one sits at index currCountRead - 1, and
      // committo lies 20 samples behind it; for example, currCountRead 101 gives currCount 100 and
      // committo 80.
      currCount = currCountRead - 1;
      double committo = currCount - 20;

      // Each point takes the sample index as X and that channel's logged value as Y.
      pts1[0] = new System.Windows.Point(currCount, RealTimeLogsVal1[currCount]);
      pts2[0] = new System.Windows.Point(currCount, RealTimeLogsVal2[currCount]);
      pts3[0] = new System.Windows.Point(currCount, RealTimeLogsVal3[currCount]);
      pts4[0] = new System.Windows.Point(currCount, RealTimeLogsVal4[currCount]);
      pts5[0] = new System.Windows.Point(currCount, RealTimeLogsVal5[currCount]);
      pts6[0] = new System.Windows.Point(currCount, RealTimeLogsVal6[currCount]);
      pts7[0] = new System.Windows.Point(currCount, RealTimeLogsVal7[currCount]);
      pts8[0] = new System.Windows.Point(currCount, RealTimeLogsVal8[currCount]);
      pts9[0] = new System.Windows.Point(currCount, RealTimeLogsVal9[currCount]);
      pts10[0] = new System.Windows.Point(currCount, RealTimeLogsVal10[currCount]);
      pts11[0] = new System.Windows.Point(currCount, RealTimeLogsVal12[currCount]);

      // After the points are built, currCount moves on by clusterSize; with clusterSize 1 the
      // example above gives 101.
      currCount = currCount + clusterSize;

      // Samples per second since Tmr started: 101 samples after 2000 ms gives 1000 * 101 / 2000 =
      // 50.5. The division is done in double, so a zero elapsed time yields infinity rather than
      // an exception.
      PPS = 1000d * currCount / Tmr.ElapsedMilliseconds;
      // The label shows four times the advanced counter, so 101 appears as 404.
      lblPuntiLetti.Content = (4 * currCount).ToString();

      // Points go into every series before the single Commit, so all eleven lines move on
      // together.
      RTseries1.Data.AddRange(pts1);
      RTseries2.Data.AddRange(pts2);
      RTseries3.Data.AddRange(pts3);
      RTseries4.Data.AddRange(pts4);
      RTseries5.Data.AddRange(pts5);
      RTseries6.Data.AddRange(pts6);
      RTseries7.Data.AddRange(pts7);
      RTseries8.Data.AddRange(pts8);
      RTseries9.Data.AddRange(pts9);
      RTseries10.Data.AddRange(pts10);
      RTseries11.Data.AddRange(pts11);

      // Commit gets the x position 20 samples behind the newest point, 80 in the example.
      RealChart1.Commit(committo);

      // DisposeOldData runs on each of the eleven series, after the commit.
      DisposeOldData(RTseries1);
      DisposeOldData(RTseries2);

      DisposeOldData(RTseries3);
      DisposeOldData(RTseries4);
      DisposeOldData(RTseries5);

      DisposeOldData(RTseries6);
      DisposeOldData(RTseries7);
      DisposeOldData(RTseries8);
      DisposeOldData(RTseries9);
      DisposeOldData(RTseries10);
      DisposeOldData(RTseries11);
    }

    void SetFlashLogsChart()
    {
      MindFusion.Licensing.LicenseManager.AddLicense("YOUR-MINDFUSION-LICENSE-KEY");

      // ZoomPan lets the user zoom into and pan across the recorded log with the mouse.
      this.LineChart1.Behavior = MindFusion.Charting.Wpf.Behavior.ZoomPan;
      this.LineChart1.XAxes.Clear();
      this.LineChart1.YAxes.Clear();
      // All three axis collections are cleared, so a repeated call rebuilds the axes instead of
      // adding a second set.
      this.LineChart1.Y2Axes.Clear();

      this.LineChart1.GridType = MindFusion.Charting.Wpf.GridType.Horizontal;
      this.LineChart1.TitleFontFamily = new System.Windows.Media.FontFamily("Verdana");
      this.LineChart1.Foreground = System.Windows.Media.Brushes.Black;
      // A vertical crosshair marks one time position across every channel at once.
      this.LineChart1.ShowCrosshair = true;
      this.LineChart1.CrosshairType = MindFusion.Charting.Wpf.CrosshairType.Vertical;

      this.LineChart1.Title = "Recorded Logs";
      // The time axis starts at 0 to 10; Interval is NaN, so no fixed step is set, and
      // IntervalCount asks for 5 divisions instead.
      this.LineChart1.XAxes.Add(new MindFusion.Charting.Wpf.Axis
      {
        MinValue = 0,
        MaxValue = 10,
        LabelType = MindFusion.Charting.Wpf.LabelType.AutoScale,
        Title = "Time sec.",
        Interval = Double.NaN,
        IntervalCount = 5,
        Tick = 3,
        LabelStroke = System.Windows.Media.Brushes.Black,
        TitleStroke = System.Windows.Media.Brushes.Black,
        TitleFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        LabelFontFamily = new System.Windows.Media.FontFamily("Verdana"),
      });
      // A second time axis with the same range and divisions is added but collapsed, so it takes
      // no space and is not drawn.
      this.LineChart1.XAxes.Add(new MindFusion.Charting.Wpf.Axis
      {
        MinValue = 0,
        MaxValue = 10,
        Title = "Time sec.",
        Interval = Double.NaN,
        IntervalCount = 5,
        Tick = 3,
        LabelStroke = System.Windows.Media.Brushes.Black,
        TitleStroke = System.Windows.Media.Brushes.Black,
        TitleFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        LabelFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        Visibility = System.Windows.Visibility.Collapsed

      });
      // Setting LabelType None after the axis is added overrides the AutoScale from its
      // initializer, so the time axis shows no labels.
      this.LineChart1.XAxes[0].LabelType = MindFusion.Charting.Wpf.LabelType.None;

      // Value axes alternate between YAxes and Y2Axes: channels 1, 3, 5, 7 and 9 go to YAxes, and
      // 2, 4, 6, 8, 10 and 11 to Y2Axes. Each starts at 0 to 1 with a step of 1, and its label and
      // title share one colour.
      this.LineChart1.YAxes.Add(new MindFusion.Charting.Wpf.Axis
      {
        MinValue = 0,
        MaxValue = 1,
        LabelType = MindFusion.Charting.Wpf.LabelType.AutoScale,
        Title = "Log Channel 1",
        Interval = 1,
        Tick = 1,
        LabelStroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 255)),
        TitleStroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 255)),
        TitleRotationAngle = 270.0,
        LabelFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        TitleFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        LabelFormat = "F0"
      });
      // The second channel's axis goes into Y2Axes, the second value-axis collection, with red
      // labels and title.
      this.LineChart1.Y2Axes.Add(new MindFusion.Charting.Wpf.Axis
      {
        MinValue = 0,
        MaxValue = 1,
        LabelType = MindFusion.Charting.Wpf.LabelType.AutoScale,
        Title = "Log Channel 2",
        Interval = 1,
        Tick = 1,
        LabelStroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0)),
        TitleStroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0)),
        TitleRotationAngle = 270.0,
        LabelFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        TitleFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        LabelFormat = "F0"
      });
      this.LineChart1.YAxes.Add(new MindFusion.Charting.Wpf.Axis
      {
        MinValue = 0,
        MaxValue = 1,
        LabelType = MindFusion.Charting.Wpf.LabelType.AutoScale,
        Title = "Log Channel 3",
        Interval = 1,
        Tick = 1,
        LabelStroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 192, 0)),
        TitleStroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 192, 0)),
        TitleRotationAngle = 270.0,
        LabelFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        TitleFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        LabelFormat = "F0"
      });
      this.LineChart1.Y2Axes.Add(new MindFusion.Charting.Wpf.Axis
      {
        MinValue = 0,
        MaxValue = 1,
        LabelType = MindFusion.Charting.Wpf.LabelType.AutoScale,
        Title = "Log Channel 4",
        Interval = 1,
        Tick = 1,
        LabelStroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 192, 192, 0)),
        TitleStroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 192, 192, 0)),
        TitleRotationAngle = 270.0,
        LabelFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        TitleFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        LabelFormat = "F0"
      });
      this.LineChart1.YAxes.Add(new MindFusion.Charting.Wpf.Axis
      {
        MinValue = 0,
        MaxValue = 1,
        LabelType = MindFusion.Charting.Wpf.LabelType.AutoScale,
        Title = "Log Channel 5",
        Interval = 1,
        Tick = 1,
        LabelStroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 255)),
        TitleStroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 255)),
        TitleRotationAngle = 270.0,
        LabelFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        TitleFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        LabelFormat = "F0"
      });
      this.LineChart1.Y2Axes.Add(new MindFusion.Charting.Wpf.Axis
      {
        MinValue = 0,
        MaxValue = 1,
        LabelType = MindFusion.Charting.Wpf.LabelType.AutoScale,
        Title = "Log Channel 6",
        Interval = 1,
        Tick = 1,
        LabelStroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 192, 176)),
        TitleStroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 192, 176)),
        TitleRotationAngle = 270.0,
        LabelFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        TitleFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        LabelFormat = "F0"
      });
      this.LineChart1.YAxes.Add(new MindFusion.Charting.Wpf.Axis
      {
        MinValue = 0,
        MaxValue = 1,
        LabelType = MindFusion.Charting.Wpf.LabelType.AutoScale,
        Title = "Log Channel 7",
        Interval = 1,
        Tick = 1,
        LabelStroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 102, 0)),
        TitleStroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 102, 0)),
        TitleRotationAngle = 270.0,
        LabelFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        TitleFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        LabelFormat = "F0"
      });
      this.LineChart1.Y2Axes.Add(new MindFusion.Charting.Wpf.Axis
      {
        MinValue = 0,
        MaxValue = 1,
        LabelType = MindFusion.Charting.Wpf.LabelType.AutoScale,
        Title = "Log Channel 8",
        Interval = 1,
        Tick = 1,
        LabelStroke = System.Windows.Media.Brushes.Chocolate,
        TitleStroke = System.Windows.Media.Brushes.Chocolate,
        TitleRotationAngle = 270.0,
        LabelFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        TitleFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        LabelFormat = "F0"
      });
      this.LineChart1.YAxes.Add(new MindFusion.Charting.Wpf.Axis
      {
        MinValue = 0,
        MaxValue = 1,
        LabelType = MindFusion.Charting.Wpf.LabelType.AutoScale,
        Title = "Log Channel 9",
        Interval = 1,
        Tick = 1,
        LabelStroke = System.Windows.Media.Brushes.Gray,
        TitleStroke = System.Windows.Media.Brushes.Gray,
        TitleRotationAngle = 270.0,
        LabelFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        TitleFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        LabelFormat = "F0"
      });
      this.LineChart1.Y2Axes.Add(new MindFusion.Charting.Wpf.Axis
      {
        MinValue = 0,
        MaxValue = 1,
        LabelType = MindFusion.Charting.Wpf.LabelType.AutoScale,
        Title = "Log Channel 10",
        Interval = 1,
        Tick = 1,
        LabelStroke = System.Windows.Media.Brushes.DarkGoldenrod,
        TitleStroke = System.Windows.Media.Brushes.DarkGoldenrod,
        TitleRotationAngle = 270.0,
        LabelFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        TitleFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        LabelFormat = "F0"
      });
      // Channel 11 also goes into Y2Axes, right after channel 10, so that collection ends up with
      // six axes while YAxes holds five.
      this.LineChart1.Y2Axes.Add(new MindFusion.Charting.Wpf.Axis
      {
        MinValue = 0,
        MaxValue = 1,
        LabelType = MindFusion.Charting.Wpf.LabelType.AutoScale,
        Title = "Log Channel 11",
        Interval = 1,
        Tick = 1,
        LabelStroke = System.Windows.Media.Brushes.DarkViolet,
        TitleStroke = System.Windows.Media.Brushes.DarkViolet,
        TitleRotationAngle = 270.0,
        LabelFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        TitleFontFamily = new System.Windows.Media.FontFamily("Verdana"),
        LabelFormat = "F0"
      });

      // The five timers are set up the same way: Send priority, a zero interval and one Tick
      // handler each, and none of them is started here.
      TimerFlash = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Send);
      TimerFlash.Tick += new EventHandler(TimerFlash_Tick);
      TimerFlash.Interval = TimeSpan.FromMilliseconds(0);

      TimerFlashVibs = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Send);
      TimerFlashVibs.Tick += new EventHandler(TimerFlashVibs_Tick);
      TimerFlashVibs.Interval = TimeSpan.FromMilliseconds(0);

      TimerFlashLoadVar = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Send);
      TimerFlashLoadVar.Tick += new EventHandler(TimerFlashLoadVar_Tick);
      TimerFlashLoadVar.Interval = TimeSpan.FromMilliseconds(0);

      TimerFlashFAT = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Send);
      TimerFlashFAT.Tick += new EventHandler(TimerFlashFAT_Tick);
      TimerFlashFAT.Interval = TimeSpan.FromMilliseconds(0);

      TimerEvents = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Send);
      TimerEvents.Tick += new EventHandler(TimerEvents_Tick);
      TimerEvents.Interval = TimeSpan.FromMilliseconds(0);
    }

  }
}
