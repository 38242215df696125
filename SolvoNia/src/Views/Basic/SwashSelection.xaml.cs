/*
 * Lets the user pick a swash preset and a tail rotation direction for the brain view model, which
 * it reaches through the DataContext of its parent BrainView. On load it infers which swash button
 * and which direction button match the current settings and highlights them. When the current
 * settings match no highlighted swash preset, it paints the background orange. Each swash handler
 * first undoes the tail changes of a tandem model and then applies a preset through Presets. The
 * cw and ccw handlers write fixed signed tail values into every bank, and the load-time sign
 * detection reads those same three values back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SolvoNia.ViewModels.Bank;


namespace SolvoNia.Views.Basic
{
	/// <summary>
	/// Logique d'interaction pour SwashSelection.xaml
	/// </summary>
    public partial class SwashSelection : UserControl
	{
        /// <summary>
        /// Holds the background set in XAML, captured in the constructor, so that handlers can
        /// remove the warning color.
        /// </summary>
        private Brush StandardColor;
        private Brush WarningColor = Brushes.Orange;

        // Epsilon for preset detection in floating-point units
        private const Double EPSILON = 1.0;

        // Precomp values for preset detection
        private const Double PitchPrecompValue = 20.0;
        /// <summary>
        /// Setcw writes these magnitudes as positive values into every bank and Setccw writes them
        /// as negative values. CheckLostTandemRotors writes them back as positive values. On load,
        /// their signs decide which direction button is highlighted.
        /// </summary>
        private const Double CyclicPrecompValue = 10.0;
        private const Double TailAsymmetry = 50.0;


		public SwashSelection()
		{
            InitializeComponent();
            StandardColor = Background;
            Loaded += new RoutedEventHandler(SwashSelection_Loaded);
		}

        private void SwashSelection_Loaded(object sender, RoutedEventArgs e)
        {
            // By default, no radio button is active in the following groups
            ImgButton.RemoveActiveForThisGroup("cw");
            // Both groups are cleared first, so a button stays highlighted only if the detection
            // below selects it.
            ImgButton.RemoveActiveForThisGroup("Swashplate");
            // Every handler repeats this two-step lookup. If either cast fails, the handler
            // returns and changes nothing.
            var view = DataContext as BrainView;
            if (view == null) return;
            var brain = view.DataContext as ViewModels.BrainViewModel;
            if (brain == null) return;

            // If the unit is a BrainMic, hide incompatible models
            if( MainWindow.unitType == "BrainMicro" || MainWindow.unitType == "BrainMicro2" || MainWindow.unitType == "BrainStd")
            {
                // These unit types cannot use H4 or Tandem, and the H4 button also gets a
                // different image file.
                Btn_H4.IsEnabled = false;
                Btn_H4.Filename = "h4 90-B1.png";
                Btn_Tandem.IsEnabled = false;
            }
            else if (brain.Common.Receiver.RxType == ViewModels.RxType.SeparateRx)
            {
                // If the Rx of the unit is separate, H4 will not work
                Btn_H4.IsEnabled = false;
            }
            else
            {
                // H4 is enabled only when the unit type is none of the three above and the
                // receiver is not separate.
                Btn_H4.IsEnabled = true;
            }

            // Get the signs of the precomp values (0, +1 or -1 if sign is unique, null otherwise)
            var cyclicSign = GetSign(from bank in brain.Banks select bank.Tail.CyclicPrecomp);
            var offsetSign = GetSign(from bank in brain.Banks select bank.Tail.PitchOffset);
            // GetSign gives 1 when a parameter is at least 0 in every bank, -1 when it is at most
            // 0 in every bank, and null when it is mixed. A positive result in any parameter wins,
            // because it is tested first. For example, offsets {20,20} with cyclic {-10,-10} give
            // offsetSign 1 and select cw. If every parameter is all zero or mixed, no direction is
            // highlighted.
            var asymSign = GetSign(from bank in brain.Banks select bank.Tail.Asymmetry);

            // Determine (approximately) if the model has a cw or an anti-cw gyro config
            if (cyclicSign == 1 || offsetSign == 1 || asymSign == 1)
            ImgButton.SetLastActiveForItsGroup(Btn_cw);
            else if (cyclicSign == -1 || offsetSign == -1 || asymSign == -1)
            ImgButton.SetLastActiveForItsGroup(Btn_ccw);

            // Get swash type
            var modeltype = brain.ModelType;
            

            // Determine swash type
            if (modeltype == ViewModels.ModelType.CcpmHeli135) // CCPM 3-servos 135 deg. helicopter ?
            {
                // Only angles within EPSILON of 0/135/-135 highlight H3_135; for example,
                // 0.5/134.2/-135.9 matches. The 45/180/-45 set and any other angles leave no
                // button active and show the warning color.
                var s1Angle = brain.Common.Ccpm.Servo1Angle;
                var s2Angle = brain.Common.Ccpm.Servo2Angle;
                var s3Angle = brain.Common.Ccpm.Servo3Angle;

                if (Math.Abs(s1Angle - (-0.0)) < EPSILON && Math.Abs(s2Angle - 135.0) < EPSILON && Math.Abs(s3Angle - (-135.0)) < EPSILON)
                { // Expected CCW angles
                    ImgButton.SetLastActiveForItsGroup(Btn_H3_135);
                    Background = StandardColor;
                } 
                
                else if (
                    Math.Abs(s1Angle - 45.0) < EPSILON &&
                    Math.Abs(s2Angle - 180.0) < EPSILON &&
                    Math.Abs(s3Angle - (-45.0)) < EPSILON)
                { // Expected CW angles
                    Background = WarningColor;
                }

                else // Wrong or custom angles
                    Background = WarningColor; 
            }

            // CCPM 3-servos 135 deg. H. helicopter ?
            else if (modeltype == ViewModels.ModelType.CcpmHeliR135)
            {
                // This model type, like the other model types that need no angle check, is
                // highlighted from the model type alone, without looking at the servo angles.
                ImgButton.SetLastActiveForItsGroup(Btn_HR3_135);
                Background = StandardColor;
            }

            // CCPM 3-servos 140 deg. helicopter ?
            else if (modeltype == ViewModels.ModelType.CcpmHeli140)
            {
                ImgButton.SetLastActiveForItsGroup(Btn_H3_140);
                Background = StandardColor;
            }

            // CCPM 3-servos 140 deg. H. helicopter ?
            else if (modeltype == ViewModels.ModelType.CcpmHeliR140)
            {
                ImgButton.SetLastActiveForItsGroup(Btn_HR3_140);
                Background = StandardColor;
            }

            // Conventional helicopter ?
            else if (modeltype == ViewModels.ModelType.PureHeli)
            {
                ImgButton.SetLastActiveForItsGroup(Btn_H1);
                Background = StandardColor;
            }

            // CCPM 3-servo 120 deg. helicopter ?
            else if (modeltype == ViewModels.ModelType.CcpmHeli120)
            {
                // Only 0/120/-120 highlights H3_120. The 60/180/-60 and 70/180/-70 sets, and any
                // custom angles, leave no button active and show the warning.
                var s1Angle = brain.Common.Ccpm.Servo1Angle;
                var s2Angle = brain.Common.Ccpm.Servo2Angle;
                var s3Angle = brain.Common.Ccpm.Servo3Angle;

                // Preset for "Generic H3 120 with -10° +60°" swash motion (Align Trex)
                if (
                    Math.Abs(s1Angle - 60.0) < EPSILON &&
                    Math.Abs(s2Angle - 180.0) < EPSILON &&
                    Math.Abs(s3Angle - (-60.0)) < EPSILON)
                {
                    Background = WarningColor;
                }

                // Preset for expected angles in Align Trex
                else if (
                    Math.Abs(s1Angle - 0.0) < EPSILON &&
                    Math.Abs(s2Angle - 120.0) < EPSILON &&
                    Math.Abs(s3Angle - (-120.0)) < EPSILON)
				{
                    ImgButton.SetLastActiveForItsGroup(Btn_H3_120);
                    Background = StandardColor;
                }

				// Preset for "CTR H3 120° +70° / -10° 120°"
				else if (
                    Math.Abs(s1Angle - 70.0) < EPSILON &&
                    Math.Abs(s2Angle - 180.0) < EPSILON &&
                    Math.Abs(s3Angle - (-70.0)) < EPSILON)
                {
                    // nothing is supposed to happen when CTR H3 120 is selected
                    Background = WarningColor;
                }

                else // Wrong or custom angles
                    Background = WarningColor;
            }

			// CCPM 3-servos 120 deg. H. helicopter ?
			else if (modeltype == ViewModels.ModelType.CcpmHeliR120)
			{
				ImgButton.SetLastActiveForItsGroup(Btn_HR3_120);
				Background = StandardColor;
			}

            // CCPM 4-servos helicopter ?
            else if( modeltype == ViewModels.ModelType.Heli4Servos)
            {
                ImgButton.SetLastActiveForItsGroup(Btn_H4);
                Background = StandardColor;
            }


            // Tandem helicopter ?
            else if( modeltype == ViewModels.ModelType.Tandem)
            {
                ImgButton.SetLastActiveForItsGroup(Btn_Tandem);
                Background = StandardColor;
            }
            else
                Background = WarningColor;
            
        }

		private void SetH1(object sender, RoutedEventArgs e)
		{
			var view = DataContext as BrainView;
			if (view == null) return;
			var brain = view.DataContext as ViewModels.BrainViewModel;
			if (brain == null) return;

            // The tandem values are restored before the preset runs, so anything the preset sets
            // on those same tail fields takes precedence.
            CheckLostTandemRotors(brain);
			Presets.H1(brain);
            Background = StandardColor;
		}

		private void SetH3_120(object sender, RoutedEventArgs e)
		{
			var view = DataContext as BrainView;
			if (view == null) return;
			var brain = view.DataContext as ViewModels.BrainViewModel;
			if (brain == null) return;

            CheckLostTandemRotors(brain);
			Presets.H3_120(brain);
            Background = StandardColor;
		}

		private void SetHR3_120(object sender, RoutedEventArgs e)
		{
			var view = DataContext as BrainView;
			if (view == null) return;
			var brain = view.DataContext as ViewModels.BrainViewModel;
			if (brain == null) return;

			CheckLostTandemRotors(brain);
			Presets.HR3_120(brain);
			Background = StandardColor;
		}

		private void SetH3_135(object sender, RoutedEventArgs e)
		{
			var view = DataContext as BrainView;
			if (view == null) return;
			var brain = view.DataContext as ViewModels.BrainViewModel;
			if (brain == null) return;

            CheckLostTandemRotors(brain);
			Presets.H3_135(brain);
            Background = StandardColor;
		}

		private void SetHR3_135(object sender, RoutedEventArgs e)
		{
			var view = DataContext as BrainView;
			if (view == null) return;
			var brain = view.DataContext as ViewModels.BrainViewModel;
			if (brain == null) return;

			CheckLostTandemRotors(brain);
			Presets.HR3_135(brain);
			Background = StandardColor;
		}

		private void SetHR3_140(object sender, RoutedEventArgs e)
		{
			var view = DataContext as BrainView;
			if (view == null) return;
			var brain = view.DataContext as ViewModels.BrainViewModel;
			if (brain == null) return;

			CheckLostTandemRotors(brain);
			Presets.HR3_140(brain);
			Background = StandardColor;
		}

		private void SetH3_140(object sender, RoutedEventArgs e)
		{
			var view = DataContext as BrainView;
			if (view == null) return;
			var brain = view.DataContext as ViewModels.BrainViewModel;
			if (brain == null) return;

			CheckLostTandemRotors(brain);
			Presets.H3_140(brain);
			Background = StandardColor;
		}

        private void SetH4(object sender, RoutedEventArgs e)
        {
            var view = DataContext as BrainView;
            if (view == null) return;
            var brain = view.DataContext as ViewModels.BrainViewModel;
            if (brain == null) return;

			CheckLostTandemRotors(brain);
			Presets.H4(brain);
			Background = StandardColor;
        }

        private void SetTandem(object sender, RoutedEventArgs e)
        {
            var view = DataContext as BrainView;
            if (view == null) return;
            var brain = view.DataContext as ViewModels.BrainViewModel;
            if (brain == null) return;

			// The reset depends on the current model type, so choosing Tandem again on a tandem
			// model resets the tail values before the preset applies them once more.
			CheckLostTandemRotors(brain);
			Presets.Tandem(brain);
			// The Tandem preset changes the tail settings, so no rotation direction stays
			// highlighted.
			ImgButton.RemoveActiveForThisGroup("cw");
			Background = StandardColor;
        }

        private Nullable<int> GetSign(IEnumerable<Double> values)
		{
            // The sequence is materialized once, so the three All passes below do not re-run the
            // LINQ query.
            var vs = values as List<Double> ?? values.ToList();
            // The order of the tests matters: {0,0} gives 0, {0,5} gives 1, {0,-5} gives -1 and
            // {5,-5} gives null. An empty sequence satisfies All and returns 0.
            if (vs.All(v => Math.Sign(v) ==  0)) return 0;
            if (vs.All(v => Math.Sign(v) != -1)) return 1;
            if (vs.All(v => Math.Sign(v) !=  1)) return -1;
            return null;
		}

        private void Setcw(object sender, RoutedEventArgs e)
		{
			var view = DataContext as BrainView;
			if (view == null) return;
			var brain = view.DataContext as ViewModels.BrainViewModel;
			if (brain == null) return;
          
            // The same positive values go to every bank, so on the next load all three signs are 1
            // and cw is detected.
            var offsetValue = PitchPrecompValue;
            var cyclicValue = CyclicPrecompValue;
            var asymValue = TailAsymmetry;

            foreach (var bank in brain.Banks) 
                bank.Tail.PitchOffset = offsetValue;
            foreach (var bank in brain.Banks) 
                bank.Tail.CyclicPrecomp = cyclicValue;
            foreach (var bank in brain.Banks)
                bank.Tail.Asymmetry = asymValue;
        }

        private void Setccw(object sender, RoutedEventArgs e)
		{
			var view = DataContext as BrainView;
			if (view == null) return;
			var brain = view.DataContext as ViewModels.BrainViewModel;
			if (brain == null) return;

            // These are the negated magnitudes, so on the next load all three signs are -1 and ccw
            // is detected.
            var offsetValue = -PitchPrecompValue;
            var cyclicValue = -CyclicPrecompValue;
            var asymValue = -TailAsymmetry;

            foreach (var bank in brain.Banks)
                bank.Tail.PitchOffset = offsetValue;
            foreach (var bank in brain.Banks)
                bank.Tail.CyclicPrecomp = cyclicValue;
            foreach (var bank in brain.Banks)
                bank.Tail.Asymmetry = asymValue;
        }

        // check for tandem models, for they need to restore standard values
        private void CheckLostTandemRotors(ViewModels.BrainViewModel Brain)
		{
            // For tandem models, restore default values so that
            // the preset algorithm works:
            // even though the tandem preset changes tail settings to adapt for tandem rotors needs, 
            // this must be restored so that the adapted values do not interfere with the next preset configuration
            if (Brain.ModelType == global::SolvoNia.ViewModels.ModelType.Tandem)
			{
				// The positive cw magnitudes are written to every bank, so after leaving tandem
				// the next load detects cw.
				for (int i = 0; i <= Brain.Banks.Count - 1; i++)
				{
					Brain.Banks[i].Tail.Asymmetry = TailAsymmetry;
					Brain.Banks[i].Tail.CyclicPrecomp = CyclicPrecompValue;
					Brain.Banks[i].Tail.PitchOffset = PitchPrecompValue;
				}

				// The tail servo icon, neutral, throws and frequency are all set to zero.
				Brain.Common.Servos.TailServoIcon = 0;
				Brain.Common.Servos.TailServo.Neutral = 0;
				Brain.Common.Servos.TailServo.ThrowPos = 0; 
				Brain.Common.Servos.TailServo.ThrowNeg = 0;
                Brain.Common.Servos.TailServoFrequency = 0; // Cleared to avoid misinterpretation when there is no servo
			}
		}
	}
}
