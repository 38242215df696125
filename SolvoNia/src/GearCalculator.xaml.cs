/*
 * Works out the governor's gear ratio from the teeth of the main gear (crown) and of the motor
 * pinion: the motor turns crown / pinion times for each turn of the rotor.
 */
using System.Windows;
using System.Windows.Controls;

namespace SolvoNia
{
    public partial class GearCalculator : Window
    {
        public GearCalculator()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 0 when the text is not a number.
        /// </summary>
        public int CrownCount
        {
            get
            {
                int count;
                int.TryParse(txtCrown.Text, out count);
                return count;
            }
        }

        public int PinionCount
        {
            get
            {
                int count;
                int.TryParse(txtPinion.Text, out count);
                return count;
            }
        }

        public double GearRatio
        {
            get { return (double)CrownCount / PinionCount; }
        }

        private void CountChanged(object sender, TextChangedEventArgs e)
        {
            txtRatio.Text = CrownCount == 0 || PinionCount == 0 ? "" : GearRatio.ToString("F3");
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
