/*
 * Adjusts the governor's throttle calibration in the brain view model reached through this
 * control's DataContext. That DataContext is expected to be a BrainView whose own DataContext is a
 * BrainViewModel. Button handlers nudge ThrottleMin or ThrottleMax by a fixed step, or swap the
 * two after a confirmation. Visibility changes switch the model's HighSpeed flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SolvoNia.Resources;
using SolvoNia.ViewModels;

namespace SolvoNia.Views.Basic
{
    /// <summary>
    ///     Interaction logic for Motor.xaml
    /// </summary>
    public partial class Motor : UserControl
    {
        public Motor()
        {
            InitializeComponent();
            IsVisibleChanged += VisibleChanged;
        }

        private void MotorLoaded(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;
            var brain = brainView.DataContext as BrainViewModel;
        }

        /// <summary>
        /// Ties HighSpeed to whether this control is shown: becoming visible sets it true and being
        /// hidden sets it false. Nothing happens if either DataContext hop fails.
        /// </summary>
        private void VisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool isVisible = (bool)e.NewValue;
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
            {
                brain.Info.HighSpeed = isVisible;
            }
        }
        /// <summary>
        /// Amount added or removed per click. For example, ThrottleMin 100 becomes 114 after
        /// PlusLow and 86 after MinusLow. These handlers apply no bound themselves.
        /// </summary>
        private const double Step = 14;
        private readonly Brush _selected = new SolidColorBrush(Colors.LightGreen);

        /// <summary>
        /// Each of the four step handlers resolves the view model the same way. Each does nothing
        /// when the DataContext is not a BrainView or that view's DataContext is not a
        /// BrainViewModel.
        /// </summary>
        private void PlusLow(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
            {
                brain.Common.Governor.ThrottleMin += Step;
            }
        }

        private void MinusLow(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
            {
                brain.Common.Governor.ThrottleMin -= Step;
            }
        }

        private void PlusHigh(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
            {
                brain.Common.Governor.ThrottleMax += Step;
            }
        }

        private void MinusHigh(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
            {
                brain.Common.Governor.ThrottleMax -= Step;
            }
        }

        /// <summary>
        /// Swaps ThrottleMax and ThrottleMin only after the user answers Yes, so 200/100 becomes
        /// 100/200. The dialog defaults to No, so pressing Enter leaves the values unchanged.
        /// </summary>
        private void Reverse(object sender, RoutedEventArgs e)
        {
            var brainView = this.DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
            {
                if (MessageBox.Show(Resource.ReverseThrottle,
                    Resource.Warning,
                    MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    // The old maximum is held in a temporary because the next line overwrites it
                    // before it is copied into ThrottleMin.
                    var tmpThrottle = brain.Common.Governor.ThrottleMax;
                    brain.Common.Governor.ThrottleMax = brain.Common.Governor.ThrottleMin;
                    brain.Common.Governor.ThrottleMin = tmpThrottle;
                }
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
    }
}
