/*
 * Code-behind for one bank's governor and stabilisation settings. Each time visibility changes,
 * Gov is enabled only when the receiver has a throttle channel assigned. OnLoaded subscribes to
 * the view model's PropertyChanged. From then on, every property change re-runs CheckAutostab,
 * which ties chkAutoStab's enabled state to IsStabEnabled for bank number 0 only.
 */
using System.ComponentModel;
using System.Windows;
using SolvoNia.ViewModels.Bank;
using SolvoNia.ViewModels;

namespace SolvoNia.Views.Advanced.Bank
{
    public partial class GovAndStabView
    {
        #region .ctor
        public GovAndStabView()
        {
            InitializeComponent();

            // Developers
            if (((App)Application.Current).IsDevelopers)
                grpDebug.Visibility = Visibility.Visible;

            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(GovAndStabViewIsVisibleChanged);
        }
        #endregion .ctor

        #region Eventhandlers
        /// <summary>
        /// This runs both when the view is shown and when it is hidden, so the throttle check is
        /// also made on hiding.
        /// </summary>
        private void GovAndStabViewIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            GovAndStabViewModel vm = this.DataContext as GovAndStabViewModel;
            if (vm == null)
                return;

            BrainViewModel brain = vm.getBrain;
            if (brain == null)
                return;


            if (brain.Common.Receiver.ThrottleChannel == Channel.NoChannel)
                Gov.IsEnabled = false;
            else 
                Gov.IsEnabled = true;
            
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            GovAndStabViewModel vm = this.DataContext as GovAndStabViewModel;
            if (vm == null)
                return;

            // listen to changes
            vm.PropertyChanged -= new PropertyChangedEventHandler(ViewModelPropertyChanged);
            // Removing the handler first keeps one subscription if Loaded fires again.
            // CheckAutostab is then called directly, so the checkbox is correct before any
            // property changes.
            vm.PropertyChanged += new PropertyChangedEventHandler(ViewModelPropertyChanged);

            CheckAutostab();
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckAutostab();
        }
        #endregion Eventhandlers

        private void CheckAutostab()
        {
            GovAndStabViewModel vm = this.DataContext as GovAndStabViewModel;
            if (vm == null)           
                return;

            if (vm.getBank.Number != 0) // Banks B & C: no autostab button
                return;

            // Runs on every view model property change, whatever its name, so chkAutoStab follows
            // IsStabEnabled.
            chkAutoStab.IsEnabled = vm.IsStabEnabled;
        }
    }
}
