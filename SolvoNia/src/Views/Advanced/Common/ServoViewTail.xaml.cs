/*
 * Code-behind for the tail servo page. The constructor only loads the layout defined in the page's
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SolvoNia.Views.Advanced.Common
{
    /// <summary>
    /// Interaction logic for ServoViewTail.xaml
    /// </summary>
    public partial class ServoViewTail : UserControl
    {
        public ServoViewTail()
        {
            InitializeComponent();
        }
    }
}
