/*
 * Code-behind for the utility page. Its click handler takes the page's UtilityViewModel from
 * DataContext and asks the object exposed by getBrain to copy a bank.
 */
using System.Windows;
using System.Windows.Controls;
using SolvoNia.ViewModels.Utility;

namespace SolvoNia.Views.Advanced.Utility
{
    /// <summary>
    /// Interaction logic for UtilityyView.xaml
    /// </summary>
    public partial class UtilityyView : UserControl
    {
        public UtilityyView()
        {
            InitializeComponent();
        }

        private void CopyBank(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as UtilityViewModel;
            // If DataContext is missing or is not a UtilityViewModel, the click silently does
            // nothing.
            if (vm == null)
                return;
            vm.getBrain.CopyBank();
        }
    }
}
