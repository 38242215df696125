/*
 * Pairs with generated code to form a user control with no members or event handling beyond
 * construction.
 */
namespace SolvoNia.Views.Advanced.Info {
    using System.Timers;

    using System.Windows;
    using System.Windows.Controls;


    /// <summary>
    /// Interaction logic for GyroView.xaml
    /// </summary>
    public partial class GyroView : UserControl {
        #region Constructors
        public GyroView() {
            // Without this call the control would render empty, since no element is added in code.
            InitializeComponent();
        }
        #endregion
    }
}
