/*
 * Shows which rescue setup and auxiliary channel state is active, reading everything from the
 * BrainViewModel reached through the DataContext, which is expected to be a BrainView. On load the
 * view subscribes to the model's channel PropertyChanged event, and on unload it unsubscribes.
 * Each channel change re-runs SetBackGround on the UI thread. SetBackGround highlights one of
 * Setup1..Setup3 and the outer border, and shows a one-time warning when all three banks have
 * stabilization enabled. Visibility changes enable the border only when an auxiliary channel is
 * assigned, and switch model.Info.HighSpeed on while the view is visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SolvoNia.Resources;
using SolvoNia.ViewModels;
using SolvoNia.ViewModels.Bank;

namespace SolvoNia.Views.Basic
{
    /// <summary>
    /// Представляет пользовательский интерфейс настройки процедур спасения.
    /// </summary>
    public partial class Rescue
    {
        private readonly Brush _defaultBackground = new SolidColorBrush(Colors.Transparent);
        private readonly Brush _highightedBackground = new SolidColorBrush(Colors.DarkGreen);
        /// <summary>
        /// Keeps the all-banks stabilization warning from reappearing on every channel update; it
        /// is cleared when any bank disables stabilization or when visibility changes.
        /// </summary>
        private bool IsStabEnabledAlreadyShowed = false;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="Rescue"/>.
        /// </summary>
        public Rescue()
        {
            InitializeComponent();
            IsVisibleChanged += VisibleChanged;
            // Hides the UseAcroChannel control for any application instance that is not flagged
            // IsDevelopers.
            if (!((App)Application.Current).IsDevelopers)
            {
                UseAcroChannel.Visibility = Visibility.Collapsed;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null)
                return;

            var model = brainView.DataContext as BrainViewModel;
            if (model == null)
                return;

            // Removing before adding keeps exactly one subscription if Loaded fires more than once
            // for the same model.
            model.Info.Channels.PropertyChanged -= ChannelsPropertyChanged;
            model.Info.Channels.PropertyChanged += ChannelsPropertyChanged;

            // Paints the initial state without waiting for the first channel change.
            SetBackGround();
        }

        private void VisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var visible = (bool) e.NewValue;
            var brainView = DataContext as BrainView;
            if (brainView == null)
                return;

            var model = brainView.DataContext as BrainViewModel;
            if (model == null)
                return;
            // The border stays disabled until the receiver has an auxiliary channel other than
            // Channel.NoChannel.
            BorderContent.IsEnabled = model.Common.Receiver.AuxChannel != Channel.NoChannel;
            // Resetting here lets the stabilization warning show again the next time the view is
            // visited.
            IsStabEnabledAlreadyShowed = false;
            // When MainWindow.FwVersion is empty, the method returns before HighSpeed is touched.
            if (MainWindow.FwVersion == "") return;
            model.Info.HighSpeed = visible;


        }

        private void SetBackGround()
        {
            var brainView = DataContext as BrainView;
            if (brainView == null)
                return;

            var model = brainView.DataContext as BrainViewModel;
            if (model == null)
                return;
            // Maps the bank number onto one of three setup panels, e.g. CurrentBank 1 or 4 gives 0
            // and highlights Setup1, and CurrentBank 3 gives 2. CurrentBank 0 gives -1, because C#
            // remainder keeps the sign, so the default branch clears all three.
            var current = (model.Info.Channels.CurrentBank - 1)%3;
            switch (current)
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
            // The outer border lights up once the Aux channel value reaches 0.25 or more.
            if (model.Info.Channels.Aux >= 0.25)
                BorderContent.Background = _highightedBackground;
            else
                BorderContent.Background = _defaultBackground;

            // Indexes Banks 0 to 2 directly, so the model must hold at least three banks.
            if (model.Banks[0].GovAndStab.IsStabEnabled && model.Banks[1].GovAndStab.IsStabEnabled &&
                model.Banks[2].GovAndStab.IsStabEnabled)
            {
                if (!IsStabEnabledAlreadyShowed)
                {
                    IsStabEnabledAlreadyShowed = true;
                    MessageBox.Show(Resource.AutolevelOnAllBanks, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                }
            }
            else IsStabEnabledAlreadyShowed = false;

        }

        private void ChannelsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // PropertyChanged may be raised off the UI thread; Invoke runs SetBackGround
            // synchronously on the dispatcher thread, where the brushes and controls can be
            // changed.
            Dispatcher.Invoke(new Action(SetBackGround));
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            var brainView = DataContext as BrainView;
            if (brainView == null)
                return;

            var model = brainView.DataContext as BrainViewModel;
            if (model == null)
                return;

           // Detaches the handler so the model no longer keeps this view alive or updates it after
           // unloading.
           model.Info.Channels.PropertyChanged -= ChannelsPropertyChanged;
        }
    }
}
