/*
 * Code-behind for a WPF user control that maps sixteen sensor mounting positions to fixed sets of
 * seven axis assignments on an OrientationViewModel. Whenever the control's visibility changes,
 * the current axes are compared against each known set in a fixed order. The first match marks its
 * button as active in its group, and if nothing matches the background turns orange. Sixteen
 * handlers write those same sets back through Set. Every path reaches the orientation through a
 * chain: this control's DataContext must be a BrainView whose own DataContext is a BrainViewModel.
 */
using System.Windows.Controls;
using SolvoNia.ViewModels;
using SolvoNia.ViewModels.Common;
using System.Windows.Media;
using System.Windows;

namespace SolvoNia.Views.Basic
{
	/// <summary>
	/// Interaction logic for SensorPosition.xaml
	/// </summary>
	public partial class SensorPosition : UserControl
	{
		/// <summary>
		/// Builds the control, remembers its initial background for later restoring, and hooks the
		/// visibility handler that syncs the button selection with the model.
		/// </summary>
		public SensorPosition()
		{
			InitializeComponent();
            
            // Captured after InitializeComponent so it holds the background assigned by the XAML;
            // the visibility handler and Set restore it after a warning.
            StandardColor=Background;

			// IsVisibleChanged fires on both showing and hiding, so the match below runs in both
			// directions.
			this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(SensorPositionIsVisibleChanged);

            // The level button is only made visible when the application reports developer mode;
            // otherwise it keeps whatever visibility the XAML gives it.
            if (((App)Application.Current).IsDevelopers) btnSetLevel.Visibility = System.Windows.Visibility.Visible;
		}

        /// <summary>
        /// Finds which predefined position matches the current orientation and highlights that
        /// button. Checks run top to bottom and stop at the first match. Each table row lists roll,
        /// nick, tail, piro, rollAccel, nickAccel and vertical, in the same order as Verify and
        /// Set. In every row, nickAccel equals roll, rollAccel is the opposite of nick, tail and
        /// piro are opposite, and vertical equals piro. A new row should keep that pattern and
        /// match its handler's Set call.
        /// </summary>
        void SensorPositionIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OrientationViewModel orientation = GetOrientation();
            // No orientation is reachable (wrong or missing DataContext chain), so the background
            // and button state are left as they are.
            if (orientation == null) return;

