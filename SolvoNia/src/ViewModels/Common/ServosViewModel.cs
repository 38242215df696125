/*
 * Exposes a Servos model's cyclic and tail servo settings and wraps its five servo records in
 * ServoViewModel children, four cyclic and one tail. Frequencies are shown in Hz but stored as
 * periods of 3,000,000 divided by the frequency, clamped to 50..560 Hz and tied to preset icons.
 * Servo type lists are read from embedded semicolon-separated resources, and picking a type
 * applies a frequency preset through Presets on the parent's Servos view model. MaxCyclicFrequency
 * and MaxTailFrequency come from the children's limits, and RefreshMins pulls the current
 * frequencies down to them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using SolvoNia.Models.Common;


namespace SolvoNia.ViewModels.Common
{
    public class ServosViewModel : ViewModelBase<Servos>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ServoViewModel _cyclic0Servo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ServoViewModel _cyclic1Servo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ServoViewModel _cyclic2Servo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ServoViewModel _cyclic3Servo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ServoViewModel _tailServo;

        private readonly BrainViewModel _parent;
        /// <summary>
        /// Filled from the resource rows each time CyclicServoTypeNames is read; SetCyclicServoType
        /// searches it by ID.
        /// </summary>
        private List<ServoList> _cyclicservoList = new List<ServoList>();
        private List<ServoList> _tailservoList = new List<ServoList>();


        //Constants
        public const int MinLowTime = 70;
        /// <summary>
        /// Period numerator: 50 Hz is stored as 60000, 333 Hz as 9009 and 560 Hz as 5357 after
        /// truncation, which reads back as about 560.01.
        /// </summary>
        public const  double FreqRatio = 3000000d;
        //constructor
        public ServosViewModel(Servos instance, BrainViewModel parent)
            : base(instance)
        {
            // Servo4 goes to the tail wrapper and Servo0 to Servo3 to the cyclic ones; each child
            // gets its index and this object as parent.
            _tailServo = new ServoViewModel(instance.Servo4, 4, this);
            _cyclic0Servo = new ServoViewModel(instance.Servo0, 0, this);
            _cyclic1Servo = new ServoViewModel(instance.Servo1, 1, this);
            _cyclic2Servo = new ServoViewModel(instance.Servo2, 2, this);
            _cyclic3Servo = new ServoViewModel(instance.Servo3, 3, this);
            _parent = parent;
        }


        //tail
        public double TailServoFrequency
        {
            // A zero period reads as 0 Hz instead of dividing by zero.
            get { return (Instance.TailServoPeriod == 0) ? 0 : FreqRatio / Instance.TailServoPeriod; }
            set
            {
                // The 50 Hz floor keeps 3000000 / value at or below 60000, inside the ushort range
                // of the stored period.
                if (value < 50) value = 50;
                if (value > 560) value = 560;
                // Only when the tail icon is already one of the two specific presets is it
                // switched: exactly 333 selects Tail_Spe, and 560, including any input clamped to
                // 560, selects Tail_HESpe.
                if ((TailServoIcon == (int)Presets.TailServos.Tail_Spe) || (TailServoIcon == (int)Presets.TailServos.Tail_HESpe))
                {
                    if (value == 333)
                        TailServoIcon = (int)Presets.TailServos.Tail_Spe;
                    else if (value == 560)
                        TailServoIcon = (int)Presets.TailServos.Tail_HESpe;
                }
                Instance.TailServoPeriod = (ushort)(FreqRatio / value);
                InvokePropertyChanged("TailServoFrequency");
            }

        }

        public double CyclicServosFrequency
        {
            get { return (Instance.CyclicServosPeriod == 0) ? 0 : FreqRatio / Instance.CyclicServosPeriod; }
            set
            {
                // On these unit types the 333 cap is applied before the general 50..560 clamp.
                if ((MainWindow.unitType == "BrainMicro") || (MainWindow.unitType == "BrainStd"))
                {
                    if (value > 333) value = 333;
                }
                
                if (value < 50) value = 50;
                if (value > 560) value = 560;
                // The icon changes only for the exact preset frequencies 50, 165, 333 and 560
                // after clamping; other values leave it as it was.
                if (value == 50)
                    CyclicServoIcon = (int)Presets.CyclicServos.Cyc_Ana;
                else if (value == 165)
                    CyclicServoIcon = (int)Presets.CyclicServos.Cyc_Dig;
                else if (value == 333)
                    CyclicServoIcon = (int)Presets.CyclicServos.Cyc_HEDig;
                else if (value == 560)
                    CyclicServoIcon = (int)Presets.CyclicServos.Cyc_HESpe;

                Instance.CyclicServosPeriod = (ushort)(FreqRatio / value);
                InvokePropertyChanged("CyclicServosFrequency");
            }
        }

        public ushort CyclicServoIcon
        {
            get { return Instance.CyclicServoIcon; }
            set
            {
                Instance.CyclicServoIcon = value;
                InvokePropertyChanged("CyclicServoIcon");
            }
        }

        public ushort TailServoIcon
        {
            get { return Instance.TailServoIcon; }
            set
            {
                Instance.TailServoIcon = value;
                InvokePropertyChanged("TailServoIcon");
            }
        }

        public IDictionary<ushort, string> CyclicServoTypeNames
        {
            get
            {
                // Built anew on every read: key 0 is "Not Set", each resource row adds its ID with
                // the first two fields as the name, and 65535 is "Unlisted"; a repeated ID throws
                // on Add.
                IDictionary<ushort, string> myret = new Dictionary<ushort, string>();
                myret.Add(0, "Not Set");
                var servofile = "SolvoNia.File.CyclicServoList.csv";
                using (Stream stream = Assembly.GetExecutingAssembly()
                                               .GetManifestResourceStream(servofile))
                using (StreamReader reader = new StreamReader(stream))
                {
                    var data = reader.ReadToEnd();
                    string[] memb = data.Split('\n');

                    // The last piece after splitting on newline is skipped, dropping the empty
                    // piece after a trailing newline; each row needs at least five ';' fields, the
                    // fifth being the ID.
                    for (var i = 0; i <= memb.GetUpperBound(0)-1; i++)
                    {
                        var value = memb[i].Split(';');
                        myret.Add(Convert.ToUInt16(value[4]), value[0] + " " + value[1]);
                        // Each read appends the rows again, so the list can hold repeats; Find
                        // returns the first match, and repeats carry the same data.
                        _cyclicservoList.Add(new ServoList
                                                  {
                                                      Frequence1 = Convert.ToInt32(value[2]),
                                                      Frequence2 = Convert.ToInt32(value[3]),
                                                      ID = Convert.ToInt32(value[4])
                                                  });
                    }

                }
                myret.Add(65535, "Unlisted");
                return myret;
            }
        }
        public ushort CyclicServoType
        {
            get { return Instance.CyclicServoType; }
            set
            {
                Instance.CyclicServoType = value;
                InvokePropertyChanged("CyclicServoType");
            }
        }

        /// <summary>
        /// Reads the names once if the list is empty so the list gets filled, then returns quietly
        /// for an unknown ID.
        /// </summary>
        public void SetCyclicServoType(int ID)
        {
            // The list is filled as the names are read.
            if (_cyclicservoList.Count == 0) { var names = CyclicServoTypeNames; }
            var servo = _cyclicservoList.Find(o => o.ID == ID);
            if (servo == null) return;
            // The second frequency picks a preset; any other value uses the high-end digital
            // preset and then sets that frequency through the clamped setter.
            if (servo.Frequence2 == 50) Presets.CyclicAnalog(_parent.Common.Servos);
            else if (servo.Frequence2 == 165) Presets.CyclicDigital(_parent.Common.Servos);
            else if (servo.Frequence2 == 333) Presets.CyclicHighEndDigital(_parent.Common.Servos);
            else if (servo.Frequence2 == 560) Presets.CyclicHighSpeedDigital(_parent.Common.Servos);
            else
            {
                Presets.CyclicHighEndDigital(_parent.Common.Servos);
                _parent.Common.Servos.CyclicServosFrequency = servo.Frequence2;
            }
        }


        public IDictionary<ushort, string> TailServoTypeNames
        {
            get
            {
                IDictionary<ushort, string> myret = new Dictionary<ushort, string>();
                myret.Add(0, "Not Set");
                var servofile= "SolvoNia.File.TailServoList.csv";
                using (Stream stream = Assembly.GetExecutingAssembly()
                                           .GetManifestResourceStream(servofile))
                using (StreamReader reader = new StreamReader(stream))
                {
                    var data = reader.ReadToEnd();
                    string[] memb = data.Split('\n');

                    for (var i = 0; i <= memb.GetUpperBound(0) - 1; i++)
                    {
                        var value = memb[i].Split(';');
                        myret.Add(Convert.ToUInt16(value[4]), value[0] + " " + value[1]);
                        _tailservoList.Add(new ServoList
                        {
                            Frequence1 = Convert.ToInt32(value[2]),
                            Frequence2 = Convert.ToInt32(value[3]),
                            ID = Convert.ToInt32(value[4])
                        });
                    }

                }
                myret.Add(65535, "Unlisted");
                return myret;
            }
        }
        public ushort TailServoType
        {
            get { return Instance.TailServoType; }
            set
            {
                Instance.TailServoType = value;
                InvokePropertyChanged("TailServoType");
            }
        }

        public void SetTailServoType(int ID)
        {
            // The list is filled as the names are read.
            if (_tailservoList.Count == 0) { var names = TailServoTypeNames; }
            var servo = _tailservoList.Find(o => o.ID == ID);
            if (servo == null) return;
            // Presets are matched on both frequencies; an unmatched pair falls back on the first,
            // using the digital preset for 1520 and the specific one otherwise, then sets the
            // second frequency.
            if ((servo.Frequence1 == 1520) && (servo.Frequence2 == 165)) Presets.TailDigital(_parent.Common.Servos);
            else if ((servo.Frequence1 == 760) && (servo.Frequence2 == 333)) Presets.TailSpecific(_parent.Common.Servos);
            else if ((servo.Frequence1 == 760) && (servo.Frequence2 == 560)) Presets.TailHighEndSpecific(_parent.Common.Servos);
            else
            {
                if(servo.Frequence1 == 1520)
                {
                    Presets.TailDigital(_parent.Common.Servos);
                    _parent.Common.Servos.TailServoFrequency = servo.Frequence2;
                }
                else
                {
                    Presets.TailSpecific(_parent.Common.Servos);
                    _parent.Common.Servos.TailServoFrequency = servo.Frequence2;
                }
                
            }
        }

        public ServoViewModel TailServo
        {
            get { return _tailServo; }
        }

        // Cyclic servo access
        public ServoViewModel Cyclic0Servo
        {
            get { return _cyclic0Servo; }
        }
        public ServoViewModel Cyclic1Servo
        {
            get { return _cyclic1Servo; }
        }
        public ServoViewModel Cyclic2Servo
        {
            get { return _cyclic2Servo; }
        }
        public ServoViewModel Cyclic3Servo
        {
            get { return _cyclic3Servo; }
        }

        public double MaxCyclicFrequency
        {
            get
            {
                if (_parent.ModelType == ModelType.Heli4Servos)
                {
                    // For four-servo models servo 0 counts only when its limit is within 50..560,
                    // else 560 stands in; 560 is also a fixed ceiling. Limits 600, 400, 333, 500
                    // give 333.
                    var list = new List<double> { (Cyclic0Servo.MaxFrequency >= 50 && Cyclic0Servo.MaxFrequency <= 560) ? Cyclic0Servo.MaxFrequency : 560,
                                                  Cyclic1Servo.MaxFrequency, 
                                                  Cyclic2Servo.MaxFrequency,
                                                   Cyclic3Servo.MaxFrequency,
                                                  560 };
                    return list.Min();
                }
                else
                {
                    // Other model types leave servo 0 out.
                    var list = new List<double> { Cyclic1Servo.MaxFrequency, 
                                                  Cyclic2Servo.MaxFrequency,
                                                  Cyclic3Servo.MaxFrequency,
                                                  560
                                                  };
                    return list.Min();
                }
            }
        }
        public double MaxTailFrequency
        {
            get
            {
                return Math.Min(TailServo.MaxFrequency, 560);
            }
        }
        internal void RefreshMins()
        {
            InvokePropertyChanged("MaxTailFrequency");
            InvokePropertyChanged("MaxCyclicFrequency");
            // Lowering goes through the setters, so clamping and icon changes apply; cyclic 560
            // with a max of 333 becomes 333 and sets the Cyc_HEDig icon.
            if (TailServoFrequency > MaxTailFrequency) TailServoFrequency = MaxTailFrequency;
            if (CyclicServosFrequency > MaxCyclicFrequency) CyclicServosFrequency = MaxCyclicFrequency;
        }

        public override void Dispose()
        {
            _tailServo.Dispose();
        }

        public override void ForceRefresh()
        {
            InvokePropertyChanged("CyclicServosFrequency");
            InvokePropertyChanged("MaxCyclicFrequency");
            InvokePropertyChanged("TailServoFrequency");
            InvokePropertyChanged("MaxTailFrequency");
            InvokePropertyChanged("CyclicServoIcon");
            InvokePropertyChanged("TailServoIcon");
            InvokePropertyChanged("CyclicServoType");
            InvokePropertyChanged("TailServoType");

            Cyclic0Servo.ForceRefresh();
            Cyclic1Servo.ForceRefresh();
            Cyclic2Servo.ForceRefresh();
            Cyclic3Servo.ForceRefresh();
            
            TailServo.ForceRefresh();
            // Runs last so the maximums are read after every child servo has refreshed.
            RefreshMins();
        }

        public BrainViewModel getBrain
        {
            get { return _parent; }
        }

    }

    /// <summary>
    /// One resource row: the ID from the fifth column and the two frequencies from the third and
    /// fourth.
    /// </summary>
    public class ServoList
    {
        #region Properties

        public int ID { get; set; }
        public int Frequence1 { get; set; }
        public int Frequence2 { get; set; }
        #endregion
    }
}
