/*
 * Sets the first servo control once at construction from MainWindow.unitType: hidden for
 * BrainMicro2, disabled for BrainMicro and BrainStd.
 */
using System.Windows;
using System.Windows.Controls;

namespace SolvoNia.Views.Advanced.Common
{
    public partial class ServosView : UserControl
    {
        public ServosView()
        {
            InitializeComponent();
            Servo0.Visibility = (MainWindow.unitType == "BrainMicro2") ? Visibility.Collapsed : Visibility.Visible;
            // Any other unit type leaves it visible and enabled.
            Servo0.IsEnabled = (MainWindow.unitType == "BrainMicro" || MainWindow.unitType == "BrainStd") ? false : true;

        }                   
    }
}
