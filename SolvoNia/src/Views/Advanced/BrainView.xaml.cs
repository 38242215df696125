/*
 * Code-behind for the brain view. Its button handlers pass the work to the BrainViewModel in
 * DataContext, and they do nothing when no view model is set.
 */
using System.Windows;
using System.Windows.Controls;
using SolvoNia.ViewModels;

namespace SolvoNia.Views.Advanced
{
	public partial class BrainView
	{
		public BrainView()
		{
			InitializeComponent();
			// When the app's IsDevelopers flag is set, the counters panel is made visible.
			// Otherwise it keeps its markup visibility.
			if (((App) Application.Current).IsDevelopers)
				Counters.Visibility = Visibility.Visible;
		}

		private void EnableAndRefresh()
		{
			ParentDock.IsEnabled = true;
		}

		private void CopyBank(object sender, RoutedEventArgs e)
		{
			BrainViewModel brain = DataContext as BrainViewModel;
			if (brain == null) return;
			brain.CopyBank();
		}

		private void ResetCounters(object sender, RoutedEventArgs e)
		{
			BrainViewModel brain = DataContext as BrainViewModel;
			if (brain == null) return;
			brain.Common.ResetFlightCounters();
		}
	}
}
