/*
 * Code-behind for a setup page where the user trims each servo's neutral, flips servo directions
 * and steps the cyclic and pitch mix amounts on a BrainViewModel. The view model is reached
 * through the control's DataContext, a BrainView whose own DataContext is the view model. OnLoaded
 * caches it in _brain, and the button handlers change no values until then. Each show or hide runs
 * VisibleChanged, which sets the checking and high-speed flags, starts or stops throttle
 * monitoring, and lays out the swash picture, mixer boxes and extra servo columns for the model
 * type. After each trim or direction change, ChechOrange recolours the background.
 */
#region

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SolvoNia.ViewModels;
using SolvoNia.ViewModels.Common;

#endregion

namespace SolvoNia.Views.Basic
{
    public partial class SwashNeutralsAndMixers : UserControl
    {
        /// <summary>
        /// Amount one plus or minus click moves a servo's Neutral.
        /// </summary>
        private const double ServoStep = 4.0;
        private const double MixerStep = 1.0;
        /// <summary>
        /// Throw step used instead of the mix step when the model type is PureHeli; it is added to
        /// both ThrowPos and ThrowNeg of each affected servo.
        /// </summary>
        private const double MixerStepH390 = 7.0;
        /// <summary>
        /// Tolerance in degrees for matching configured servo angles, so 119.5 still counts as 120
        /// but 121 does not.
        /// </summary>
        private const double EPSILON = 1.0;
        private Brush WarningColor = Brushes.Orange;
        /// <summary>
        /// Set only in OnLoaded; null until the control has loaded, which makes the button handlers
        /// skip their changes.
        /// </summary>
        private BrainViewModel _brain;
        /// <summary>
        /// Ensures the throttle warning opens at most once per high-throttle episode; cleared when
        /// throttle drops back or visibility changes.
        /// </summary>
        private bool AlreadyShow = false;
        /// <summary>
        /// Created lazily on the first throttle change and reused afterwards, so it is hidden
        /// rather than closed.
        /// </summary>
        private ThrottleWarning WindowsWarning;
        /// <summary>
        /// Background brush from the XAML, restored whenever the orange warning no longer applies.
        /// </summary>
        private Brush StandardColor;
        
        public SwashNeutralsAndMixers()
        {
            InitializeComponent();
            // Captured right after InitializeComponent, before ChechOrange can overwrite
            // Background, so the original brush can be put back.
            StandardColor=this.Background;
            IsVisibleChanged+=new DependencyPropertyChangedEventHandler(VisibleChanged);
        }

        /// <summary>
        /// Runs on every show and hide. NewValue true means the page just became visible, and all
        /// monitoring and layout below is switched to match.
        /// </summary>
        private void VisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
             // Lets the throttle warning appear again on each new visit to the page.
             AlreadyShow=false;
             bool NewValue = (bool)e.NewValue;
             BrainView brainView = this.DataContext as BrainView;
             if (brainView == null)
                 return;
             BrainViewModel brainViewModel = brainView.DataContext as BrainViewModel;
            if (brainViewModel != null)
                brainViewModel.IsChecking = NewValue;



            // Throttle monitoring runs only while the page is visible. Unsubscribing on hide keeps
            // a second subscription from piling up on the next show.
            if (NewValue)
                brainViewModel.Info.Channels.PropertyChanged += InfoPropertyChanged;
            else
                brainViewModel.Info.Channels.PropertyChanged -= InfoPropertyChanged;

