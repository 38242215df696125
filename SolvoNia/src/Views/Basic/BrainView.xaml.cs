/*
 * Builds the ordered list of setup steps for a guided configuration wizard and drives navigation
 * through them with Next and Previous buttons. The constructor picks one of two fourteen-entry
 * step lists. The choice depends on FunitSelect.isUnitVisible and, in the second list, also on
 * MainWindow.unitType. Each step page gets this view as its DataContext, so pages reach the view
 * model through this view's own DataContext. SelectorSelectionChanged keeps the button states in
 * line with the selected index, and Next and Previous move that index by one.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SolvoNia.Resources;

namespace SolvoNia.Views.Basic
{
    /// <summary>
    /// Interaction logic for BrainView.xaml
    /// </summary>
    public partial class BrainView
    {
        /// <summary>
        /// Assigned once in the constructor and bound as Selector's items, so the order of entries
        /// is the order in which the wizard shows the steps.
        /// </summary>
        private readonly IList<Step> _steps;

        public IList<Step> Steps
        {
            get { return _steps; }
        }

        public BrainView()
        {
            InitializeComponent();

            // When isUnitVisible is Hidden, the list uses the "u" explanation texts and includes
            // Motor instead of Governor. Otherwise it includes Governor, and unitType picks some
            // per-step texts, such as ConnectionsExplanationsB1 for "BrainStd" or
            // TxSetupExplanationsu and TailExplanationsu for "BrainMicro2".
            if (FunitSelect.isUnitVisible == Visibility.Hidden)
            _steps = new List<Step>
			{
				new Step("1", new FirstExplanation { DataContext = this }, Resource.GeneralInstructions, Resource.Step1),
                new Step("9", new SensorPosition { DataContext = this },Resource.OrientationExplanations, Resource.Step9),
				new Step("3", new ReceiverSelection { DataContext = this }, Resource.ReceiverSelectionExplanationsu, Resource.Step2),
				new Step("2", new SecondExplanation { DataContext = this }, Resource.ConnectionsExplanationsu, Resource.Step3),
				new Step("4", new TransmitterThrows { DataContext = this }, Resource.TxSetupExplanationsu, Resource.Step4),
				new Step("6", new SwashSelection { DataContext = this }, Resource.SwashplateExplanations, Resource.Step6),
				new Step("5", new ServosSelection { DataContext = this }, Resource.ServosExplanations, Resource.Step5),
				new Step("7", new SwashNeutralsAndMixers { DataContext = this }, Resource.TrimExplanations, Resource.Step7),
				new Step("8", new TailSetup { DataContext = this }, Resource.TailExplanations, Resource.Step8),
                new Step("10", new SizeSelection { DataContext = this }, Resource.ModelSizeExplanations, Resource.Step11),
                new Step("11", new PerformanceSelection { DataContext = this }, Resource.FlyingStyleExplanationsu, Resource.Step12),
				new Step("14", new Motor { DataContext = this }, Resource.MotorExplanations, Resource.Step14),
                new Step("15", new Rescue { DataContext = this }, Resource.RescueExplanations, Resource.Step15),
				new Step("13", new LastExplanation { DataContext = this }, Resource.LastExplanation, Resource.Step13)
			};
                        else
            _steps = new List<Step>
			{
				new Step("1", new FirstExplanation { DataContext = this }, Resource.GeneralInstructions, Resource.Step1),
                new Step("9", new SensorPosition { DataContext = this },Resource.OrientationExplanations, Resource.Step9),
				new Step("3", new ReceiverSelection { DataContext = this }, Resource.ReceiverSelectionExplanations, Resource.Step2),
				new Step("2", new SecondExplanation { DataContext = this }, MainWindow.unitType == "BrainStd" ? Resource.ConnectionsExplanationsB1 : Resource.ConnectionsExplanations, Resource.Step3),
				new Step("4", new TransmitterThrows { DataContext = this }, MainWindow.unitType == "BrainMicro2" ? Resource.TxSetupExplanationsu : Resource.TxSetupExplanations, Resource.Step4),
				new Step("6", new SwashSelection { DataContext = this }, Resource.SwashplateExplanations, Resource.Step6),
				new Step("5", new ServosSelection { DataContext = this }, Resource.ServosExplanations, Resource.Step5),
				new Step("7", new SwashNeutralsAndMixers { DataContext = this }, Resource.TrimExplanations, Resource.Step7),
				new Step("8", new TailSetup { DataContext = this }, MainWindow.unitType == "BrainMicro2" ? Resource.TailExplanationsu : Resource.TailExplanations, Resource.Step8),
                new Step("10", new SizeSelection { DataContext = this }, Resource.ModelSizeExplanations, Resource.Step11),
                new Step("11", new PerformanceSelection { DataContext = this }, Resource.FlyingStyleExplanations, Resource.Step12),
				new Step("12", new Governor { DataContext = this }, Resource.GovernorExplanations, Resource.Step10),
                new Step("15", new Rescue { DataContext = this }, Resource.RescueExplanations, Resource.Step15),
				new Step("13", new LastExplanation { DataContext = this }, Resource.LastExplanation, Resource.Step13)
			};

            // Nothing in this class adds or removes items after this point, so the item count
            // stays at fourteen.
            Selector.ItemsSource = _steps;
        }

        private void SelectorSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The buttons can still be null if the selection changes while the XAML is being
            // loaded, so the handler does nothing until both exist.
            if (NextBtn == null || PreviousBtn == null) return;

            // Index -1 means nothing is selected, so both buttons are disabled.
            if (Selector.SelectedIndex == -1)
            {
                NextBtn.IsEnabled = false;
                PreviousBtn.IsEnabled = false;
                return;
            }

            // With fourteen steps, index 0 enables only Next, index 13 enables only Previous, and
            // any index between them enables both.
            NextBtn.IsEnabled = Selector.SelectedIndex < Selector.Items.Count - 1;
            PreviousBtn.IsEnabled = Selector.SelectedIndex > 0;
        }

        public void Next(object sender, RoutedEventArgs e)
        {
            // Stops at the last item. With no selection (-1), it selects the first step. Scrolling
            // the target item into view before moving the index keeps the newly selected step
            // visible.
            if (Selector.SelectedIndex >= Selector.Items.Count - 1) return;

            Selector.ScrollIntoView(Selector.Items[Selector.SelectedIndex + 1]);
            Selector.SelectedIndex++;
        }

        public void Previous(object sender, RoutedEventArgs e)
        {
            // Mirror of Next: it does nothing at the first step or when nothing is selected.
            if (Selector.SelectedIndex <= 0) return;

            Selector.ScrollIntoView(Selector.Items[Selector.SelectedIndex - 1]);
            Selector.SelectedIndex--;
        }
    }
}
