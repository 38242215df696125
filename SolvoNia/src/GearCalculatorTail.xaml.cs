/*
 * Works out the tail ratio from the teeth of the autorotation pulley (on the main shaft) and of
 * the tail pulley: the tail rotor turns autorotation / tail pulley times for each turn of the main
 * rotor, which is how the logs turn the rotor speed into the tail speed.
 */
using System.Windows;
using System.Windows.Controls;

namespace SolvoNia
{
    public partial class GearCalculatorTail : Window
    {
        public GearCalculatorTail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 0 when the text is not a number.
        /// </summary>
        public int TailPulleyCount
        {
            get
            {
                int count;
                int.TryParse(txtTailPulley.Text, out count);
                return count;
            }
        }

        public int AutorotationPulley
        {
            get
            {
                int count;
                int.TryParse(txtAutorotation.Text, out count);
                return count;
            }
        }

        public double GearRatioTail
        {
            get { return (double)AutorotationPulley / TailPulleyCount; }
        }

        private void CountChanged(object sender, TextChangedEventArgs e)
        {
            txtRatio.Text = TailPulleyCount == 0 || AutorotationPulley == 0 ? "" : GearRatioTail.ToString("F3");
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
