/*
 * Exposes one servo's neutral and throw settings for binding, with servo type and limits derived
 * from the stored neutral. Raw model values count thirds of the displayed time, and the sign of
 * the raw ThrowPos holds the reverse flag. Setting Neutral re-clamps both throws between MinThrow
 * and MaxThrow, which themselves depend on Neutral and ServoType. Choosing a type writes a preset
 * neutral and throws, and for servo number 4 or a motor-driven tail also sets the parent's tail
 * frequency and icon. Most setters then ask the optional parent ServosViewModel to RefreshMins.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows.Media;
using SolvoNia.Models.Common;
using SolvoNia.Resources;

#endregion

namespace SolvoNia.ViewModels.Common
{
    public class ServoViewModel : ViewModelBase<Servo>
    {
        /// <summary>
        /// MinUpTime is added to the neutral and largest throw in MaxFrequency, is the lowest throw
        /// while a servo is present, and is subtracted from Neutral to give MaxThrow.
        /// </summary>
        public const double Step = 4;
        public const double MinUpTime = 70;
        public const double MinDownTime = 70;
        private readonly ServosViewModel _parent;
        private int _servonumber;

        /// <summary>
        /// Display names for the selectable types; ServoTypeNames may remove Gyro from this
        /// per-instance dictionary.
        /// </summary>
        private readonly IDictionary<ServoType, string> _servoTypeNames = new Dictionary<ServoType, string>
                                                                              {
                                                                                  {ServoType.NoServo, Resource.NoServo},
                                                                                  {ServoType.Standard, Resource.StdServos},
                                                                                  {ServoType.Gyro, Resource.FastServo}
                                                                              };

        /// <summary>
        /// Same names plus the motor-driven tail type, which ServoTailTypeNames may remove for some
        /// unit types.
        /// </summary>
        private readonly IDictionary<ServoType, string> _servoTailTypeNames = new Dictionary<ServoType, string>
                                                                              {
                                                                                  {
                                                                                      ServoType.NoServo, Resource.NoServo
                                                                                  },
                                                                                  {
                                                                                      ServoType.Standard,
                                                                                      Resource.StdServos
                                                                                  },
                                                                                  {
                                                                                      ServoType.Gyro,
                                                                                      Resource.FastServo
                                                                                  },
                                                                                  {
                                                                                      ServoType.TailMotorDriven,
                                                                                      Resource.TailMotorDrivenServo
                                                                                  }
                                                                              };

        #region Conversion

        private static double ConvertToTime(ushort value)
        {
            // Raw units are thirds of the displayed time: raw 4560 gives 1520.
            return value/3.0;
        }

        private static double ConvertToTime(short value)
        {
            return value/3.0;
        }

        private static short ConvertTimeToShort(double value)
        {
            // The clamp to ±10000 keeps the product within a short: 10000*3 = 30000.
            if (value < -10000)
                value = -10000;
            else if (value > 10000) value = 10000;
            return (short) (value*3);
        }

        private static ushort ConvertTimeToUShort(double value)
        {
            if (value < 0)
                value = 0;
            // The clamp to 0..20000 keeps the product within a ushort: 20000*3 = 60000.
            if (value > 20000)
                value = 20000;
            return (ushort) (value*3);
        }

        #endregion

        #region ServoType

        public IDictionary<ServoType, string> ServoTypeNames
        {
            get
            {
                // The removal changes this instance's dictionary, so Gyro stays gone for later
                // reads of both this property and the plain dictionary.
                if (MainWindow.unitType == "BrainMicro" || MainWindow.unitType == "BrainStd")
                    _servoTypeNames.Remove(ServoType.Gyro);
                return _servoTypeNames;
            }
        }

        public IDictionary<ServoType, string> ServoTailTypeNames
        {
            get
            {
              // Developer builds keep every tail type; otherwise the listed unit types lose
              // TailMotorDriven for good in this instance.
              if (!((App) System.Windows.Application.Current).IsDevelopers)
              {
                if (MainWindow.unitType == "BrainMicro2" || MainWindow.unitType == "BrainMini2" ||
                    MainWindow.unitType == "BrainMicro" || MainWindow.unitType == "BrainStd")
                  _servoTailTypeNames.Remove(ServoType.TailMotorDriven);
              }
                return _servoTailTypeNames;
            }
        }

        public ServoType ServoType
        {
            get
            {
                // The type is derived from the neutral alone. Below 100, the neutral is also reset
                // to raw 0 in the model, without notification.
                if (Neutral < 100)
                {
                    Instance.Neutral = 0;
                    return ServoType.NoServo;
                }
                // Below 1000 counts as Gyro, exactly 1300 as TailMotorDriven, and everything else
                // as Standard. So TailMotorDriven only holds for raw 3900, which is exactly what
                // the preset writes.
                return Neutral < 1000 ? ServoType.Gyro : Neutral == 1300 ? ServoType.TailMotorDriven : ServoType.Standard;
            }
            set
            {
                switch (value)
                {
                        case ServoType.NoServo:
                        // Neutral is written first, so its setter re-clamps the throws against
                        // limits for the new type; the throws that follow already fit.
                        Neutral = 0;
                        ThrowNeg = 0;
                        ThrowPos = 0;
                        Reverse = false;
                        break;
                    case ServoType.Standard:
                        // Servo number 4 gets narrower throws plus the parent tail frequency and
                        // icon for a standard tail servo. Other servos get ±700.
                        if (_servonumber != 4)
                        {
                            Neutral = 1520;
                            ThrowNeg = 700;
                            ThrowPos = 700;
                        }
                        else
                        {
                            Neutral = 1520;
                            ThrowNeg = 350;
                            ThrowPos = 350;
                            if (_parent != null) _parent.TailServoFrequency = 333;
                            if (_parent != null) _parent.TailServoIcon = (int)Presets.TailServos.Tail_Dig;
                        }
                        // Assigns the parent's cyclic frequency to itself, so the value passes
                        // through that setter again after the neutral has changed.
                        if (_parent != null) _parent.CyclicServosFrequency = _parent.CyclicServosFrequency;
                        break;
                    case ServoType.Gyro:
                        // Servo number 4 gets ±150 with the parent's 560 tail frequency and icon;
                        // other servos get ±350. For a 760 neutral, MaxThrow is 690, so both fit.
                        if (_servonumber == 4)
                        {
                            Neutral = 760;
                            ThrowNeg = 150;
                            ThrowPos = 150;
                            if (_parent != null) _parent.TailServoFrequency = 560;
                            if (_parent != null) _parent.TailServoIcon = (int)Presets.TailServos.Tail_HESpe;
                        }
                        else
                        {
                            Neutral = 760;
                            ThrowNeg = 350;
                            ThrowPos = 350;
                        }
                        if (_parent != null) _parent.CyclicServosFrequency = _parent.CyclicServosFrequency;
                        break;
                    case ServoType.TailMotorDriven:
                        // The throws are uneven, 200 and 600, and both stay under the MaxThrow of
                        // 1230 for this neutral.
                        Neutral = 1300;
                        ThrowNeg = 200;
                        ThrowPos = 600;
                        if (_parent != null) _parent.TailServoFrequency = 333;
                        if (_parent != null) _parent.TailServoIcon = (int)Presets.TailServos.Tail_Motor;
                        break;
                }
                // The neutral limits depend on the type and are re-notified after the preset is
                // written.
                InvokePropertyChanged("MinNeutral");
                InvokePropertyChanged("MaxNeutral");
            }
        }

        public double NeutralVariation
        {
            get
            {
                if (ServoType == ServoType.NoServo) return 0;
                // The reference is each type's preset neutral. For example, a Standard servo at
                // 1600 gives +80, or -80 when Reverse is set.
                var refnuetral = ServoType == ServoType.Standard ? 1520 : ServoType == ServoType.TailMotorDriven ? 1300 : 760;
                var ecart = Neutral - refnuetral;
                return ecart * (Reverse ? -1 : 1);
            }
        }

        public Brush NeutralVariationColor
        {
            get
            {
                // Red marks a neutral more than 120 away from the reference in either direction.
                return new SolidColorBrush(Math.Abs(NeutralVariation) <= 120 ? Colors.Black : Colors.Red);
            }
        }

        #endregion

        #region Neutral

        /// <summary>
        /// These bounds line up with the ServoType getter, where Gyro covers neutrals up to 999 and
        /// the other types start at 1000.
        /// </summary>
        public double MinNeutral
        {
            get
            {
                switch (ServoType)
                {
                    case ServoType.NoServo:
                        return 0;
                    case ServoType.Standard:
                    case ServoType.TailMotorDriven:
                        return 1000;
                    case ServoType.Gyro:
                        return 141;
                    default:
                        return 0;
                }
            }
        }

        public double MaxNeutral
        {
            get
            {
                switch (ServoType)
                {
                    case ServoType.NoServo:
                        return 0;
                    case ServoType.Standard:
                    case ServoType.TailMotorDriven:
                        return 2000;
                    case ServoType.Gyro:
                        return 999;
                    default:
                        return 0;
                }
            }
        }

        #endregion constructor

        public ServoViewModel(Servo instance, int ServoNumber, ServosViewModel parent = null)
            : base(instance)
        {
            _parent = parent;
            _servonumber = ServoNumber;
        }

        #region Calcul

        /// <summary>
        /// The largest pulse is MinUpTime + Neutral + the larger throw, with ThrowPos counted as at
        /// least 700. For example, 70 + 1520 + 700 = 2290 gives 1e6/2290 ≈ 436.7.
        /// </summary>
        public double MaxFrequency
        {
            get
            {
                var maxExc =
                    MinUpTime + Neutral +
                    Math.Max(ThrowNeg, ThrowPos > 700 ? ThrowPos : 700); // La valeur min de ThrowPos est 700µs
                return maxExc == 0 ? 0 : 1e6/maxExc;
            }
        }

        #endregion Calcul

        #region Time

        public double
            Neutral
        {
            get { return ConvertToTime(Instance.Neutral); }
            set
            {
                // Only an upper bound is applied here; ConvertTimeToUShort raises negatives to 0,
                // and values under 100 turn the servo into NoServo on the next read.
                if (value > 2000) value = 2000;
                Instance.Neutral = ConvertTimeToUShort(value);
                InvokePropertyChanged("ServoType");
               
                // The throws are re-clamped after the neutral changes, because MaxThrow is Neutral
                // minus MinUpTime. For example, moving a Gyro neutral to 500 caps both throws at
                // 430.
                if (ThrowPos > MaxThrow) ThrowPos = MaxThrow;
                if (ThrowNeg > MaxThrow) ThrowNeg = MaxThrow;
                if (ThrowNeg < MinThrow) ThrowNeg = MinThrow;
                if (ThrowPos < MinThrow) ThrowPos = MinThrow;
                InvokePropertyChanged("MinThrow");
                InvokePropertyChanged("MaxThrow");
                InvokePropertyChanged("MinNeutral");
                InvokePropertyChanged("MaxNeutral");
                InvokePropertyChanged("NeutralVariation");
                InvokePropertyChanged("NeutralVariationColor");
                InvokePropertyChanged("Neutral");
                // The parent is optional, as with a servo built without one, so each call to it is
                // guarded.
                if (_parent != null) _parent.RefreshMins();
            }
        }

        public double ThrowPos
        {
            // The getter returns the magnitude, because the sign of the raw ThrowPos stores
            // Reverse.
            get { return ConvertToTime(Math.Abs(Instance.ThrowPos)); }
            set
            {
                if (value > MaxThrow) value = MaxThrow;
                if (value < MinThrow) value = MinThrow;
                // The existing sign is kept, so changing the throw never flips the reverse state.
                Instance.ThrowPos = ConvertTimeToShort(value*(Instance.ThrowPos < 0 ? -1 : 1));
                InvokePropertyChanged("ThrowPos");
                if (_parent != null) _parent.RefreshMins();
            }
        }

        public double ThrowNeg
        {
            get { return ConvertToTime(Math.Abs(Instance.ThrowNeg)); }
            set
            {
                if (value > MaxThrow) value = MaxThrow;
                if (value < MinThrow) value = MinThrow;
                // The sign of the raw ThrowNeg is kept the same way as for ThrowPos.
                Instance.ThrowNeg = ConvertTimeToShort(value*(Instance.ThrowNeg < 0 ? -1 : 1));
                InvokePropertyChanged("ThrowNeg");
                if (_parent != null) _parent.RefreshMins();
            }
        }

        public bool Reverse
        {
            get { return Instance.ThrowPos < 0; }
            set
            {
                // Swaps the two throw magnitudes and gives both the sign for the new state. For
                // example, throws 700/500 not reversed become ThrowPos -500 and ThrowNeg -700 when
                // reversed.
                var temp = (short) (Math.Abs(Instance.ThrowPos)*(value ? -1 : 1));
                Instance.ThrowPos = (short) (Math.Abs(Instance.ThrowNeg)*(value ? -1 : 1));
                Instance.ThrowNeg = temp;
                InvokePropertyChanged("Reverse");
                InvokePropertyChanged("NeutralVariation");
                InvokePropertyChanged("NeutralVariationColor");
              
                InvokePropertyChanged("ThrowNeg");
                InvokePropertyChanged("ThrowPos");
                if (_parent != null) _parent.RefreshMins();
            }
        }

        public double MaxThrow
        {
            get
            {
                // The throw may not exceed the neutral minus MinUpTime, bounded to 0..10000. For
                // example, Neutral 760 gives 690, and Neutral 0 gives 0.
                var maxThrow = Neutral - MinUpTime;
                if (maxThrow > 10000) maxThrow = 10000;
                if (maxThrow < 0) maxThrow = 0;
                return maxThrow;
            }
        }

        public double MinThrow
        {
            // With no servo, the lower bound drops to 0 so the NoServo preset can store zero
            // throws.
            get { return ServoType != ServoType.NoServo ? MinUpTime : 0; }
        }

        #endregion

        #region get & set

        /// <summary>
        ///     Release resources.
        /// </summary>
        public override void Dispose()
        {
        }

        /// <summary>
        ///     Force raising change events on each property setters, the purpose is mainly to refresh bindings.
        /// </summary>
        public override void ForceRefresh()
        {
            // Re-raises every dependent property and then asks the parent to recompute its
            // minimums, as the individual setters do.
            InvokePropertyChanged("Neutral");
            InvokePropertyChanged("ThrowPos");
            InvokePropertyChanged("ThrowNeg");
            InvokePropertyChanged("MaxThrow");
            InvokePropertyChanged("MinThrow");
            InvokePropertyChanged("MaxNeutral");
            InvokePropertyChanged("MinNeutral");
            InvokePropertyChanged("Reverse");
            InvokePropertyChanged("MaxFrequency");
            InvokePropertyChanged("ServoType");
            if (_parent != null) _parent.RefreshMins();
        }

        #endregion
    }
}
