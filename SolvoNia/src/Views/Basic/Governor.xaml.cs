/*
 * Code-behind for the governor setup page of the wizard. It enables, disables and colors its
 * controls from the unit type, the developer flag and the receiver's throttle channel, and it
 * edits governor values on the view model. Every handler reaches the BrainViewModel through the
 * chain DataContext, then BrainView, then BrainView.DataContext, and quietly does nothing if
 * either link is missing. On Loaded the page subscribes to live channel changes, which light one
 * of three speed indicators from the throttle value and highlight one of three UseGovernor
 * controls from the current bank. Button handlers nudge throttle limits by a fixed step, swap them
 * after confirmation, or take ratios from calculator dialogs.
 */
using System.Windows;
using System.Windows.Media;
using SolvoNia.Resources;
using SolvoNia.ViewModels;
using SolvoNia.ViewModels.Common;

namespace SolvoNia.Views.Basic
{
    /// <summary>
    /// Interaction logic for Governor.xaml
    /// </summary>
    public partial class Governor
    {
        /// <summary>
        /// _selected marks the active speed indicator and _highightedBackground marks the active
        /// bank. _notselected is captured from Speed1 on load, so unselected indicators return to
        /// their original look.
        /// </summary>
        private readonly Brush _selected = new SolidColorBrush(Colors.LightGreen);
        private Brush _notselected;
        private readonly Brush _defaultBackground = new SolidColorBrush(Colors.Transparent);
        private readonly Brush _highightedBackground = new SolidColorBrush(Colors.DarkGreen);

        /// <summary>
        /// Amount each plus or minus click adds to or subtracts from ThrottleMin or ThrottleMax.
        /// </summary>
        private const double Step = 10.0;

        public Governor()
        {
            InitializeComponent();

            // BrainView assigns DataContext in an object initializer, which runs only after this
            // constructor returns, so all view-model work waits for Loaded.
            IsVisibleChanged += VisibleChanged;
            Loaded += GovernorLoaded;
        }

        private void GovernorLoaded(object sender, RoutedEventArgs e)
        {
            if (FunitSelect.isUnitVisible == Visibility.Hidden)
                Gov.Visibility = Visibility.Hidden;
            else
                Gov.Visibility = Visibility.Visible;

            // Outside developer mode, "BrainStd" and "BrainMicro" units have these controls
            // disabled: ESC telemetry type, mAh factor and discharge, MinV2Start and vario.
            if (!((App)Application.Current).IsDevelopers)
            {
                if (MainWindow.unitType == "BrainStd" || MainWindow.unitType == "BrainMicro")
                {
                    cmbESCTelemetryTypeNames.IsEnabled = false;

                    sldmahCFactor.IsEnabled = false;
                          txtmahCFactor.IsEnabled = false;

                    sldmahDischarge.IsEnabled = false;
                           txtmahDischarge.IsEnabled = false;

                    sldMinV2Start.IsEnabled = false;
                    txtMinV2Start.IsEnabled = false;

                    chkVario.IsEnabled = false;
                }
            }

            var brainView = DataContext as BrainView;
            if (brainView == null) return;
            var vm = brainView.DataContext as BrainViewModel;
            if (vm == null) return;

            // Without a throttle channel, the speed fields, sliders and gain panel are disabled.
            // Otherwise they are enabled and chkIsElectric gets a black foreground.
            if (vm.Common.Receiver.ThrottleChannel == Channel.NoChannel)
            {
                Speed1.IsEnabled = false; Speed2.IsEnabled = false; Speed3.IsEnabled = false;
                sldSpeed1.IsEnabled = false; sldSpeed2.IsEnabled = false; sldSpeed3.IsEnabled = false;
                GainPanel.IsEnabled = false;
            }
            else
            {
                Speed1.IsEnabled = true;
                Speed2.IsEnabled = true;
                Speed3.IsEnabled = true;
                sldSpeed1.IsEnabled = true;
                sldSpeed2.IsEnabled = true;
                sldSpeed3.IsEnabled = true;
                GainPanel.IsEnabled = true;
                chkIsElectric.Foreground = Brushes.Black;
            }

            // Removing the handler before adding it keeps a single subscription, even though WPF
            // raises Loaded again each time the page re-enters the visual tree.
            vm.Info.Channels.PropertyChanged -= ChannelsPropertyChanged;
            vm.Info.Channels.PropertyChanged += ChannelsPropertyChanged;
            _notselected = Speed1.Background;

            // For "BrainStd", the ESC telemetry type is forced to OnlyIntegration, and the
            // telemetry combo and vario checkbox are drawn in bold red.
            if (MainWindow.unitType == "BrainStd")
            {
                vm.Common.Governor.ESCTelemetry = GovernorViewModel.ESCTelemetryType.OnlyIntegration;
                cmbESCTelemetryTypeNames.Foreground = new SolidColorBrush(Colors.Red);
                cmbESCTelemetryTypeNames.FontWeight = FontWeights.Bold;
                chkVario.Foreground = new SolidColorBrush(Colors.Red);
                chkVario.FontWeight = FontWeights.Bold;
            }
            // Taken together, these two blocks enable the UseGovernor controls only when
            // isUnitVisible is not Hidden and a throttle channel is assigned.
            if (FunitSelect.isUnitVisible == Visibility.Hidden)
            {
                UseGovernor1.IsEnabled = false; UseGovernor2.IsEnabled = false; UseGovernor3.IsEnabled = false;
            }
            else
            {
                UseGovernor1.IsEnabled = true; UseGovernor2.IsEnabled = true; UseGovernor3.IsEnabled = true;
            }
            if (vm.Common.Receiver.ThrottleChannel == Channel.NoChannel)
            {
                UseGovernor1.IsEnabled = false; UseGovernor2.IsEnabled = false; UseGovernor3.IsEnabled = false;
            }
            else if (FunitSelect.isUnitVisible != Visibility.Hidden)
            {
                UseGovernor1.IsEnabled = true; UseGovernor2.IsEnabled = true; UseGovernor3.IsEnabled = true;
            }

            // Shows the current bank right away instead of waiting for the first channel change.
            SetBackGround();
        }

