/*
 * Resets flight-time counters 2 to 5 on request: each button asks for OK/Cancel confirmation and,
 * only on OK, calls the matching reset on the Common member of the BrainViewModel in DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using SolvoNia.Resources;
using SolvoNia.ViewModels;

namespace SolvoNia.Views.Counters
{
    public partial class BrainView : UserControl
    {
        public BrainView()
        {
            // Builds the named controls and wires their Click handlers.
            InitializeComponent();
        }

        private void ResetFlightTime2_Click(object sender, RoutedEventArgs e)
        {
            // OK is the default result, so Enter confirms; Cancel or closing the box skips the
            // reset.
            if (MessageBox.Show(Resource.TimerDeletingWarning, Resource.Warning, MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK) == MessageBoxResult.OK)
            {
                // Looked up after confirmation, so it uses whatever DataContext holds when OK is
                // pressed.
                var vm = DataContext as BrainViewModel;
                // Without a BrainViewModel in DataContext the confirmed click does nothing.
                if (vm == null) return;

                vm.Common.ResetFlightTime2();
            }
        }

        private void ResetFlightTime3_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as counter 2; the handlers below differ only in which reset they call.
            if (MessageBox.Show(Resource.TimerDeletingWarning, Resource.Warning, MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK) == MessageBoxResult.OK)
            {
                var vm = DataContext as BrainViewModel;
                if (vm == null) return;

                vm.Common.ResetFlightTime3();
            }
        }

        private void ResetFlightTime4_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Resource.TimerDeletingWarning, Resource.Warning, MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK) == MessageBoxResult.OK)
            {
                var vm = DataContext as BrainViewModel;
                if (vm == null) return;

                vm.Common.ResetFlightTime4();
            }
        }

        private void ResetFlightTime5_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Resource.TimerDeletingWarning, Resource.Warning, MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK) == MessageBoxResult.OK)
            {
                var vm = DataContext as BrainViewModel;
                if (vm == null) return;

                vm.Common.ResetFlightTime5();
            }
        }
    }
}