            // High-speed mode follows visibility, so it is on only while this page is shown.
            brainViewModel.Info.HighSpeed = NewValue;
            // Mixer boxes come in two sets: the plain cyclic and pitch boxes for mix-based models
            // and the H390 boxes for PureHeli, which the throw-based handlers below serve.
            txtCyclic.Visibility = brainViewModel.ModelType != ModelType.PureHeli
                                       ? Visibility.Visible
                                       : Visibility.Collapsed;
            txtPitch.Visibility = brainViewModel.ModelType != ModelType.PureHeli
                                      ? Visibility.Visible
                                      : Visibility.Collapsed;
            txtCyclicH390.Visibility = brainViewModel.ModelType == ModelType.PureHeli
                                           ? Visibility.Visible
                                           : Visibility.Collapsed;
            txtPitchH390.Visibility = brainViewModel.ModelType == ModelType.PureHeli
                                          ? Visibility.Visible
                                          : Visibility.Collapsed;
            // Picks between the swash image and the text label, and decides which extra servo
            // columns (0 or 4) are shown, from the model type.
            switch (brainViewModel.ModelType)
            {
                case ModelType.CcpmHeli135:
                    double s1angle135 = brainViewModel.Common.Ccpm.Servo1Angle;
                    double s2angle135 = brainViewModel.Common.Ccpm.Servo2Angle;
                    double s3angle135 = brainViewModel.Common.Ccpm.Servo3Angle;
                    // A 135 model shows the image only for angles near 0/135/-135 and the label
                    // only near 45/180/-45. Any other angle set leaves both visibilities as they
                    // were before.
                    if (Math.Abs(s1angle135 - -0) < EPSILON && Math.Abs(s2angle135 - 135) < EPSILON && Math.Abs(s3angle135 - -135) < EPSILON)
                    {
                        this.ImageSwash.Visibility = Visibility.Visible;
                        this.SwashLabel.Visibility = Visibility.Hidden;
                        VisibilitiServoExtra(false, false);
                    }
                    else if (Math.Abs(s1angle135 - 45) < EPSILON && Math.Abs(s2angle135 - 180) < EPSILON && Math.Abs(s3angle135 - -45) < EPSILON)
                    {
                        this.ImageSwash.Visibility = Visibility.Hidden;
                        this.SwashLabel.Visibility = Visibility.Visible;
                        VisibilitiServoExtra(false, false);
                    }
                    break;
                case ModelType.CcpmHeliR135:
                    this.ImageSwash.Visibility = Visibility.Visible;
                    this.SwashLabel.Visibility = Visibility.Hidden;
                    VisibilitiServoExtra(false, false);
                    break;
                case ModelType.CcpmHeli140:
                    this.ImageSwash.Visibility = Visibility.Visible;
                    this.SwashLabel.Visibility = Visibility.Hidden;
                    VisibilitiServoExtra(false, false);
                    break;
                case ModelType.CcpmHeliR140:
                    this.ImageSwash.Visibility = Visibility.Visible;
                    this.SwashLabel.Visibility = Visibility.Hidden;
                    VisibilitiServoExtra(false, false);
                    break;
                case ModelType.PureHeli:
                    this.ImageSwash.Visibility = Visibility.Visible;
                    this.SwashLabel.Visibility = Visibility.Hidden;
                    VisibilitiServoExtra(false, false);
                    break;
                case ModelType.CcpmHeli120:
                    double s1angle = brainViewModel.Common.Ccpm.Servo1Angle;
                    double s2angle = brainViewModel.Common.Ccpm.Servo2Angle;
                    double s3angle = brainViewModel.Common.Ccpm.Servo3Angle;
                    // Angles of 60/180/-60 (or 70/180/-70) show the label and 0/120/-120 shows the
                    // image. For example, angles 59.4/180.2/-60.5 are each within 1 degree of the
                    // first set, so the label is shown. Unmatched angles change nothing.
                    if (Math.Abs(s1angle - 60) < EPSILON && Math.Abs(s2angle - 180) < EPSILON && Math.Abs(s3angle - -60) < EPSILON)
                    {
                        this.ImageSwash.Visibility = Visibility.Hidden;
                        this.SwashLabel.Visibility = Visibility.Visible;
                        VisibilitiServoExtra(false, false);
                    }
                    else if (Math.Abs(s1angle - 0) < EPSILON && Math.Abs(s2angle - 120) < EPSILON && Math.Abs(s3angle - -120) < EPSILON)
                    {
                        this.ImageSwash.Visibility = Visibility.Visible;
                        this.SwashLabel.Visibility = Visibility.Hidden;
                        VisibilitiServoExtra(false, false);
                    }
                    else if (Math.Abs(s1angle - 70) < EPSILON && Math.Abs(s2angle - 180) < EPSILON && Math.Abs(s3angle - -70) < EPSILON)
                    {
                        this.ImageSwash.Visibility = Visibility.Hidden;
                        this.SwashLabel.Visibility = Visibility.Visible;
                        VisibilitiServoExtra(false, false);
                    }
                    break;
                case ModelType.CcpmHeliR120:
                    this.ImageSwash.Visibility = Visibility.Visible;
                    this.SwashLabel.Visibility = Visibility.Hidden;
                    VisibilitiServoExtra(false, false);
                    break;
                // A four-servo swash is the only case that reveals the servo 0 column.
                case ModelType.Heli4Servos:
                    this.ImageSwash.Visibility = Visibility.Visible;
                    this.SwashLabel.Visibility = Visibility.Hidden;
                    VisibilitiServoExtra(true, false);
                    break;
                // Tandem is the only case that reveals the servo 4 (tail) column.
                case ModelType.Tandem:
                    this.ImageSwash.Visibility = Visibility.Visible;
                    this.SwashLabel.Visibility = Visibility.Hidden;
                    VisibilitiServoExtra(false, true);
                    break;
            }
            // Refreshes the background because the view model's servo state may differ from the
            // last visit.
            ChechOrange();
        }

