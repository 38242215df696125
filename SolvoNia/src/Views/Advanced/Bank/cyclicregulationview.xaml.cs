/*
 * Code-behind that shows the debug group in developer mode. Outside developer mode, on load it
 * disables the whole cyclic regulation control when the brain's BladeSizeIcon equals the Flybarred
 * value. Developer mode never triggers that check.
 */
using System.Windows;
using System.Windows.Controls;
using SolvoNia.ViewModels.Bank;
using SolvoNia.ViewModels;

namespace SolvoNia.Views.Advanced.Bank
{
	/// <summary>
	/// Interaction logic for CyclicRegulationView.xaml
	/// </summary>
	public partial class CyclicRegulationView : UserControl
	{
		#region .ctor
		public CyclicRegulationView()
		{
			InitializeComponent();

            SetDeveloperInterface();

            this.Loaded += new RoutedEventHandler(OnLoaded);
		}
		#endregion .ctor

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!((App)Application.Current).IsDevelopers)
            {
                CyclicRegulationViewModel vm = this.DataContext as CyclicRegulationViewModel;
                if (vm == null)
                    return;

                // Setting IsEnabled to false on the UserControl also disables every control inside
                // it.
                if (vm.getBrain.BladeSizeIcon == (ushort)TypeBladeSizeIcon.Flybarred)
                    this.IsEnabled = false;
            }
        }

        private void SetDeveloperInterface()
        {
            if (((App)Application.Current).IsDevelopers)
                grpDebug.Visibility = Visibility.Visible;
        }
	}
}
