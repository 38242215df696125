/*
 * Dialog that loads selected parts of Config into Brain through LoadXmlConfiguration, one button
 * per part, and confirms each load with a message box.
 */
using System.Windows;

namespace SolvoNia
{
	public partial class LoadParts
	{
		public LoadParts()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Brain and Config must be set before the dialog is shown, because every handler calls
		/// through them.
		/// </summary>
		public ViewModels.BrainViewModel Brain { get; set; }
		public XmlConfig Config { get; set; }

		private void LoadAll(object sender, RoutedEventArgs e)
		{
			// Sets the first four flags and leaves the fifth, the one LoadLogs sets, false.
			Brain.LoadXmlConfiguration(Config, true, true, true, true, false);
			MessageBox.Show("Config successfully loaded", "Loaded Config", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
			// Only this handler and Close set DialogResult, which ends a ShowDialog call; the
			// single-part handlers keep the dialog open for further loads.
			DialogResult = true;
		}

		private void LoadCommon(object sender, RoutedEventArgs e)
		{
			Brain.LoadXmlConfiguration(Config, true, false, false, false, false);
			// The message comes after the call, so an exception from the load skips it.
			MessageBox.Show("Config successfully loaded", "Loaded Config", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
		}

		private void LoadBank1(object sender, RoutedEventArgs e)
		{
			Brain.LoadXmlConfiguration(Config, false, true, false, false, false);
			MessageBox.Show("Config successfully loaded", "Loaded Config", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
		}

		private void LoadBank2(object sender, RoutedEventArgs e)
		{
			Brain.LoadXmlConfiguration(Config, false, false, true, false, false);
			MessageBox.Show("Config successfully loaded", "Loaded Config", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
		}

		private void LoadBank3(object sender, RoutedEventArgs e)
		{
			Brain.LoadXmlConfiguration(Config, false, false, false, true, false);
			MessageBox.Show("Config successfully loaded", "Loaded Config", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
		}

		private void LoadLogs(object sender, RoutedEventArgs e)
		{
			Brain.LoadXmlConfiguration(Config, false, false, false, false, true);
			MessageBox.Show("Config successfully loaded", "Loaded Config", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
		}

		private void Close(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}
	}
}
