/*
 * Code-behind for the speed-controller settings page. The constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace SolvoNia.Views.Advanced.Common
{
    /// <summary>
    /// Interaction logic for EscConfigView.xaml
    /// </summary>
    public partial class EscConfigView : UserControl
    {
        public EscConfigView()
        {
            InitializeComponent();
        }
    }
}
