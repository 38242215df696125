/*
 * Exposes a Ccpm model's mixing settings for binding: four servo angles, cyclic rotation, ring,
 * roll, nick and pitch mixes, each converted between the model's stored values and doubles by the
 * Converters helpers. Setters clamp input to fixed ranges before writing, then raise notices for
 * the property and for every value derived from it, such as the virtual servo angles, the averaged
 * cyclic mix and the warning colours. The pitch mix keeps its magnitude in the view and its sign
 * in the model, where a negative value marks trailing edge. The parent BrainViewModel supplies the
 * servo throws for the two H390 values.
 */
using System;
using System.Windows.Media;
using SolvoNia.Models.Common;


namespace SolvoNia.ViewModels.Common
{
    public class CcpmViewModel : ViewModelBase<Models.Ccpm>
    {
        /// <summary>
        /// Cached sign of the stored pitch mix, refreshed only when TrailingEdge is read or set,
        /// and used by the PitchMix setter to decide whether to store a negative value.
        /// </summary>
        private bool _trailingedge;
        /// <summary>
        /// Starts true, so the virtual servo angles include the cyclic rotation until the view
        /// turns it off.
        /// </summary>
        private bool _includeRotation = true;
        private readonly BrainViewModel _parent;
        public CcpmViewModel(Models.Ccpm instance, BrainViewModel parent)
            : base(instance)
        {
            _parent = parent;
        }

        /// <summary>
        /// Setting an angle also announces the matching virtual angle, because that value is this
        /// angle plus the rotation.
        /// </summary>
        public double Servo1Angle
        {
            get
            {
                return Converters.ConvertToQ15Angle(Instance.Servo1Angle);
            }
            set
            {
                Instance.Servo1Angle = Converters.ConvertFromQ15Angle(value);
                InvokePropertyChanged("Servo1Angle");
                InvokePropertyChanged("VirtualServo1Angle");
            }
        }
        public double Servo2Angle
        {
            get
            {
                return Converters.ConvertToQ15Angle(Instance.Servo2Angle);
            }
            set
            {
                Instance.Servo2Angle = Converters.ConvertFromQ15Angle(value);
                InvokePropertyChanged("Servo2Angle");
                InvokePropertyChanged("VirtualServo2Angle");
            }
        }
        public double Servo3Angle
        {
            get
            {
                return Converters.ConvertToQ15Angle(Instance.Servo3Angle);
            }
            set
            {
                Instance.Servo3Angle = Converters.ConvertFromQ15Angle(value);
                InvokePropertyChanged("Servo3Angle");
                InvokePropertyChanged("VirtualServo3Angle");
            }
        }
        public double Servo0Angle
        {
            get
            {
                return Converters.ConvertToQ15Angle(Instance.Servo0Angle);
            }
            set
            {
                Instance.Servo0Angle = Converters.ConvertFromQ15Angle(value);
                InvokePropertyChanged("Servo0Angle");
                InvokePropertyChanged("VirtualServo0Angle");
            }
        }

        /// <summary>
        /// Angle with the cyclic rotation added when IncludeRotation is on; servo angle 10 with
        /// rotation 5 gives 15, or 10 with rotation off.
        /// </summary>
        public double VirtualServo1Angle
        {
            get { return Servo1Angle + (IncludeRotation ? CyclicRotation : 0); }
        }
        public double VirtualServo2Angle
        {
            get { return Servo2Angle + (IncludeRotation ? CyclicRotation : 0); }
        }
        public double VirtualServo3Angle
        {
            get { return Servo3Angle + (IncludeRotation ? CyclicRotation : 0); }
        }
        public double VirtualServo0Angle
        {
            get { return Servo0Angle + (IncludeRotation ? CyclicRotation : 0); }
        }


