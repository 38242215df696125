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
        private static DispatcherTimer EraseFirmware;
        private static DispatcherTimer CheckingFirmware;

        public FirmwareProgress(string FromFW, string ToFw, string SwVersion)
        {
            InitializeComponent();

            Title = string.Format(Resource.FirmwareProgress, FromFW, ToFw, SwVersion);

            EraseFirmware = new DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
            EraseFirmware.Tick += new EventHandler(EraseFirmware_Tick);
            if ((MainWindow.unitType == "BrainMicro") || (MainWindow.unitType == "BrainStd")) EraseFirmware.Interval = TimeSpan.FromMilliseconds(10);
            else EraseFirmware.Interval = TimeSpan.FromMilliseconds(90);
            EraseFirmware.Start();

            CheckingFirmware = new DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
            CheckingFirmware.Tick += new EventHandler(CheckingFirmware_Tick);
            CheckingFirmware.Interval = TimeSpan.FromMilliseconds(50);
            CheckingFirmware.Start();

            Title = Title + " ("+MainWindow.SerialNumber+")";
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            BrainViewModel vm = DataContext as BrainViewModel;
            if (vm == null) return;

            if (vm.FirmwarePercent < 100) e.Cancel = true;
        }

        private void EraseFirmware_Tick(object sender, EventArgs e)
        {
            BrainViewModel vm = DataContext as BrainViewModel;
            if (vm == null) return;

            if (System.String.IsNullOrEmpty(vm.VersionBootLoader)) return;

            vm.FirmwareErase += 1;
            if (vm.FirmwareErase >= 100) EraseFirmware.Stop();
        }

        private void CheckingFirmware_Tick(object sender, EventArgs e)
        {
            BrainViewModel vm = DataContext as BrainViewModel;
            if (vm == null) return;

            if (vm.FirmwarePercent >= 100) vm.FirmwareChecking += 1;
            if (vm.FirmwareChecking >= 100) CheckingFirmware.Stop();
        }
    }
}
