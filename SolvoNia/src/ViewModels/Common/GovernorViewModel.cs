/*
 * Shows the model's governor settings in display units and keeps them in range: most properties
 * scale the stored number (thousandths, tenths, three times the shown value, or a Q15 percent
 * through Converters), clamp what is entered, store it and raise PropertyChanged. Some setters
 * reach into others: the three speeds are kept in ascending order, IsElectric moves Div, and
 * ESCTelemetry and GPS share one stored word, with the telemetry type in the low five and top
 * three bits and the GPS flag in bit 5. ESCTelemetry checks the parent brain's receiver type and
 * refuses some choices with a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolvoNia.Models;
using SolvoNia.Models.Common;
using SolvoNia.Resources;
using SolvoNia.ViewModels.Common;
using SolvoNia.ViewModels.Info;
using SolvoNia.Views;
using System.Windows;
using System.Windows.Media;
using SolvoNia.Communication;

namespace SolvoNia.ViewModels.Common
{
    public class GovernorViewModel : ViewModelBase<Models.Common.Governor>
    {
        /// <summary>
        /// The live governor info, handed out only through GovernorInfo.
        /// </summary>
        private readonly Info.GovernorViewModel _governor;
        /// <summary>
        /// Used through getBrain to read the receiver type when a telemetry choice is checked.
        /// </summary>
        private readonly BrainViewModel _parent;
        /// <summary>
        /// Deadzone scale: a shown value v is stored as v * 3 / 100 * 3276 - 32768, so 0 is stored
        /// as -32768 and the maximum of 120 as about -20974.
        /// </summary>
        private const Int16 DeadZoneRange = 3276;
        private const Int16 MinDeadZone = -32768;
        /// <summary>
        /// Scratch fields that every get and set of ESCTelemetry and GPS overwrites; the stored
        /// word in Instance is what counts.
        /// </summary>
        private UInt16 _ESCTelemetry;
        private bool _GPS;
        public GovernorViewModel(Models.Common.Governor instance, Info.GovernorViewModel governor, BrainViewModel parent)
            : base(instance)
        {
            _governor = governor;
            _parent = parent;
        }

        /// <summary>
        /// Stored in thousandths: 12.5 becomes 12500. The clamp to 1..32.5 keeps the product within
        /// UInt16, and the cast drops any fraction, so 8.3456 is stored as 8345.
        /// </summary>
        public double Ratio
        {
            get
            {
                return Instance.Ratio / 1000.0;
            }
              set
            {
                if (value > 32.5)
                    value = 32.5;
                if (value < 1)
                    value = 1;
                Instance.Ratio = (UInt16)(value * 1000.0);
                InvokePropertyChanged("Ratio");
            }
        }

        /// <summary>
        /// Same thousandths scale with a ceiling of 50, so it is stored as at most 50000.
        /// </summary>
        public double TailRatio
        {
            get { return Instance.TailRatio / 1000.0;}
            set
            {
                if (value > 50)
                    value = 50;
                if (value < 1)
                    value = 1;
                Instance.TailRatio = (UInt16)(value * 1000.0);
                InvokePropertyChanged("TailRatio");
            }
        }

        /// <summary>
        /// Kept within 1..25; IsElectric also moves it.
        /// </summary>
        public int Div
        {
            get { return Instance.Div; }
            set
            {
                if (value < 1) value = 1;
                if (value > 25) value = 25;

                Instance.Div = (UInt16)value;

                InvokePropertyChanged("Div");
            }
        }

        /// <summary>
        /// Unclamped; converted straight through the Q15 percent helpers.
        /// </summary>
        public double ZeroValue
        {
            get { return Converters.ConvertToQ15Percent(Instance.ZeroValue); }
            set
            {
                Instance.ZeroValue = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("ZeroValue");
            }
        }

        /// <summary>
        /// Shown as (percent + 100) / 2 and limited to 0..20 in both directions: shown 10 is stored
        /// as -80 percent, and a stored 0 percent would give 50 but is displayed as 20.
        /// </summary>
        public double MinValue
        {
            get 
            {
                double value = (Converters.ConvertToQ15Percent(Instance.MinValue) + 100.0) / 2.0;
                if (value < 0)
                    value = 0;
                if (value > 20)
                    value = 20;
                return value;
            }
            set
            {
                if (value > 20) value = 20;
                if (value < 0) value = 0;
                
                value = value * 2.0 - 100.0;

                Instance.MinValue = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("MinValue");
            }
        }

        /// <summary>
        /// Stored as three times the shown value, rounded: 1100 is stored as 3300 and reads back as
        /// 1100, while 1100.2 becomes 3301 and reads back as 1100.33.
        /// </summary>
        public double ThrottleMin
        {
            get { return (Instance.ThrottleMin) / 3.0; }
            set
            {
                if (value > 2200) value = 2200;
                if (value < 450)  value = 450;
                Instance.ThrottleMin = (UInt16)Math.Round(value * 3.0,0);
                InvokePropertyChanged("ThrottleMin");
                // ReverseForegraund compares both throttle ends, so each end's setter announces it
                // too.
                InvokePropertyChanged("ReverseForegraund");                
            }
        }

        public double ThrottleMax
        {
            get { return (Instance.ThrottleMax) / 3.0; }
            set
            {
                if (value > 2200) value = 2200;
                if (value < 450) value = 450;

                Instance.ThrottleMax = (UInt16)Math.Round(value * 3.0,0);
                InvokePropertyChanged("ThrottleMax");
                InvokePropertyChanged("ReverseForegraund");
            }
        }

        /// <summary>
        /// RampUp and RampDown are stored unscaled and limited to 1..20.
        /// </summary>
        public Int16 RampUp
        {
            get { return Instance.RampUp; }
            set
            {
                if (value > 20) value = 20;
                if (value < 1) value = 1;
                Instance.RampUp = value;
                InvokePropertyChanged("RampUp");
            }
        }

        public Int16 RampDown
        {
            get { return Instance.RampDown; }
            set
            {
                if (value > 20) value = 20;
                if (value < 1) value = 1;
                Instance.RampDown = value;
                InvokePropertyChanged("RampDown");
            }
        }

        /// <summary>
        /// Limited to 1..3; an entered 0 is raised to 1.
        /// </summary>
        public UInt16 SpoolupRamp
        {
            get { return Instance.SpoolupRamp; }
            set
            {
                if (value > 3) value = 3;
                if (value == 0) value = 1;
                Instance.SpoolupRamp = value;
                InvokePropertyChanged("SpoolupRamp");
            }
        }

        /// <summary>
        /// The gains and the forward terms below share this form: only negatives are cut to 0,
        /// there is no upper limit, and Converters turns the value into Q15.
        /// </summary>
        public double Gain
        {
            get { return Converters.ConvertToQ15Percent(Instance.Gain); }
            set
            {
                if (value < 0) value = 0;
                Instance.Gain = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("Gain");
            }
        }

        public double GainI
        {
            get { return Converters.ConvertToQ15Percent(Instance.GainI); }
            set
            {
                if (value < 0) value = 0;
                Instance.GainI = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("GainI");                
            }
        }

        public double GainD
        {
            get { return Converters.ConvertToQ15Percent(Instance.GainD); }
            set
            {
                if (value < 0) value = 0;
                Instance.GainD = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("GainD");
            }
        }

        public double PitchForward
        {
            get { return Converters.ConvertToQ15Percent(Instance.PitchForward); }
            set
            {
                if (value < 0) value = 0;
                Instance.PitchForward = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("PitchForward");
            }
        }

        public double CyclicForward
        {
            get { return Converters.ConvertToQ15Percent(Instance.CyclicForward); }
            set
            {
                if (value < 0) value = 0;
                Instance.CyclicForward = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("CyclicForward");
            }
        }
        public double TailForward
        {
            get { return Converters.ConvertToQ15Percent(Instance.TailForward); }
            set
            {
                if (value < 0) value = 0;
                Instance.TailForward = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("TailForward");
            }
        }

        /// <summary>
        /// Stored in tenths, so 800..6500 becomes 8000..65000, just within UInt16. Raising Speed1
        /// above Speed2 raises Speed2, which can raise Speed3: from 2000/1800/1900, setting Speed1
        /// to 2500 gives 2500/2500/2500. The chain ends because each nested set only moves a
        /// neighbour to an equal value.
        /// </summary>
        public double Speed1
        {
            get { return Instance.Speed1 / 10.0; }
            set
            {
                if (value < 800) value = 800;
                if (value > 6500) value = 6500;
                Instance.Speed1 = (UInt16)(value * 10.0);
                InvokePropertyChanged("Speed1");
                
                if (Speed2 < Speed1)
                    Speed2 = Speed1;
            }
        }

        /// <summary>
        /// Keeps the order in both directions: a higher Speed2 lifts Speed3, and a lower one pulls
        /// Speed1 down; both checks run after the store, against the new Speed2.
        /// </summary>
        public double Speed2
        {
            get { return Instance.Speed2 / 10.0; }
            set
            {
                if (value < 800) value = 800;
                if (value > 6500) value = 6500;
                Instance.Speed2 = (UInt16)(value * 10.0);
                InvokePropertyChanged("Speed2");

                if (Speed3 < Speed2)
                    Speed3 = Speed2;

                if (Speed1 > Speed2)
                    Speed1 = Speed2;
            }
        }

        /// <summary>
        /// Lowering Speed3 below Speed2 pulls Speed2 down, and Speed2's setter then pulls Speed1
        /// down if needed.
        /// </summary>
        public double Speed3
        {
            get { return Instance.Speed3 / 10.0; }
            set
            {
                if (value < 800) value = 800;
                if (value > 6500) value = 6500;
                Instance.Speed3 = (UInt16)(value * 10.0);
                InvokePropertyChanged("Speed3");

                if (Speed2 > Speed3)
                    Speed2 = Speed3;
            }
        }

        /// <summary>
        /// Entered in seconds, rounded to whole seconds before the 0..60 clamp, and stored in
        /// milliseconds: 2.6 becomes 3000.
        /// </summary>
        public double BailoutTimeout
        {
            get { return Instance.BailoutTimeout / 1000.0; }
            set
            {                
                value = Math.Round(value, 0);
                if (value < 0) value = 0;
                if (value > 60) value = 60;
                Instance.BailoutTimeout = (UInt16)(value * 1000.0);
                InvokePropertyChanged("BailoutTimeout");
            }
        }

        /// <summary>
        /// Stored under the model's BailoutRamp and limited to 5..40.
        /// </summary>
        public UInt16 BailoutSpoolup
        {
            get { return Instance.BailoutRamp; }
            set
            {
                if (value < 5) value = 5;
                if (value > 40) value = 40;

                Instance.BailoutRamp = value;

                InvokePropertyChanged("BailoutSpoolup");
            }
        }

        /// <summary>
        /// Stored as 1 or 0, and read as electric only when the stored value is exactly 1. Turning
        /// it on lifts a Div below 3 to 3, and turning it off drops a Div of 3 or more to 1; a Div
        /// of 2 is left alone when it is turned off.
        /// </summary>
        public bool IsElectric
        {
            get { return Instance.IsElectric == 1; }
            set
            {
                Instance.IsElectric = value ? (UInt16)1 : (UInt16)0;
                InvokePropertyChanged("IsElectric");

                if (value && Div < 3)
                {
                    Div = 3;
                    InvokePropertyChanged("Div");
                }
                else if (!value && Div >= 3)
                {
                    Div = 1;
                    InvokePropertyChanged("Div");
                }
            }
        }

        public double Deadzone
        {
            get
            {
                // A stored 0 is read as the minimum, so it shows 0 rather than the 333 the formula
                // gives for 0. Shown = (zone + 32768) * 100 / 3276 / 3, rounded, so -31785 shows
                // as 10.
                Int16 zone = (Instance.Deadzone == 0) ? MinDeadZone : Instance.Deadzone;
                return Math.Round(((zone - MinDeadZone) * 100.0) / DeadZoneRange / 3.0, 0);
            }
            set
            {
                if (value < 0) value = 0;
                if (value > 120) value = 120;

                // The cast truncates toward zero: 10 gives -31785.2, which is stored as -31785.
                Instance.Deadzone = (Int16)(value * 3.0 / 100.0 * DeadZoneRange + MinDeadZone);
                InvokePropertyChanged("Deadzone");
            }
        }

        public Info.GovernorViewModel GovernorInfo
        {
            get { return _governor; }
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// Announces the listed properties so that bindings read them again from Instance, for use
        /// when the stored values change outside these setters.
        /// </summary>
        public override void ForceRefresh()
        {
            InvokePropertyChanged("Ratio");
            InvokePropertyChanged("Div");
            InvokePropertyChanged("MinValue");
            InvokePropertyChanged("ZeroValue");
            InvokePropertyChanged("ThrottleMin");
            InvokePropertyChanged("ThrottleMax");
            InvokePropertyChanged("Speed1");
            InvokePropertyChanged("Speed2");
            InvokePropertyChanged("Speed3");
            InvokePropertyChanged("IsElectric");
            InvokePropertyChanged("Gain");
            InvokePropertyChanged("GainI");
            InvokePropertyChanged("GainD");
            InvokePropertyChanged("PitchForward");
            InvokePropertyChanged("CyclicForward");
            InvokePropertyChanged("TailForward");
            InvokePropertyChanged("RampUp");
            InvokePropertyChanged("RampDown");
            InvokePropertyChanged("SpoolupRamp");
            InvokePropertyChanged("Deadzone");
            InvokePropertyChanged("SpoolupTime");
            InvokePropertyChanged("BailoutTimeout");
            InvokePropertyChanged("BailoutSpoolup");
            InvokePropertyChanged("ESCTelemetry");
            InvokePropertyChanged("mahCFactor");
            InvokePropertyChanged("HottConsumedAlarm");
            InvokePropertyChanged("ReverseForegraund");
            InvokePropertyChanged("MinV2Start");
            InvokePropertyChanged("GPS");
            InvokePropertyChanged("TailRatio");
        }
        public override string ToString()
        {
            return "Governor";
        }
        public BrainViewModel getBrain
        {
            get { return _parent; }
        }

        /// <summary>
        /// For anyone but developers, Disabled and New are removed from the shared dictionary on
        /// each get. The removal lasts for this instance, and Remove of a missing key just returns
        /// false, so later gets change nothing.
        /// </summary>
        public IDictionary<ESCTelemetryType, string> ESCTelemetryTypeNames
        {
            get
            {
                if (!((App)Application.Current).IsDevelopers)
                {
                    _esctelemetryTypeNames.Remove(ESCTelemetryType.Disabled);
                    _esctelemetryTypeNames.Remove(ESCTelemetryType.New);
                }
                return _esctelemetryTypeNames;
            }
        }

        /// <summary>
        /// Display text for each type, in list order; GPS (0x0008) has no entry, so it is not
        /// offered as a type here.
        /// </summary>
        readonly IDictionary<ESCTelemetryType, string> _esctelemetryTypeNames = new Dictionary<ESCTelemetryType, string>()
        {
               {ESCTelemetryType.Disabled , "Totally DISABLED"},
                {ESCTelemetryType.OnlyIntegration , "Telemetry Disabled"},
                {ESCTelemetryType.NoESCTelemetry , "Basic Telemetry: RPM (from GOV port), QOS, Servo Voltage, Global Vibrations, RPM2, Ext.PWM"},
                {ESCTelemetryType.CastleCreationTelemetry , "Also Castle Creation Edge/Edge-Lite, Edge HV/HV Lite, ICE HV-2/Lite, Talon ESC Telemetry"},
                {ESCTelemetryType.HobbywingTelemetry , "Also Hobbywing PlatinumV3/V4, FlyFunV5 & Align RCE ESC Telemetry"},
                {ESCTelemetryType.PlatinumV5 , "Also Hobbywing Platinum V5 ESC Telemetry"},
                {ESCTelemetryType.KontronikTelemetry , "Also Kontronik Jive, Power Jive, Heli Jive ESC Telemetry"},
                {ESCTelemetryType.JivePro, "Also Kontronik Kosmik, Kolibri, Jive Pro ESC Telemetry"},
                 {ESCTelemetryType.ScorpionTelemetry , "Also Scorpion Tribunus ESC Telemetry"},
                {ESCTelemetryType.YGETTelemetry , "Also YGE *VT ESC Telemetry"},                
                {ESCTelemetryType.ESCSpektrum , "Also Spektrum Avian / Firma ESC Telemetry"},
                {ESCTelemetryType.OMP , "Also OMP ESC Telemetry"},
                {ESCTelemetryType.ZTW , "Also ZTW / XDFly ESC Telemetry"},
                {ESCTelemetryType.Neuron , "Also FrSky Neuron ESC Telemetry"},
                {ESCTelemetryType.Graupner , "Also Graupner ESC Telemetry"},
                {ESCTelemetryType.JetiTemperatureSensor , "Also Jeti Temperature Sensor Telemetry"},
                {ESCTelemetryType.FutabaTemperatureSensor , "Also Futaba Temperature Sensor Telemetry"},
                {ESCTelemetryType.New , "Also NEW Telemetry"}

                ,
        };

        public ESCTelemetryType ESCTelemetry
        {
            get
            {
                if (Instance.ESCTelemetry == 10000) // Backward Compatibility 
                    _ESCTelemetry = (UInt16)ESCTelemetryType.NoESCTelemetry;
                else
                    _ESCTelemetry = (UInt16)(Instance.ESCTelemetry & 0xE01F);
                // The mask 0xE01F keeps the type number in bits 0..4 and the three mode flags in
                // bits 13..15, and drops the GPS bit: a stored 0x2020 reads as NoESCTelemetry and
                // 0x0021 as HobbywingTelemetry.
                return (ESCTelemetryType)_ESCTelemetry;
            }
            set
            {
                // Runs before the checks below, so a refused choice that falls back to
                // NoESCTelemetry does not reset the alarm; 7000 is the alarm's upper limit.
                if (value == ESCTelemetryType.NoESCTelemetry)
                   HottConsumedAlarm = 7000;

                // The Futaba temperature sensor is refused with OpenTX or Futaba SBUS receivers,
                // and NoESCTelemetry replaces it after the warning.
                if (value == ESCTelemetryType.FutabaTemperatureSensor && (getBrain.Common.Receiver.RxType == RxType.OpenTX || getBrain.Common.Receiver.RxType == RxType.FutabaSbus))
                {
                    MessageBox.Show(Resource.ESCNotSelectable, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                    value = ESCTelemetryType.NoESCTelemetry;
                }

                // The Spektrum ESC is accepted only with the SumdNEW receiver type.
                if (value == ESCTelemetryType.ESCSpektrum && !(getBrain.Common.Receiver.RxType == RxType.SumdNEW))
                {
                    MessageBox.Show(Resource.EscAvianNotSelectable, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                    value = ESCTelemetryType.NoESCTelemetry;
                }
                // On units other than BrainStd, a SeparateRx receiver allows only the two
                // temperature sensors, Disabled or NoESCTelemetry.
                if (MainWindow.unitType != "BrainStd")
                {                   
                    if (getBrain.Common.Receiver.RxType == RxType.SeparateRx && value != ESCTelemetryType.FutabaTemperatureSensor && value != ESCTelemetryType.JetiTemperatureSensor && value != ESCTelemetryType.Disabled && value!=ESCTelemetryType.NoESCTelemetry)
                    {
                        MessageBox.Show(Resource.ESCNotSelectable2, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                        value = ESCTelemetryType.NoESCTelemetry;
                    } 
                }
                _ESCTelemetry = (UInt16)value;                

                // GPS is read from the stored word before that word is overwritten, so the flag
                // survives a type change: HobbywingTelemetry with GPS on is stored as 0x0021.
                Instance.ESCTelemetry = (GPS == false) ? _ESCTelemetry : (UInt16)(_ESCTelemetry | 0x0020);
                InvokePropertyChanged("ESCTelemetry");
                InvokePropertyChanged("GPS");
            }
        }
        public bool GPS
        {
            get
            {
                // True only when bits 5..12 hold exactly 0x0020; the legacy 10000 (0x2710) gives
                // 0x0700 and so reads as GPS off.
                _GPS = ((Instance.ESCTelemetry & 0x1FE0) == 0x0020);
                return _GPS;
            }
            set
            {
                // Going through the ESCTelemetry getter applies the mask and the 10000 mapping, so
                // setting GPS also rewrites a stored 10000 as 0x2000 or 0x2020.
                _ESCTelemetry = (UInt16)ESCTelemetry;
                _GPS = value;
                Instance.ESCTelemetry = (_GPS == false) ? _ESCTelemetry : (UInt16)(_ESCTelemetry | 0x0020);
                InvokePropertyChanged("GPS");
                InvokePropertyChanged("ESCTelemetry");
            }
        }


        /// <summary>
        /// Limited to -50..50 and stored as entered.
        /// </summary>
        public short mahCFactor
        {
            get { return Instance.mahCFactor; }
            set
            {
                if (value < -50) value = -50;
                if (value > 50) value = 50;
                Instance.mahCFactor = value;
                InvokePropertyChanged("mahCFactor");
            }
        }

        /// <summary>
        /// Limited to 1..7000, the value that ESCTelemetry sets when NoESCTelemetry is chosen.
        /// </summary>
        public Int16 HottConsumedAlarm
        {
            get { return Instance.HottConsumedAlarm; }
            set
            {
                if (value < 1) value = 1;
                if (value > 7000) value = 7000;
                Instance.HottConsumedAlarm = value;
                InvokePropertyChanged("HottConsumedAlarm");
            }
        }

        public Int16 MinV2Start
        {
            // A negative stored value shows as 1, the setter's lower limit, while a stored 0 is
            // shown as is; entries are held to 1..14.
            get { return (Instance.MinV2Start < 0) ? (Int16)1 : Instance.MinV2Start; }
            set
            {
                if (value < 1) value = 1;
                if (value > 14) value = 14;
                Instance.MinV2Start = value;
                InvokePropertyChanged("MinV2Start");
            }
        }
        public void ClearCache()
        {
            Instance.ClearCache();
        }

        /// <summary>
        /// A new brush on each get: red when ThrottleMax is below ThrottleMin, black otherwise.
        /// </summary>
        public Brush ReverseForegraund
        {
          get
          {                  
              return new SolidColorBrush((ThrottleMax >= ThrottleMin) ? Colors.Black : Colors.Red);         
          }
         }

        /// <summary>
        /// Values 0x0000..0x000F are type numbers for the low bits, and 0x2000, 0x4000 and 0x8000
        /// are the top-bit modes; together they fit the 0xE01F mask, which leaves bit 5 (0x0020)
        /// free for the GPS flag.
        /// </summary>
        public enum ESCTelemetryType : int
        {
            CastleCreationTelemetry = 0x0000,
            HobbywingTelemetry = 0x0001,
            KontronikTelemetry = 0x0002,
            ScorpionTelemetry = 0x0003,
            JivePro = 0x0004,
            YGETTelemetry = 0x0005,
            FutabaTemperatureSensor = 0x0006,
            JetiTemperatureSensor = 0x0007,
            GPS = 0x0008,
            ESCSpektrum = 0x0009,
            OMP = 0x000a,
            PlatinumV5 = 0x000b,
            ZTW = 0x000c,
            Neuron = 0x000d,
            Graupner = 0x000e,
            New = 0x000f,
            NoESCTelemetry = 0x2000,
            OnlyIntegration = 0x4000,
            Disabled = 0x8000,
        }
    }
}
