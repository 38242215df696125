/*
 * Code-behind that loads this view's markup, a single Image named Diagram, when constructed.
 */
namespace SolvoNia.Views.Basic
{
    using System.Windows.Controls;

    public partial class SecondExplanation : UserControl
    {
        public SecondExplanation()
        {
            this.InitializeComponent();
        }
    }
}