        /// <summary>
        /// Setter clamps to 50..100 before conversion, so 40 is stored as 50 and 120 as 100.
        /// </summary>
        public double CyclicRing
        {
            get { return Converters.ConvertToQ15Percent(Instance.CyclicRing); }
            set
            {
                if (value < 50)
                {
                    value = 50;
                }
                else if (value > 100)
                {
                    value = 100;
                }
                
                Instance.CyclicRing = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("CyclicRing");
            }
        }

        /// <summary>
        /// Getter drops the sign so the view always shows a positive magnitude; the trailing-edge
        /// sign lives only in the stored value.
        /// </summary>
        public double PitchMix
        {
            get { return Math.Abs(Converters.ConvertToQ15Percent(Instance.PitchMix)); }
            set
            {
                // Input is clamped to 20..60, so a negative entry becomes 20; e.g. 70 becomes 60,
                // and with trailing edge set it is stored as -60.
                if (value < 20)
                {
                    value = 20;
                }
                else if (value > 60)
                {
                    value = 60;
                }

                // Depends on _trailingedge, which matches the model only after TrailingEdge has
                // been read or set at least once.
                if (_trailingedge)
                {
                    value = -Math.Abs(value);
                }
                
                Instance.PitchMix = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("PitchMix");
                InvokePropertyChanged("PitchMixVariationColor");
            }
        }

        public bool TrailingEdge
        {
            get
            {
                _trailingedge = ((Instance.PitchMix) < 0) ? true : false;
                return _trailingedge;
            }
            set
            {
                _trailingedge = value;
                // Flips only the sign of the stored mix and keeps its magnitude, so toggling
                // leaves the PitchMix value the view shows unchanged.
                Instance.PitchMix = (value == true) ? (short)-Math.Abs(Instance.PitchMix) : (short)Math.Abs(Instance.PitchMix);
                InvokePropertyChanged("PitchMix");
                InvokePropertyChanged("TrailingEdge");
            }
        }

        /// <summary>
        /// Clamped to 25..65; a change also moves the averaged CyclicMix and its colour, so those
        /// are announced too.
        /// </summary>
        public double RollMix
        {
            get { return Converters.ConvertToQ15Percent(Instance.RollMix); }
            set
            {
                if (value < 25)
                {
                    value = 25;
                }
                else if (value > 65)
                {
                    value = 65;
                }

                Instance.RollMix = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("RollMix");
                InvokePropertyChanged("CyclicMix");
                InvokePropertyChanged("CyclicMixVariationColor");
            }
        }
        public double NickMix
        {
            get { return Converters.ConvertToQ15Percent(Instance.NickMix); }
            set
            {
                
                if (value < 25)
                {
                    value = 25;
                }
                else if (value > 65)
                {
                    value = 65;
                }

                Instance.NickMix = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("NickMix");
                InvokePropertyChanged("CyclicMix");
                InvokePropertyChanged("CyclicMixVariationColor");
            }
        }
        /// <summary>
        /// Average of nick and roll, e.g. nick 40 and roll 60 give 50; it has no setter, so the two
        /// mix setters raise its notices.
        /// </summary>
        public double CyclicMix
        {
            get 
            {
                return (NickMix + RollMix) / 2d;
            }
        }
        /// <summary>
        /// Setter skips the virtual angle notices when rotation is excluded, because the virtual
        /// angles then do not depend on it.
        /// </summary>
        public double CyclicRotation
        {
            get { return Converters.ConvertToQ15Angle(Instance.CyclicRotation); }
            set
            {
                Instance.CyclicRotation = Converters.ConvertFromQ15Angle(value);
                InvokePropertyChanged("CyclicRotation");
                if (!IncludeRotation) return;
                InvokePropertyChanged("VirtualServo0Angle");
                InvokePropertyChanged("VirtualServo1Angle");
                InvokePropertyChanged("VirtualServo2Angle");
                InvokePropertyChanged("VirtualServo3Angle");
            }
        }

