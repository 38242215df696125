/*
 * Binds the tail-control parameters of a TailRegulation model for the UI, converting each raw
 * value to display units on read and back on write, with range clamps on several setters. The
 * proportional gain holds two settings in one stored number: zero means it is not fixed, and a
 * nonzero value's sign selects heading lock (zero or above) or off (below zero), while its
 * magnitude is the gain. IsProportionalFixed, IsProportionalRadio, ProportionalSoftwareGain and
 * IsSoftwareGainHeadingLock all read or write that one field, so each raises notifications for the
 * whole group. The Channels object supplies the gain that is copied when one is already set there.
 */
using System.Windows;
using System.Windows.Media;
using SolvoNia.Models.Bank;
using SolvoNia.Models.Info;
using SolvoNia.ViewModels.Info;
using System;

namespace SolvoNia.ViewModels.Bank
{
    public class TailRegulationViewModel : ViewModelBase<TailRegulation>
    {
        /// <summary>
        /// Source of the channel gain that IsProportionalFixed copies when it is switched on.
        /// </summary>
        readonly Channels _channels;
        private readonly BrainViewModel _brain;

        public TailRegulationViewModel(TailRegulation instance, Channels channels, BrainViewModel brain)
            : base(instance)
        {
            _channels = channels;
            _brain = brain;
        }

        /// <summary>
        /// Book: TailControl.Rate
        /// Smoothing: direct
        /// </summary>
        public double Range
        {
            get { return Converters.ConvertToDegreePerSecond(Instance.Range); }
            set
            {
                // Written through the tail-specific conversion but read back through the shared
                // degree-per-second conversion.
                Instance.Range = Converters.ConvertFromDegreePerSecondTail(value);
                InvokePropertyChanged("Range");
            }
        }

