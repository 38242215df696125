/*
 * Turns the view model's high-speed info on while this page is visible and off when it is hidden.
 * The view model is reached through the BrainView in DataContext.
 */
using System.Windows;
using SolvoNia.ViewModels;

namespace SolvoNia.Views.Basic
{
	/// <summary>
	/// Interaction logic for TransmitterThrows.xaml
	/// </summary>
	public partial class TransmitterThrows
	{
		public TransmitterThrows()
		{
			InitializeComponent();
			IsVisibleChanged += VisibilityChanged;
		}

		private void VisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			BrainView brainView = DataContext as BrainView;
			if (brainView == null) return;
			BrainViewModel brain = brainView.DataContext as BrainViewModel;
			if (brain == null) return;
			brain.Info.HighSpeed = (bool) e.NewValue;
		}
	}
}
