/*
 * Code-behind for an empty user control; its constructor only loads the markup-defined grid.
 */
using System.Windows;
using System.Windows.Controls;

namespace SolvoNia.Views.Basic
{
    /// <summary>
    /// Interaction logic for LastExplanation.xaml
    /// </summary>
    public partial class LastExplanation : UserControl
    {
        public LastExplanation()
        {
            InitializeComponent();
        }
    }
}
