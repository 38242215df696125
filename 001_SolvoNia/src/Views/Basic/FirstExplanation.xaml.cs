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
            StandardColor = this.Background;

            this.IsVisibleChanged+=new DependencyPropertyChangedEventHandler(VisibleChanged);
        }

        private void VisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {            
            bool b = (bool) e.NewValue;
            if (b) this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(this.LoadData));

           BrainView Main = this.DataContext as BrainView;
           if (Main == null) return;
                var task = Main.DataContext as BrainViewModel;
                if (b) task.PropertyChanged += new PropertyChangedEventHandler(InfoPropertyChanged);
                else  task.PropertyChanged -= new PropertyChangedEventHandler(InfoPropertyChanged);

           
            CheckOrange();
        }
        private void CheckOrange()
        {
            BrainView s = this.DataContext as BrainView;
            if (s == null) return;
                var s1 = s.DataContext as BrainViewModel;
                if (s1.MotorType == 0 && s1.TransmitterType == 0 && s1.EscType == 0 && s1.BatteryType == 0 && s1.Common.Servos.CyclicServoType == 0 && s1.Common.Servos.TailServoType == 0 && s1.BladesType == 0 && s1.TailBladeType == 0 && s1.ModelDescription == 0 && s1.TrasmitterModeType == 0)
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

            Info.Text = (MainWindow._DemoMode ?"*** DEMO MODE *** \n":"") + "Serial: " + (MainWindow.SerialNumber == "" ? "n.d" : MainWindow.SerialNumber) +
                "\nFirmware: " + (MainWindow.FwVersion == "" ? "n.d" : MainWindow.FwVersion) +
                "\nSoftware: " + MainWindow.GetCurrentVersion() +
                "\n" + MainWindow.unitType +
                "\n" + (MainWindow._DemoMode ?"No Connections": MainWindow.comPort) +
                "\n";
            if (!MainWindow.InternetError)
            {
                Info.Text += (MainWindow._DemoMode ? "Latest Firmware n.d" : MainWindow.LastFirmware ? "Latest Firmware Installed" : "There is a more recent firmware available") +
                "\n" + (MainWindow.LastSoftware ? "Latest Software Installed" : "There is a more recent software available");
            }

            if (((App)Application.Current).IsDevelopers)
            {
                if (MainWindow.SerialNumeric > 0)
                {
                    BrainService2.BrainUpdateSoapClient U = null;
                    try
                    {
                        U = new BrainService2.BrainUpdateSoapClient();
                        string FirstTimeAct = U.GetFirstActivation(MainWindow.SerialNumeric);
                        U.Close();
                        Info2.Text = "\n\n\nFirst Activation: " + FirstTimeAct;
                        if (!string.IsNullOrEmpty(MainWindow.ExtraInfoMtr)) Info2.Text += "\n\n\n" + MainWindow.ExtraInfoMtr;
                    }
                    catch
                    {
                        if (U != null) U.Abort();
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
