/*
 * Enables the rescue panel only when the bound unit's receiver has an aux channel assigned,
 * rechecking whenever the view's visibility changes.
 */
using System.Windows;
using System.Windows.Controls;
using SolvoNia.ViewModels;
using SolvoNia.ViewModels.Common;

namespace SolvoNia.Views.Advanced.Common
{
    public partial class RescueView : UserControl
    {
        public RescueView()
        {
            InitializeComponent();

            IsVisibleChanged += RescueViewIsVisibleChanged;
        }

        private void RescueViewIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = DataContext as RescueViewModel;
            if (viewModel == null)
                return;
            var brain = viewModel.getBrain;
            if (brain == null)
                return;
            // This runs on hide as well as show; without a RescueViewModel or brain, the panel
            // keeps its previous enabled state.
            RescuePanel.IsEnabled = brain.Common.Receiver.AuxChannel != Channel.NoChannel;
        }

    }
}
