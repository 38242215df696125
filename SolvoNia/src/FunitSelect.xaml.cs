/*
 * Demo mode asks here which unit type to show, since no unit tells it. The choice goes to
 * MainWindow.unitType, and isUnitVisible is Hidden for a BrainMicro (which has no governor) and
 * Visible for every other type. noUnitChosen stays true when the window is left without a choice.
 */
using System.Windows;
using System.Windows.Input;

namespace SolvoNia
{
    public partial class FunitSelect : Window
    {
        /// <summary>
        /// Hidden for a BrainMicro: the views read it to hide what that unit lacks.
        /// </summary>
        public static Visibility isUnitVisible = Visibility.Visible;

        /// <summary>
        /// True when no unit type was chosen.
        /// </summary>
        public bool noUnitChosen = true;

        // The types MainWindow.GetUnitType gives from a serial number
        private static readonly string[] UnitTypes =
        {
            "BrainStd", "BrainMicro", "BrainMini2", "BrainStd2", "BrainBT2", "BrainHD2", "BrainHDBT2", "BrainMicro2"
        };

        public FunitSelect(Visibility isUnitVisible)
        {
            InitializeComponent();
            FunitSelect.isUnitVisible = isUnitVisible;
            lstUnit.ItemsSource = UnitTypes;
        }

        private void SelectUnit()
        {
            var unit = lstUnit.SelectedItem as string;
            if (unit == null)
                return;

            MainWindow.unitType = unit;
            if (unit == "BrainMicro")
                isUnitVisible = Visibility.Hidden;
            else
                isUnitVisible = Visibility.Visible;

            noUnitChosen = false;
            DialogResult = true;
        }

        private void UnitDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SelectUnit();
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            SelectUnit();
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
