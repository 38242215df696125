/*
 * Code-behind for the receiver view that sets control states from the unit type, the developer
 * flag and the receiver view model. All the work happens in the Loaded handler, which also
 * subscribes to the view model's PropertyChanged so that a change of RxType reruns the same logic.
 * It first restricts or re-enables the calibration controls, then decides which auxiliary channel
 * rows are shown.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SolvoNia.Views.Advanced.Common
    {
    /// <summary>
    /// Логика взаимодействия для ReceiverView.xaml
    /// </summary>
    public partial class ReceiverView
        {
        public ReceiverView()
            {
            InitializeComponent();
            this.Loaded += ReceiverView_Loaded;
            }

        void ReceiverView_Loaded(object sender, RoutedEventArgs e)
        {
            if (!((App) Application.Current).IsDevelopers)
                {
                // When IsDevelopers is not set, BrainMicro and BrainStd get all six calibration
                // controls disabled and highlighted in bold red, while other units have them
                // enabled.
                if (MainWindow.unitType == "BrainMicro" || MainWindow.unitType == "BrainStd")
                    {
                    cb1Calibration1.IsEnabled = false;
                    rb1Calibration2.IsEnabled = false;
                    cb2Calibration1.IsEnabled = false;
                    rb2Calibration2.IsEnabled = false;
                    cb3Calibration1.IsEnabled = false;
                    rb3Calibration2.IsEnabled = false;
                    cb1Calibration1.Foreground = new SolidColorBrush(Colors.Red);
                    cb1Calibration1.FontWeight = FontWeights.Bold;
                    cb2Calibration1.Foreground = new SolidColorBrush(Colors.Red);
                    cb2Calibration1.FontWeight = FontWeights.Bold;
                    cb3Calibration1.Foreground = new SolidColorBrush(Colors.Red);
                    cb3Calibration1.FontWeight = FontWeights.Bold;
                    rb1Calibration2.Foreground = new SolidColorBrush(Colors.Red);
                    rb1Calibration2.FontWeight = FontWeights.Bold;
                    rb2Calibration2.Foreground = new SolidColorBrush(Colors.Red);
                    rb2Calibration2.FontWeight = FontWeights.Bold;
                    rb3Calibration2.Foreground = new SolidColorBrush(Colors.Red);
                    rb3Calibration2.FontWeight = FontWeights.Bold;
                    }
                else
                    {
                    cb1Calibration1.IsEnabled = true;
                    rb1Calibration2.IsEnabled = true;
                    cb2Calibration1.IsEnabled = true;
                    rb2Calibration2.IsEnabled = true;
                    cb3Calibration1.IsEnabled = true;
                    rb3Calibration2.IsEnabled = true;
                    }
                }
            else
                { 
                // When IsDevelopers is set, the fourth auxiliary row is shown and the calibration
                // controls keep the state the XAML gives them.
                Aux4Lbl.Visibility = Visibility.Visible; 
                BAux4.Visibility = Visibility.Visible;
                }


            var vm = DataContext as ViewModels.Common.ReceiverViewModel;
            if (vm == null) return;
            // Removing the handler before adding it keeps exactly one subscription, even when
            // Loaded fires again or this method is rerun by an RxType change.
            vm.PropertyChanged -= RxType_PropertyChanged;
            vm.PropertyChanged += RxType_PropertyChanged;
            // BrainMicro and BrainStd hide both Aux2 and Aux3, and BrainMicro2 hides only Aux2,
            // leaving Aux3 as it was; other units decide by receiver type and model.
            if (MainWindow.unitType == "BrainMicro" || MainWindow.unitType == "BrainStd")
                {
                    BAux2.Visibility = Visibility.Hidden;
                    Aux2Lbl.Visibility = Visibility.Hidden;
                    BAux3.Visibility = Visibility.Hidden;
                    Aux3Lbl.Visibility = Visibility.Hidden;
                }
            else if(MainWindow.unitType == "BrainMicro2")
                {
                    BAux2.Visibility = Visibility.Hidden;
                    Aux2Lbl.Visibility = Visibility.Hidden;
                }
            else
                if (vm.RxType == ViewModels.RxType.SeparateRx)
                {
                    // A separate receiver hides both Aux2 and Aux3.
                    BAux2.Visibility = Visibility.Hidden;
                    Aux2Lbl.Visibility = Visibility.Hidden;
                    BAux3.Visibility = Visibility.Hidden;
                    Aux3Lbl.Visibility = Visibility.Hidden;
                }
                else
                {
                    // With a combined receiver, Heli4Servos shows only Aux3 and every other model
                    // shows both rows.
                    if (vm.getBrain.ModelType == ViewModels.ModelType.Heli4Servos)
                    {
                        BAux2.Visibility = Visibility.Hidden;
                        Aux2Lbl.Visibility = Visibility.Hidden;
                        BAux3.Visibility = Visibility.Visible;
                        Aux3Lbl.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        BAux2.Visibility = Visibility.Visible;
                        Aux2Lbl.Visibility = Visibility.Visible;
                        BAux3.Visibility = Visibility.Visible;
                        Aux3Lbl.Visibility = Visibility.Visible;
                    }
                }
        }

        void RxType_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reruns the whole Loaded logic with null arguments, which it never reads, so
            // switching the receiver type refreshes the aux rows at once.
            if (e.PropertyName == "RxType") ReceiverView_Loaded(null, null);
        }

    }
}