        void ChannelsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Throttle changes repaint the speed indicators, but the bank highlight below is
            // refreshed for every property change. Dispatcher.Invoke runs both updates
            // synchronously on the page's UI thread, whichever thread raised the event.
            if (e.PropertyName == "Throttle")
            {
                Dispatcher.Invoke(new System.Action(() =>
                {
                    var brainView = DataContext as BrainView;
                    if (brainView == null) return;
                    var vm = brainView.DataContext as BrainViewModel;
                    if (vm == null) return;

                    var value = vm.Info.Channels.Throttle;
// Throttle is split into quarters. Below 0.25 no indicator is lit, 0.3 lights Speed1, 0.6 lights
// Speed2, and 0.75 or more (for example 0.9) lights Speed3.
if (value < 0.25)
{
	Speed1.Background = _notselected;
	Speed2.Background = _notselected;
	Speed3.Background = _notselected;
}
else if (value < 0.5)
{
	Speed1.Background = _selected;
	Speed2.Background = _notselected;
	Speed3.Background = _notselected;
}
else if (value < 0.75)
{
	Speed1.Background = _notselected;
	Speed2.Background = _selected;
	Speed3.Background = _notselected;
}
else
{
	Speed1.Background = _notselected;
	Speed2.Background = _notselected;
	Speed3.Background = _selected;
}
                }));
            }

            Dispatcher.Invoke(new System.Action(SetBackGround));
        }

