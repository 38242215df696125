/*
 * Code-behind for the governor settings view, which edits the governor section of the brain view
 * model reached through GovernorViewModel.getBrain. Each time the view's visibility changes, one
 * handler reapplies unit-type and developer restrictions, copies the new visibility into
 * HighSpeed, and enables or collapses the expanders by throttle channel and unit visibility.
 * Button handlers nudge or swap the throttle endpoints, and two calculator dialogs write gear
 * ratios back to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SolvoNia.Views.Advanced.Common
    {
    /// <summary>
    /// Логика взаимодействия для GovernorView.xaml
    /// </summary>
    public partial class GovernorView
        {
        /// <summary>
        /// Amount each plus or minus button shifts a throttle endpoint; for example, ThrottleMin
        /// 100 becomes 114 after PlusLow and 86 after MinusLow.
        /// </summary>
        private const double Step = 14.0;

        public GovernorView()
            {
            this.InitializeComponent();
            // Subscribing here makes the handler run on every show and hide, not just once, so the
            // restrictions below are reapplied each time.
            this.IsVisibleChanged += GovernorViewIsVisibleChanged;
            }

        private void GovernorViewIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
            {
            if (!((App) Application.Current).IsDevelopers)
                {
                // When IsDevelopers is not set, BrainStd and BrainMicro get the telemetry,
                // capacity, minimum-voltage and vario controls disabled; this handler never
                // re-enables them.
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

            var vm = DataContext as ViewModels.Common.GovernorViewModel;
            if (vm == null) return;
            // NewValue is true when the view has just become visible and false when it is hidden,
            // so HighSpeed follows visibility.
            vm.GovernorInfo.Parent.HighSpeed = (bool) e.NewValue;
            var brainvm = vm.getBrain;
            // The three external expanders are usable only while a throttle channel is assigned in
            // the receiver settings.
            if (brainvm.Common.Receiver.ThrottleChannel == ViewModels.Channel.NoChannel)
                {
                Ext_Speed.IsEnabled = false;
                Ext_Gains.IsEnabled = false;
                Ext_Spoolup.IsEnabled = false;
                }
            else
                {
                Ext_Speed.IsEnabled = true;
                Ext_Gains.IsEnabled = true;
                Ext_Spoolup.IsEnabled = true;
                }

            // When the unit selector is hidden, every section except the motor expander is
            // collapsed; nothing in this handler makes them visible again.
            if (FunitSelect.isUnitVisible == Visibility.Hidden)
                {
                Exp_Speed.Visibility = Visibility.Collapsed;
                Exp_Telemetry.Visibility = Visibility.Collapsed;
                Ext_Speed.Visibility = Visibility.Collapsed;
                Ext_Gains.Visibility = Visibility.Collapsed;
                Ext_Spoolup.Visibility = Visibility.Collapsed;
                Ext_Sensor.Visibility = Visibility.Collapsed;
                Ext_Motor.Visibility = Visibility.Visible;
                }

            // Regardless of the IsDevelopers flag, BrainStd forces ESC telemetry to
            // OnlyIntegration and marks the telemetry combo and the vario box in bold red.
            if(MainWindow.unitType == "BrainStd")
                {
                brainvm.Common.Governor.ESCTelemetry = ViewModels.Common.GovernorViewModel.ESCTelemetryType.OnlyIntegration;
                cmbESCTelemetryTypeNames.Foreground = new SolidColorBrush(Colors.Red);
                cmbESCTelemetryTypeNames.FontWeight = FontWeights.Bold;
                chkVario.Foreground = new SolidColorBrush(Colors.Red);
                chkVario.FontWeight = FontWeights.Bold;
                }
            }

        private void CalculatorClick(object sender, RoutedEventArgs e)
            {
            var form = new GearCalculator {Owner = Application.Current.MainWindow};
            // The ratio stays unchanged if the dialog is cancelled or either tooth count is zero.
            if (form.ShowDialog() != true || form.CrownCount == 0 || form.PinionCount == 0) return;
            var vm = DataContext as ViewModels.Common.GovernorViewModel;
            if (vm != null) vm.Ratio = form.GearRatio;
            }

        private void CalculatorTailClick(object sender, RoutedEventArgs e)
            {
            var form = new GearCalculatorTail { Owner = Application.Current.MainWindow };
            // Same pattern as the main gear calculator, but it uses the tail pulley counts and
            // writes TailRatio.
            if (form.ShowDialog() != true || form.TailPulleyCount == 0 || form.AutorotationPulley == 0) return;
            var vm = DataContext as ViewModels.Common.GovernorViewModel;
            if (vm != null) vm.TailRatio = form.GearRatioTail;
            }

        private void PlusLow(object sender, RoutedEventArgs e)
            {
            var vm = DataContext as ViewModels.Common.GovernorViewModel;
            if (vm == null) return;
            var brainvm = vm.getBrain;
            // The value is adjusted without any range check in this handler.
            if (brainvm != null) brainvm.Common.Governor.ThrottleMin += Step;
            }

        private void MinusLow(object sender, RoutedEventArgs e)
            {
            var vm = DataContext as ViewModels.Common.GovernorViewModel;
            if (vm == null) return;
            var brainvm = vm.getBrain;
            if (brainvm != null) brainvm.Common.Governor.ThrottleMin -= Step;
            }

        private void PlusHigh(object sender, RoutedEventArgs e)
            {
            var vm = DataContext as ViewModels.Common.GovernorViewModel;
            if (vm == null) return;
            var brainvm = vm.getBrain;
            if (brainvm != null) brainvm.Common.Governor.ThrottleMax += Step;
            }

        private void MinusHigh(object sender, RoutedEventArgs e)
            {
            var vm = DataContext as ViewModels.Common.GovernorViewModel;
            if (vm == null) return;
            var brainvm = vm.getBrain;
            if (brainvm != null) brainvm.Common.Governor.ThrottleMax -= Step;
            }

        private void Reverse(object sender, RoutedEventArgs e)
            {
            var vm = DataContext as ViewModels.Common.GovernorViewModel;
            if (vm == null) return;
            var brainvm = vm.getBrain;
            if (brainvm == null) return;
            // The prompt defaults to No, so only an explicit Yes swaps the endpoints.
            if (MessageBox.Show(SolvoNia.Resources.Resource.ReverseThrottle,
                SolvoNia.Resources.Resource.Warning, MessageBoxButton.YesNo, MessageBoxImage.Warning,
                MessageBoxResult.No) != MessageBoxResult.Yes) return;
            // Swaps through a temporary: with ThrottleMin 20 and ThrottleMax 200, the result is
            // ThrottleMin 200 and ThrottleMax 20.
            var t = brainvm.Common.Governor.ThrottleMax;
            brainvm.Common.Governor.ThrottleMax = brainvm.Common.Governor.ThrottleMin;
            brainvm.Common.Governor.ThrottleMin = t;
            }
        }
    }
