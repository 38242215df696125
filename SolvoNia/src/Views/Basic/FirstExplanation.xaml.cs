/*
 * A user control shows connection status, serial, firmware and software details, plus a
 * first-activation date from a SOAP service in developer builds, and turns its background orange
 * while every listed type setting on the model is zero. Its DataContext is expected to be a
 * BrainView whose own DataContext is a BrainViewModel. Becoming visible queues LoadData on the
 * dispatcher and subscribes to the view model's PropertyChanged; becoming hidden unsubscribes.
 * Each model property change, each visibility change and each combo box selection re-runs
 * CheckOrange, while only a ModelType change reloads the text.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media;
using SolvoNia.ViewModels;

namespace SolvoNia.Views.Basic
{
    public partial class FirstExplanation : UserControl
    {
        private Brush WarningColor = Brushes.Orange;
        private Brush StandardColor = null;
        public FirstExplanation()
        {
            InitializeComponent();
            // Captured after InitializeComponent so the background set in XAML is what CheckOrange
            // restores.
            StandardColor = this.Background;

            this.IsVisibleChanged+=new DependencyPropertyChangedEventHandler(VisibleChanged);
        }

        private void VisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {            
            bool isVisible = (bool) e.NewValue;
            // BeginInvoke queues LoadData to run after this handler returns, not inline.
            if (isVisible) this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(this.LoadData));

           BrainView brainView = this.DataContext as BrainView;
           // Without a BrainView the handler returns here, skipping both the subscription and the
           // colour check.
           if (brainView == null) return;
                var brain = brainView.DataContext as BrainViewModel;
                // Delegates compare by target and method, so the new instance passed to -= removes
                // the one added when the control was shown.
                if (isVisible) brain.PropertyChanged += new PropertyChangedEventHandler(InfoPropertyChanged);
                else  brain.PropertyChanged -= new PropertyChangedEventHandler(InfoPropertyChanged);

           
            CheckOrange();
        }
        private void CheckOrange()
        {
            BrainView brainView = this.DataContext as BrainView;
            if (brainView == null) return;
                var brain = brainView.DataContext as BrainViewModel;
                // Orange only when all ten values are zero; a single non-zero value restores the
                // standard background.
                if (brain.MotorType == 0 && brain.TransmitterType == 0 && brain.EscType == 0 && brain.BatteryType == 0 && brain.Common.Servos.CyclicServoType == 0 && brain.Common.Servos.TailServoType == 0 && brain.BladesType == 0 && brain.TailBladeType == 0 && brain.ModelDescription == 0 && brain.TrasmitterModeType == 0)
                    this.Background = WarningColor;
                else
                    this.Background = StandardColor;
           
        }

        private void InfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ModelType") this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(this.LoadData));
            CheckOrange();
        }

        private void LoadData()
        {
            Internet.Text = MainWindow.InternetError ? "Internet Connection KO" : "Internet Connection OK";
            if (MainWindow.InternetError)
            {
                Internet.Foreground = System.Windows.Media.Brushes.Red;
                Internet.FontWeight = FontWeights.Bold;
            }

            // An empty serial or firmware string shows as "n.d"; demo mode adds a banner line and
            // replaces the COM port with "No Connections".
            Info.Text = (MainWindow._DemoMode ?"*** DEMO MODE *** \n":"") + "Serial: " + (MainWindow.SerialNumber == "" ? "n.d" : MainWindow.SerialNumber) +
                "\nFirmware: " + (MainWindow.FwVersion == "" ? "n.d" : MainWindow.FwVersion) +
                "\nSoftware: " + MainWindow.GetCurrentVersion() +
                "\n" + MainWindow.unitType +
                "\n" + (MainWindow._DemoMode ?"No Connections": MainWindow.comPort) +
                "\n";
            if (!MainWindow.InternetError)
            {
                // Added only after a successful internet check; in demo mode the firmware line
                // reads "n.d" whatever LastFirmware holds.
                Info.Text += (MainWindow._DemoMode ? "Latest Firmware n.d" : MainWindow.LastFirmware ? "Latest Firmware Installed" : "There is a more recent firmware available") +
                "\n" + (MainWindow.LastSoftware ? "Latest Software Installed" : "There is a more recent software available");
            }

            if (((App)Application.Current).IsDevelopers)
            {
                // The service is only queried for a positive serial number.
                if (MainWindow.SerialNumeric > 0)
                {
                    BrainService2.BrainUpdateSoapClient client = null;
                    try
                    {
                        client = new BrainService2.BrainUpdateSoapClient();
                        string FirstTimeAct = client.GetFirstActivation(MainWindow.SerialNumeric);
                        client.Close();
                        Info2.Text = "\n\n\nFirst Activation: " + FirstTimeAct;
                        if (!string.IsNullOrEmpty(MainWindow.ExtraInfoMtr)) Info2.Text += "\n\n\n" + MainWindow.ExtraInfoMtr;
                    }
                    catch
                    {
                        // On failure the client is aborted rather than closed, and the error text
                        // goes to Info, not Info2.
                        if (client != null) client.Abort();
                        Info.Text += "\n\n\nNO INTERNET";
                    }
                }
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CheckOrange();            
        }
    }
}
