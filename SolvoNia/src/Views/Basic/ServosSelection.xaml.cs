/*
 * Lets the user pick cyclic and tail servo presets and shows the current servo settings as orange
 * (chosen icon) and active (matching frequency and neutral) image buttons. A single refresh
 * routine, ServosSelection_Loaded, runs on load, on each frequency slider change and at the end of
 * every button or dialog handler. It reads the BrainViewModel held by the BrainView in this
 * control's DataContext, clears and rebuilds each group's flags, colors panels orange when a servo
 * is missing, and enables buttons by unit type and model type. Preset buttons write through
 * DoAction, which sets NoCheck so any refresh reaching the handler meanwhile returns at once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SolvoNia.ViewModels;
using SolvoNia.ViewModels.Common;

namespace SolvoNia.Views.Basic
{
    /// <summary>
    /// Description of ServosSelection.xaml pour Wpf
    /// </summary>
    public partial class ServosSelection : UserControl
    {
        /// <summary>
        /// Tolerance for matching a frequency to a preset value, e.g. 332.95 counts as 333 but
        /// 333.2 does not.
        /// </summary>
        const double EPSILON = 0.1;
        /// <summary>
        /// Captured from Background after InitializeComponent and restored on the panels whenever
        /// their servos are present again.
        /// </summary>
        Brush StandardColor;
        Brush WarningColor = Brushes.Orange;
        /// <summary>
        /// True only while DoAction runs a preset; the refresh routine returns immediately while it
        /// is set.
        /// </summary>
        bool NoCheck = false;

        public ServosSelection()
        {
            // Needed to allow initialization code
            InitializeComponent();

            // The important thing is we memorize the original background color of this control
            StandardColor = this.Background;

            // The load event and both sliders' ValueChanged share one handler; the method group
            // converts to RoutedPropertyChangedEventHandler<double> because its event args derive
            // from RoutedEventArgs.
            this.Loaded += new RoutedEventHandler(ServosSelection_Loaded);

            // En Wpf il faut prendre en compte le changement de la fréquence sur le slider
            sldMaxCyclicFrequency.ValueChanged += new RoutedPropertyChangedEventHandler<double>(ServosSelection_Loaded);
            sldTailServoFrequency.ValueChanged += new RoutedPropertyChangedEventHandler<double>(ServosSelection_Loaded);
        }

        /// <summary>
        /// Ignores sender and args, so handlers call it with (null, null) to recompute everything
        /// from the model.
        /// </summary>
        void ServosSelection_Loaded(object sender, RoutedEventArgs e)
        {
            if (NoCheck) return;

            // restrict some servo choices depending on the unit type
            if (!((App)Application.Current).IsDevelopers)
            {
                // Unit restrictions for non-developers run before the model lookup, so they apply
                // even without a brain. BrainMicro and BrainStd disable the tail motor and swap
                // its image; otherwise the motor is enabled only on BrainMicro2 or BrainMini2, and
                // Cyc_HESpe is disabled on BrainMicro, BrainStd and BrainMicro2.
                if (MainWindow.unitType == "BrainMicro" || MainWindow.unitType == "BrainStd")
                {
                    // Tail Variable
                    Tail_Motor.IsEnabled = false;
                    Tail_Motor.Filename = "motor-B1.png";

                    // Rotor cyclique
                    Cyc_HESpe.IsEnabled = false;
                }
                else
                {
                    if (MainWindow.unitType == "BrainMicro2" || MainWindow.unitType == "BrainMini2") Tail_Motor.IsEnabled = true; else Tail_Motor.IsEnabled = false;
                    if (MainWindow.unitType == "BrainMicro2") Cyc_HESpe.IsEnabled = false;
                }
            }

            // The view model sits two DataContext levels up; if either link is missing the refresh
            // stops after the unit restrictions.
            BrainView brainview = this.DataContext as BrainView;
            if (brainview == null) return;

            BrainViewModel brain = brainview.DataContext as BrainViewModel;
            if (brain == null) return;

            // ~~~~ Icons

            // First we remove all Orange and Active flags for both Cyclic and Tail
            ImgButtonOrange.RemoveOrangeForThisGroup("CyclicServos");
            // Orange follows the stored icon index; any value outside 1 to 4, such as the 0
            // written when a servo is missing, leaves no icon in the group orange.
            ImgButtonOrange.RemoveOrangeForThisGroup("TailServo");

            // then we set up the active ones
            switch (brain.Common.Servos.CyclicServoIcon)
            {
                case 1: Cyc_Ana.IsOrange = true; break;
                case 2: Cyc_Dig.IsOrange = true; break;
                case 3: Cyc_HEDig.IsOrange = true; break;
                case 4: Cyc_HESpe.IsOrange = true; break;
            }

            switch (brain.Common.Servos.TailServoIcon)
            {
                case 1: Tail_Dig.IsOrange = true; break;
                case 2: Tail_Spe.IsOrange = true; break;
                case 3: Tail_HESpe.IsOrange = true; break;
                case 4: Tail_Motor.IsOrange = true; break;                
            }

            // ~~~~~~~ Frequencies

            // Clear all flags for both cyclic and tail
            ImgButtonOrange.RemoveActiveForThisGroup("CyclicServos");
            ImgButtonOrange.RemoveActiveForThisGroup("TailServo");

            // Then we update the active ones !

            // Cyclic
            double CyclicFrequency = brain.Common.Servos.CyclicServosFrequency;
            // Average neutral of the three cyclic servos; it must be above zero for any cyclic
            // button to become active. For neutrals 1520, 1520 and 1520 the average is 1520.
            double CyclicNeutral = (brain.Common.Servos.Cyclic1Servo.Neutral + brain.Common.Servos.Cyclic2Servo.Neutral + brain.Common.Servos.Cyclic3Servo.Neutral) / 3.0;
            if (Math.Abs(CyclicFrequency - 50.0) < EPSILON && CyclicNeutral > 0)
                ImgButtonOrange.SetLastActiveForItsGroup(Cyc_Ana);

            else if (Math.Abs(CyclicFrequency - 165.0) < EPSILON && CyclicNeutral > 0)
                ImgButtonOrange.SetLastActiveForItsGroup(Cyc_Dig);

            else if (Math.Abs(CyclicFrequency - 333.0) < EPSILON && CyclicNeutral > 0)
            {
                // At 333 Hz an icon of 3 with an average neutral under 800 (e.g. 760) marks both
                // Cyc_HEDig and Cyc_HESpe active, in that order; an average of 1520 marks only
                // Cyc_HEDig.
                if (brain.Common.Servos.CyclicServoIcon == 3 && CyclicNeutral < 800)
                {
                    // HE Servo are fast an Digital simultaneously
                    ImgButtonOrange.SetLastActiveForItsGroup(Cyc_HEDig);
                    ImgButtonOrange.SetLastActiveForItsGroup(Cyc_HESpe);
                }
                else
                    ImgButtonOrange.SetLastActiveForItsGroup(Cyc_HEDig);

            }

            else if (Math.Abs(CyclicFrequency - 560.0) < EPSILON && CyclicNeutral > 0)
                ImgButtonOrange.SetLastActiveForItsGroup(Cyc_HESpe);

            // Tail
            double TailFrequency = brain.Common.Servos.TailServoFrequency;
            // Tail neutral picks the button: strictly between 1199 and 1401 at 333 Hz gives the
            // motor, above 1401 gives Tail_Dig, below 1000 gives Tail_Spe at 333 Hz or Tail_HESpe
            // at 560 Hz. A neutral of exactly 1401, or from 1000 to 1199, matches no branch and
            // leaves no tail button active.
            double TailNeutral = brain.Common.Servos.TailServo.Neutral;

            if (Math.Abs(TailFrequency - 333) < EPSILON && (TailNeutral > 1199 && TailNeutral < 1401))
                ImgButtonOrange.SetLastActiveForItsGroup(Tail_Motor);

            else if (Math.Abs(TailFrequency - 333) < EPSILON && TailNeutral > 1401)
                ImgButtonOrange.SetLastActiveForItsGroup(Tail_Dig);

            else if (Math.Abs(TailFrequency - 333) < EPSILON && TailNeutral < 1000)
                ImgButtonOrange.SetLastActiveForItsGroup(Tail_Spe);

            else if (Math.Abs(TailFrequency - 560) < EPSILON && TailNeutral < 1000)
                ImgButtonOrange.SetLastActiveForItsGroup(Tail_HESpe);

            // If a Servo is missing, we can't select eany of the buttons
            if ((
                   brain.Common.Servos.Cyclic1Servo.ServoType != ServoType.NoServo
                && brain.Common.Servos.Cyclic2Servo.ServoType != ServoType.NoServo)
                && brain.Common.Servos.Cyclic3Servo.ServoType != ServoType.NoServo)
            {
                pnlCyclicLeft.Background = StandardColor;
                pnlCyclicRight.Background = StandardColor;
            }
            else
            {
                // A missing cyclic servo writes icon 0 back into the model and clears both flag
                // sets for the group, undoing what was set above.
                brain.Common.Servos.CyclicServoIcon = 0;
                ImgButtonOrange.RemoveOrangeForThisGroup("CyclicServos");
                ImgButtonOrange.RemoveActiveForThisGroup("CyclicServos");

                pnlCyclicLeft.Background = WarningColor;
                pnlCyclicRight.Background = WarningColor;

            }

            // If a tail is missing, we can't select eany of the buttons
            if (brain.Common.Servos.TailServo.ServoType != ServoType.NoServo)
            {
                pnlTailLeft.Background = StandardColor;
                pnlTailRight.Background = StandardColor;
            }
            else
            {
                // Same for the tail: the model's tail icon is reset to 0 before the group's flags
                // are cleared.
                brain.Common.Servos.TailServoIcon = 0;
                ImgButtonOrange.RemoveOrangeForThisGroup("TailServo");
                ImgButtonOrange.RemoveActiveForThisGroup("TailServo");

                pnlTailLeft.Background = WarningColor;
                pnlTailRight.Background = WarningColor;

            }

            // But devs don't care
            if (!((App)Application.Current).IsDevelopers)
            {
            // Disable Tail buttons for Tandem 3D
                if (brain.ModelType == ModelType.Tandem)
                {
                    // Runs after the flag logic, so for non-developers a Tandem model ends with no
                    // tail flags and every tail control disabled.
                    ImgButtonOrange.RemoveOrangeForThisGroup("TailServo");
                    ImgButtonOrange.RemoveActiveForThisGroup("TailServo");
                    Tail_Dig.IsEnabled = false;
                    Tail_Spe.IsEnabled = false;
                    Tail_HESpe.IsEnabled = false;

                    TailServoList.IsEnabled = false;
                    TailFreq.IsEnabled = false;

                    Tail_Motor.IsEnabled = false;
                }
                else
                {
                    Tail_Dig.IsEnabled = true;
                    Tail_Spe.IsEnabled = true;
                    Tail_HESpe.IsEnabled = true;

                    TailServoList.IsEnabled = true;
                    TailFreq.IsEnabled = true;

                    // Repeats the unit rule from the start so a non-Tandem model re-enables the
                    // motor only on BrainMicro2 or BrainMini2.
                    if (MainWindow.unitType == "BrainMicro2" || MainWindow.unitType == "BrainMini2") Tail_Motor.IsEnabled = true; else Tail_Motor.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Resolves the same view model as the refresh and skips the action when it cannot; NoCheck
        /// is set around the call so refreshes reaching the handler meanwhile return early.
        /// </summary>
        void DoAction(Action<BrainViewModel> action)
        {
            // our parent was built with the current brain
            BrainView brainview = this.DataContext as BrainView;
            if (brainview == null) return;
            BrainViewModel brain = brainview.DataContext as BrainViewModel;
            if (brain == null) return;
            NoCheck = true;
            action(brain);
            NoCheck = false;
        }

        void CyclicAnalog(object sender, RoutedEventArgs e)
        {
            // Each cyclic handler applies its preset, clears the group's orange, mirrors into the
            // tail for Tandem, restores panel colors, then refreshes so flags are rebuilt from the
            // new values, including orange from CyclicServoIcon.
            DoAction(brain => Presets.CyclicAnalog(brain.Common.Servos));
            ImgButtonOrange.RemoveOrangeForThisGroup("CyclicServos");

            // Must follow the preset so the tail copies the cyclic values just written.
            CopyCyclicServoToTailIfTandem();

            pnlCyclicLeft.Background = StandardColor;
            pnlCyclicRight.Background = StandardColor;

            ServosSelection_Loaded(null, null);
        }

        void CyclicDigital(object sender, RoutedEventArgs e)
        {
            // Same sequence as the analog handler with the digital preset.
            DoAction(brain => Presets.CyclicDigital(brain.Common.Servos));
            ImgButtonOrange.RemoveOrangeForThisGroup("CyclicServos");
            CopyCyclicServoToTailIfTandem();
            pnlCyclicLeft.Background = StandardColor;
            pnlCyclicRight.Background = StandardColor;
            ServosSelection_Loaded(null, null);
        }

        void CyclicHighEndDigital(object sender, RoutedEventArgs e)
        {
            // Same sequence with the high-end digital preset.
            DoAction(brain => Presets.CyclicHighEndDigital(brain.Common.Servos));
            ImgButtonOrange.RemoveOrangeForThisGroup("CyclicServos");
            CopyCyclicServoToTailIfTandem();
            pnlCyclicLeft.Background = StandardColor;
            pnlCyclicRight.Background = StandardColor;
            ServosSelection_Loaded(null, null);
        }

        void TailDigital(object sender, RoutedEventArgs e)
        {
            // Tail handlers follow the cyclic pattern on the TailServo group, without the Tandem
            // copy.
            DoAction(brain => Presets.TailDigital(brain.Common.Servos));
            ImgButtonOrange.RemoveOrangeForThisGroup("TailServo");
            pnlTailLeft.Background = StandardColor;
            pnlTailRight.Background = StandardColor;
            ServosSelection_Loaded(null, null);
        }

        void TailSpecific(object sender, RoutedEventArgs e)
        {
            // Same tail sequence with the specific-servo preset.
            DoAction(brain => Presets.TailSpecific(brain.Common.Servos));
            ImgButtonOrange.RemoveOrangeForThisGroup("TailServo");
            pnlTailLeft.Background = StandardColor;
            pnlTailRight.Background = StandardColor;
            ServosSelection_Loaded(null, null);
        }

        void TailHighEndSpecific(object sender, RoutedEventArgs e)
        {
            // Same tail sequence with the high-end specific preset.
            DoAction(brain => Presets.TailHighEndSpecific(brain.Common.Servos));
            ImgButtonOrange.RemoveOrangeForThisGroup("TailServo");
            pnlTailLeft.Background = StandardColor;
            pnlTailRight.Background = StandardColor;
            ServosSelection_Loaded(null, null);
        }

        void MotorSpecific(object sender, RoutedEventArgs e)
        {
            // The motor button applies the TailMotor preset, whose neutral is then matched by the
            // refresh's 333 Hz, 1200 to 1400 range.
            DoAction(brain => Presets.TailMotor(brain.Common.Servos));
            ImgButtonOrange.RemoveOrangeForThisGroup("TailServo");
            pnlTailLeft.Background = StandardColor;
            pnlTailRight.Background = StandardColor;
            ServosSelection_Loaded(null, null);
        }

        void CyclicHighSpeedDigital(object sender, RoutedEventArgs e)
        {
            // Same cyclic sequence with the high-speed digital preset, including the Tandem copy.
            DoAction(brain => Presets.CyclicHighSpeedDigital(brain.Common.Servos));
            ImgButtonOrange.RemoveOrangeForThisGroup("CyclicServos");
            CopyCyclicServoToTailIfTandem();
            pnlCyclicLeft.Background = StandardColor;
            pnlCyclicRight.Background = StandardColor;
            ServosSelection_Loaded(null, null);
        }

        void TailServoList_Click(object sender, RoutedEventArgs e)
        {
            BrainView brainview = this.DataContext as BrainView;
            if (brainview == null) return;
            BrainViewModel brain = brainview.DataContext as BrainViewModel;
            if (brain == null) return;

            // Opens the servo chart with the tail list resource and a "Tail" label; ShowDialog
            // returns only when the window closes, so the refresh afterwards sees whatever it
            // changed.
            ServosChart servos = new ServosChart("SolvoNia.File.TailServoList.csv", brain, "Tail");
            servos.Owner = Application.Current.MainWindow;
            servos.ShowDialog();
            ServosSelection_Loaded(null, null);
        }
        void CyclicServoList_Click(object sender, RoutedEventArgs e)
        {
            BrainView brainview = this.DataContext as BrainView;
            if (brainview == null) return;
            BrainViewModel brain = brainview.DataContext as BrainViewModel;
            if (brain == null) return;

            // Same dialog flow for the cyclic list with a "Cyclic" label.
            ServosChart servos = new ServosChart("SolvoNia.File.CyclicServoList.csv", brain, "Cyclic");
            servos.Owner = Application.Current.MainWindow;
            servos.ShowDialog();
            ServosSelection_Loaded(null, null);
        }

        /// <summary>
        /// For Tandem models the tail servo mirrors Cyclic1Servo's neutral, throws and the cyclic
        /// frequency; other model types are left untouched.
        /// </summary>
        private void CopyCyclicServoToTailIfTandem()
        {
            BrainView brainview = this.DataContext as BrainView;
            if (brainview == null) return;
            BrainViewModel brain = brainview.DataContext as BrainViewModel;
            if (brain == null) return;

            // rotors are in tandem mode
            if (brain.ModelType == ModelType.Tandem)
            {
                // Icon 0 leaves no tail button orange after the refresh.
                brain.Common.Servos.TailServoIcon = 0;
                brain.Common.Servos.TailServo.Neutral = brain.Common.Servos.Cyclic1Servo.Neutral;
                brain.Common.Servos.TailServo.ThrowPos = brain.Common.Servos.Cyclic1Servo.ThrowPos;
                brain.Common.Servos.TailServo.ThrowNeg = brain.Common.Servos.Cyclic1Servo.ThrowNeg;
                brain.Common.Servos.TailServoFrequency = brain.Common.Servos.CyclicServosFrequency;
                pnlTailLeft.Background = StandardColor;
                pnlTailRight.Background = StandardColor;
                // Runs outside DoAction with NoCheck false, so this refresh is not skipped; the
                // calling handler refreshes once more afterwards.
                ServosSelection_Loaded(null, null);
            }
        }
    }
}
