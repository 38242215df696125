/*
 * Code half of a partial user control whose visuals and bindings come entirely from its paired
 * markup.
 */
namespace SolvoNia.Views.Advanced.Info {
    using System.Timers;

    using System.Windows;
    using System.Windows.Controls;

    using SolvoNia.Controllers;
    using SolvoNia.Common;
    using SolvoNia.Common.EventArguments;
    using SolvoNia.Properties;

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
