/*
 * Wraps one group of settings that are reached through an IGetSetValue interface. It owns nine
 * child models, and each child is built with the same interface and with this object as its
 * parent. It also exposes ushort properties that read and write tagged values. No value is cached
 * here: every getter calls GetCommonUnsignedValue with a CommonTag, and every setter calls
 * SetCommonUnsignedValue before raising a property-changed notification. The child models are
 * created once, in the constructor, and get-only properties hand them out, so callers always
 * receive the same instances.
 */
using System.Diagnostics;
using SolvoNia.Communication;

namespace SolvoNia.Models.Common
{
    public class Common : ModelBase
    {
        /// <summary>
        /// The backing fields are hidden from debugger variable windows, so the debugger shows each
        /// child once, through its property, rather than twice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Calibration _calibration;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Ccpm _ccpm;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly EscConfig _escConfig;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Governor _governor;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Orientation _orientation;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Receiver _receiver;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Servos _servos;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Logs _logs;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Rescue _rescue;

        /// <summary>
        /// The base constructor runs before this body, so ModelBase already holds the interface and
        /// parent before any child is given this as its parent. Every child shares the one
        /// getSetInterface passed in here; none gets its own.
        /// </summary>
        public Common(IGetSetValue getSetInterface, ModelBase parent) : base(getSetInterface, parent)
        {
            // Children are built in this fixed order, which differs from the field order. If a
            // child's constructor read its parent's other children, it would find only the ones
            // created earlier, so keep the order in mind when adding a child.
            _servos = new Servos(getSetInterface, this);
            _ccpm = new Ccpm(getSetInterface, this);
            _receiver = new Receiver(getSetInterface, this);
            _calibration = new Calibration(getSetInterface, this);
            _escConfig = new EscConfig(getSetInterface, this);
            _orientation = new Orientation(getSetInterface, this);
            _governor = new Governor(getSetInterface, this);
            _logs = new Logs(getSetInterface, this);
            _rescue = new Rescue(getSetInterface, this);
        }

        /// <summary>
        /// Each of these nine accessors returns a readonly field assigned in the constructor, so
        /// the reference never changes and is never null once construction finishes.
        /// </summary>
        public Governor Governor
        {
            get { return _governor; }
        }

        public Orientation Orientation
        {
            get { return _orientation; }
        }

        public Logs Logs
        {
            get { return _logs; }
        }

        public Receiver Receiver
        {
            get { return _receiver; }
        }

        public Servos Servos
        {
            get { return _servos; }
        }

        public EscConfig EscConfig
        {
            get { return _escConfig; }
        }

        public Ccpm Ccpm
        {
            get { return _ccpm; }
        }

        public Calibration Calibration
        {
            get { return _calibration; }
        }

        public Rescue Rescue
        {
            get { return _rescue; }
        }
        
