/*
 * Warns that the throttle stick is up while servos are being set. The setup pages keep one
 * instance, show it again when the throttle rises and hide it when it falls, so closing only hides
 * the window.
 */
using System.ComponentModel;
using System.Windows;

namespace SolvoNia
{
    public partial class ThrottleWarning : Window
    {
        public ThrottleWarning()
        {
            InitializeComponent();
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            e.Cancel = true;
            Hide();
        }
    }
}