            if (Verify(orientation, Axis.NegativeY, Axis.NegativeX, Axis.PositiveZ, Axis.NegativeZ, Axis.PositiveX, Axis.NegativeY, Axis.NegativeZ))
            {
                ImgButton.SetLastActiveForItsGroup(BtnFrontBottom);
                // Restores the normal background in case an earlier check had set the warning
                // color.
                Background = StandardColor;
                return;
            }
            if (Verify(orientation, Axis.NegativeY, Axis.PositiveX, Axis.NegativeZ, Axis.PositiveZ, Axis.NegativeX, Axis.NegativeY, Axis.PositiveZ))
            {
                ImgButton.SetLastActiveForItsGroup(BtnFrontTop);
                Background = StandardColor;
                return;
            }
            if (Verify(orientation, Axis.NegativeY, Axis.PositiveZ, Axis.PositiveX, Axis.NegativeX, Axis.NegativeZ, Axis.NegativeY, Axis.NegativeX))
            {
                ImgButton.SetLastActiveForItsGroup(BtnFrontLeft);
                Background = StandardColor;
                return;
            }
            if (Verify(orientation, Axis.NegativeY, Axis.NegativeZ, Axis.NegativeX, Axis.PositiveX, Axis.PositiveZ, Axis.NegativeY, Axis.PositiveX))
            {
                ImgButton.SetLastActiveForItsGroup(BtnFrontRight);
                Background = StandardColor;
                return;
            }
            if (Verify(orientation, Axis.PositiveY, Axis.PositiveX, Axis.PositiveZ, Axis.NegativeZ, Axis.NegativeX, Axis.PositiveY, Axis.NegativeZ))
            {
                ImgButton.SetLastActiveForItsGroup(BtnBackBottom);
                Background = StandardColor;
                return;
            }
            if (Verify(orientation, Axis.PositiveY, Axis.NegativeX, Axis.NegativeZ, Axis.PositiveZ, Axis.PositiveX, Axis.PositiveY, Axis.PositiveZ))
            {
                ImgButton.SetLastActiveForItsGroup(BtnBackTop);
                Background = StandardColor;
                return;
            }
            if (Verify(orientation, Axis.PositiveY, Axis.NegativeZ, Axis.PositiveX, Axis.NegativeX, Axis.PositiveZ, Axis.PositiveY, Axis.NegativeX))
            {
                ImgButton.SetLastActiveForItsGroup(BtnBackLeft);
                Background = StandardColor;
                return;
            }
            if (Verify(orientation, Axis.PositiveY, Axis.PositiveZ, Axis.NegativeX, Axis.PositiveX, Axis.NegativeZ, Axis.PositiveY, Axis.PositiveX))
            {
                ImgButton.SetLastActiveForItsGroup(BtnBackRight);
                Background = StandardColor;
                return;
            }
            if (Verify(orientation, Axis.NegativeX, Axis.NegativeY, Axis.NegativeZ, Axis.PositiveZ, Axis.PositiveY, Axis.NegativeX, Axis.PositiveZ))
            {
                ImgButton.SetLastActiveForItsGroup(BtnTopLeft);
                Background = StandardColor;
                return;
            }
            if (Verify(orientation, Axis.PositiveX, Axis.PositiveZ, Axis.PositiveY, Axis.NegativeY, Axis.NegativeZ, Axis.PositiveX, Axis.NegativeY))
            {
                ImgButton.SetLastActiveForItsGroup(BtnRearDown);
                Background = StandardColor;
                return;
            }
            if (Verify(orientation, Axis.PositiveX, Axis.NegativeY, Axis.PositiveZ, Axis.NegativeZ, Axis.PositiveY, Axis.PositiveX, Axis.NegativeZ))
            {
                ImgButton.SetLastActiveForItsGroup(BtnRearLeft);
                Background = StandardColor;
                return;
            }
            if (Verify(orientation, Axis.NegativeX, Axis.NegativeZ, Axis.PositiveY, Axis.NegativeY, Axis.PositiveZ, Axis.NegativeX, Axis.NegativeY))
            {
                ImgButton.SetLastActiveForItsGroup(BtnTopDown);
                Background = StandardColor;
                return;
            }
            if (Verify(orientation, Axis.PositiveX, Axis.PositiveY, Axis.NegativeZ, Axis.PositiveZ, Axis.NegativeY, Axis.PositiveX, Axis.PositiveZ))
            {
                ImgButton.SetLastActiveForItsGroup(BtnTopRight);
                Background = StandardColor;
                return;
            }

            if (Verify(orientation, Axis.NegativeX, Axis.PositiveZ, Axis.NegativeY, Axis.PositiveY, Axis.NegativeZ, Axis.NegativeX, Axis.PositiveY))
            {
                ImgButton.SetLastActiveForItsGroup(BtnRearUp);
                Background = StandardColor;
                return;
            }
            if (Verify(orientation, Axis.NegativeX, Axis.PositiveY, Axis.PositiveZ, Axis.NegativeZ, Axis.NegativeY, Axis.NegativeX, Axis.NegativeZ))
            {
                ImgButton.SetLastActiveForItsGroup(BtnRearRight);
                Background = StandardColor;
                return;
            }

            if (Verify(orientation, Axis.PositiveX, Axis.NegativeZ, Axis.NegativeY, Axis.PositiveY, Axis.PositiveZ, Axis.PositiveX, Axis.PositiveY))
            {
                ImgButton.SetLastActiveForItsGroup(BtnTopUp);
                Background = StandardColor;
                return;
            }

            // Reached only when no predefined set matches, for example after the axes were changed
            // elsewhere to a combination with no button. No button is re-activated here, so any
            // earlier highlight stays as it was.
            Background = WarningColor;
        }

        /// <summary>
        /// Walks DataContext to a BrainView, then that view's DataContext to a BrainViewModel, and
        /// returns its Common.Orientation. It returns null if either cast fails, and may also
        /// return null if Orientation itself is null.
        /// </summary>
        OrientationViewModel GetOrientation()
        {
            BrainView brainView = DataContext as BrainView;
            if (brainView == null)
                return null;

            BrainViewModel brainViewModel = brainView.DataContext as BrainViewModel;
            if (brainViewModel == null)
                return null;

            return brainViewModel.Common.Orientation;
        }