        /// <summary>
        /// Every read goes to the interface under CommonTag.FlightCount, with no local copy kept.
        /// Two reads may therefore differ if the underlying value changes between them. The setter
        /// accepts the whole ushort range, 0 to 65535, and does no check of its own.
        /// </summary>
        public ushort FlightCount
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.FlightCount); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.FlightCount, value);
                // The write is issued before the notification. A handler that reads the property
                // again therefore calls the getter after SetCommonUnsignedValue has already been
                // called.
                InvokePropertyChanged(nameof(FlightCount));
            }
        }
        
        /// <summary>
        /// The low and high parts are separate properties with separate tags, and nothing here
        /// joins them. A caller that wants both must read each one through its own interface call,
        /// so a pair read this way is not taken at a single instant.
        /// </summary>
        public ushort FlightTimeLow
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.FlightTimeLow); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.FlightTimeLow, value);
                InvokePropertyChanged(nameof(FlightTimeLow));
            }
        }
        
        public ushort FlightTimeHigh
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.FlightTimeHigh); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.FlightTimeHigh, value);
                InvokePropertyChanged(nameof(FlightTimeHigh));
            }
        }
        
        /// <summary>
        /// The numbered groups 2 to 5 repeat the same pattern: a Low, a High and a Name value, each
        /// stored under its own tag and each raising a notification under its own property name.
        /// </summary>
        public ushort FlightTimeLow2
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.FlightTimeLow2); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.FlightTimeLow2, value);
                InvokePropertyChanged(nameof(FlightTimeLow2));
            }
        }
        
        public ushort FlightTimeHigh2
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.FlightTimeHigh2); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.FlightTimeHigh2, value);
                InvokePropertyChanged(nameof(FlightTimeHigh2));
            }
        }
        
        /// <summary>
        /// The Name value is held as a ushort like the others, and this class does no lookup or
        /// conversion on it.
        /// </summary>
        public ushort FlightTime2Name
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.FlightTime2Name); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.FlightTime2Name, value);
                InvokePropertyChanged(nameof(FlightTime2Name));
            }
        }
        
        public ushort FlightTimeLow3
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.FlightTimeLow3); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.FlightTimeLow3, value);
                InvokePropertyChanged(nameof(FlightTimeLow3));
            }
        }
        
        public ushort FlightTimeHigh3
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.FlightTimeHigh3); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.FlightTimeHigh3, value);
                InvokePropertyChanged(nameof(FlightTimeHigh3));
            }
        }
        
        public ushort FlightTime3Name
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.FlightTime3Name); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.FlightTime3Name, value);
                InvokePropertyChanged(nameof(FlightTime3Name));
            }
        }
        
        public ushort FlightTimeLow4
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.FlightTimeLow4); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.FlightTimeLow4, value);
                InvokePropertyChanged(nameof(FlightTimeLow4));
            }
        }
        
        public ushort FlightTimeHigh4
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.FlightTimeHigh4); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.FlightTimeHigh4, value);
                InvokePropertyChanged(nameof(FlightTimeHigh4));
            }
        }
        
        public ushort FlightTime4Name
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.FlightTime4Name); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.FlightTime4Name, value);
                InvokePropertyChanged(nameof(FlightTime4Name));
            }
        }
        
        public ushort FlightTimeLow5
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.FlightTimeLow5); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.FlightTimeLow5, value);
                InvokePropertyChanged(nameof(FlightTimeLow5));
            }
        }
        
        public ushort FlightTimeHigh5
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.FlightTimeHigh5); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.FlightTimeHigh5, value);
                InvokePropertyChanged(nameof(FlightTimeHigh5));
            }
        }
        
        public ushort FlightTime5Name
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.FlightTime5Name); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.FlightTime5Name, value);
                InvokePropertyChanged(nameof(FlightTime5Name));
            }
        }
        
        /// <summary>
        /// From here on, the property names do not match their tag names: each property reads and
        /// writes a CommonTag Info entry, and this block is where that mapping is set. The
        /// notification uses the property name, not the tag, so bindings must use names such as
        /// BladeSizeIcon.
        /// </summary>
        public ushort BladeSizeIcon
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.Info02); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.Info02, value);
                InvokePropertyChanged(nameof(BladeSizeIcon));
            }
        }
        
        public ushort ModelDescription
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.Info03); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.Info03, value);
                InvokePropertyChanged(nameof(ModelDescription));
            }
        }
        
        public ushort BatteryType
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.Info06); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.Info06, value);
                InvokePropertyChanged(nameof(BatteryType));
            }
        }
        
        /// <summary>
        /// TransmitterType uses Info12, while the neighbouring properties use Info07 to Info10. The
        /// tags are not assigned in declaration order, so adding a property means checking its tag
        /// rather than counting.
        /// </summary>
        public ushort TransmitterType
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.Info12); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.Info12, value);
                InvokePropertyChanged(nameof(TransmitterType));
            }
        }
        
        public ushort MotorType
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.Info07); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.Info07, value);
                InvokePropertyChanged(nameof(MotorType));
            }
        }
        
        public ushort EscType
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.Info08); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.Info08, value);
                InvokePropertyChanged(nameof(EscType));
            }
        }
        
        public ushort BladesType
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.Info09); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.Info09, value);
                InvokePropertyChanged(nameof(BladesType));
            }
        }
        
        public ushort TailBladeType
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.Info10); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.Info10, value);
                InvokePropertyChanged(nameof(TailBladeType));
            }
        }
        
        /// <summary>
        /// nameof ties the notification to the property name as declared, so renaming the property
        /// also renames the event argument that bindings listen for.
        /// </summary>
        public ushort TrasmitterModeType
        {
            get { return Interface.GetCommonUnsignedValue(CommonTag.Info13); }
            set 
            { 
                Interface.SetCommonUnsignedValue(CommonTag.Info13, value);
                InvokePropertyChanged(nameof(TrasmitterModeType));
            }
        }
    }
}
