/*
 * Lets the user pick the receiver protocol for the brain view model and shows which one is active.
 * On load it sets button visibility, enablement and images from MainWindow.unitType and developer
 * mode. It then marks the button matching the current Receiver.RxType as the active member of its
 * group. Each click handler resolves the BrainViewModel through the BrainView DataContext. Only
 * when the receiver type differs from the one the button stands for does it apply the matching
 * Presets method, sometimes adjusting governor or model settings too.
 */
using System.Media;
using System.Windows;
using System.Windows.Controls;
using SolvoNia.Resources;
using SolvoNia.ViewModels;

namespace SolvoNia.Views.Basic
{
    /// <summary>
    ///     Interaction logic for ReceiverSelection.xaml
    /// </summary>
    public partial class ReceiverSelection : UserControl
    {
        public ReceiverSelection()
        {
            InitializeComponent();
            Loaded += ReceiverSelection_Loaded;
        }

        /// <summary>
        /// Runs on each Loaded event, so the highlight and the Sumd warning are applied again
        /// whenever the control is loaded again.
        /// </summary>
        private void ReceiverSelection_Loaded(object sender, RoutedEventArgs e)
        {
            // The standard-receiver button is hidden on BrainMicro and BrainMicro2 units and shown
            // for every other unit type.
            if (MainWindow.unitType == "BrainMicro" || MainWindow.unitType == "BrainMicro2")
                Std_Btn.Visibility = Visibility.Hidden;
            else
                Std_Btn.Visibility = Visibility.Visible;
            
            // In developer mode this block is skipped, so button enablement and images stay as
            // they are. Otherwise BrainMicro and BrainStd get the restricted set, and every other
            // unit type, BrainMicro2 included, gets all buttons enabled.
            if (!((App)Application.Current).IsDevelopers)
            {
                if (MainWindow.unitType == "BrainMicro" || MainWindow.unitType == "BrainStd")
                {
                    // HoTT telemetry, OpenTX, FrSky, Crossfire, FBus and XBUS A are made
                    // unclickable on these units.
                    HottTelem_Btn.IsEnabled = false;
                    OpenTx_Btn.IsEnabled = false;
                    FrSky_Btn.IsEnabled = false;
                    // Restricted units get different image files for the SUMD and SBUS buttons,
                    // while those two buttons stay usable.
                    SumdNEW_Btn.Filename = "9B1.png";
                    Crossfire_Btn.IsEnabled = false;
                    FBus_Btn.IsEnabled = false;
                    Sbus_Btn.Filename = "1B1.png";
                    XBUS_A_Btn.IsEnabled = false;
                }
                else
                {
                    // Enablement and images are set in both branches, so values left by an earlier
                    // load for a different unit type are overwritten.
                    HottTelem_Btn.IsEnabled = true;
                    OpenTx_Btn.IsEnabled = true;
                    FrSky_Btn.IsEnabled = true;
                    SumdNEW_Btn.Filename = "9.png";
                    Crossfire_Btn.IsEnabled = true;
                    FBus_Btn.IsEnabled = true;
                    Sbus_Btn.Filename = "1.png";
                    XBUS_A_Btn.IsEnabled = true;
                }
               
            }
            // The unit-dependent setup above runs even when no view model is available; only the
            // active-button marking below needs it.
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain == null) return;
            // Marks the button for the stored receiver type. NoRx, and any type without a case
            // here, leaves no button marked.
            switch (brain.Common.Receiver.RxType)

            {
                case RxType.SeparateRx:
                    ImgButton.SetLastActiveForItsGroup(Std_Btn);
                    break;
                case RxType.Dsm2Sats:
                    ImgButton.SetLastActiveForItsGroup(Dsm2_Btn);
                    break;
                case RxType.FutabaSbus:
                    ImgButton.SetLastActiveForItsGroup(Sbus_Btn);
                    break;
                case RxType.NoRx:
                    break;
                case RxType.DsmxSats:
                    ImgButton.SetLastActiveForItsGroup(DsmX_Btn);
                    break;
                case RxType.Sumd:
                    // A stored Sumd type marks no button. Instead it warns the user with a
                    // blocking message box each time the control loads.
                    MessageBox.Show(Resource.SumdWarningMsg,
                        Resource.Warning,
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    break;
                case RxType.PpmSum:
                    ImgButton.SetLastActiveForItsGroup(PpmSum_Btn);
                    break;
                case RxType.JetiEXbus:
                    ImgButton.SetLastActiveForItsGroup(JetiEXbus_Btn);
                    break;
                case RxType.SpektrumSRXL:
                    ImgButton.SetLastActiveForItsGroup(SpektrumSRXL_Btn);
                    break;
                case RxType.SumdNEW:
                    ImgButton.SetLastActiveForItsGroup(SumdNEW_Btn);
                    break;
                case RxType.Dsm2ms11:
                    ImgButton.SetLastActiveForItsGroup(Dsm2_11ms_Btn);
                    break;
                case RxType.HottTelem:
                    ImgButton.SetLastActiveForItsGroup(HottTelem_Btn);
                    break;
                case RxType.OpenTX:
                    ImgButton.SetLastActiveForItsGroup(OpenTx_Btn);
                    break;
                case RxType.FrSky:
                    ImgButton.SetLastActiveForItsGroup(FrSky_Btn);
                    break;
                case RxType.FBus:
                    ImgButton.SetLastActiveForItsGroup(FBus_Btn);
                    break;
                case RxType.TBSCrossfire:
                    ImgButton.SetLastActiveForItsGroup(Crossfire_Btn);
                    break;
                case RxType.Xbus_a:
                    ImgButton.SetLastActiveForItsGroup(XBUS_A_Btn);
                    break;
            }
        }