        /// <summary>
        /// Returns true only if all seven axes equal the given values. Tail and piro are skipped
        /// when the tail servo icon is 4, so a match then rests on the other five. Because vertical
        /// always equals piro in the rows above, the piro value still takes part in the comparison.
        /// </summary>
        bool Verify(OrientationViewModel orientation, Axis roll, Axis nick, Axis tail, Axis piro, Axis rollAccel, Axis nickAccel, Axis vertical)
        {
            // The chain is not re-checked here. This relies on the caller having already got a
            // non-null orientation from GetOrientation, which proves both casts succeed.
            BrainView brainView = DataContext as BrainView;
            BrainViewModel brainViewModel = brainView.DataContext as BrainViewModel;

            if (orientation.RollAxis != roll)
                return false;
            if (orientation.NickAxis != nick)
                return false;
            // The servo icon is read once per axis, so the tail and piro checks follow the same
            // rule.
            if (brainViewModel.Common.Servos.TailServoIcon != 4)
                if (orientation.TailAxis != tail)
                    return false;
            if (brainViewModel.Common.Servos.TailServoIcon != 4)
                if (orientation.PiroAxis != piro)
                    return false;
            if (orientation.RollAccelAxis != rollAccel)
                return false;
            if (orientation.NickAccelAxis != nickAccel)
                return false;
            if (orientation.VerticalAccelAxis != vertical)
                return false;

            return true;
        }

        /// <summary>
        /// Writes one full set of seven axes into the orientation after confirming the DataContext
        /// chain. If any link is missing, it returns without changes. Unlike Verify, it always
        /// writes tail and piro, whatever the tail servo icon is.
        /// </summary>
        void Set(Axis roll, Axis nick, Axis tail, Axis piro, Axis rollAccel, Axis nickAccel, Axis vertical)
        {
            BrainView brainView = DataContext as BrainView;
            if (brainView == null)
                return;
            BrainViewModel brainViewModel = brainView.DataContext as BrainViewModel;
            if (brainViewModel == null)
                return;
            OrientationViewModel orientation = brainViewModel.Common.Orientation;
            if (orientation == null)
                return;

            // Clears the warning color at once, since the values about to be written come from the
            // same table the visibility check accepts.
            Background = StandardColor;

            // Properties are assigned one at a time, so anything observing the orientation may
            // briefly see a mix of old and new axes.
            orientation.RollAxis = roll;
            orientation.NickAxis = nick;
            orientation.TailAxis = tail;
            orientation.PiroAxis = piro;
            orientation.RollAccelAxis = rollAccel;
            orientation.NickAccelAxis = nickAccel;
            orientation.VerticalAccelAxis = vertical;
        }



        /// <summary>
        /// Each handler below passes the same seven values as its matching Verify row above.
        /// FrontTop, for example, writes NegativeY, PositiveX, NegativeZ, PositiveZ, NegativeX,
        /// NegativeY, PositiveZ, the same set that selects BtnFrontTop. Changing one side without
        /// the other would leave a chosen position unrecognised when the control is shown again.
        /// </summary>
        void FrontTop(object sender, System.Windows.RoutedEventArgs e)
        {
            Set(Axis.NegativeY, Axis.PositiveX, Axis.NegativeZ, Axis.PositiveZ, Axis.NegativeX, Axis.NegativeY, Axis.PositiveZ);
        }

        void FrontLeft(object sender, System.Windows.RoutedEventArgs e)
        {
            Set(Axis.NegativeY, Axis.PositiveZ, Axis.PositiveX, Axis.NegativeX, Axis.NegativeZ, Axis.NegativeY, Axis.NegativeX);
        }

        void FrontBottom(object sender, System.Windows.RoutedEventArgs e)
        {
            Set(Axis.NegativeY, Axis.NegativeX, Axis.PositiveZ, Axis.NegativeZ, Axis.PositiveX, Axis.NegativeY, Axis.NegativeZ);
        }

        void FrontRight(object sender, System.Windows.RoutedEventArgs e)
        {
            Set(Axis.NegativeY, Axis.NegativeZ, Axis.NegativeX, Axis.PositiveX, Axis.PositiveZ, Axis.NegativeY, Axis.PositiveX);
        }





