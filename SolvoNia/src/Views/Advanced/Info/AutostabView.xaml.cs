/*
 * Code-behind for a XAML-defined user control; it adds no behaviour beyond construction.
 */
using System.Windows.Controls;

namespace SolvoNia.Views.Advanced.Info {
    /// <summary>
    /// Interaction logic for AutostabView.xaml
    /// </summary>
    public partial class AutostabView : UserControl {
        public AutostabView() {
            // Builds the child elements declared in the XAML.
            InitializeComponent();
        }
    }
}