        /// <summary>
        /// Shows or hides the column, icon, buttons and text box for servos 0 and 4 together. A
        /// hidden column gets width 0 with Auto sizing, while a shown one takes an equal star
        /// share.
        /// </summary>
        private void VisibilitiServoExtra(bool Servo0, bool Servo4)
        {
            if(Servo0)
            {
                this.gServo0.Width=new GridLength(1,GridUnitType.Star);
                this.ImgSrv0.Visibility=Visibility.Visible;
                this.btnS0Minus.Visibility=Visibility.Visible;
                this.btnS0Plus.Visibility=Visibility.Visible;
                this.txtS0.Visibility=Visibility.Visible;
            }
            else
            {
                this.gServo0.Width=new GridLength(0,GridUnitType.Auto);
                this.ImgSrv0.Visibility=Visibility.Collapsed;
                this.btnS0Minus.Visibility=Visibility.Collapsed;
                this.btnS0Plus.Visibility=Visibility.Collapsed;
                this.txtS0.Visibility=Visibility.Collapsed;
            }
            if(Servo4)
            {
                this.gServo4.Width=new GridLength(1,GridUnitType.Star);
                this.ImgSrv4.Visibility=Visibility.Visible;
                this.btnS4Minus.Visibility=Visibility.Visible;
                this.btnS4Plus.Visibility=Visibility.Visible;
                this.txtS4.Visibility=Visibility.Visible;
            }
            else
            {
                this.gServo4.Width=new GridLength(0,GridUnitType.Auto);
                this.ImgSrv4.Visibility=Visibility.Collapsed;
                this.btnS4Minus.Visibility=Visibility.Collapsed;
                this.btnS4Plus.Visibility=Visibility.Collapsed;
                this.txtS4.Visibility=Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Raises the neutral in the servo's own sense: for a reversed servo the raw Neutral goes
        /// down by the step instead of up.
        /// </summary>
        private void ServoPlus(ServoViewModel servo)
        {
            // The limit is checked on the variation before the step, so the last allowed click
            // starts from a value below 200.
            if (servo.NeutralVariation < 200)
                servo.Neutral += servo.Reverse ? -ServoStep : ServoStep;
        }

        /// <summary>
        /// Mirror of ServoPlus with the lower limit -200; a reversed servo's raw Neutral rises by
        /// the step.
        /// </summary>
        private void ServoMinus(ServoViewModel servo)
        {
            if (servo.NeutralVariation > -200)
                servo.Neutral -= servo.Reverse ? -ServoStep : ServoStep;
        }

        /// <summary>
        /// Each S0–S4 handler trims one servo (0–3 are Cyclic0Servo–Cyclic3Servo, 4 is TailServo).
        /// It then recolours the background, which still happens before load because ChechOrange
        /// reads the DataContext itself.
        /// </summary>
        private void S0Plus(object sender, RoutedEventArgs e)
        {
            if (_brain != null ) ServoPlus(_brain.Common.Servos.Cyclic0Servo);
            ChechOrange();
        }

        private void S0Minus(object sender, RoutedEventArgs e)
        {
            if (_brain != null) ServoMinus(_brain.Common.Servos.Cyclic0Servo);
            ChechOrange();
        }

        private void S1Plus(object sender, RoutedEventArgs e)
        {
            if (_brain != null ) ServoPlus(_brain.Common.Servos.Cyclic1Servo);
            ChechOrange();
        }

        private void S1Minus(object sender, RoutedEventArgs e)
        {
            if (_brain != null) ServoMinus(_brain.Common.Servos.Cyclic1Servo);
            ChechOrange();
        }

        private void S2Plus(object sender, RoutedEventArgs e)
        {
            if (_brain != null) ServoPlus(_brain.Common.Servos.Cyclic2Servo);
            ChechOrange();
        }

        private void S2Minus(object sender, RoutedEventArgs e)
        {
            if (_brain != null) ServoMinus(_brain.Common.Servos.Cyclic2Servo);
            ChechOrange();
        }

        private void S3Plus(object sender, RoutedEventArgs e)
        {
            if (_brain != null ) ServoPlus(_brain.Common.Servos.Cyclic3Servo);
            ChechOrange();
        }

        private void S3Minus(object sender, RoutedEventArgs e)
        {
            if (_brain != null) ServoMinus(_brain.Common.Servos.Cyclic3Servo);
            ChechOrange();
        }

        private void S4Plus(object sender, RoutedEventArgs e)
        {
            if (_brain != null ) ServoPlus(_brain.Common.Servos.TailServo);
            ChechOrange();
        }

        private void S4Minus(object sender, RoutedEventArgs e)
        {
            if (_brain != null) ServoMinus(_brain.Common.Servos.TailServo);
            ChechOrange();
        }

        /// <summary>
        /// For non-PureHeli models the cyclic amount is the NickMix and RollMix pair, both raised
        /// by 1. For PureHeli it is the throws of servos 1 and 2, raised by 7 each.
        /// </summary>
        private void MoreCyclic(object sender, RoutedEventArgs e)
        {
            if (_brain != null)
            {
                if (_brain.ModelType != ModelType.PureHeli)
                {
                    _brain.Common.Ccpm.NickMix += MixerStep;
                    _brain.Common.Ccpm.RollMix += MixerStep;
                }
                else
                {
                    _brain.Common.Servos.Cyclic1Servo.ThrowPos += MixerStepH390;
                    _brain.Common.Servos.Cyclic1Servo.ThrowNeg += MixerStepH390;
                    _brain.Common.Servos.Cyclic2Servo.ThrowPos += MixerStepH390;
                    _brain.Common.Servos.Cyclic2Servo.ThrowNeg += MixerStepH390;
                    // Called only after direct throw edits, so the view model can publish values
                    // derived from the changed throws.
                    _brain.ForceRefresh();
                }
            }
        }

        private void LessCyclic(object sender, RoutedEventArgs e)
        {
            if (_brain != null)
            {
                if (_brain.ModelType != ModelType.PureHeli)
                {
                    _brain.Common.Ccpm.NickMix -= MixerStep;
                    _brain.Common.Ccpm.RollMix -= MixerStep;
                }
                else
                {
                    _brain.Common.Servos.Cyclic1Servo.ThrowPos -= MixerStepH390;
                    _brain.Common.Servos.Cyclic1Servo.ThrowNeg -= MixerStepH390;
                    _brain.Common.Servos.Cyclic2Servo.ThrowPos -= MixerStepH390;
                    _brain.Common.Servos.Cyclic2Servo.ThrowNeg -= MixerStepH390;
                    _brain.ForceRefresh();
                }
            }
        }

        /// <summary>
        /// Pitch works like cyclic: PitchMix by 1, or for PureHeli both throws of servo 3 by 7.
        /// </summary>
        private void MorePitch(object sender, RoutedEventArgs e)
        {
            if (_brain != null)
            {
                if (_brain.ModelType != ModelType.PureHeli)
                    _brain.Common.Ccpm.PitchMix += MixerStep;
                else
                {
                    _brain.Common.Servos.Cyclic3Servo.ThrowPos += MixerStepH390;
                    _brain.Common.Servos.Cyclic3Servo.ThrowNeg += MixerStepH390;
                    _brain.ForceRefresh();
                }
            }
        }

        private void LessPitch(object sender, RoutedEventArgs e)
        {
            if (_brain != null)
            {
                if (_brain.ModelType != ModelType.PureHeli)
                    _brain.Common.Ccpm.PitchMix -= MixerStep;
                else
                {
                    _brain.Common.Servos.Cyclic3Servo.ThrowPos -= MixerStepH390;
                    _brain.Common.Servos.Cyclic3Servo.ThrowNeg -= MixerStepH390;
                    _brain.ForceRefresh();
                }
            }
        }
        private void InfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The event can arrive off the UI thread. BeginInvoke queues the check on this
            // control's dispatcher without blocking the sender.
            if (e.PropertyName == "Throttle")
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(ThrottleChange));
        }