        /// <summary>
        /// Book: TailControl.Gains.I
        /// Smoothing: direct
        /// </summary>
        public double IntegralGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.IntegralGain); }
            set
            {
                Instance.IntegralGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("IntegralGain");
            }
        }

        /// <summary>
        /// Book: TailControl.Dynamic.Integral
        /// Smoothing: no
        /// </summary>
        public double IntegralDynamicGain
        {
            get { return Converters.ConvertToQ15Percent(Instance.IntegralDynamicGain); }
            set
            {
                // Negative values are raised to 0, as in ProportionalDynamicGain.
                if (value < 0) value = 0;
                Instance.IntegralDynamicGain = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("IntegralDynamicGain");
            }
        }

        /// <summary>
        /// Book: TailControl.Dynamic.Prop
        /// Smoothing: no
        /// </summary>
        public double ProportionalDynamicGain
        {
            get { return Converters.ConvertToQ15Percent(Instance.ProportionalDynamicGain); }
            set
            {
                if (value < 0) value = 0;
                Instance.ProportionalDynamicGain = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("ProportionalDynamicGain");
            }
        }

        public bool IsProportionalFixed
        {
            // Any nonzero stored gain counts as fixed, whatever its sign.
            get { return Instance.ProportionalGain != 0; }
            set
            {
                // Turning it off stores 0. Turning it on copies the channel gain when its
                // converted magnitude is at least 0.05, so ±0.3 is copied but 0.02 is not;
                // otherwise a default of 0.2 or 0.45 is converted back, chosen by whether
                // FunitSelect.isUnitVisible is Hidden.
                if (!value)
                {
                    Instance.ProportionalGain = 0;
                }
                else if (Math.Abs(ChannelsViewModel.Convert(_channels.Gain)) >= 0.05)
                {
                    //copy Gain from channel if already set elsewhere ie tail is slaved
                    Instance.ProportionalGain = _channels.Gain;
                }
                else
                {
                    if(FunitSelect.isUnitVisible == Visibility.Hidden)
                        Instance.ProportionalGain = ChannelsViewModel.ConvertBack(0.2);
                    else
                      Instance.ProportionalGain = ChannelsViewModel.ConvertBack(0.45);
                }
                // Each property derived from ProportionalGain is notified, since all of them read
                // this single field.
                InvokePropertyChanged("IsProportionalRadio");
                InvokePropertyChanged("IsProportionalFixed");
                InvokePropertyChanged("ProportionalSoftwareGain");
                InvokePropertyChanged("IsSoftwareGainHeadingLock");
                InvokePropertyChanged("IsHeadingLockBackground");
                InvokePropertyChanged("IsPropVisible");
                InvokePropertyChanged("IsTailSetInSoftware");
                InvokePropertyChanged("IsTailChannelEnabled");
                InvokePropertyChanged("IsTailFixedHeadingLock");
                InvokePropertyChanged("TailFixedGain");
            }
        }

        public Visibility IsPropVisible
        {
            // Shown only while the gain is fixed.
            get { return IsProportionalFixed ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool IsProportionalRadio
        {
            get { return !IsProportionalFixed; }
            set
            {
                // Inverse of IsProportionalFixed, so writing true stores a zero gain.
                IsProportionalFixed = !value;
                InvokePropertyChanged("IsProportionalRadio");
                InvokePropertyChanged("IsProportionalFixed");
                InvokePropertyChanged("ProportionalSoftwareGain");
                InvokePropertyChanged("IsSoftwareGainHeadingLock");
                InvokePropertyChanged("IsHeadingLockBackground");
                InvokePropertyChanged("IsPropVisible");
                InvokePropertyChanged("IsTailSetInSoftware");
                InvokePropertyChanged("IsTailChannelEnabled");
                InvokePropertyChanged("IsTailFixedHeadingLock");
                InvokePropertyChanged("TailFixedGain");
            }
        }

        /// <summary>
        /// Book: TailControl.Gains.Prop
        /// Smoothing: no
        /// </summary>
        public double ProportionalSoftwareGain
        {
            // Returns the magnitude only, as a percent: a converted gain of −0.45 reads as 45. The
            // sign is exposed separately through IsSoftwareGainHeadingLock.
            get { return Math.Abs(100 * ChannelsViewModel.Convert(Instance.ProportionalGain)); }
            set
            {
                // Clamped to 5..100 percent and scaled to a fraction, so 150 becomes 1.0 and 2
                // becomes 0.05. The current mode is read before the write, so changing the amount
                // keeps heading lock on or off.
                if (value < 5) value = 5;
                if (value > 100) value = 100;
                value = value / 100;

                //checking heading hold gain setting, so we choose sign accordingly
                Instance.ProportionalGain = IsSoftwareGainHeadingLock
                                                        ? ChannelsViewModel.ConvertBack(value)      //if true (Heading Lock), return the positive value
                                                        : ChannelsViewModel.ConvertBack(-value);    //if false (Off), return negative value
                InvokePropertyChanged("IsProportionalRadio");
                InvokePropertyChanged("IsProportionalFixed");
                InvokePropertyChanged("ProportionalSoftwareGain");
                InvokePropertyChanged("IsSoftwareGainHeadingLock");
                InvokePropertyChanged("IsHeadingLockBackground");
                InvokePropertyChanged("IsTailSetInSoftware");
                InvokePropertyChanged("IsTailChannelEnabled");
                InvokePropertyChanged("IsTailFixedHeadingLock");
                InvokePropertyChanged("TailFixedGain");
            }
        }

        public bool IsSoftwareGainHeadingLock
        {
            // Zero counts as heading lock because the test is >= 0.
            get { return Instance.ProportionalGain >= 0; }
            set
            {
                // Only the sign changes; the magnitude is kept. The cast is needed because
                // negating a short yields an int.
                if (value)
                    Instance.ProportionalGain = Math.Abs(Instance.ProportionalGain);
                else
                    Instance.ProportionalGain = (short)-Math.Abs(Instance.ProportionalGain);
                InvokePropertyChanged("IsProportionalRadio");
                InvokePropertyChanged("IsProportionalFixed");
                InvokePropertyChanged("ProportionalSoftwareGain");
                InvokePropertyChanged("IsSoftwareGainHeadingLock");
                InvokePropertyChanged("IsHeadingLockBackground");
                InvokePropertyChanged("IsTailSetInSoftware");
                InvokePropertyChanged("IsTailChannelEnabled");
                InvokePropertyChanged("IsTailFixedHeadingLock");
                InvokePropertyChanged("TailFixedGain");
            }
        }

        public Brush IsHeadingLockBackground
        {
            // Builds a new brush on each read: transparent when the gain is not fixed, otherwise
            // green for heading lock and red for off.
            get { return new SolidColorBrush(IsProportionalFixed ? IsSoftwareGainHeadingLock ? Colors.Green : Colors.Red : Colors.Transparent); }
        }

        /// <summary>
        /// Book: TailControl.Gains.I_F
        /// Smoothing: no
        /// </summary>
        public double FeedForwardGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.FeedForwardGain); }
            set
            {
                Instance.FeedForwardGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("FeedForwardGain");
            }
        }

        /// <summary>
        /// Book: TailControl.Gains.Stop
        /// Smoothing: no
        /// </summary>
        public double StopGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.StopGain); }
            set
            {
                Instance.StopGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("StopGain");
            }
        }

        /// <summary>
        /// Book: TailControl.Gains.D
        /// Smoothing: no
        /// </summary>
        public double DerivativeGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.DerivativeGain); }
            set
            {
                Instance.DerivativeGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("DerivativeGain");
            }
        }

        /// <summary>
        /// Book: TailControl.PitchOffset, CyclicControl.TailDragCompensation
        /// Smoothing: no
        /// </summary>
        public double PitchOffset
        {
            get { return Converters.ConvertToQ15Percent(Instance.PitchOffset); }
            set
            {
                Instance.PitchOffset = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("PitchOffset");
            }
        }

        public double MaxIntegral
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.MaxIntegral); }
            set
            {
                Instance.MaxIntegral = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("MaxIntegral");
            }
        }

        /// <summary>
        /// Book: TailControl.Gains.PitchZero
        /// Smoothing: no
        /// </summary>
        public double GainA
        {
            get { return Converters.ConvertToQ15Percent(Instance.GainA); }
            set
            {
                // GainA and GainB accept no negative values.
                if (value < 0) value = 0;
                Instance.GainA = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("GainA");
            }
        }

        /// <summary>
        /// Book: TailControl.Gains.RollZero
        /// Smoothing: no
        /// </summary>
        public double GainB
        {
            get { return Converters.ConvertToQ15Percent(Instance.GainB); }
            set
            {
                if (value < 0) value = 0;
                Instance.GainB = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("GainB");
            }
        }

        /// <summary>
        /// Book: TailControl.Relaxation
        /// Smoothing: no
        /// </summary>
        public double TailRelaxation
        {
            get { return Converters.ConvertToQ15Percent(Instance.TailRelaxation); }
            set
            {
                // Values below 95 are raised to 95.
                if (value < 95) value = 95;
                Instance.TailRelaxation = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("TailRelaxation");
            }
        }

        /// <summary>
        /// Book: TailControl.PitchComp
        /// Smoothing: no
        /// </summary>
        public double CyclicPrecomp
        {
            get { return Converters.ConvertToQ15Percent(Instance.CyclicPrecomp); }
            set
            {
                Instance.CyclicPrecomp = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("CyclicPrecomp");
            }
        }

        /// <summary>
        /// Book: TailControl.Asymmetry
        /// Smoothing: no
        /// </summary>
        public double Asymmetry
        {
            get { return Converters.ConvertToQ15Percent(Instance.Asymmetry); }
            set
            {
                // Clamped to −90..90.
                if (value > 90) value = 90;
                if (value < -90) value = -90;
                Instance.Asymmetry = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("Asymmetry");
            }
        }

        /// <summary>
        /// Book: TailControl.RPMPrecomp
        /// Smoothing: no
        /// </summary>
        public double RPMPrecompensation
        {
            get { return Converters.ConvertToQ15Percent(Instance.RPMPrecompensation); }
            set
            {
                // Clamped to −50..50.
                if (value > 50) value = 50;
                if (value < -50) value = -50;
                Instance.RPMPrecompensation = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("RPMPrecompensation");
            }
        }

        public override void Dispose()
        {
        }

        public override void ForceRefresh()
        {
            // Every bound property is notified so bindings read the model again; the
            // proportional-gain group is included because it derives from one shared field.
            InvokePropertyChanged("IntegralGain");
            InvokePropertyChanged("DerivativeGain");
            InvokePropertyChanged("PitchOffset");
            InvokePropertyChanged("CyclicPrecomp");
            InvokePropertyChanged("Range");
            InvokePropertyChanged("Asymmetry");
            InvokePropertyChanged("MaxIntegral");
            InvokePropertyChanged("TailRelaxation");
            InvokePropertyChanged("GainA");
            InvokePropertyChanged("GainB");
            InvokePropertyChanged("StopGain");
            InvokePropertyChanged("FeedForwardGain");
            InvokePropertyChanged("ProportionalDynamicGain");
            InvokePropertyChanged("IntegralDynamicGain");
            InvokePropertyChanged("IsProportionalRadio");
            InvokePropertyChanged("IsProportionalFixed");
            InvokePropertyChanged("ProportionalSoftwareGain");
            InvokePropertyChanged("IsSoftwareGainHeadingLock");
            InvokePropertyChanged("IsHeadingLockBackground");
            InvokePropertyChanged("IsPropVisible");
            InvokePropertyChanged("RPMPrecompensation");
        }

        public void ClearCache()
        {
            // Forwards to the model's own cache reset.
            Instance.ClearCache();
        }

        public BrainViewModel getBrain
        {
            get{ return _brain; }
        }
    }
}
