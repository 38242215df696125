/*
 * Drives a firmware-update progress window: two DispatcherTimers on the UI thread raise the view
 * model's erase and checking counters toward 100, and closing is refused while the transfer
 * percent is below 100. Erase counting waits for a bootloader version, and checking counting waits
 * for the transfer to finish.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SolvoNia.ViewModels;
using SolvoNia.Resources;

namespace SolvoNia
{
    /// <summary>
    /// Interaction logic for FirmwareProgress.xaml
    /// </summary>
    public partial class FirmwareProgress : Window
    {
        private static DispatcherTimer _eraseTimer;
        private static DispatcherTimer _checkTimer;

        public FirmwareProgress(string FromFW, string ToFw, string SwVersion)
        {
            InitializeComponent();

            Title = string.Format(Resource.FirmwareProgress, FromFW, ToFw, SwVersion);

            _eraseTimer = new DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
            _eraseTimer.Tick += new EventHandler(EraseFirmware_Tick);
            // Erase pacing is nominally 10 ms per tick for BrainMicro or BrainStd units and 90 ms
            // otherwise, so 100 steps take about 1 s versus 9 s.
            if ((MainWindow.unitType == "BrainMicro") || (MainWindow.unitType == "BrainStd")) _eraseTimer.Interval = TimeSpan.FromMilliseconds(10);
            else _eraseTimer.Interval = TimeSpan.FromMilliseconds(90);
            _eraseTimer.Start();

            _checkTimer = new DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
            _checkTimer.Tick += new EventHandler(CheckingFirmware_Tick);
            _checkTimer.Interval = TimeSpan.FromMilliseconds(50);
            _checkTimer.Start();

            Title = Title + " ("+MainWindow.SerialNumber+")";
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            BrainViewModel vm = DataContext as BrainViewModel;
            if (vm == null) return;

            // Without a BrainViewModel the window closes freely; otherwise it stays open until
            // FirmwarePercent reaches 100.
            if (vm.FirmwarePercent < 100) e.Cancel = true;
        }

        private void EraseFirmware_Tick(object sender, EventArgs e)
        {
            BrainViewModel vm = DataContext as BrainViewModel;
            if (vm == null) return;

            // Erase progress does not start until a bootloader version has been reported.
            if (System.String.IsNullOrEmpty(vm.VersionBootLoader)) return;

            vm.FirmwareErase += 1;
            if (vm.FirmwareErase >= 100) _eraseTimer.Stop();
        }

        private void CheckingFirmware_Tick(object sender, EventArgs e)
        {
            BrainViewModel vm = DataContext as BrainViewModel;
            if (vm == null) return;

            // Checking advances one step per 50 ms tick only after the transfer completes, so
            // reaching 100 takes about 5 s from then.
            if (vm.FirmwarePercent >= 100) vm.FirmwareChecking += 1;
            if (vm.FirmwareChecking >= 100) _checkTimer.Stop();
        }
    }
}
