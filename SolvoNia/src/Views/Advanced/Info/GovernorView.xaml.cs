/*
 * Code-behind for a user control whose content is defined entirely in XAML.
 */
using System.Windows.Controls;

namespace SolvoNia.Views.Advanced.Info {
    /// <summary>
    /// Interaction logic for GovernorView.xaml
    /// </summary>
    public partial class GovernorView : UserControl {
        public GovernorView() {
            // Creates the elements from markup before the control is shown.
            InitializeComponent();
        }
    }
}
