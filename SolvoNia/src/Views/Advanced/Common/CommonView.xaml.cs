/*
 * Code-behind for the Common view: it drops two selector entries when the App's IsDevelopers flag
 * is not set, exposes the unit visibility value held statically on FunitSelect, and clears the
 * brain's IsChecking flag when the mouse is pressed on the content or the content unloads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SolvoNia.Views.Advanced.Common
{
    /// <summary>
    /// Логика взаимодействия для CommonView.xaml
    /// </summary>
    public partial class CommonView
    {
        public CommonView()
        {
            this.InitializeComponent();
            if (!((App) Application.Current).IsDevelopers)
            {
                // Both calls use index 6 because the first removal shifts the next item down, so
                // together they remove the original seventh and eighth entries, and the selector
                // needs at least eight items.
                Selector.Items.RemoveAt(6);
                Selector.Items.RemoveAt(6);
            }
        }

        public Visibility IsUnitVisible
        {
            get
            {
                return FunitSelect.isUnitVisible;
            }
        }

        /// <summary>
        /// Закрываем окно при выходе из области Common
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContentControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var vm = DataContext as ViewModels.Common.CommonViewModel;
            if (vm == null) return;
            if (vm.getBrain.IsChecking)
                vm.getBrain.IsChecking = false;
        }

        private void ContentControl_Unloaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as ViewModels.Common.CommonViewModel;
            if (vm == null) return;
            if (vm.getBrain.IsChecking)
                vm.getBrain.IsChecking = false;
        }
    }
}
