/*
 * Shows or hides the auto-stabilization and rescue controls of a bank according to whether
 * stabilization is enabled on that bank. The DataContext is expected to be a BankViewModel. On
 * load the view subscribes to its GovAndStab PropertyChanged event, and the Unloaded handler set
 * in the constructor removes that subscription. Each property change re-runs CheckAutostab.
 */
using System.Windows;
using System.Windows.Controls;
using SolvoNia.ViewModels.Bank;

namespace SolvoNia.Views.Basic
{
    /// <summary>
    /// Служит для подключения банков БМО как процедур спасения.
    /// </summary>
    public partial class RescueSelector 
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="RescueSelector"/>.
        /// </summary>
        public RescueSelector()
        {
            InitializeComponent();
            if (!((App)Application.Current).IsDevelopers)
            {
                UseAcro.Visibility = Visibility.Collapsed;
            }
            // Unsubscribes from the same DataContext used in OnLoaded, so a view that is discarded
            // is not kept alive by the model.
            Unloaded += (s, args) =>
            {
                var vm = DataContext as BankViewModel;
                if (vm != null)
                    vm.GovAndStab.PropertyChanged -= GovAndStabPropertyChanged;
            };
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var model = DataContext as BankViewModel;
            if (model == null)
                return;
            // Removing first prevents a duplicate handler when Loaded is raised again.
            model.GovAndStab.PropertyChanged -= GovAndStabPropertyChanged;
            model.GovAndStab.PropertyChanged += GovAndStabPropertyChanged;
            CheckAutostab();
        }

        private void GovAndStabPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckAutostab();
        }

        void CheckAutostab()
        {
           
            var model = DataContext as BankViewModel;
            if (model == null)
                return;
            // Only bank number 0 is adjusted; other banks keep the visibility set in the XAML.
            if (model.Number != 0)
                    return;
                 if (!model.GovAndStab.IsStabEnabled)
                    {   
                        // Hidden keeps the controls' layout space, unlike Collapsed, so the panel
                        // does not shift when stabilization toggles.
                        chkAutoStab.IsEnabled = false; 
                        chkAutoStab.Visibility = Visibility.Hidden;
                        UseRescue.Visibility = Visibility.Hidden;
            }
            else
            {
                chkAutoStab.IsEnabled = true;
                chkAutoStab.Visibility = Visibility.Visible;
                UseRescue.Visibility = Visibility.Visible;
            }
            // For bank 0 this collapses UseAcro on every check, even for developer instances where
            // the constructor left it visible.
            UseAcro.Visibility = Visibility.Collapsed;
        }
    }
}
