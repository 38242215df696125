/*
 * Code-behind for a user control whose layout lives entirely in its XAML.
 */
using System.Windows.Controls;

namespace SolvoNia.Views.Advanced {
    /// <summary>
    /// Interaction logic for MenuItemView.xaml
    /// </summary>
    public partial class MenuItemView : UserControl {
        public MenuItemView() {
            // Loads the markup; without this call the control stays empty.
            InitializeComponent();
        }
    }
}
