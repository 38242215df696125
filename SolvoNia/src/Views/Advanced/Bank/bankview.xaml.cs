/*
 * Code-behind for a panel of three bank labels (lblBank1 to lblBank3) and content slots (Bank1 to
 * Bank3). Each selection handler fills the three slots with one section (Input, Tail, Cyclic or
 * GovAndStab) of the first three entries in the view model's Banks. SetForeground marks the
 * current bank's label in green and warns when stabilisation is enabled on all three banks. It
 * runs once from the constructor, then again on every PropertyChanged of the brain's Info object,
 * which the Loaded handler subscribes to.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using SolvoNia.ViewModels.Bank;
using System.Windows.Media.Animation;

namespace SolvoNia.Views.Advanced.Bank
{

    public partial class BankView
    {
        #region .ctor
        public BankView()
        {
            InitializeComponent();
            // The subscription is made on Loaded rather than here, because the DataContext that
            // holds the view model is normally not available yet while the constructor runs.
            this.Loaded += new RoutedEventHandler(BankView_Loaded);
            // If DataContext is not yet a BankViewModel, this call returns at once and the labels
            // keep their initial colours until Info first reports a change.
            SetForeground();
        }
        #endregion .ctor

        #region Eventhandlers
        private void BankView_Loaded(object sender, RoutedEventArgs e)
        {
            BankViewModel vm = this.DataContext as BankViewModel;
            if (vm == null)
                return;

            // Removing the handler before adding it keeps a single subscription when Loaded fires
            // more than once. Removing a handler that was never attached does nothing, and a new
            // delegate with the same target and method matches the existing one.
            vm.getBrain.Info.PropertyChanged -= new PropertyChangedEventHandler(InfoPropertyChanged);
            vm.getBrain.Info.PropertyChanged += new PropertyChangedEventHandler(InfoPropertyChanged);
        }

        private void Input_Selected(object sender, RoutedEventArgs e)
        {
            // Show Bank labels
            lblBank1.Visibility = System.Windows.Visibility.Visible;
            lblBank2.Visibility = System.Windows.Visibility.Visible;
            lblBank3.Visibility = System.Windows.Visibility.Visible;
            // Requires DataContext to be a BankViewModel with at least three entries in Banks.
            // Otherwise the cast yields null or the index fails, and the handler throws.
            Bank1.Content = (this.DataContext as BankViewModel).getBrain.Banks[0].Input;
            Bank2.Content = (this.DataContext as BankViewModel).getBrain.Banks[1].Input;
            Bank3.Content = (this.DataContext as BankViewModel).getBrain.Banks[2].Input;
        }

        private void Tail_Selected(object sender, RoutedEventArgs e)
        {
            // Show Bank labels
            lblBank1.Visibility = System.Windows.Visibility.Visible;
            lblBank2.Visibility = System.Windows.Visibility.Visible;
            lblBank3.Visibility = System.Windows.Visibility.Visible;
            Bank1.Content = (this.DataContext as BankViewModel).getBrain.Banks[0].Tail;
            Bank2.Content = (this.DataContext as BankViewModel).getBrain.Banks[1].Tail;
            Bank3.Content = (this.DataContext as BankViewModel).getBrain.Banks[2].Tail;
        }

        private void Cyclic_Selected(object sender, RoutedEventArgs e)
        {
            // Show Bank labels
            lblBank1.Visibility = System.Windows.Visibility.Visible;
            lblBank2.Visibility = System.Windows.Visibility.Visible;
            lblBank3.Visibility = System.Windows.Visibility.Visible;
            Bank1.Content = (this.DataContext as BankViewModel).getBrain.Banks[0].Cyclic;
            Bank2.Content = (this.DataContext as BankViewModel).getBrain.Banks[1].Cyclic;
            Bank3.Content = (this.DataContext as BankViewModel).getBrain.Banks[2].Cyclic;
        }

        private void GovAndStab_Selected(object sender, RoutedEventArgs e)
        {
            // Show Bank labels
            lblBank1.Visibility = System.Windows.Visibility.Visible;
            lblBank2.Visibility = System.Windows.Visibility.Visible;
            lblBank3.Visibility = System.Windows.Visibility.Visible;            
            Bank1.Content = (this.DataContext as BankViewModel).getBrain.Banks[0].GovAndStab;
            Bank2.Content = (this.DataContext as BankViewModel).getBrain.Banks[1].GovAndStab;
            Bank3.Content = (this.DataContext as BankViewModel).getBrain.Banks[2].GovAndStab;
        }

        private void InfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Invoke runs SetForeground on the UI thread, whichever thread raised the event, and
            // blocks that thread until the brushes are set.
            this.Dispatcher.Invoke(SetForeground);
        }

        private void SetForeground()
        {
            BankViewModel vm = this.DataContext as BankViewModel;
            if (vm == null)
                return;

            // Maps the 1-based CurrentBank to a label index that cycles through three. For
            // example, 1 gives 0 (lblBank1), 3 gives 2 and 4 gives 0 again. A value of 0 gives -1,
            // because C# % keeps the sign, so the default case leaves all three labels black.
            int i = (vm.getBrain.Info.Channels.CurrentBank - 1) % 3;

            switch (i)
            {
                case 0:
                    lblBank1.Foreground = new SolidColorBrush(Colors.Green);
                    lblBank2.Foreground = new SolidColorBrush(Colors.Black);
                    lblBank3.Foreground = new SolidColorBrush(Colors.Black);
                    break;
                case 1:
                    lblBank1.Foreground = new SolidColorBrush(Colors.Black);
                    lblBank2.Foreground = new SolidColorBrush(Colors.Green);
                    lblBank3.Foreground = new SolidColorBrush(Colors.Black);
                    break;
                case 2:
                    lblBank1.Foreground = new SolidColorBrush(Colors.Black);
                    lblBank2.Foreground = new SolidColorBrush(Colors.Black);
                    lblBank3.Foreground = new SolidColorBrush(Colors.Green);
                    break;
                default:
                    lblBank1.Foreground = new SolidColorBrush(Colors.Black);
                    lblBank2.Foreground = new SolidColorBrush(Colors.Black);
                    lblBank3.Foreground = new SolidColorBrush(Colors.Black);
                    break;
            }

            // The warning shows once each time all three banks reach the enabled state. The flag
            // suppresses repeats on later Info changes, and any bank turning stabilisation off
            // clears it, so the warning can appear again.
            if (vm.getBrain.Banks[0].GovAndStab.IsStabEnabled &&
                vm.getBrain.Banks[1].GovAndStab.IsStabEnabled &&
                vm.getBrain.Banks[2].GovAndStab.IsStabEnabled)
            {
                if (!IsStabEnabledAlreadyShowed)
                {
                    // The flag is set before the modal box opens, so a nested SetForeground call
                    // while the box is showing does not open a second one.
                    IsStabEnabledAlreadyShowed = true;
                    MessageBox.Show(SolvoNia.Resources.Resource.AutolevelOnAllBanks, SolvoNia.Resources.Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Exclamation,
                            MessageBoxResult.OK);
                }
            }
            else IsStabEnabledAlreadyShowed = false;
            
           
        }

        /// <summary>
        /// Records whether the all-banks stabilisation warning has already been shown for the
        /// current all-enabled state.
        /// </summary>
        private bool IsStabEnabledAlreadyShowed = false;
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            BankViewModel vm = this.DataContext as BankViewModel;
            if (vm == null)
                return;
            // Clears the brain's IsChecking flag whenever this control finishes loading with a
            // BankViewModel as its context.
            if (vm.getBrain.IsChecking)
                vm.getBrain.IsChecking = false;
        }

        #endregion Eventhandlers
    }
}
