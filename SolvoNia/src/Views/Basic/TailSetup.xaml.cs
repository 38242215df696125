/*
 * Tail setup page logic that reaches its BrainViewModel in two hops: its DataContext is a
 * BrainView, and that view's DataContext is the view model. When the page becomes visible, it
 * reads every bank's tail pitch offset and cyclic precomp back into a rotation selector and two
 * check boxes, and it subscribes to channel changes. Changing those controls writes the values to
 * all banks. Channel updates are queued on the dispatcher; they highlight the tail stick position
 * or raise a modal throttle warning. The stick position also picks which servo value the CCW
 * buttons adjust.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using SolvoNia.ViewModels;
using SolvoNia.ViewModels.Bank;
using SolvoNia.ViewModels.Common;

namespace SolvoNia.Views.Basic
{
	public partial class TailSetup
	{
		/// <summary>
		/// PrecompChanged ignores control events while this is false, so Feedback can set the
		/// controls from the banks without writing back into them.
		/// </summary>
		private bool _init;
		/// <summary>
		/// Created on the first throttle check with the main window as owner, then reused. It is
		/// hidden rather than closed.
		/// </summary>
		private ThrottleWarning WindowsWarning;
		private Brush WarningColor = Brushes.Orange;
		private Brush StandardColor;
	    /// <summary>
	    /// Stops ShowDialog from being called again while throttle stays high. It is cleared when
	    /// throttle drops to 0.05 or below, and on every visibility change.
	    /// </summary>
	    private bool AlreadyShow = false;
        private readonly Brush _green = new SolidColorBrush(Colors.LightGreen);
		/// <summary>
		/// Holds txtGain's background from construction; HighlightTailStick resets the three servo
		/// boxes to it.
		/// </summary>
		private Brush _default;

		public TailSetup()
		{
			InitializeComponent();
			_default = txtGain.Background;
		    StandardColor = Background;

			IsVisibleChanged += VisibleChanged;
		}

		/// <summary>
		/// Collapses values to one sign. It returns 0 if all are zero (also when empty, since All
		/// is true on no items), 1 if none is negative, -1 if none is positive, and null when both
		/// signs occur. For example, {0, 20} gives 1 and {-10, 10} gives null.
		/// </summary>
		private int? GetSign(IEnumerable<double> values)
		{
			List<double> lValues = values as List<double> ?? values.ToList();
			if (lValues.All(v => Math.Sign(v) == 0)) return 0;
			if (lValues.All(v => Math.Sign(v) != -1)) return 1;
			if (lValues.All(v => Math.Sign(v) != 1)) return -1;
			return null;
		}

		private void Feedback()
		{
			// Cleared first so the control changes below do not trigger writes into the banks. If
			// there is no view model or an exception is thrown, it stays false and later control
			// edits are ignored.
			_init = false;
			BrainViewModel brain = GetBrain();
			if (brain == null) return;

			int? pitchOffsetSign = GetSign(brain.Banks.Select(bank => bank.Tail.PitchOffset));
			int? cyclicPrecompSign = GetSign(brain.Banks.Select(bank => bank.Tail.CyclicPrecomp));

			// Mixed signs, opposite signs, or both zero select index 2, which PrecompChanged
			// treats as zero precomp; the check boxes are left unchanged.
			if (pitchOffsetSign == null || cyclicPrecompSign == null || pitchOffsetSign == -cyclicPrecompSign || (pitchOffsetSign == 0 && cyclicPrecompSign == 0))
			{
				RotationSelector.SelectedIndex = 2;
			}
			else
			{
				switch (pitchOffsetSign)
				{
					// Both-zero was filtered out above, so cyclic is ±1 here: +1 maps to index 0
					// and -1 to index 1, matching the signs PrecompChanged writes.
					case 0:
						PitchPrecompCheck.IsChecked = false;
						CyclicPrecompCheck.IsChecked = true;
						switch (cyclicPrecompSign)
						{
							case -1:
								RotationSelector.SelectedIndex = 1;
								break;
							case 1:
								RotationSelector.SelectedIndex = 0;
								break;
							default:
								throw new Exception();
						}
						break;
					// Opposite and mixed signs were filtered out above, so cyclic is 0 or 1 and
					// only decides its check box.
					case 1:
						PitchPrecompCheck.IsChecked = true;
						RotationSelector.SelectedIndex = 0;
						switch (cyclicPrecompSign)
						{
							case 0:
								CyclicPrecompCheck.IsChecked = false;
								break;
							case 1:
								CyclicPrecompCheck.IsChecked = true;
								break;
							default:
								throw new Exception();
						}
						break;
					case -1:
						PitchPrecompCheck.IsChecked = true;
						RotationSelector.SelectedIndex = 1;
						switch (cyclicPrecompSign)
						{
							case -1:
								CyclicPrecompCheck.IsChecked = true;
								break;
							case 0:
								CyclicPrecompCheck.IsChecked = false;
								break;
							default:
								throw new Exception();
						}
						break;
				}
			}

			_init = true;
		}

		/// <summary>
		/// Checking mode, high-speed info and the channel subscription stay on only while the page
		/// is shown.
		/// </summary>
		private void VisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
		    AlreadyShow = false;
		    bool value = (bool) e.NewValue;

			if (GetBrain() == null) return;
			GetBrain().IsChecking = value;
			if (value) Feedback();
			// Pairs with the removal in the else branch, so the handler is attached only while the
			// page is visible.
			if (value) GetBrain().Info.Channels.PropertyChanged += InfoPropertyChanged;
			else GetBrain().Info.Channels.PropertyChanged -= InfoPropertyChanged;

			// Tandem models disable the page, which also makes ThrottleChange return early.
			if (GetBrain().ModelType == ModelType.Tandem) IsEnabled = false;
			else IsEnabled = true;

			GetBrain().Info.HighSpeed = value;


			BrainViewModel brain = GetBrain();
			// All three tail servo values at zero get the orange warning background.
			if (brain.Common.Servos.TailServo.ThrowNeg == 0 && brain.Common.Servos.TailServo.ThrowPos == 0 && brain.Common.Servos.TailServo.Neutral==0)
				Background = WarningColor;
			else
                Background = StandardColor;
		}

		/// <summary>
		/// A Throttle change runs the warning check; any other Channels property refreshes the
		/// stick highlight.
		/// </summary>
		private void InfoPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Throttle")
				Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action) ThrottleChange);
			else
				Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action) HighlightTailStick);
		}

		private void ThrottleChange()
		{
            if (!IsEnabled) return; 

            if (MainWindow._DemoMode) return; 

            BrainView brainView = DataContext as BrainView;
            if (brainView == null) return;
		    BrainViewModel brain = brainView.DataContext as BrainViewModel;
            if (brain == null) return;


			if (WindowsWarning == null) WindowsWarning = new ThrottleWarning {Owner = Application.Current.MainWindow};

			// ShowDialog is modal, so this call does not return until the dialog ends. AlreadyShow
			// keeps later updates from reopening it.
			if (brain.Info.Channels.Throttle > 0.05)
			{
                if (!AlreadyShow)
                {
                    AlreadyShow = true;
                    WindowsWarning.ShowDialog();
                }
			}
			else
			{
				// At 0.05 or below, AlreadyShow is cleared, so the next rise shows the warning
				// again.
				if (WindowsWarning != null) WindowsWarning.Hide();
                AlreadyShow = false;
			}
		}

		private void HighlightTailStick()
		{
			BrainView brainView = DataContext as BrainView;
			if (brainView == null) return;
			BrainViewModel brain = brainView.DataContext as BrainViewModel;
			if (brain == null) return;
			txtNeg.Background = _default;
			txtNeu.Background = _default;
			txtPos.Background = _default;

			// Below -0.5 highlights the negative box and above 0.5 the positive box; anything
			// else, including exactly ±0.5, highlights neutral. The CCW buttons use the same
			// thresholds.
			if (brain.Info.Channels.Tail < -0.5)
			{
				txtNeg.Background = _green;
			}
			else if (brain.Info.Channels.Tail > 0.5)
			{
				txtPos.Background = _green;
			}
			else
			{
				txtNeu.Background = _green;
			}
		}

		private ServoViewModel GetTailServo()
		{
			BrainViewModel brain = GetBrain();
			return brain == null ? null : brain.Common.Servos.TailServo;
		}

		private BrainViewModel GetBrain()
		{
			BrainView brainView = DataContext as BrainView;
			if (brainView == null) return null;
			return brainView.DataContext as BrainViewModel;
		}

	    /// <summary>
	    /// For TailServoIcon 4, Reverse is untouched. Instead TailAxis flips sign and PiroAxis
	    /// takes the old TailAxis; for example, NegativeY gives TailAxis PositiveY and PiroAxis
	    /// NegativeY. Other icons just toggle Reverse.
	    /// </summary>
	    private void Reverse(object sender, RoutedEventArgs e)
	    {
			ServoViewModel servo = GetTailServo();
			if (servo == null) return;
		    BrainViewModel brain = GetBrain();
            if(brain == null) return;

	        if (brain.Common.Servos.TailServoIcon != 4)
	        {
		        servo.Reverse = !servo.Reverse;
	        }
	        else
	        {
	            if (brain.Common.Orientation.TailAxis == Axis.NegativeX)
	            {
	                brain.Common.Orientation.TailAxis = Axis.PositiveX;
	                brain.Common.Orientation.PiroAxis = Axis.NegativeX;
                }
	            else if (brain.Common.Orientation.TailAxis == Axis.NegativeY)
	            {
                    brain.Common.Orientation.TailAxis = Axis.PositiveY;
                    brain.Common.Orientation.PiroAxis = Axis.NegativeY;
                }
	            else if (brain.Common.Orientation.TailAxis == Axis.NegativeZ)
	            {
                    brain.Common.Orientation.TailAxis = Axis.PositiveZ;
                    brain.Common.Orientation.PiroAxis = Axis.NegativeZ;
                }
	            else if (brain.Common.Orientation.TailAxis == Axis.PositiveX)
	            {
                    brain.Common.Orientation.TailAxis = Axis.NegativeX;
                    brain.Common.Orientation.PiroAxis = Axis.PositiveX;
                }
	            else if (brain.Common.Orientation.TailAxis == Axis.PositiveY)
	            {
                    brain.Common.Orientation.TailAxis = Axis.NegativeY;
                    brain.Common.Orientation.PiroAxis = Axis.PositiveY;
                }
	            else if (brain.Common.Orientation.TailAxis == Axis.PositiveZ)
	            {
                    brain.Common.Orientation.TailAxis = Axis.NegativeZ;
                    brain.Common.Orientation.PiroAxis = Axis.PositiveZ;
                }
	        }

	        SetServoIcon();
	    }

		private const double Step = 5;
		/// <summary>
		/// Magnitude written to every bank's PitchOffset when pitch precomp is checked, signed by
		/// the selector.
		/// </summary>
		private const double PitchPrecompValue = 20;
		/// <summary>
		/// Cyclic precomp magnitude, and also the step used by all servo plus/minus buttons.
		/// </summary>
		private const double CyclicPrecompValue = 10;

		/// <summary>
		/// Snaps the value chosen by the stick position to a multiple of 10, then raises it by 10
		/// if it is below the cap for the neutral's band.
		/// </summary>
		private void PlusCCW(object sender, RoutedEventArgs e)
		{
			ServoViewModel servo = GetTailServo();
			if (servo == null) return;
			BrainViewModel brain = GetBrain();
			if (brain == null) return;

			if (brain.Info.Channels.Tail < -0.5)
			{
                servo.ThrowNeg = Math.Round(servo.ThrowNeg/CyclicPrecompValue)*CyclicPrecompValue;
                // The neutral bands are 1410–1630, 1200–1400 and 690–830, with ThrowNeg caps of
                // 700, 400 and 350. For example, neutral 1500 with ThrowNeg 347 snaps to 350 and
                // becomes 360. A neutral outside every band leaves the value only snapped.
                if (servo.Neutral >= 1500 +-90 && servo.Neutral <= 1500 +130)
                {
                    if (servo.ThrowNeg < 700)
                        servo.ThrowNeg += CyclicPrecompValue;
                }
                if (servo.Neutral >= 1300 + -100 && servo.Neutral <= 1300 + 100)
                {
                    if (servo.ThrowNeg < 400)
                        servo.ThrowNeg += CyclicPrecompValue;
                }
                else if (servo.Neutral >= 760 + -70 && servo.Neutral <= 760 + 70)
                {
                    if (servo.ThrowNeg < 350)
                        servo.ThrowNeg += CyclicPrecompValue;
                }
			}
			else if (brain.Info.Channels.Tail > 0.5)
			{
                // ThrowPos uses the same bands with caps of 700, 800 and 350.
                servo.ThrowPos = Math.Round(servo.ThrowPos/CyclicPrecompValue)*CyclicPrecompValue;
                if (servo.Neutral >= 1500 + -90 && servo.Neutral <= 1500 + 130)
                {
                    if (servo.ThrowPos < 700)
                        servo.ThrowPos += CyclicPrecompValue;
                }
                if (servo.Neutral >= 1300 + -100 && servo.Neutral <= 1300 + 100)
                {
                    if (servo.ThrowPos < 800)
                        servo.ThrowPos += CyclicPrecompValue;
                }
                else if (servo.Neutral >= 760 + -70 && servo.Neutral <= 760 + 70)
                {
                    if (servo.ThrowPos < 350)
                        servo.ThrowPos += CyclicPrecompValue;
                }
			}
            else
            {//Neutro
                // Inside a band, the snapped neutral steps up by 10 while it is below the upper
                // edge; 1623 snaps to 1620 and becomes 1630. Outside every band, it jumps to an
                // upper edge by TailServoIcon: 1 gives 1630, 2 and 3 give 830, and 4 gives 1400.
                servo.Neutral = Math.Round(servo.Neutral/CyclicPrecompValue)*CyclicPrecompValue;
                if (servo.Neutral >= 1500 + -90 && servo.Neutral < 1500 + 130)
                    servo.Neutral += CyclicPrecompValue;
                else if (servo.Neutral >= 1300 + -100 && servo.Neutral < 1300 + 100)
                    servo.Neutral += CyclicPrecompValue;
                else if (servo.Neutral >= 760 + -70 && servo.Neutral < 760 + 70)
                    servo.Neutral += CyclicPrecompValue;
                else
                {
                    if (brain.Common.Servos.TailServoIcon == 1)
                        servo.Neutral = 1500 + 130;
                    else if (brain.Common.Servos.TailServoIcon == 2)
                        servo.Neutral = 760 + 70;
                    else if (brain.Common.Servos.TailServoIcon == 3)
                        servo.Neutral = 760 + 70;
                    else if (brain.Common.Servos.TailServoIcon == 4)
                        servo.Neutral = 1300 + 100;
                   
                }
            }
		}

		/// <summary>
		/// Mirrors PlusCCW, but the throws are only snapped and lowered by 10, with no floor. The
		/// neutral steps down while above a band's lower edge. Otherwise it jumps by icon: 1 gives
		/// 1410, 2 and 3 give 690, and 4 gives 1200.
		/// </summary>
		private void MinusCCW(object sender, RoutedEventArgs e)
		{
			ServoViewModel servo = GetTailServo();
			if (servo == null) return;
			BrainViewModel brain = GetBrain();
			if (brain == null) return;

			if (brain.Info.Channels.Tail < -0.5)
			{
                servo.ThrowNeg = Math.Round(servo.ThrowNeg/CyclicPrecompValue)*CyclicPrecompValue;
                servo.ThrowNeg -= CyclicPrecompValue;
			}
            else if (brain.Info.Channels.Tail > 0.5)
            {
                servo.ThrowPos = Math.Round(servo.ThrowPos / CyclicPrecompValue) * CyclicPrecompValue;
                servo.ThrowPos -= CyclicPrecompValue;
            }
            else
            {//Neutro
                servo.Neutral = Math.Round(servo.Neutral / CyclicPrecompValue) * CyclicPrecompValue;
                if (servo.Neutral > 1500 + -90 && servo.Neutral <= 1500 + 130)
                    servo.Neutral -= CyclicPrecompValue;
                else if (servo.Neutral > 1300 + -100 && servo.Neutral <= 1300 + 100)
                    servo.Neutral -= CyclicPrecompValue;
                else if (servo.Neutral > 760 + -70 && servo.Neutral <= 760 + 70)
                    servo.Neutral -= CyclicPrecompValue;
                else
                {
                    if (brain.Common.Servos.TailServoIcon == 1)
                        servo.Neutral = 1500 + -90;
                    else if (brain.Common.Servos.TailServoIcon == 2)
                        servo.Neutral = 760 + -70;
                    else if (brain.Common.Servos.TailServoIcon == 3)
                        servo.Neutral = 760 + -70;
                    else if (brain.Common.Servos.TailServoIcon == 4)
                        servo.Neutral = 1300 + -100;
                }
            }
		}

		/// <summary>
		/// Changes ThrowPos by 10 with no snapping, limit or stick check.
		/// </summary>
		private void PlusCW(object sender, RoutedEventArgs e)
		{
			ServoViewModel servo = GetTailServo();
			if (servo == null) return;
            servo.ThrowPos += CyclicPrecompValue;
		}

		private void MinusCW(object sender, RoutedEventArgs e)
		{
			ServoViewModel servo = GetTailServo();
			if (servo == null) return;
			servo.ThrowPos -= CyclicPrecompValue;
		}

		/// <summary>
		/// Index 0 writes PitchOffset 20 and CyclicPrecomp 10 to every bank, index 1 writes -20 and
		/// -10, and other indices write 0. An unchecked or null box writes 0. Feedback reads these
		/// signs back.
		/// </summary>
		private void PrecompChanged()
		{
			if (!_init) return;
			BrainViewModel brain = GetBrain();
			if (brain == null) return;

			double pitchPrecompValue;
			double cyclicPrecompValue;

			switch (RotationSelector.SelectedIndex)
			{
				case 0:
					pitchPrecompValue = PitchPrecompValue;
					cyclicPrecompValue = CyclicPrecompValue;
					break;
				case 1:
					pitchPrecompValue = -PitchPrecompValue;
					cyclicPrecompValue = -CyclicPrecompValue;
					break;
				default:
					pitchPrecompValue = 0;
					cyclicPrecompValue = 0;
					break;
			}

			if (PitchPrecompCheck.IsChecked != null && PitchPrecompCheck.IsChecked.Value)
			{
				foreach (BankViewModel bank in brain.Banks)
					bank.Tail.PitchOffset = pitchPrecompValue;
			}
			else
			{
				foreach (BankViewModel bank in brain.Banks)
					bank.Tail.PitchOffset = 0;
			}

			if (CyclicPrecompCheck.IsChecked != null && CyclicPrecompCheck.IsChecked.Value)
			{
				foreach (BankViewModel bank in brain.Banks)
					bank.Tail.CyclicPrecomp = cyclicPrecompValue;
			}
			else
			{
				foreach (BankViewModel bank in brain.Banks)
					bank.Tail.CyclicPrecomp = 0;
			}
		}

		private void RotationSelection(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			PrecompChanged();
		}

		private void CheckChange(object sender, RoutedEventArgs e)
		{
			PrecompChanged();
		}

        /// <summary>
        /// Icon 4 uses the reversed image for TailAxis NegativeX, PositiveY or PositiveZ; other
        /// icons follow Reverse.
        /// </summary>
        private void SetServoIcon()
        {
            ServoViewModel servo = GetTailServo();
            if (servo == null) return;
            BrainViewModel brain = GetBrain();
            if (brain == null) return;

            if (brain.Common.Servos.TailServoIcon != 4)
            {
                ImgSrv4.Filename = servo.Reverse ? "servo reverse-01R.png" : "servo reverse-01.png";
            }
            else
            {
                ImgSrv4.Filename = brain.Common.Orientation.TailAxis == Axis.NegativeX || brain.Common.Orientation.TailAxis == Axis.PositiveY || brain.Common.Orientation.TailAxis == Axis.PositiveZ ? "servo reverse-01R.png" : "servo reverse-01.png";
            }
        }

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			SetServoIcon();
		}
	}
}
