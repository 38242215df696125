/*
 * Exposes a CyclicRegulation model to data binding in display units: each property converts the
 * stored raw value through Converters on read and back on write, clamps some inputs, and raises
 * change notifications for itself and for the values derived from it. Roll and Nick values can be
 * linked by one ratio: while IsRatio is on, each Roll setter re-applies the saved Ratio, so each
 * of the eight Nick counterparts becomes Ratio times its Roll value. FindRatio checks at
 * construction and in ForceRefresh whether the stored values already share one ratio, and ratio
 * mode follows that result. CyclicGain, Agility and NeutralAgility are derived views written back
 * through the gain and relaxation properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolvoNia.Models.Bank;

namespace SolvoNia.ViewModels.Bank
{
    public class CyclicRegulationViewModel : ViewModelBase<CyclicRegulation>
    {
        /// <summary>
        /// Ratio mode flag; the Ratio setter reads it to decide whether Nick values get rewritten.
        /// </summary>
        bool _isRatio;
        /// <summary>
        /// Last ratio passed through the Ratio setter; it stays null until that setter first runs,
        /// and afterwards it is never null and never negative, because the setter turns null into 1
        /// and negatives into 0.
        /// </summary>
        double? _ratio;
        private readonly BrainViewModel _brain;
        public CyclicRegulationViewModel(CyclicRegulation instance, BrainViewModel brain)
            : base(instance)
        {
            _brain = brain;
            // Ratio mode starts on only if all Nick/Roll quotients agree within 0.001. Setting
            // IsRatio first runs the Ratio setter with _ratio still null, which is treated as 1
            // and makes each Nick value equal its Roll value; the following Ratio = d then
            // rescales each of them to d times its Roll value.
            double? d = FindRatio();
            if (d == null) return;
            IsRatio = true;
            Ratio = d;
        }

        /// <summary>
        /// Book: CyclicControl.Rate
        /// Smoothing: direct
        /// </summary>
        public double RRange
        {
            get { return Converters.ConvertToDegreePerSecond(Instance.RRange); }
            set
            {
                // The ratio is captured before the write and reassigned after it, so in ratio mode
                // NRange and the other Nick values are recomputed from the new Roll side; with
                // ratio mode off the reassignment only stores the value.
                double? ratio = Ratio;
                Instance.RRange = Converters.ConvertFromDegreePerSecond(value);
                InvokePropertyChanged("RRange");
                Ratio = ratio;
            }
        }

        /// <summary>
        /// Book: CyclicControl.Rate
        /// Smoothing: direct
        /// </summary>
        public double NRange
        {
            get { return Converters.ConvertToDegreePerSecond(Instance.NRange); }
            set
            {
                // Writing NRange directly leaves RRange and the ratio as they are.
                Instance.NRange = Converters.ConvertFromDegreePerSecond(value);
                InvokePropertyChanged("NRange");
            }
        }

        public double CyclicGain
        {
            get
            {
                // Average of the two proportional gains, e.g. Roll 20 and Nick 30 give 25.
                return (this.RollProportionalGain + this.NickProportionalGain) / 2;
            }
            set
            {
                //checking lower boundary
                if (value < 7)
                {
                    // Input is clamped to 7..60 before the shift is computed, so 3 becomes 7 and
                    // 80 becomes 60.
                    value = 7;
                }//checking upper boundary 
                else if (value > 60)
                {
                    value = 60;
                }
                //calculating difference between current value and incoming value
                Double diff = value - CyclicGain;
                //updating aileron and elevator
                this.IsRatio = false;
                // Ratio mode is switched off just above so that the RollProportionalGain setter
                // only stores the ratio instead of rewriting each Nick value, which would undo the
                // equal shift applied to Nick next. Example: Roll 20 and Nick 30 with a new value
                // of 35 give diff 10, so Roll becomes 30, Nick 40, and the average 35.
                this.RollProportionalGain += diff;
                this.NickProportionalGain += diff;
                //firing off the event to pass along to XAML
                InvokePropertyChanged("CyclicGain");
                InvokePropertyChanged("RollProportionalGain");
                InvokePropertyChanged("NickProportionalGain");
            }
        }

        /// <summary>
        /// Book: CyclicControl.Gains.P.Roll
        /// Smoothing: direct
        /// </summary>
        public double RollProportionalGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.RollProportionalGain); }
            set
            {
                // Same ratio capture as RRange; CyclicGain is also notified because its average
                // includes this value.
                double? ratio = Ratio;
                Instance.RollProportionalGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("RollProportionalGain");
                InvokePropertyChanged("CyclicGain");
                Ratio = ratio;
            }
        }

        /// <summary>
        /// Book: CyclicControl.Roll.Dynamic.Prop
        /// Smoothing: direct
        /// </summary>
        public double RollDynamicProportionalGain
        {
            get { return Converters.ConvertToQ15Percent(Instance.RollProportionalDynamicGain); }
            set
            {
                // Negative dynamic gains are raised to 0 before the ratio is re-applied as for the
                // other Roll values.
                if (value < 0) value = 0;
                double? ratio = Ratio;
                Instance.RollProportionalDynamicGain = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("RollDynamicProportionalGain");
                Ratio = ratio;
            }
        }

        /// <summary>
        /// Book: FBW.Roll.Dynamic.Prop
        /// Smoothing: direct
        /// </summary>
        public double NickDynamicProportionalGain
        {
            get { return Converters.ConvertToQ15Percent(Instance.NickProportionalDynamicGain); }
            set
            {
                // Nick setters only clamp and convert; they neither read nor re-apply Ratio, so a
                // direct Nick edit leaves the ratio flag and the stored ratio as they were.
                if (value < 0) value = 0;
                Instance.NickProportionalDynamicGain = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("NickDynamicProportionalGain");
            }
        }

        /// <summary>
        /// Book: CyclicControl.Roll.Dynamic.Integral
        /// Smoothing: direct
        /// </summary>
        public double RollDynamicIntegralGain
        {
            get { return Converters.ConvertToQ15Percent(Instance.RollIntegralDynamicGain); }
            set
            {
                if (value < 0) value = 0;
                double? ratio = Ratio;
                Instance.RollIntegralDynamicGain = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("RollDynamicIntegralGain");
                Ratio = ratio;
            }
        }

        /// <summary>
        /// Book: FBW.Roll.Dynamic.Integral
        /// Smoothing: direct
        /// </summary>
        public double NickDynamicIntegralGain
        {
            get { return Converters.ConvertToQ15Percent(Instance.NickIntegralDynamicGain); }
            set
            {
                if (value < 0) value = 0;
                Instance.NickIntegralDynamicGain = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("NickDynamicIntegralGain");
            }
        }

        /// <summary>
        /// Book: CyclicControl.Gains.I.Roll
        /// Smoothing: direct
        /// </summary>
        public double RollIntegralGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.RollIntegralGain); }
            set
            {
                // As with every Roll gain, re-applying the saved ratio makes NickIntegralGain
                // follow this value while ratio mode is on.
                double? ratio = Ratio;
                Instance.RollIntegralGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("RollIntegralGain");
                Ratio = ratio;
            }
        }

        /// <summary>
        /// Book: CyclicControl.Gains.D.Roll
        /// Smoothing: direct
        /// </summary>
        public double RollDerivativeGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.RollDerivativeGain); }
            set
            {
                double? ratio = Ratio;
                Instance.RollDerivativeGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("RollDerivativeGain");
                Ratio = ratio;
            }
        }

        /// <summary>
        /// Book: CyclicControl.Gains.Stop.Roll
        /// Smoothing: direct
        /// </summary>
        public double RollStopGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.RollStopGain); }
            set
            {
                double? ratio = Ratio;
                Instance.RollStopGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("RollStopGain");
                Ratio = ratio;
            }
        }

        /// <summary>
        /// Book: CyclicControl.Gains.I_F
        /// Smoothing: direct
        /// </summary>
        public double RollFeedForwardGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.RollFeedForwardGain); }
            set
            {
                double? ratio = Ratio;
                Instance.RollFeedForwardGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("RollFeedForwardGain");
                Ratio = ratio;
            }
        }

        /// <summary>
        /// Book: CyclicControl.Gains.P.Nick
        /// Smoothing: direct
        /// </summary>
        public double NickProportionalGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.NickProportionalGain); }
            set
            {
                // CyclicGain is notified as well because its average depends on this gain.
                Instance.NickProportionalGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("NickProportionalGain");
                InvokePropertyChanged("CyclicGain");
            }
        }

        /// <summary>
        /// Book: CyclicControl.Gains.Stop.Nick
        /// Smoothing: direct
        /// </summary>
        public double NickStopGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.NickStopGain); }
            set
            {
                Instance.NickStopGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("NickStopGain");
            }
        }

        /// <summary>
        /// Book: CyclicControl.Gains.I.Nick
        /// Smoothing: direct
        /// </summary>
        public double NickIntegralGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.NickIntegralGain); }
            set
            {
                Instance.NickIntegralGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("NickIntegralGain");
            }
        }

        /// <summary>
        /// Book: CyclicControl.Gains.D.Nick
        /// Smoothing: direct
        /// </summary>
        public double NickDerivativeGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.NickDerivativeGain); }
            set
            {
                Instance.NickDerivativeGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("NickDerivativeGain");
            }
        }

        /// <summary>
        /// Book: CyclicControl.Gains.I_F.Nick
        /// Smoothing: direct
        /// </summary>
        public double NickFeedForwardGain
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.NickFeedForwardGain); }
            set
            {
                Instance.NickFeedForwardGain = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("NickFeedForwardGain");
            }
        }

        public double MaxIntegral
        {
            get { return Converters.ConvertToUnsignedQ15Percent(Instance.MaxIntegral); }
            set
            {
                // Not linked to Ratio; it has no Roll/Nick pair.
                Instance.MaxIntegral = Converters.ConvertFromUnsignedQ15Percent(value);
                InvokePropertyChanged("MaxIntegral");
            }
        }

        /// <summary>
        /// Book: CyclicControl.Control.Relaxation
        /// Smoothing: direct
        /// </summary>
        public double RelaxationFactor
        {
            get
            {
                // A stored zero is shown as 100, which Agility then reads as 0.
                double v = Converters.ConvertToQ15Percent(Instance.RelaxationFactor);
                return v == 0 ? 100 : v;
            }
            set
            {
                // Writes below 95 are raised to 95; Agility is notified because it is computed
                // from this value.
                if (value < 95) value = 95;
                Instance.RelaxationFactor = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("RelaxationFactor");
                InvokePropertyChanged("Agility");
            }
        }

        /// <summary>
        /// Book: CyclicControl.Control.Relaxation
        /// Smoothing: direct
        /// </summary>
        public double NeutralRelaxationFactor
        {
            get
            {
                // Unlike RelaxationFactor, a stored zero is returned as it is.
                return Converters.ConvertToQ15Percent(Instance.NeutralRelaxationFactor);
            }
            set
            {
                if (value < 95) value = 95;
                Instance.NeutralRelaxationFactor = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("NeutralRelaxationFactor");
                InvokePropertyChanged("NeutralAgility");
            }
        }


        /// <summary>
        /// Book: CyclicControl.Control.Relaxation
        /// Smoothing: direct
        /// </summary>
        public double Agility
        {
            get
            {
                // Scales the gap below 100 by 100 and rounds: a factor of 99.5 gives 50, and 99
                // gives 100.
                return Math.Round((100 - RelaxationFactor) * 100);
            }
            set
            {
                // Clamped to 0..100 and mapped back as 100 − value/100, so writes land between 99
                // and 100 and stay above the 95 floor of RelaxationFactor; e.g. 50 gives 99.5,
                // which reads back as 50.
                if (value < 0) value = 0;
                if (value > 100) value = 100;
                this.RelaxationFactor = 100 - (value / 100);
                InvokePropertyChanged("RelaxationFactor");
                InvokePropertyChanged("Agility");
            }
        }

        public double NeutralAgility
        {
            get
            {
                // Same mapping as Agility, applied to NeutralRelaxationFactor.
                return Math.Round((100 - NeutralRelaxationFactor) * 100);
            }
            set
            {
                if (value < 0) value = 0;
                if (value > 100) value = 100;
                this.NeutralRelaxationFactor = 100 - (value / 100);
                InvokePropertyChanged("NeutralRelaxationFactor");
                InvokePropertyChanged("NeutralAgility");
            }
        }

        /// <summary>
        /// Book: CyclicControl.Gains.ElevatorDifferential
        /// Smoothing: direct
        /// </summary>
        public double AgilityRing
        {
            get { return Converters.ConvertToQ15Percent(Instance.AgilityRing); }
            set
            {
                // Negative values are raised to 0.
                if (value < 0) value = 0;
                Instance.AgilityRing = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("AgilityRing");
            }
        }

        public bool IsRatio
        {
            get { return _isRatio; }
            set
            {
                // The flag is stored before Ratio is reassigned because the Ratio setter checks
                // IsRatio. Turning the mode on immediately rewrites each Nick value as the stored
                // ratio (1 if none is stored) times its Roll value; turning it off changes no
                // gain.
                _isRatio = value;
                if (value) Ratio = _ratio;
                InvokePropertyChanged("IsRatio");
                InvokePropertyChanged("IsNotRatio");
                InvokePropertyChanged("Ratio");
            }
        }

        public bool IsNotRatio
        {
            get { return !IsRatio; }
            set
            {
                // Delegates to IsRatio, which also raises the IsNotRatio and Ratio notifications.
                IsRatio = !value;
                InvokePropertyChanged("IsNotRatio");
                InvokePropertyChanged("Ratio");
            }
        }

        /// <summary>
        /// Book: CyclicControl.TailDragCompensation
        /// Smoothing: no
        /// </summary>
        public double TailDragCompensation
        {
            get { return Converters.ConvertToQ15Percent(Instance.TailDragCompensation); }
            set
            {
                Instance.TailDragCompensation = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("TailDragCompensation");
            }
        }

        public double? Ratio
        {
            // Null only before the setter has first run.
            get { return _ratio; }
            set
            {
                // Null is treated as 1 and negatives as 0. Example with ratio mode on and a value
                // of 0.8: RollStopGain 50 sets NickStopGain to 40, and RRange 300 sets NRange to
                // 240.
                if (value == null) value = 1;
                if (value < 0) value = 0;
                if (IsRatio)
                {
                    // The Nick setters do not call back into Ratio, so these eight writes cannot
                    // recurse.
                    NickDerivativeGain = value.Value * RollDerivativeGain;
                    NickFeedForwardGain = value.Value * RollFeedForwardGain;
                    NickIntegralGain = value.Value * RollIntegralGain;
                    NickProportionalGain = value.Value * RollProportionalGain;
                    NickDynamicIntegralGain = value.Value * RollDynamicIntegralGain;
                    NickDynamicProportionalGain = value.Value * RollDynamicProportionalGain;
                    NickStopGain = value.Value * RollStopGain;
                    NRange = value.Value * RRange;
                }
                // The ratio is stored even when ratio mode is off, so turning the mode on later
                // applies it.
                _ratio = value;
                InvokePropertyChanged("Ratio");
            }
        }

        private double? FindRatio()
        {
            // One quotient per linked pair, in display units. A pair where both sides are 0 gives
            // NaN, which the comparison ignores; a nonzero Nick over a zero Roll gives an
            // infinity, which differs from any finite reference and so makes the result null.
            List<double> l = new List<double>
                                 {
                                     NickProportionalGain/RollProportionalGain,
                                     NickIntegralGain/RollIntegralGain,
                                     NickDerivativeGain/RollDerivativeGain,
                                     NickFeedForwardGain/RollFeedForwardGain,
                                     NickDynamicIntegralGain/RollDynamicIntegralGain,
                                     NickDynamicProportionalGain/RollDynamicProportionalGain,
                                     NickStopGain/RollStopGain,
                                     NRange/RRange
                                 };
            // The tolerance applies to the quotients, not to the gains themselves.
            return FindRatio(l, 0.001);
        }

        private double? FindRatio(List<double> liste, double epsilon)
        {
            // The sign of epsilon is ignored.
            epsilon = Math.Abs(epsilon);
            //we check if at least one non empty entry exists to check
            if (liste == null || !liste.Any()) return null;
            //we take the first non NaN as reference
            double reference = liste.Any(d => !double.IsNaN(d)) ? liste.First(d => !double.IsNaN(d)) : 1;
            //we check if at least one entry does not verify DELTA condition versus first
            if (liste.Any(d => !double.IsNaN(d) && Math.Abs(d - reference) > epsilon)) return null;
            // The first valid entry is the reference, so tolerance is measured against it rather
            // than against a mean: [0.8, 0.8009] returns 0.8, [0.8, 0.8011] returns null, and a
            // list of only NaN returns the fallback 1 because no entry can disagree with it.
            return reference;
        }

        public override void Dispose()
        {

        }

        public override void ForceRefresh()
        {
            // Re-detects ratio mode from the current model values. When no common ratio is found,
            // IsRatio is cleared first, so the following Ratio = null only stores 1 and leaves the
            // gains alone.
            double? d = FindRatio();
            if (d != null)
            {
                IsRatio = true;
                Ratio = d.Value;
            }
            else
            {
                IsRatio = false;
                Ratio = null;
            }
            // Every bound property is notified so that bindings read the model again.
            InvokePropertyChanged("RollProportionalGain");
            InvokePropertyChanged("RollIntegralGain");
            InvokePropertyChanged("RollDerivativeGain");
            InvokePropertyChanged("RollFeedForwardGain");
            InvokePropertyChanged("RRange");
            InvokePropertyChanged("Ratio");
            InvokePropertyChanged("IsRatio");
            InvokePropertyChanged("IsNotRatio");
            InvokePropertyChanged("NickProportionalGain");
            InvokePropertyChanged("NickIntegralGain");
            InvokePropertyChanged("NickDerivativeGain");
            InvokePropertyChanged("NickFeedForwardGain");
            InvokePropertyChanged("NRange");
            InvokePropertyChanged("MaxIntegral");
            InvokePropertyChanged("RelaxationFactor");
            InvokePropertyChanged("NickDynamicIntegralGain");
            InvokePropertyChanged("RollDynamicIntegralGain");
            InvokePropertyChanged("NickDynamicProportionalGain");
            InvokePropertyChanged("RollDynamicProportionalGain");
            InvokePropertyChanged("Agility");
            InvokePropertyChanged("TailDragCompensation");
            InvokePropertyChanged("AgilityRing");
            InvokePropertyChanged("CyclicGain");
        }

        public void ClearCache()
        {
            // Forwards to the model's own cache reset.
            Instance.ClearCache();
        }

        public BrainViewModel getBrain
        {
            get { return _brain; }
        }
    }
}
