/*
 * Code-behind that shows or hides the Aux2, Aux3 and Aux4 channel rows. Aux4 is shown once at
 * construction in developer mode. UpdateInterface picks Aux2 and Aux3 visibility from the unit
 * type, then the receiver type, then the model type. It runs whenever visibility changes, and
 * while the view is visible it also runs on ModelType or RxType changes, because the handlers are
 * attached on show and detached on hide. After a ModelType change, SetInterface runs next and can
 * re-show both rows.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using SolvoNia.ViewModels;
using SolvoNia.ViewModels.Info;

namespace SolvoNia.Views.Advanced.Info
{

   public partial class ChannelsView
	{
		#region .ctor
		public ChannelsView()
		{
			InitializeComponent();

			// Developers
			if(((App)Application.Current).IsDevelopers)
			{
				Aux4Min.Visibility = Visibility.Visible;
				Aux4Max.Visibility = Visibility.Visible;
				Aux4Lbl.Visibility = Visibility.Visible;
				Aux4Sld.Visibility = Visibility.Visible;
				Aux4MTxt.Visibility = Visibility.Visible;
			}
			this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ChannelsViewIsVisibleChanged);
		}
		#endregion

		#region Methods
		#region TCP
		/// <summary>
		/// Updates the interface on receiver type change or when the view becomes visible
		/// </summary>
		private void UpdateInterface()
		{			
			// BrainMicro and BrainStd hide both Aux2 and Aux3 and grey txtCPU. BrainMicro2 hides
			// only Aux2 and leaves Aux3 as it was. Any other unit type falls through to the
			// receiver and model checks. Neither of the first two branches sets anything back to
			// Visible.
			if(MainWindow.unitType == "BrainMicro" || MainWindow.unitType == "BrainStd")
			{
				Aux2Min.Visibility = Visibility.Collapsed;
				Aux2Max.Visibility = Visibility.Collapsed;
				Aux2Lbl.Visibility = Visibility.Collapsed;
				Aux2Sld.Visibility = Visibility.Collapsed;
				Aux2MTxt.Visibility = Visibility.Collapsed;

				Aux3Min.Visibility = Visibility.Collapsed;
				Aux3Max.Visibility = Visibility.Collapsed;
				Aux3Lbl.Visibility = Visibility.Collapsed;
				Aux3Sld.Visibility = Visibility.Collapsed;
				Aux3MTxt.Visibility = Visibility.Collapsed;

				txtCPU.Foreground = System.Windows.Media.Brushes.Gray;
			}
			else if(MainWindow.unitType == "BrainMicro2")
			{
				Aux2Min.Visibility = Visibility.Collapsed;
				Aux2Max.Visibility = Visibility.Collapsed;
				Aux2Lbl.Visibility = Visibility.Collapsed;
				Aux2Sld.Visibility = Visibility.Collapsed;
				Aux2MTxt.Visibility = Visibility.Collapsed;
			}
			else
			{
				// Only this branch reads the view model. Without a ChannelsViewModel, the rows
				// keep their current visibility.
				ChannelsViewModel vm = this.DataContext as ChannelsViewModel;
				if (vm == null)
					return;



				// A separate receiver hides both rows whatever the model type. Otherwise
				// Heli4Servos shows only Aux3, and every other model shows both rows.
				if (vm.GetBrain.Common.Receiver.RxType == RxType.SeparateRx)
				{
					Aux2Min.Visibility = Visibility.Collapsed;
					Aux2Max.Visibility = Visibility.Collapsed;
					Aux2Lbl.Visibility = Visibility.Collapsed;
					Aux2Sld.Visibility = Visibility.Collapsed;
					Aux2MTxt.Visibility = Visibility.Collapsed;

					Aux3Min.Visibility = Visibility.Collapsed;
					Aux3Max.Visibility = Visibility.Collapsed;
					Aux3Lbl.Visibility = Visibility.Collapsed;
					Aux3Sld.Visibility = Visibility.Collapsed;
					Aux3MTxt.Visibility = Visibility.Collapsed;
				}
				else if (vm.GetBrain.ModelType == ModelType.Heli4Servos)
				{
					Aux2Min.Visibility = Visibility.Collapsed;
					Aux2Max.Visibility = Visibility.Collapsed;
					Aux2Lbl.Visibility = Visibility.Collapsed;
					Aux2Sld.Visibility = Visibility.Collapsed;
					Aux2MTxt.Visibility = Visibility.Collapsed;

					Aux3Min.Visibility = Visibility.Visible;
					Aux3Max.Visibility = Visibility.Visible;
					Aux3Lbl.Visibility = Visibility.Visible;
					Aux3Sld.Visibility = Visibility.Visible;
					Aux3MTxt.Visibility = Visibility.Visible;
				}
				else
				{
					Aux2Min.Visibility = Visibility.Visible;
					Aux2Max.Visibility = Visibility.Visible;
					Aux2Lbl.Visibility = Visibility.Visible;
					Aux2Sld.Visibility = Visibility.Visible;
					Aux2MTxt.Visibility = Visibility.Visible;

					Aux3Min.Visibility = Visibility.Visible;
					Aux3Max.Visibility = Visibility.Visible;
					Aux3Lbl.Visibility = Visibility.Visible;
					Aux3Sld.Visibility = Visibility.Visible;
					Aux3MTxt.Visibility = Visibility.Visible;
				}
			}
		}
		#endregion TCP

		#region EventHandlers
		private void ChannelsViewIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// UpdateInterface runs before the DataContext check and on both show and hide, so the
			// rows are refreshed even when no handlers can be attached.
			UpdateInterface();
			ChannelsViewModel vm = this.DataContext as ChannelsViewModel;
			if (vm == null)			
				return;			

            // Handlers are attached while the view is visible and detached when it is hidden, so a
            // hidden view neither reacts to changes nor stays subscribed. The detach matches
            // because delegates with the same target and method compare equal.
            if ((bool)e.NewValue)
            {
                vm.GetBrain.PropertyChanged += new PropertyChangedEventHandler(BrainPropertyChanged);
                vm.GetBrain.Common.Receiver.PropertyChanged += new PropertyChangedEventHandler(ReceiverPropertyChanged);
            }
            else
            {
                vm.GetBrain.PropertyChanged -= new PropertyChangedEventHandler(BrainPropertyChanged);
                vm.GetBrain.Common.Receiver.PropertyChanged -= new PropertyChangedEventHandler(ReceiverPropertyChanged);
            }
		}

		private void BrainPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "ModelType")
			{
				// Both actions are queued at the same priority, so they run in order. SetInterface
				// therefore runs after UpdateInterface and can re-show rows that UpdateInterface
				// has just hidden.
				this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(UpdateInterface));
				this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(SetInterface));
			}
		}

		private void ReceiverPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A receiver type change queues only UpdateInterface. SetInterface runs only after
			// ModelType changes.
			if (e.PropertyName == "RxType")
				this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(UpdateInterface));  
		}
		#endregion EventHandlers

		/// <summary>
		/// In developer mode with a nonzero SerialNumeric, this shows both Aux2 and Aux3 rows.
		/// Otherwise it leaves visibility unchanged.
		/// </summary>
		private void SetInterface()
		{		
			// Developers
			if(((App)Application.Current).IsDevelopers)
			{
                if (MainWindow.SerialNumeric != 0)
                {
                    Aux2Min.Visibility = Visibility.Visible;
                    Aux2Max.Visibility = Visibility.Visible;
                    Aux2Lbl.Visibility = Visibility.Visible;
                    Aux2Sld.Visibility = Visibility.Visible;
                    Aux2MTxt.Visibility = Visibility.Visible;

                    Aux3Min.Visibility = Visibility.Visible;
                    Aux3Max.Visibility = Visibility.Visible;
                    Aux3Lbl.Visibility = Visibility.Visible;
                    Aux3Sld.Visibility = Visibility.Visible;
                    Aux3MTxt.Visibility = Visibility.Visible;
                }
			}
		}
		#endregion Methods
	}
}
