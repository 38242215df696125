/*
 * Drives the BrainView charts: zoom buttons for LineChart1, eleven checkboxes that each show or
 * hide one series of the real-time chart RealChart1 together with its own axis, a tab-change
 * handler, and combo boxes for channels one to five that set up an axis and checkbox from the
 * matching LogsArrayDefinition entry. Leaving a tab whose real-time or vibration streaming is
 * running stops that streaming. It also clears the PacketChannel stream handler and returns the
 * view model's SerialUsage to Configuration. The combo handlers read the channel from the
 * BrainViewModel data context and restore each checkbox from one character of ShowSeriesRealTime.
 * They set JumpSaveCFG around these programmatic IsChecked changes, which trigger the checkbox
 * handlers and their SaveCFG call.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using SolvoNia.Resources;
using SolvoNia.ViewModels;
using MindFusion.Charting.Wpf;
using MindFusion.RealTimeCharting.Wpf;
using System.Windows.Threading;

namespace SolvoNia.Views.Logs
{
	public partial class BrainView : UserControl
	{
		#region Events

	    /// <summary>
	    /// Acts only on LineChart1; the real-time chart RealChart1 keeps its own view.
	    /// </summary>
	    private void btnZoomOut_Click(object sender, RoutedEventArgs e)
		{
			LineChart1.ZoomOut();
		}

		/// <summary>
		/// Returns LineChart1 to its unzoomed range and leaves Behavior as it is.
		/// </summary>
		private void btnResetZoom_Click(object sender, RoutedEventArgs e)
		{
			LineChart1.ResetZoom();
		}

		/// <summary>
		/// Only changes the chart's mouse behavior; no zoom happens until the user interacts with
		/// LineChart1, and the mode stays until Behavior is set again.
		/// </summary>
		private void btnZoom_Click(object sender, RoutedEventArgs e)
		{
			LineChart1.Behavior = Behavior.Zoom;
		}

		/// <summary>
		/// Channel 1 pairs series 0 with left axis YAxisCollection[4], and its Unchecked twin
		/// reverses exactly these two settings. Odd channels use left axes counting down from index
		/// 4 to 0, even channels use right axes counting up from 0, and channel 11 also takes a
		/// right axis, index 5.
		/// </summary>
		private void chkLog1_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // SaveCFG runs before the chart is touched, so it is reached even when a chart
                // call below throws; any exception from these steps is discarded by the empty
                // catch and the checkbox keeps its new state.
                SaveCFG();

                // Both visibility changes are made between ClearCache and Commit, so Commit
                // applies the axis and series change to RealChart1 together.
                RealChart1.ClearCache();
                RealChart1.YAxisCollection[4].Visibility = Visibility.Visible;
                RealChart1.SeriesCollection[0].Visible = true;
                RealChart1.Commit();
            }
            catch
            {
            }
		}

		/// <summary>
		/// Collapsed rather than Hidden, so the axis also gives up its layout space next to the
		/// plot.
		/// </summary>
		private void chkLog1_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.YAxisCollection[4].Visibility = Visibility.Collapsed;
                RealChart1.SeriesCollection[0].Visible = false;
                RealChart1.Commit();
            }
            catch
            {
            }
		}

		/// <summary>
		/// Channel 2 is the first on the right side: series 1 with Y2AxisCollection[0].
		/// </summary>
		private void chkLog2_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.Y2AxisCollection[0].Visibility = Visibility.Visible;
                RealChart1.SeriesCollection[1].Visible = true;
                RealChart1.Commit();
            }
            catch
            {
            }
		}

		private void chkLog2_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.Y2AxisCollection[0].Visibility = Visibility.Collapsed;
                RealChart1.SeriesCollection[1].Visible = false;
                RealChart1.Commit();
            }
            catch
            {
            }
		}

		/// <summary>
		/// Channel 3 uses series 2 and left axis YAxisCollection[3].
		/// </summary>
		private void chkLog3_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.YAxisCollection[3].Visibility = Visibility.Visible;
                RealChart1.SeriesCollection[2].Visible = true;
                RealChart1.Commit();
            }
            catch
            {
            }
		}

		private void chkLog3_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.YAxisCollection[3].Visibility = Visibility.Collapsed;
                RealChart1.SeriesCollection[2].Visible = false;
                RealChart1.Commit();
            }
            catch
            {
            }
		}

		/// <summary>
		/// Channel 4 uses series 3 and right axis Y2AxisCollection[1].
		/// </summary>
		private void chkLog4_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.Y2AxisCollection[1].Visibility = Visibility.Visible;
                RealChart1.SeriesCollection[3].Visible = true;
                RealChart1.Commit();
            }
            catch
            {
            }
		}

		private void chkLog4_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.Y2AxisCollection[1].Visibility = Visibility.Collapsed;
                RealChart1.SeriesCollection[3].Visible = false;
                RealChart1.Commit();
            }
            catch
            {
            }
		}

		/// <summary>
		/// Channel 5 uses series 4 and left axis YAxisCollection[2].
		/// </summary>
		private void chkLog5_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.YAxisCollection[2].Visibility = Visibility.Visible;
                RealChart1.SeriesCollection[4].Visible = true;
                RealChart1.Commit();
            }
            catch
            {
            }
		}

		private void chkLog5_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.YAxisCollection[2].Visibility = Visibility.Collapsed;
                RealChart1.SeriesCollection[4].Visible = false;
                RealChart1.Commit();
            }
            catch
            {
            }
		}

        /// <summary>
        /// Channel 6 uses series 5 and right axis Y2AxisCollection[2].
        /// </summary>
        private void chkLog6_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.Y2AxisCollection[2].Visibility = Visibility.Visible;
                RealChart1.SeriesCollection[5].Visible = true;
                RealChart1.Commit();
            }
            catch
            {
            }
        }

        private void chkLog6_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.Y2AxisCollection[2].Visibility = Visibility.Collapsed;
                RealChart1.SeriesCollection[5].Visible = false;
                RealChart1.Commit();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Channel 7 uses series 6 and left axis YAxisCollection[1].
        /// </summary>
        private void chkLog7_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.YAxisCollection[1].Visibility = Visibility.Visible;
                RealChart1.SeriesCollection[6].Visible = true;
                RealChart1.Commit();
            }
            catch
            {
            }
        }

        private void chkLog7_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.YAxisCollection[1].Visibility = Visibility.Collapsed;
                RealChart1.SeriesCollection[6].Visible = false;
                RealChart1.Commit();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Channel 8 uses series 7 and right axis Y2AxisCollection[3].
        /// </summary>
        private void chkLog8_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.Y2AxisCollection[3].Visibility = Visibility.Visible;
                RealChart1.SeriesCollection[7].Visible = true;
                RealChart1.Commit();
            }
            catch
            {
            }
        }

        private void chkLog8_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.Y2AxisCollection[3].Visibility = Visibility.Collapsed;
                RealChart1.SeriesCollection[7].Visible = false;
                RealChart1.Commit();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Channel 9 uses series 8 and left axis YAxisCollection[0], the last left axis.
        /// </summary>
        private void chkLog9_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.YAxisCollection[0].Visibility = Visibility.Visible;
                RealChart1.SeriesCollection[8].Visible = true;
                RealChart1.Commit();
            }
            catch
            {
            }
        }

        private void chkLog9_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.YAxisCollection[0].Visibility = Visibility.Collapsed;
                RealChart1.SeriesCollection[8].Visible = false;
                RealChart1.Commit();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Channel 10 uses series 9 and right axis Y2AxisCollection[4].
        /// </summary>
        private void chkLog10_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.Y2AxisCollection[4].Visibility = Visibility.Visible;
                RealChart1.SeriesCollection[9].Visible = true;
                RealChart1.Commit();
            }
            catch
            {
            }
        }

        private void chkLog10_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.Y2AxisCollection[4].Visibility = Visibility.Collapsed;
                RealChart1.SeriesCollection[9].Visible = false;
                RealChart1.Commit();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Channel 11 uses series 10 and right axis Y2AxisCollection[5], so channels 10 and 11 both
        /// sit on the right side.
        /// </summary>
        private void chkLog11_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.Y2AxisCollection[5].Visibility = Visibility.Visible;
                RealChart1.SeriesCollection[10].Visible = true;
                RealChart1.Commit();
            }
            catch
            {
            }
        }

        private void chkLog11_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveCFG();

                RealChart1.ClearCache();
                RealChart1.Y2AxisCollection[5].Visibility = Visibility.Collapsed;
                RealChart1.SeriesCollection[10].Visible = false;
                RealChart1.Commit();
            }
            catch
            {
            }
        }

		/// <summary>
		/// SelectionChanged is a bubbling routed event, so selections in combo boxes inside the
		/// tabs also arrive here. The streaming cleanup below runs for every such event; only the
		/// part after the e.Source test is limited to the tab control itself.
		/// </summary>
		private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var dataContext = DataContext as BrainViewModel;
			// Without a BrainViewModel nothing is stopped or reset, not even running timers.
			if (dataContext == null) return;

            // Cleanup runs when any active streaming mode has lost its tab. For example,
            // IsRealTimeVib true while VibLogs is no longer selected stops all three modes, not
            // only the vibration one.
            if (((IsRealTime && !RealTimeLogs.IsSelected) || (IsRealTimeVib && !VibLogs.IsSelected) || (IsRealTimeVib2 && !VibLogs2.IsSelected)))
            {
                // RTStart.IsEnabled is bound again, one way, to the view model's SampleRate,
                // replacing any local value or earlier binding on that property.
                var bindingObject = new Binding();
                bindingObject.Path = new PropertyPath("SampleRate");
                bindingObject.Mode = BindingMode.OneWay;

                BindingOperations.SetBinding(RTStart, IsEnabledProperty, bindingObject);
                RTStop.Visibility = Visibility.Collapsed;

                // The two vibration pages reset their stop buttons differently: RTStopVib is
                // disabled but stays visible, while RTStopVib2 is collapsed.
                RTStartVib.IsEnabled = true;
                RTStopVib.IsEnabled = false;

                RTStartVib2.IsEnabled = true;
                RTStopVib2.Visibility = Visibility.Collapsed;
                // These stop handlers run before the flags are cleared below, because
                // IsRealTimeVib2 is read here. They are called with null sender and args, so they
                // must not use either.
                if (IsRealTimeVib2) RTStopVib2_Click(null, null);
                if (TimerRealTimeProtocol.IsEnabled) RTStop_Click(null, null);

                // Clearing all three flags together means a later SelectionChanged no longer
                // matches the condition and does not repeat the cleanup.
                IsRealTime = false;
                IsRealTimeVib = false;
                IsRealTimeVib2 = false;

                // IsLogDownload is reset on the view model so its state matches the stopped
                // streaming.
                dataContext.IsLogDownload = false;

                // The stream handler is detached before SerialUsage is switched back to
                // Configuration, so no stream packet reaches this view after the switch.
                SolvoNia.Communication.PacketChannel.StreamReceived = null;
                dataContext.SerialUsage = SerialUsage.Configuration;

                // The watchdog is stopped last, after every streaming path above has been shut
                // down.
                watchdogTimer.Stop();
            }

            // realtime and offline
            if (e.Source is TabControl)
            {
                // In normal mode, entering ReadLogs raises a Click on DownloadEvents, which runs
                // its handlers as if pressed. This happens only when the view model has
                // InterfaceLogsEnable set and IsFlashEventsLogs is false.
                if (MainWindow._DemoMode == false)
                {
                    if (ReadLogs.IsSelected && (dataContext.InterfaceLogsEnable) && !IsFlashEventsLogs)
                        DownloadEvents.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                }
                else
                {
                    // Demo mode ignores InterfaceLogsEnable and instead skips the download once
                    // LoadedFileEvents is true.
                    if (ReadLogs.IsSelected && !IsFlashEventsLogs && !LoadedFileEvents)
                        DownloadEvents.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                }

                // Any tab change stops vibration reading through the same stop button. The two
                // timers are tested separately, so when both are enabled the stop click is raised
                // twice.
                if (TimerFlashLoadVar.IsEnabled) RTReadVibrationStop.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                if (TimerVibsRead.IsEnabled) RTReadVibrationStop.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));

                // With no SelectedValuePath, SelectedValue is the selected item itself, so the tab
                // is identified by its x:Name.
                var s = (TabItem)((TabControl)e.Source).SelectedValue;
                
                if (s.Name.Equals("RealTimeLogs")) // si esta seleccionado "Real-time"
                {
                    // Only a warning: a SampleRate of 0 does not block the tab or its start button
                    // here.
                    if (dataContext.SampleRate == 0)
                        MessageBox.Show(Resource.SampleRateDisabled, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else if (s.Name.Equals("VibLogs2"))
                {
                    if (dataContext.SampleRate == 0)
                        MessageBox.Show(Resource.SampleRateDisabled, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Information);
                    // AutoStartVibration is one-shot. It is cleared before the start click is
                    // raised, so later visits to VibLogs2 do not auto-start unless it is set
                    // again.
                    if (AutoStartVibration)
                    {
                        AutoStartVibration = false;
                        RTReadVibrationStart.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                    }
                }
            }
		}

		/// <summary>
		/// Unlike the other channel handlers, channel 1 also rebuilds the chart title and X-axis
		/// label format from cmbSamplerate's value. This happens before the data-context check, so
		/// it runs even without a view model.
		/// </summary>
		private void cmbLog1_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
            RealChart1.TitleText = "RealTime - Sample Rate " + GetSampleRate(Convert.ToInt32(cmbSamplerate.SelectedValue)) + " - "+ MainWindow.FwVersion;
            RealChart1.XAxis.LabelFormat = GetSampleRateHerzFormatter(Convert.ToInt32(cmbSamplerate.SelectedValue));
			var yax = RealChart1.YAxisCollection[4];

			// Combo index 0 is the "No Log" choice; any other index configures the axis from the
			// view model's selected channel.
			if (cmbLog1.SelectedIndex != 0)
			{
				var dataContext = DataContext as BrainViewModel;
				if (dataContext == null) return;

                // The lookup uses LogChannel1 from the view model, not the combo's own index, and
                // matches the definition's index field. That channel must exist in
                // LogsArrayDefinition, because FindIndex returns -1 when nothing matches.
                var index = LogsArrayDefinition.FindIndex(x => x.index == (int)dataContext.LogChannel1);
                    yax.Title = LogsArrayDefinition[index].Name;
                    yax.Interval = LogsArrayDefinition[index].Scale;
                    yax.Origin = LogsArrayDefinition[index].MinVal;
                    // The axis starts at MinVal and spans both magnitudes. With MinVal -50 and
                    // MaxVal 150, Origin is -50 and Length is 50 + 150 = 200, covering -50 to 150.
                    yax.Length = System.Math.Abs(LogsArrayDefinition[index].MaxVal) + System.Math.Abs(LogsArrayDefinition[index].MinVal);
                    yax.Visibility = Visibility.Visible;
                    yax.Background = System.Windows.Media.Brushes.Transparent;
                    chkLog1.Content = LogsArrayDefinition[index].Name;
                    chkLog1.Visibility = Visibility.Visible;

                    // Channel n reads character n-1 of ShowSeriesRealTime, so the string needs at
                    // least as many characters as the highest channel used. With "10110", channels
                    // 1, 3 and 4 start checked. The checkbox handler fires only if IsChecked
                    // actually changes.
                    if (ShowSeriesRealTime.Substring(0, 1) == "1")
                    {
                        // JumpSaveCFG is true only for the duration of the assignment, which
                        // covers the Checked or Unchecked handler it triggers.
                        JumpSaveCFG = true;
                        chkLog1.IsChecked = true;
                        JumpSaveCFG = false;
                    }
                    else
                    {
                        JumpSaveCFG = true;
                        chkLog1.IsChecked = false;
                        JumpSaveCFG = false;
                    }

                    // Multiplier, type and adder are copied into per-channel fields alongside the
                    // whole definition in LogCh1. The "No Log" branch clears LogCh1 but leaves
                    // these three fields as they were.
                    RealTimeMul1 = LogsArrayDefinition[index].Multiplier;
                    RealTimeType1 = LogsArrayDefinition[index].TypeVariable;
                    RealTimeAdd1 = LogsArrayDefinition[index].Adder;
                    LogCh1 = LogsArrayDefinition[index];
            }
			else
			{
				// Placeholder values of 1 keep the hidden axis in a valid state. The series
				// visibility and the checkbox's IsChecked are not changed here.
				yax.Title = "No Log";
				yax.Interval = 1;
				yax.Origin = 1;
				yax.Length = 1;
				yax.Visibility = Visibility.Collapsed;
				yax.Background = System.Windows.Media.Brushes.Transparent;
				chkLog1.Content = "No Log";
				chkLog1.Visibility = Visibility.Collapsed;
                LogCh1 = null;
            }
		}

        /// <summary>
        /// Same steps as channel 1 without the title update, using right axis Y2AxisCollection[0],
        /// LogChannel2 and character 1 of ShowSeriesRealTime.
        /// </summary>
        private void cmbLog2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var yax = RealChart1.Y2AxisCollection[0];

			if (cmbLog2.SelectedIndex != 0)
			{
				var dataContext = DataContext as BrainViewModel;
				if (dataContext == null) return;

                var index = LogsArrayDefinition.FindIndex(x => x.index == (int)dataContext.LogChannel2);
                    yax.Title = LogsArrayDefinition[index].Name;
                    yax.Interval = LogsArrayDefinition[index].Scale;
                    yax.Origin = LogsArrayDefinition[index].MinVal;
                    yax.Length = System.Math.Abs(LogsArrayDefinition[index].MaxVal) + System.Math.Abs(LogsArrayDefinition[index].MinVal);
                    yax.Visibility = Visibility.Visible;
                    yax.Background = System.Windows.Media.Brushes.Transparent;
                    chkLog2.Content = LogsArrayDefinition[index].Name;
                    chkLog2.Visibility = Visibility.Visible;

                    if (ShowSeriesRealTime.Substring(1, 1) == "1")
                    {
                        JumpSaveCFG = true;
                        chkLog2.IsChecked = true;
                        JumpSaveCFG = false;
                    }
                    else
                    {
                        JumpSaveCFG = true;
                        chkLog2.IsChecked = false;
                        JumpSaveCFG = false;
                    }

                    RealTimeMul2 = LogsArrayDefinition[index].Multiplier;
                    RealTimeType2 = LogsArrayDefinition[index].TypeVariable;
                    RealTimeAdd2 = LogsArrayDefinition[index].Adder;
                    LogCh2 = LogsArrayDefinition[index];
            }
			else
			{
			    yax.Title = "No Log";
                yax.Interval = 1;
                yax.Origin = 1;
                yax.Length = 1;
                yax.Visibility = Visibility.Collapsed;
                yax.Background = System.Windows.Media.Brushes.Transparent;
                chkLog2.Content = "No Log";
                chkLog2.Visibility = Visibility.Collapsed;
                LogCh2 = null;
            }
		}

        /// <summary>
        /// Channel 3 uses left axis YAxisCollection[3], LogChannel3 and character 2 of
        /// ShowSeriesRealTime.
        /// </summary>
        private void cmbLog3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var yax = RealChart1.YAxisCollection[3];

			if (cmbLog3.SelectedIndex != 0)
			{
				var dataContext = DataContext as BrainViewModel;
				if (dataContext == null) return;

                var index = LogsArrayDefinition.FindIndex(x => x.index == (int)dataContext.LogChannel3);
                    yax.Title = LogsArrayDefinition[index].Name;
                    yax.Interval = LogsArrayDefinition[index].Scale;
                    yax.Origin = LogsArrayDefinition[index].MinVal;
                    yax.Length = System.Math.Abs(LogsArrayDefinition[index].MaxVal) + System.Math.Abs(LogsArrayDefinition[index].MinVal);
                    yax.Visibility = Visibility.Visible;
                    yax.Background = System.Windows.Media.Brushes.Transparent;
                    chkLog3.Content = LogsArrayDefinition[index].Name;
                    chkLog3.Visibility = Visibility.Visible;

                    if (ShowSeriesRealTime.Substring(2, 1) == "1")
                    {
                        JumpSaveCFG = true;
                        chkLog3.IsChecked = true;
                        JumpSaveCFG = false;
                    }
                    else
                    {
                        JumpSaveCFG = true;
                        chkLog3.IsChecked = false;
                        JumpSaveCFG = false;
                    }

                    RealTimeMul3 = LogsArrayDefinition[index].Multiplier;
                    RealTimeType3 = LogsArrayDefinition[index].TypeVariable;
                    RealTimeAdd3 = LogsArrayDefinition[index].Adder;
                    LogCh3 = LogsArrayDefinition[index];
            }
			else
			{
			    yax.Title = "No Log";
                yax.Interval = 1;
                yax.Origin = 1;
                yax.Length = 1;
                yax.Visibility = Visibility.Collapsed;
                yax.Background = System.Windows.Media.Brushes.Transparent;
                chkLog3.Content = "No Log";
                chkLog3.Visibility = Visibility.Collapsed;
                LogCh3 = null;
            }
		}

        /// <summary>
        /// Channel 4 uses right axis Y2AxisCollection[1], LogChannel4 and character 3 of
        /// ShowSeriesRealTime.
        /// </summary>
        private void cmbLog4_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var yax = RealChart1.Y2AxisCollection[1];

			if (cmbLog4.SelectedIndex != 0)
			{
				var dataContext = DataContext as BrainViewModel;
				if (dataContext == null) return;
                var index = LogsArrayDefinition.FindIndex(x => x.index == (int)dataContext.LogChannel4);
                    yax.Title = LogsArrayDefinition[index].Name;
                    yax.Interval = LogsArrayDefinition[index].Scale;
                    yax.Origin = LogsArrayDefinition[index].MinVal;
                    yax.Length = System.Math.Abs(LogsArrayDefinition[index].MaxVal) + System.Math.Abs(LogsArrayDefinition[index].MinVal);
                    yax.Visibility = Visibility.Visible;
                    yax.Background = System.Windows.Media.Brushes.Transparent;
                    chkLog4.Content = LogsArrayDefinition[index].Name;
                    chkLog4.Visibility = Visibility.Visible;

                    if (ShowSeriesRealTime.Substring(3, 1) == "1")
                    {
                        JumpSaveCFG = true;
                        chkLog4.IsChecked = true;
                        JumpSaveCFG = false;
                    }
                    else
                    {
                        JumpSaveCFG = true;
                        chkLog4.IsChecked = false;
                        JumpSaveCFG = false;
                    }

                    RealTimeMul4 = LogsArrayDefinition[index].Multiplier;
                    RealTimeType4 = LogsArrayDefinition[index].TypeVariable;
                    RealTimeAdd4 = LogsArrayDefinition[index].Adder;
                    LogCh4 = LogsArrayDefinition[index];
            }
			else
			{
			    yax.Title = "No Log";
                yax.Interval = 1;
                yax.Origin = 1;
                yax.Length = 1;
                yax.Visibility = Visibility.Collapsed;
                yax.Background = System.Windows.Media.Brushes.Transparent;
                chkLog4.Content = "No Log";
                chkLog4.Visibility = Visibility.Collapsed;
                LogCh4 = null;
            }
		}

		/// <summary>
		/// Channel 5 uses left axis YAxisCollection[2], LogChannel5 and character 4 of
		/// ShowSeriesRealTime. These axis indexes match the ones its checkbox handlers toggle.
		/// </summary>
		private void cmbLog5_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var yax = RealChart1.YAxisCollection[2];

			if (cmbLog5.SelectedIndex != 0)
			{
				var dataContext = DataContext as BrainViewModel;
				if (dataContext == null) return;

                    var index = LogsArrayDefinition.FindIndex(x => x.index == (int)dataContext.LogChannel5);
                    yax.Title = LogsArrayDefinition[index].Name;
                    yax.Interval = LogsArrayDefinition[index].Scale;
                    yax.Origin = LogsArrayDefinition[index].MinVal;
                    yax.Length = System.Math.Abs(LogsArrayDefinition[index].MaxVal) + System.Math.Abs(LogsArrayDefinition[index].MinVal);
                    yax.Visibility = Visibility.Visible;
                    yax.Background = System.Windows.Media.Brushes.Transparent;
                    chkLog5.Content = LogsArrayDefinition[index].Name;
                    chkLog5.Visibility = Visibility.Visible;

                    if (ShowSeriesRealTime.Substring(4, 1) == "1")
                    {
                        JumpSaveCFG = true;
                        chkLog5.IsChecked = true;
                        JumpSaveCFG = false;
                    }
                    else
                    {
                        JumpSaveCFG = true;
                        chkLog5.IsChecked = false;
                        JumpSaveCFG = false;
                    }

                    RealTimeMul5 = LogsArrayDefinition[index].Multiplier;
                    RealTimeType5 = LogsArrayDefinition[index].TypeVariable;
                    RealTimeAdd5 = LogsArrayDefinition[index].Adder;
                    LogCh5 = LogsArrayDefinition[index];
            }
			else
			{
			    yax.Title = "No Log";
                yax.Interval = 1;
                yax.Origin = 1;
                yax.Length = 1;
                yax.Visibility = Visibility.Collapsed;
                yax.Background = System.Windows.Media.Brushes.Transparent;
                chkLog5.Content = "No Log";
                chkLog5.Visibility = Visibility.Collapsed;
		        LogCh5 = null;
		    }
        }
      
        #endregion

    }
}