        /// <summary>
        /// Sets Info.HighSpeed to true while the page is shown and to false when it is hidden.
        /// </summary>
        private void VisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var value = (bool)e.NewValue;
            var brainView = DataContext as BrainView;
            if (brainView == null) return;
            var vm = brainView.DataContext as BrainViewModel;
            if (vm != null)
                vm.Info.HighSpeed = value;
        }

        /// <summary>
        /// This handler and the next three each move one throttle limit by Step. For example,
        /// ThrottleMin 50 becomes 60 here. No bound is checked in these handlers.
        /// </summary>
        private void PlusLow(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;
            var vm = brainView.DataContext as BrainViewModel;
            if (vm != null)
                vm.Common.Governor.ThrottleMin += Step;
        }

        private void MinusLow(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;
            var vm = brainView.DataContext as BrainViewModel;
            if (vm != null)
                vm.Common.Governor.ThrottleMin -= Step;
        }

        private void PlusHigh(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;
            var vm = brainView.DataContext as BrainViewModel;
            if (vm != null)
                vm.Common.Governor.ThrottleMax += Step;
        }

        private void MinusHigh(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;
            var vm = brainView.DataContext as BrainViewModel;
            if (vm != null)
                vm.Common.Governor.ThrottleMax -= Step;
        }

        /// <summary>
        /// Swaps ThrottleMin and ThrottleMax only after the user answers Yes, and the dialog
        /// defaults to No. For example, min 20 and max 80 become min 80 and max 20.
        /// </summary>
        private void Reverse(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;
            var vm = brainView.DataContext as BrainViewModel;
            if (vm != null)
            {
                if (MessageBox.Show(Resource.ReverseThrottle,
                  Resource.Warning,
                  MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    var tmp = vm.Common.Governor.ThrottleMax;
                    vm.Common.Governor.ThrottleMax = vm.Common.Governor.ThrottleMin;
                    vm.Common.Governor.ThrottleMin = tmp;
                }
            }
        }

        /// <summary>
        /// The ratio is written only when the dialog returns true and neither the crown nor the
        /// pinion count is zero. Cancelling leaves Ratio unchanged.
        /// </summary>
        private void CalculatorClick(object sender, RoutedEventArgs e)
        {
            var calculator = new GearCalculator { Owner = Application.Current.MainWindow };
            if (calculator.ShowDialog() != true || calculator.CrownCount == 0 || calculator.PinionCount == 0) return;

            var brainView = DataContext as BrainView;
            if (brainView == null) return;
            var vm = brainView.DataContext as BrainViewModel;
            if (vm != null)
                vm.Common.Governor.Ratio = calculator.GearRatio;
        }

        /// <summary>
        /// Same pattern for TailRatio, which requires nonzero tail pulley and autorotation pulley
        /// counts.
        /// </summary>
        private void CalculatorTailClick(object sender, RoutedEventArgs e)
        {
            var calculator = new GearCalculatorTail { Owner = Application.Current.MainWindow };
            if (calculator.ShowDialog() != true || calculator.TailPulleyCount == 0 || calculator.AutorotationPulley == 0) return;

            var brainView = DataContext as BrainView;
            if (brainView == null) return;
            var vm = brainView.DataContext as BrainViewModel;
            if (vm != null)
                vm.Common.Governor.TailRatio = calculator.GearRatioTail;
        }

        private void SetBackGround()
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;
            var vm = brainView.DataContext as BrainViewModel;
            if (vm == null) return;

            // Banks map cyclically onto the three UseGovernor controls. Bank 1 gives 0 and
            // highlights UseGovernor1, and bank 5 gives 4 % 3 = 1 and highlights UseGovernor2.
            // Bank 0 gives -1, because the C# remainder keeps the sign, so the default case clears
            // all three.
            var value = (vm.Info.Channels.CurrentBank - 1) % 3;
            switch (value)
            {
                case 0:
                    UseGovernor1.Background = _highightedBackground;
                    UseGovernor2.Background = _defaultBackground;
                    UseGovernor3.Background = _defaultBackground;
                    break;
                case 1:
                    UseGovernor1.Background = _defaultBackground;
                    UseGovernor2.Background = _highightedBackground;
                    UseGovernor3.Background = _defaultBackground;
                    break;
                case 2:
                    UseGovernor1.Background = _defaultBackground;
                    UseGovernor2.Background = _defaultBackground;
                    UseGovernor3.Background = _highightedBackground;
                    break;
                default:
                    UseGovernor1.Background = _defaultBackground;
                    UseGovernor2.Background = _defaultBackground;
                    UseGovernor3.Background = _defaultBackground;
                    break;
            }
        }
    }
}