        /// <summary>
        /// Shows a modal throttle warning while throttle exceeds 0.05 and hides it once throttle is
        /// at or below that. Demo mode skips the check entirely.
        /// </summary>
        private void ThrottleChange()
        {
            if(MainWindow._DemoMode)
                return;
            BrainView brainView = this.DataContext as BrainView;
            if (brainView == null)
                return;
            BrainViewModel brainViewModel = brainView.DataContext as BrainViewModel;
            if(brainViewModel == null)
                return;
            // The window is owned by the main window so it stays above it. The single instance is
            // kept for reuse.
            if (WindowsWarning==null)
                WindowsWarning=new ThrottleWarning(){Owner=Application.Current.MainWindow};
                
            if (brainViewModel.Info.Channels.Throttle > 0.05)
            {
                if(!AlreadyShow)
                {
                    // The flag is set before ShowDialog, which blocks here in a nested message
                    // loop while further queued throttle checks still run. Those checks therefore
                    // do not open the dialog a second time.
                    AlreadyShow = true;
                    WindowsWarning.ShowDialog();
                }
                
            }
            else
            {
                // Dropping the throttle hides the warning and re-arms it for the next time
                // throttle rises.
                if (WindowsWarning!=null)
                    WindowsWarning.Hide();
                AlreadyShow = false;
            }
        }
        /// <summary>
        /// Resolves the view model once the control is loaded and caches it in _brain. If either
        /// DataContext link is missing, _brain stays null and the buttons have no effect.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            BrainView brainView = this.DataContext as BrainView;
            if (brainView == null)
                return;
            BrainViewModel brainViewModel = brainView.DataContext as BrainViewModel;
            if (brainViewModel == null)
                return;
            _brain = brainViewModel;
            SetServoIcon();
        }
        /// <summary>
        /// The direction change may flip Reverse flags, so the icons and the background are both
        /// refreshed afterwards.
        /// </summary>
        private void ChangeDir(object sender, RoutedEventArgs e)
        {
            if (_brain != null)
            {
                _brain.ChangeDir();
                SetServoIcon();
                ChechOrange();
            }
        }


        /// <summary>
        /// Each servo icon switches to its "r" image when that servo is reversed, loaded from the
        /// application's embedded resources by pack URI.
        /// </summary>
        private void SetServoIcon()
        {
            if (_brain != null)
            {
                
                ImgSrv0.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(_brain.Common.Servos.Cyclic0Servo.Reverse ? "pack://application:,,,/SolvoNia;component\\Image\\icon\\swash setup\\normal\\srv 0r.png" : "pack://application:,,,/SolvoNia;component\\Image\\icon\\swash setup\\normal\\srv 0.png"));
                ImgSrv1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(_brain.Common.Servos.Cyclic1Servo.Reverse ? "pack://application:,,,/SolvoNia;component\\Image\\icon\\swash setup\\normal\\srv 1r.png" : "pack://application:,,,/SolvoNia;component\\Image\\icon\\swash setup\\normal\\srv 1.png"));
                ImgSrv2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(_brain.Common.Servos.Cyclic2Servo.Reverse ? "pack://application:,,,/SolvoNia;component\\Image\\icon\\swash setup\\normal\\srv 2r.png" : "pack://application:,,,/SolvoNia;component\\Image\\icon\\swash setup\\normal\\srv 2.png"));
                ImgSrv3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(_brain.Common.Servos.Cyclic3Servo.Reverse ? "pack://application:,,,/SolvoNia;component\\Image\\icon\\swash setup\\normal\\srv 3r.png" : "pack://application:,,,/SolvoNia;component\\Image\\icon\\swash setup\\normal\\srv 3.png"));
                ImgSrv4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(_brain.Common.Servos.TailServo.Reverse ? "pack://application:,,,/SolvoNia;component\\Image\\icon\\swash setup\\normal\\srv 4r.png" : "pack://application:,,,/SolvoNia;component\\Image\\icon\\swash setup\\normal\\srv 4.png"));
                
            }
        }

        /// <summary>
        /// Paints the background orange only when all five servos have zero neutral variation and
        /// none is reversed, meaning the neutrals and directions have not been changed. Any trim or
        /// reversal restores StandardColor.
        /// </summary>
        private void ChechOrange()
        {
            BrainView brainView = this.DataContext as BrainView;
            if (brainView == null)
                return;
            BrainViewModel brainViewModel = brainView.DataContext as BrainViewModel;

            if (brainViewModel.Common.Servos.Cyclic0Servo.NeutralVariation == 0 &&
                brainViewModel.Common.Servos.Cyclic1Servo.NeutralVariation == 0 &&
                brainViewModel.Common.Servos.Cyclic2Servo.NeutralVariation == 0 &&
                brainViewModel.Common.Servos.Cyclic3Servo.NeutralVariation == 0 &&
                brainViewModel.Common.Servos.TailServo.NeutralVariation == 0 &&
                !brainViewModel.Common.Servos.Cyclic0Servo.Reverse &&
                !brainViewModel.Common.Servos.Cyclic1Servo.Reverse &&
                !brainViewModel.Common.Servos.Cyclic2Servo.Reverse &&
                !brainViewModel.Common.Servos.Cyclic3Servo.Reverse &&
                !brainViewModel.Common.Servos.TailServo.Reverse)
                this.Background = WarningColor;
            else
                this.Background = StandardColor;
        }
        
    }
}
