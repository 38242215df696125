/*
 * Exposes a bank's stick input settings for binding by converting raw model integers to displayed
 * numbers and back. Acceleration, expo, deadband and antigravity go through Converters' Q15
 * percent conversion; all except the accelerations are clamped first, expo to ±50, deadbands to
 * 0..10 and antigravity to 0..50. The two dynamic settings instead use a linear map between a raw
 * range of 400..2000 and a display range of 0..100, kept in ConvertToDynamics and
 * ConvertFromDynamics. Each setter writes straight into the model and then notifies its own
 * property. ForceRefresh re-raises the notifications so bindings re-read the model.
 */
#region

using SolvoNia.Models.Bank;

#endregion

namespace SolvoNia.ViewModels.Bank
{
    public class InputViewModel : ViewModelBase<Input>
    {
        /// <summary>
        /// Raw range of the dynamic settings: DynamicsMin maps to 0, DynamicsMax maps to
        /// DynamicsRatio, and 1600 raw units span the whole scale.
        /// </summary>
        private const double DynamicsMin = 400;
        private const double DynamicsMax = 2000;
        private const double DynamicsRatio = 100;

        public InputViewModel(Input instance)
            : base(instance)
        {
        }

        /// <summary>
        /// No clamp is applied to the acceleration values; the percent goes straight through the
        /// Q15 conversion.
        /// </summary>
        public double RollAcceleration
        {
            get { return Converters.ConvertToQ15Percent(Instance.RollAcceleration); }
            set
            {
                Instance.RollAcceleration = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("RollAcceleration");
            }
        }

        public double NickAcceleration
        {
            get { return Converters.ConvertToQ15Percent(Instance.NickAcceleration); }
            set
            {
                Instance.NickAcceleration = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("NickAcceleration");
            }
        }

        public double TailAcceleration
        {
            get { return Converters.ConvertToQ15Percent(Instance.TailAcceleration); }
            set
            {
                Instance.TailAcceleration = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("TailAcceleration");
            }
        }

        public double PitchAcceleration
        {
            get { return Converters.ConvertToQ15Percent(Instance.PitchAcceleration); }
            set
            {
                Instance.PitchAcceleration = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("PitchAcceleration");
            }
        }

        public double RollExpo
        {
            get { return Converters.ConvertToQ15Percent(Instance.RollExpo); }
            set
            {
                // Expo is limited to -50..50 percent before encoding, for each of the four axes.
                if (value < -50) value = -50;
                if (value > 50) value = 50;
                Instance.RollExpo = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("RollExpo");
            }
        }

        public double NickExpo
        {
            get { return Converters.ConvertToQ15Percent(Instance.NickExpo); }
            set
            {
                if (value < -50) value = -50;
                if (value > 50) value = 50;
                Instance.NickExpo = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("NickExpo");
            }
        }

        public double TailExpo
        {
            get { return Converters.ConvertToQ15Percent(Instance.TailExpo); }
            set
            {
                if (value < -50) value = -50;
                if (value > 50) value = 50;
                Instance.TailExpo = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("TailExpo");
            }
        }

        public double PitchExpo
        {
            get { return Converters.ConvertToQ15Percent(Instance.PitchExpo); }
            set
            {
                if (value < -50) value = -50;
                if (value > 50) value = 50;
                Instance.PitchExpo = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("PitchExpo");
            }
        }

        public double CyclicStickDeadband
        {
            get { return Converters.ConvertToQ15Percent(Instance.CyclicStickDeadBand); }
            set
            {
                // Deadbands are limited to 0..10 percent.
                if (value < 0) value = 0;
                if (value > 10) value = 10;
                Instance.CyclicStickDeadBand = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("CyclicStickDeadband");
            }
        }

        public double TailStickDeadband
        {
            get { return Converters.ConvertToQ15Percent(Instance.TailStickDeadBand); }
            set
            {
                if (value < 0) value = 0;
                if (value > 10) value = 10;
                Instance.TailStickDeadBand = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("TailStickDeadband");
            }
        }

        public double Antigravity
        {
            get { return Converters.ConvertToQ15Percent(Instance.Antigravity); }
            set
            {
                // Antigravity is limited to 0..50 percent.
                if (value < 0) value = 0;
                if (value > 50) value = 50;
                Instance.Antigravity = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("Antigravity");
            }
        }

        /// <summary>
        /// Linear map from raw to display: (raw - 400) * 100 / 1600. For example, raw 1200 gives 50
        /// and raw 2000 gives 100.
        /// </summary>
        private double ConvertToDynamics(short value)
        {
            return (value - DynamicsMin)*DynamicsRatio/1600;
        }

        private short ConvertFromDynamics(double value)
        {
            // Inverse map, then clamp to 400..2000; the cast truncates any fraction. For example,
            // 50 gives 50*16 + 400 = 1200, and -10 clamps to 400.
            double res = value*1600/DynamicsRatio + DynamicsMin;
            if (res < DynamicsMin) res = DynamicsMin;
            else if (res > DynamicsMax) res = DynamicsMax;
            return (short) res;
        }

        public double TailDynamic
        {
            get
            {
                // A raw 0 is shown as 0 instead of being mapped, which would give -25. Writing 0
                // back stores 400, not 0.
                return Instance.TailDynamic == 0 ? 0 : ConvertToDynamics(Instance.TailDynamic);
            }
            set
            {
                Instance.TailDynamic = ConvertFromDynamics(value);
                InvokePropertyChanged("TailDynamic");
            }
        }

        public double CyclicDynamic
        {
            get { return ConvertToDynamics(Instance.CyclicDynamic); }
            set
            {
                Instance.CyclicDynamic = ConvertFromDynamics(value);
                InvokePropertyChanged("CyclicDynamic");
            }
        }

        #region NotifyChange summary

        public override void Dispose()
        {
        }

        public override void ForceRefresh()
        {
            InvokePropertyChanged("CyclicStickDeadband");
            InvokePropertyChanged("TailStickDeadband");
            InvokePropertyChanged("RollExpo");
            InvokePropertyChanged("NickExpo");
            InvokePropertyChanged("TailExpo");
            InvokePropertyChanged("PitchExpo");
            InvokePropertyChanged("RollAcceleration");
            InvokePropertyChanged("NickAcceleration");
            InvokePropertyChanged("TailAcceleration");
            InvokePropertyChanged("PitchAcceleration");
            InvokePropertyChanged("CyclicDynamic");
            InvokePropertyChanged("TailDynamic");
            InvokePropertyChanged("RxType");
            InvokePropertyChanged("ThrottleChannel");
            InvokePropertyChanged("RollChannel");
            InvokePropertyChanged("NickChannel");
            InvokePropertyChanged("TailChannel");
            InvokePropertyChanged("GainChannel");
            InvokePropertyChanged("PitchChannel");
            InvokePropertyChanged("AuxChannel");
            InvokePropertyChanged("Antigravity");
        }

        #endregion

        /// <summary>
        /// Passes the cache reset straight to the model's Input instance.
        /// </summary>
        public void ClearCache()
        {
            Instance.ClearCache();
        }
    }
}