        /// <summary>
        /// Applies the standard-receiver preset only when switching from another type, so clicking
        /// the already active button leaves the current receiver settings alone.
        /// </summary>
        private void Separate(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain == null) return;
            if (brain.Common.Receiver.RxType != RxType.SeparateRx)
            {
               Presets.StandardReceiver(brain.Common.Receiver);
                // A four-servo heli is converted to a 120-degree CCPM model. The three servo
                // angles 60, 180 and -60 are each 120 degrees apart.
                if (brain.ModelType == ModelType.Heli4Servos)
                {
                    brain.ModelType = ModelType.CcpmHeli120;
                    brain.Common.Ccpm.Servo1Angle = 60;
                    brain.Common.Ccpm.Servo2Angle = 180;
                    brain.Common.Ccpm.Servo3Angle = -60;
                }  
                // Set whenever the standard receiver is newly chosen, including when the model
                // type was not changed.
                brain.Common.Governor.MinV2Start = 1; 
            }
        }

        /// <summary>
        /// The remaining handlers follow one pattern: stop if either DataContext hop fails, skip
        /// when the receiver already has the handler's type, and otherwise run the preset. Clicking
        /// an active button again therefore does not rerun its preset.
        /// </summary>
        private void Sbus(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
                if (brain.Common.Receiver.RxType != RxType.FutabaSbus)
                    Presets.Sbus(brain.Common.Receiver);
        }
        private void Dsm2(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
                if (brain.Common.Receiver.RxType != RxType.Dsm2Sats)
                    Presets.Dsm2Sats(brain.Common.Receiver);
        }
        private void DsmX(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
                if (brain.Common.Receiver.RxType != RxType.DsmxSats)
                    Presets.DsmxSats(brain.Common.Receiver);
        }
        /// <summary>
        /// Applies Presets.Hott unless the receiver is already RxType.Sumd.
        /// </summary>
        private void Hott(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
                if (brain.Common.Receiver.RxType != RxType.Sumd)
                    Presets.Hott(brain.Common.Receiver);
        }
       private void PpmSum(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
                if (brain.Common.Receiver.RxType != RxType.PpmSum)
                    Presets.PpmSum(brain.Common.Receiver);
        }
        private void JetiEXbus(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
                if (brain.Common.Receiver.RxType != RxType.JetiEXbus)
                    Presets.JetiEXbus(brain.Common.Receiver);
        }
        private void SpektrumSRXL(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
                if (brain.Common.Receiver.RxType != RxType.SpektrumSRXL)
                    Presets.SpektrumSRXL(brain.Common.Receiver);
        }
        private void SumdNEW(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
                if (brain.Common.Receiver.RxType != RxType.SumdNEW)
                    Presets.SumdNEW(brain.Common.Receiver);
        }
        /// <summary>
        /// The 11 ms DSM2 variant has its own receiver type, Dsm2ms11, distinct from Dsm2Sats, so
        /// switching between the two applies a preset again.
        /// </summary>
        private void Dsm2_11ms(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
                if (brain.Common.Receiver.RxType != RxType.Dsm2ms11)
                    Presets.Dsm2Satsms11(brain.Common.Receiver);
        }
        /// <summary>
        /// Choosing HoTT telemetry also switches the governor's GPS option off, in addition to
        /// applying the receiver preset. OpenTx below does the same.
        /// </summary>
        private void HottTelem(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if ((brain != null))
                if (brain.Common.Receiver.RxType != RxType.HottTelem)
                {
                    Presets.HottTelem(brain.Common.Receiver);
                    brain.Common.Governor.GPS = false;
                }
        }
        private void OpenTx(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if ((brain != null))
                if (brain.Common.Receiver.RxType != RxType.OpenTX)
                {
                    Presets.OpenTX(brain.Common.Receiver);
                    brain.Common.Governor.GPS = false;
                }
        }
        /// <summary>
        /// FrSky, Crossfire and FBus only apply their preset; unlike HoTT telemetry and OpenTX,
        /// they leave the GPS option untouched.
        /// </summary>
        private void FrSky(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
            if (brain.Common.Receiver.RxType != RxType.FrSky)
                Presets.FrSky(brain.Common.Receiver);
        }
        private void Crossfire(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
            if (brain.Common.Receiver.RxType != RxType.TBSCrossfire)
                Presets.TBSCrossfire(brain.Common.Receiver);
        }
        private void Fbus(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
                if (brain.Common.Receiver.RxType != RxType.FBus)
                    Presets.FBus(brain.Common.Receiver);
        }
        /// <summary>
        /// Mikado has no case in the load switch, so once it is selected no button is shown as
        /// active on the next load.
        /// </summary>
        private void Mikado(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
                if (brain.Common.Receiver.RxType != RxType.Mikado)
                    Presets.Mikado(brain.Common.Receiver);
        }
        /// <summary>
        /// XBUS A is disabled for restricted units outside developer mode, but this handler itself
        /// does not check the unit type.
        /// </summary>
        private void XBUS_A(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
                if (brain.Common.Receiver.RxType != RxType.Xbus_a)
                    Presets.Xbus_a(brain.Common.Receiver);
        }
    }
}
