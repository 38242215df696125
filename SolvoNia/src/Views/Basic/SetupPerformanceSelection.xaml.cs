/*
 * A WPF control that applies one of five flight-style presets to a BankViewModel and shows which
 * preset is current. Each click handler passes a static preset method to Set, which writes cyclic,
 * tail and input values plus FlightStyleIcon, then clears the orange marks and restores the normal
 * background. OnLoaded, and SetInterface when the agility slider moves, read FlightStyleIcon back
 * to mark a button orange. They also compare the live values with each preset's numbers through
 * Verify to pick the last-active button. OnLoaded gives all five buttons one shared group id, so
 * the group-wide ImgButtonOrange calls act on exactly this set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SolvoNia.Views.Basic;
using SolvoNia.ViewModels;
using SolvoNia.ViewModels.Bank;

namespace SolvoNia.Views.Basic
{
    public partial class SetupPerformanceSelection : UserControl
    {
        // ReSharper disable InconsistentNaming
        private enum FlightStyleIcon
        {
            /// <summary>
            /// The numbers are the integers stored in GovAndStab.FlightStyleIcon; None has no case
            /// in the switches, so a stored 0 is treated like any unknown value.
            /// </summary>
            None = 0,
            Beginner = 1,
            Sport = 2,
            ThreeDee = 3,
            Hardcore3D = 4,
            Flybarred = 5,
        };
        //ReSharper restore InconsistentNaming

        private const double EPSILON = 1;
        /// <summary>
        /// Captured in the constructor after InitializeComponent, so restoring it brings back the
        /// background set in XAML.
        /// </summary>
        private Brush StandardColor;
        /// <summary>
        /// Shown in OnLoaded when the stored flight style matches none of the known icons.
        /// </summary>
        private Brush WarningColor = Brushes.Orange;
        public SetupPerformanceSelection()
        {
            InitializeComponent();
            StandardColor = Background;
            Loaded += OnLoaded;
            // Agility is one of the values Verify checks, so moving the slider can change which
            // preset counts as active. The RoutedEventArgs parameter accepts the slider's
            // value-changed arguments through delegate parameter contravariance.
            sldAgility.ValueChanged += SetInterface;

            if(((App)Application.Current).IsDevelopers)
            {
                // Gives the Flybarred column a star share of the width so the button, made visible
                // next, has room in developer mode.
                gFlybarred.Width = new GridLength(1, GridUnitType.Star);
                BtnFlybarred.Visibility = Visibility.Visible;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Any value of isUnitVisible other than Hidden, Collapsed included, shows the governor
            // option.
            if (FunitSelect.isUnitVisible == Visibility.Hidden) UseGov.Visibility = Visibility.Hidden; else UseGov.Visibility = Visibility.Visible;

            // prevent orange disappearing if moving to other groups
            var guid = Guid.NewGuid().ToString();
            Btn3d.LastActiveGroup = guid;
            BtnBeginner.LastActiveGroup = guid;
            BtnHardcore3D.LastActiveGroup = guid;
            BtnSport.LastActiveGroup = guid;
            BtnFlybarred.LastActiveGroup = guid;

            // Without a BankViewModel the buttons keep their XAML state and nothing is
            // highlighted.
            var vm = DataContext as BankViewModel;
            if (vm == null)
                return;

            // Disable setup menu, all air related things are handled with the air unit
            if (vm.getBrain.BladeSizeIcon == (ushort)TypeBladeSizeIcon.Flybarred)
            {
                // A flybarred blade-size icon locks the four preset buttons and the cyclic gain
                // and agility inputs; BtnFlybarred and UseGov are not touched here.
                BtnBeginner.IsEnabled = false;
                BtnSport.IsEnabled = false;
                Btn3d.IsEnabled = false;
                BtnHardcore3D.IsEnabled = false;
                sldCyclicGain.IsEnabled = false;
                txtCyclicGain.IsEnabled = false;
                sldAgility.IsEnabled = false;
                txtAgility.IsEnabled = false;
            }
            else
            {
                // Enabled explicitly as well, because an earlier load with a flybarred icon may
                // have disabled these controls.
                BtnBeginner.IsEnabled = true;
                BtnSport.IsEnabled = true;
                Btn3d.IsEnabled = true;
                BtnHardcore3D.IsEnabled = true;
                sldCyclicGain.IsEnabled = true;
                txtCyclicGain.IsEnabled = true;
                sldAgility.IsEnabled = true;
                txtAgility.IsEnabled = true;

                //Wert im Brain auslesen... um Button entsprechend zu setzen...
                ImgButtonOrange.RemoveOrangeForThisGroup(Btn3d.LastActiveGroup);
                // The orange mark follows the recorded FlightStyleIcon, not the live values; an
                // unknown value, 0 included, leaves no button orange and turns the background to
                // WarningColor.
                switch (vm.GovAndStab.FlightStyleIcon)
                {
                    case ( (int)FlightStyleIcon.Beginner):
                        BtnBeginner.IsOrange = true;
                        Background = StandardColor;
                        break;
                    case ( (int)FlightStyleIcon.Sport):
                        BtnSport.IsOrange = true;
                        Background = StandardColor;
                        break;
                    case ( (int)FlightStyleIcon.ThreeDee):
                        Btn3d.IsOrange = true;
                        Background = StandardColor;
                        break;
                    case ( (int)FlightStyleIcon.Hardcore3D):
                        BtnHardcore3D.IsOrange = true;
                        Background = StandardColor;
                        break;
                    case ( (int)FlightStyleIcon.Flybarred):
                        BtnFlybarred.IsOrange = true;
                        Background = StandardColor;
                        break;
                    default:
                        Background = WarningColor;
                        break;
                }

                // Hiermit wenn man von einer anderen View aus zurückkommt, immer das aktiv setzen, was am Anfang angenommen wird...
                ImgButtonOrange.RemoveActiveForThisGroup(BtnSport.LastActiveGroup);

                // Presets are tested in a fixed order and the first match wins. Example: roll 15,
                // nick 10, tail 380, ranges 240, agility 50, pitch expo -5 fails Beginner on roll
                // (|15-10| = 5 > 1) and then matches Sport. Verify's argument order (roll, nick,
                // tail, cyclic range, agility, pitch expo) differs from the order the preset
                // methods write in.
                if (Verify(vm, 10, 10, 300, 160, 35, -10))
                    ImgButtonOrange.SetLastActiveForItsGroup(BtnBeginner);
                else if (Verify(vm, 15, 10, 380, 240, 50, -5))
                    ImgButtonOrange.SetLastActiveForItsGroup(BtnSport);
                else if (Verify(vm, 15, 15, 430, 350, 90, 0))
                    ImgButtonOrange.SetLastActiveForItsGroup(Btn3d);
                else if (Verify(vm, 15, 15, 500, 420, 90, 0))
                    ImgButtonOrange.SetLastActiveForItsGroup(BtnHardcore3D);
                else if (Verify(vm, 0, 0, 100, 100, 0, 0))
                    ImgButtonOrange.SetLastActiveForItsGroup(BtnFlybarred);

                // The governor toggle can be used only while the receiver has a throttle channel
                // assigned.
                if (vm.getBrain.Common.Receiver.ThrottleChannel == Channel.NoChannel)
                    UseGov.IsEnabled = false;
                else
                    UseGov.IsEnabled = true;
            }
        }

        /// <summary>
        /// Runs one preset against the current view model; if DataContext is not a BankViewModel,
        /// nothing is written and the highlights stay as they are.
        /// </summary>
        private void Set(Action<BankViewModel> action)
        {
            var vm = DataContext as BankViewModel;
            if (vm == null)
                return;

            action(vm);

            // The group id is shared by all five buttons, so this clears every orange mark after
            // the new values are written.
            ImgButtonOrange.RemoveOrangeForThisGroup(Btn3d.LastActiveGroup);
            Background = StandardColor;
        }

        /// <summary>
        /// Returns false at the first of seven values that differs from its target by more than
        /// EPSILON; RRange and NRange must both match cyclicRange. Roll, nick and tail expo are not
        /// compared, so changing only those keeps a preset matched.
        /// </summary>
        private bool Verify(BankViewModel bank, double rollF, double nickF, double tailRange, double cyclicRange, double agility, double pitchExpo)
        {
            if (Math.Abs(bank.Cyclic.RollFeedForwardGain - rollF) > EPSILON)
                return false;
            if (Math.Abs(bank.Cyclic.NickFeedForwardGain - nickF) > EPSILON)
                return false;
            if (Math.Abs(bank.Cyclic.RRange - cyclicRange) > EPSILON)
                return false;
            if (Math.Abs(bank.Cyclic.NRange - cyclicRange) > EPSILON)
                return false;
            if (Math.Abs(bank.Cyclic.Agility - agility) > EPSILON)
                return false;
            if (Math.Abs(bank.Input.PitchExpo - pitchExpo) > EPSILON)
                return false;
            if (Math.Abs(bank.Tail.Range - tailRange) > EPSILON)
                return false;
            return true;
        }
        /// <summary>
        /// Gentlest preset: lowest feed-forward, tail range, cyclic range and agility, and the
        /// strongest negative expos.
        /// </summary>
        private static void Beginner(BankViewModel bank)
        {
            bank.Cyclic.RollFeedForwardGain = 10;
            bank.Cyclic.NickFeedForwardGain = 10;

            bank.Tail.Range = 300;

            bank.Cyclic.RRange = 160;
            bank.Cyclic.NRange = 160;
            bank.Cyclic.Agility = 35;

            bank.Input.PitchExpo = -10;
            bank.Input.RollExpo = -30;
            bank.Input.NickExpo = -30;
            bank.Input.TailExpo = -25;

            bank.GovAndStab.FlightStyleIcon = (int)FlightStyleIcon.Beginner;
        }
        /// <summary>
        /// Differs from Beginner by a higher roll feed-forward and larger ranges and agility; nick
        /// feed-forward stays at 10.
        /// </summary>
        private static void Sport(BankViewModel bank)
        {
            bank.Cyclic.RollFeedForwardGain = 15;
            bank.Cyclic.NickFeedForwardGain = 10;

            bank.Tail.Range = 380;

            bank.Cyclic.RRange = 240;
            bank.Cyclic.NRange = 240;
            bank.Cyclic.Agility = 50;

            bank.Input.PitchExpo = -5;
            bank.Input.RollExpo = -25;
            bank.Input.NickExpo = -25;
            bank.Input.TailExpo = -25;

            bank.GovAndStab.FlightStyleIcon = (int)FlightStyleIcon.Sport;
        }
        /// <summary>
        /// Raises nick feed-forward to 15, agility to 90 and pitch expo to 0.
        /// </summary>
        private static void ThreeDee(BankViewModel bank)
        {
            bank.Cyclic.RollFeedForwardGain = 15;
            bank.Cyclic.NickFeedForwardGain = 15;

            bank.Tail.Range = 430;

            bank.Cyclic.RRange = 350;
            bank.Cyclic.NRange = 350;
            bank.Cyclic.Agility = 90;

            bank.Input.PitchExpo = 0;
            bank.Input.RollExpo = -20;
            bank.Input.NickExpo = -20;
            bank.Input.TailExpo = -20;

            bank.GovAndStab.FlightStyleIcon = (int)FlightStyleIcon.ThreeDee;
        }
        /// <summary>
        /// Same as ThreeDee except tail range 500 and cyclic ranges 420, which are far enough apart
        /// for Verify to tell the two presets apart.
        /// </summary>
        private static void Hardcore3D(BankViewModel bank)
        {
            bank.Cyclic.RollFeedForwardGain = 15;
            bank.Cyclic.NickFeedForwardGain = 15;

            bank.Tail.Range = 500;

            bank.Cyclic.RRange = 420;
            bank.Cyclic.NRange = 420;
            bank.Cyclic.Agility = 90;

            bank.Input.PitchExpo = 0;
            bank.Input.RollExpo = -20;
            bank.Input.NickExpo = -20;
            bank.Input.TailExpo = -20;

            bank.GovAndStab.FlightStyleIcon = (int)FlightStyleIcon.Hardcore3D;
        }

        /// <summary>
        /// Click handlers for the four standard buttons; each hands its matching static preset to
        /// Set.
        /// </summary>
        private void Beginner(object sender, RoutedEventArgs e)
        {
            Set(Beginner);
        }
        private void Sport(object sender, RoutedEventArgs e)
        {
            Set(Sport);
        }
        private void ThreeDee(object sender, RoutedEventArgs e)
        {
            Set(ThreeDee);
        }
        private void Hardcore3D(object sender, RoutedEventArgs e)
        {
            Set(Hardcore3D);
        }


        /// <summary>
        /// Repeats OnLoaded's highlighting without changing the background or the enabled states;
        /// with no default case, an unknown icon just leaves every button without orange.
        /// </summary>
        private void SetInterface(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as BankViewModel;
            if (vm == null)
                return;

            ImgButtonOrange.RemoveOrangeForThisGroup(BtnSport.LastActiveGroup);
            switch (vm.GovAndStab.FlightStyleIcon)
            {
                case (int)FlightStyleIcon.Beginner:
                    BtnBeginner.IsOrange = true;
                    break;
                case (int)FlightStyleIcon.Sport:
                    BtnSport.IsOrange = true;
                    break;
                case (int)FlightStyleIcon.ThreeDee:
                    Btn3d.IsOrange = true;
                    break;
                case (int)FlightStyleIcon.Hardcore3D:
                    BtnHardcore3D.IsOrange = true;
                    break;
                case (int)FlightStyleIcon.Flybarred:
                    BtnFlybarred.IsOrange = true;
                    break;
            }

            // Hiermit wenn man von einer anderen View aus zurückkommt, immer das aktiv setzen, was am Anfang angenommen wird...
            ImgButtonOrange.RemoveActiveForThisGroup(BtnSport.LastActiveGroup);

            // Same preset order and tolerance as OnLoaded, so both paths pick the same last-active
            // button for the same values.
            if (Verify(vm, 10, 10, 300, 160, 35, -10))
                ImgButtonOrange.SetLastActiveForItsGroup(BtnBeginner);
            else if (Verify(vm, 15, 10, 380, 240, 50, -5))
                ImgButtonOrange.SetLastActiveForItsGroup(BtnSport);
            else if (Verify(vm, 15, 15, 430, 350, 90, 0))
                ImgButtonOrange.SetLastActiveForItsGroup(Btn3d);
            else if (Verify(vm, 15, 15, 500, 420, 90, 0))
                ImgButtonOrange.SetLastActiveForItsGroup(BtnHardcore3D);
            else if (Verify(vm, 0, 0, 100, 100, 0, 0))
                ImgButtonOrange.SetLastActiveForItsGroup(BtnFlybarred);
        }

        /// <summary>
        /// Handler for the Flybarred button, which the constructor makes visible in developer mode.
        /// </summary>
        private void Flybarred(object sender, RoutedEventArgs e)
        {
            Set(Flybarred);
        }

        /// <summary>
        /// Zeroes feed-forward, agility and all expos and sets every range to 100; its values
        /// overlap no other preset, and it is the last one Verify tests.
        /// </summary>
        private static void Flybarred(BankViewModel bank)
        {
            bank.Cyclic.RollFeedForwardGain = 0;
            bank.Cyclic.NickFeedForwardGain = 0;

            bank.Tail.Range = 100;

            bank.Cyclic.RRange = 100;
            bank.Cyclic.NRange = 100;
            bank.Cyclic.Agility = 0;

            bank.Input.PitchExpo = 0;
            bank.Input.RollExpo = 0;
            bank.Input.NickExpo = 0;
            bank.Input.TailExpo = 0;

            bank.GovAndStab.FlightStyleIcon = (int)FlightStyleIcon.Flybarred;
        }
    }
}
