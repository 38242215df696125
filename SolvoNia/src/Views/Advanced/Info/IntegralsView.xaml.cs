/*
 * Code half of a partial user control whose visuals and bindings come entirely from its paired
 * markup.
 */
namespace SolvoNia.Views.Advanced.Info {
    using System.Timers;

    using System.Windows;
    using System.Windows.Controls;


    /// <summary>
    /// Interaction logic for IntegralsView.xaml
    /// </summary>
    public partial class IntegralsView : UserControl {

        #region Constructors
        public IntegralsView() {
            // Must run first, because fields for named markup elements stay null until this call
            // returns.
            InitializeComponent();
        }
        #endregion
    }
}