        public bool IncludeRotation
        {
            get { return _includeRotation; }
            set
            {
                _includeRotation = value;
                InvokePropertyChanged("IncludeRotation");
                InvokePropertyChanged("VirtualServo0Angle");
                InvokePropertyChanged("VirtualServo1Angle");
                InvokePropertyChanged("VirtualServo2Angle");
                InvokePropertyChanged("VirtualServo3Angle");
            }
        }
        

        public override void Dispose()
        {
        }

        /// <summary>
        /// Announces every bindable value, derived and H390 ones included, so views re-read all of
        /// them after the model changed elsewhere.
        /// </summary>
        public override void ForceRefresh()
        {
            InvokePropertyChanged("RollMix");
            InvokePropertyChanged("NickMix");
            InvokePropertyChanged("PitchMix");
            InvokePropertyChanged("CyclicMix");
            InvokePropertyChanged("Servo0Angle");
            InvokePropertyChanged("Servo1Angle");
            InvokePropertyChanged("Servo2Angle");
            InvokePropertyChanged("Servo3Angle");
            InvokePropertyChanged("CyclicRotation");
            InvokePropertyChanged("IncludeRotation");
            InvokePropertyChanged("VirtualServo0Angle");
            InvokePropertyChanged("VirtualServo1Angle");
            InvokePropertyChanged("VirtualServo2Angle");
            InvokePropertyChanged("VirtualServo3Angle");
            InvokePropertyChanged("CyclicRing");
            InvokePropertyChanged("CyclicMixVariationColor");
            InvokePropertyChanged("PitchMixVariationColor");
            InvokePropertyChanged("TrailingEdge");
            InvokePropertyChanged("PitchMixH390");
            InvokePropertyChanged("CyclicMixH390");
        }

        public Brush CyclicMixVariationColor
        {
            // Red when the rounded cyclic mix is below 30 or above 55, black otherwise; a new
            // brush is built on each read.
            get { return new SolidColorBrush(Math.Round(CyclicMix, 0) < 30 ? Colors.Red : (Math.Round(CyclicMix, 0) > 55 ? Colors.Red : Colors.Black)); }
        }

        public Brush PitchMixVariationColor
        {
            // Red when the rounded pitch magnitude is below 25 or above 50; the setter allows
            // 20..60, so both ends of that range show red.
            get { return new SolidColorBrush((Math.Round(PitchMix, 0) < 25 ? Colors.Red : (Math.Round(PitchMix, 0) > 50 ? Colors.Red : Colors.Black))); }
        }

        public BrainViewModel getBrain
        {
            get { return _parent; }
        }

        public void ClearCache()
        {
            Instance.ClearCache();
        }

        /// <summary>
        /// Mean of the absolute negative and positive throws of cyclic servo 3, divided by 7 and
        /// rounded; throws -70 and 70 give 140 / 2 / 7 = 10.
        /// </summary>
        public double PitchMixH390
        {
            get
            {
                return Math.Round((Math.Abs(_parent.Common.Servos.Cyclic3Servo.ThrowNeg)
                                   + Math.Abs(_parent.Common.Servos.Cyclic3Servo.ThrowPos)) / 2d / 7d, 0);
            }
        }

        /// <summary>
        /// Same calculation over both throws of cyclic servos 1 and 2: the four absolute values are
        /// averaged, divided by 7 and rounded, so all four at 56 give 8.
        /// </summary>
        public double CyclicMixH390
        {
            get
            {
                return Math.Round((Math.Abs(_parent.Common.Servos.Cyclic1Servo.ThrowNeg)
                                 + Math.Abs(_parent.Common.Servos.Cyclic1Servo.ThrowPos) 
                                 + Math.Abs(_parent.Common.Servos.Cyclic2Servo.ThrowNeg)
                                 + Math.Abs(_parent.Common.Servos.Cyclic2Servo.ThrowPos)) / 4d / 7d, 0);
            }
        }
    }
}