        /// <summary>
        /// The back group mirrors the front group with roll and nickAccel flipped to PositiveY,
        /// with the nick, tail, piro, rollAccel and vertical values arranged to match.
        /// </summary>
        void BackTop(object sender, System.Windows.RoutedEventArgs e)
        {
            Set(Axis.PositiveY, Axis.NegativeX, Axis.NegativeZ, Axis.PositiveZ, Axis.PositiveX, Axis.PositiveY, Axis.PositiveZ);
        }

        void BackLeft(object sender, System.Windows.RoutedEventArgs e)
        {
            Set(Axis.PositiveY, Axis.NegativeZ, Axis.PositiveX, Axis.NegativeX, Axis.PositiveZ, Axis.PositiveY, Axis.NegativeX);
        }

        void BackBottom(object sender, System.Windows.RoutedEventArgs e)
        {
            Set(Axis.PositiveY, Axis.PositiveX, Axis.PositiveZ, Axis.NegativeZ, Axis.NegativeX, Axis.PositiveY, Axis.NegativeZ);
        }

        void BackRight(object sender, System.Windows.RoutedEventArgs e)
        {
            Set(Axis.PositiveY, Axis.PositiveZ, Axis.NegativeX, Axis.PositiveX, Axis.NegativeZ, Axis.PositiveY, Axis.PositiveX);
        }




        /// <summary>
        /// From here on roll and nickAccel lie on the X axis, which separates these eight positions
        /// from the front and back groups.
        /// </summary>
        void TopLeft(object sender, System.Windows.RoutedEventArgs e)
        {
            Set(Axis.NegativeX, Axis.NegativeY, Axis.NegativeZ, Axis.PositiveZ, Axis.PositiveY, Axis.NegativeX, Axis.PositiveZ);
        }

        void RearDown(object sender, System.Windows.RoutedEventArgs e)
        {
            Set(Axis.PositiveX, Axis.PositiveZ, Axis.PositiveY, Axis.NegativeY, Axis.NegativeZ, Axis.PositiveX, Axis.NegativeY);
        }

        void RearLeft(object sender, System.Windows.RoutedEventArgs e)
        {
            Set(Axis.PositiveX, Axis.NegativeY, Axis.PositiveZ, Axis.NegativeZ, Axis.PositiveY, Axis.PositiveX, Axis.NegativeZ);
        }

        void TopDown(object sender, System.Windows.RoutedEventArgs e)
        {
            Set(Axis.NegativeX, Axis.NegativeZ, Axis.PositiveY, Axis.NegativeY, Axis.PositiveZ, Axis.NegativeX, Axis.NegativeY);
        }

        void TopRight(object sender, System.Windows.RoutedEventArgs e)
        {
            Set(Axis.PositiveX, Axis.PositiveY, Axis.NegativeZ, Axis.PositiveZ, Axis.NegativeY, Axis.PositiveX, Axis.PositiveZ);
        }

        void RearUp(object sender, System.Windows.RoutedEventArgs e)
        {
            Set(Axis.NegativeX, Axis.PositiveZ, Axis.NegativeY, Axis.PositiveY, Axis.NegativeZ, Axis.NegativeX, Axis.PositiveY);
        }

        void RearRight(object sender, System.Windows.RoutedEventArgs e)
        {
            Set(Axis.NegativeX, Axis.PositiveY, Axis.PositiveZ, Axis.NegativeZ, Axis.NegativeY, Axis.NegativeX, Axis.NegativeZ);
        }

        void TopUp(object sender, System.Windows.RoutedEventArgs e)
        {
            Set(Axis.PositiveX, Axis.NegativeZ, Axis.NegativeY, Axis.PositiveY, Axis.PositiveZ, Axis.PositiveX, Axis.PositiveY);
        }




        /// <summary>
        /// Set in the constructor from the XAML background; null until then.
        /// </summary>
        Brush StandardColor;
        /// <summary>
        /// Shown when the current axes match none of the predefined sets.
        /// </summary>
        Brush WarningColor = Brushes.Orange;

        /// <summary>
        /// Hands the level request to BrainViewModel.SetLevel after resolving the same DataContext
        /// chain. If either link is missing, it returns without doing anything.
        /// </summary>
        private void SetLevel(object sender, System.Windows.RoutedEventArgs e)
        {
            BrainView brainView = DataContext as BrainView;
            if (brainView == null)
                return;
            BrainViewModel brainViewModel = brainView.DataContext as BrainViewModel;
            if (brainViewModel == null)
                return;
            brainViewModel.SetLevel();
        }
	}
}
