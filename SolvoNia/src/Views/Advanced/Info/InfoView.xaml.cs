/*
 * Code-behind for a user control laid out purely in XAML.
 */
using System.Windows.Controls;

namespace SolvoNia.Views.Advanced.Info {
    /// <summary>
    /// Interaction logic for InfoView.xaml
    /// </summary>
    public partial class InfoView : UserControl {
        public InfoView() {
            // Constructs the visual tree from the companion markup.
            InitializeComponent();
        }
    }
}
