/*
 * Highlights which of three setup panels matches the current channel bank of the brain view model,
 * and keeps that highlight in step with changes to the channels object. OnLoaded subscribes to the
 * channels' PropertyChanged and paints once; every later change repaints through the dispatcher.
 * Visibility changes also drive the model's HighSpeed flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SolvoNia.ViewModels;

namespace SolvoNia.Views.Basic
{
    /// <summary>
    /// Interaction logic for PerformanceSelection.xaml
    /// </summary>
    public partial class PerformanceSelection : UserControl
    {
        public PerformanceSelection()
        {
            InitializeComponent();
            IsVisibleChanged += VisibleChanged;
        }
        
        private readonly Brush _defaultBackground = new SolidColorBrush(Colors.Transparent);
        private readonly Brush _highightedBackground = new SolidColorBrush(Colors.DarkGreen);

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain == null)
                return;
            // Removing before adding keeps a single subscription if Loaded fires more than once,
            // for example when the control is removed from the visual tree and added again.
            brain.Info.Channels.PropertyChanged -= ChannelsPropertyChanged;
            brain.Info.Channels.PropertyChanged += ChannelsPropertyChanged;
            SetBackGround();
        }

        private void VisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (MainWindow.FwVersion == "")
                return;
            // Showing the control turns HighSpeed on and hiding it turns it off, once the guard
            // above lets the handler through.
            bool isVisible = (bool)e.NewValue;
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain != null)
            {
                brain.Info.HighSpeed = isVisible;
            }
        }




        private void SetBackGround()
        {
            var brainView = DataContext as BrainView;
            if (brainView == null) return;

            var brain = brainView.DataContext as BrainViewModel;
            if (brain == null)
                return;
            // Maps banks onto setups 0 to 2 cyclically: bank 1 gives 0, bank 5 gives 1 and bank 6
            // gives 2. Bank 0 gives -1 because C# keeps the sign of the dividend. That value falls
            // to the default case, which clears all three highlights.
            int setupIndex = (brain.Info.Channels.CurrentBank - 1) % 3;
            switch (setupIndex)
            {
                case 0:
                    Setup1.BorderContent.Background = _highightedBackground;
                    Setup2.BorderContent.Background = _defaultBackground;
                    Setup3.BorderContent.Background = _defaultBackground;
                    break;
                case 1:
                    Setup1.BorderContent.Background = _defaultBackground;
                    Setup2.BorderContent.Background = _highightedBackground;
                    Setup3.BorderContent.Background = _defaultBackground;
                    break;
                case 2:
                    Setup1.BorderContent.Background = _defaultBackground;
                    Setup2.BorderContent.Background = _defaultBackground;
                    Setup3.BorderContent.Background = _highightedBackground;
                    break;
                default:
                    Setup1.BorderContent.Background = _defaultBackground;
                    Setup2.BorderContent.Background = _defaultBackground;
                    Setup3.BorderContent.Background = _defaultBackground;
                    break;
            }
        }
        private void ChannelsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
           // PropertyChanged may be raised off the UI thread, so the repaint is marshalled onto
           // this control's dispatcher, and Invoke waits until SetBackGround has run. Any property
           // change repaints, not only a change to CurrentBank.
           Dispatcher.Invoke(new Action(SetBackGround));
        }
    }
}
