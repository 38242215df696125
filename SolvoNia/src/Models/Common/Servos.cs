/*
 * The five servos, each mapped to its own tags by the classes in ServosImpl, and the settings that
 * the cyclic servos share and the tail servo holds alone: pulse period (in 1/3 microsecond), the
 * icon and the type chosen from the servo lists.
 */
using System;
using SolvoNia.Communication;
using SolvoNia.Models.Common.ServosImpl;

namespace SolvoNia.Models.Common
{
    /// <summary>
    /// Builds its five servos once in the constructor and hands them out unchanged; the shared
    /// settings below are pass-through properties that read and write the unit through Interface
    /// under their CommonTag and then raise PropertyChanged.
    /// </summary>
    public class Servos : ModelBase
    {
        /// <summary>
        /// Typed as the base Servo but holding the Servo0 to Servo4 instances; being readonly and
        /// set only in the constructor, each Servo property returns the same object for the model's
        /// life, so bindings may hold on to it.
        /// </summary>
        private readonly Servo _servo0;
        private readonly Servo _servo1;
        private readonly Servo _servo2;
        private readonly Servo _servo3;
        private readonly Servo _servo4;

        public Servos(IGetSetValue getSetInterface, ModelBase parent)
            : base(getSetInterface, parent)
        {
            // Each servo shares this model's Interface and gets this model as its parent.
            _servo0 = new Servo0(getSetInterface, this);
            _servo1 = new Servo1(getSetInterface, this);
            _servo2 = new Servo2(getSetInterface, this);
            _servo3 = new Servo3(getSetInterface, this);
            _servo4 = new Servo4(getSetInterface, this);
        }

        public Servo Servo0 { get { return _servo0; } }

        public Servo Servo1 { get { return _servo1; } }

        public Servo Servo2 { get { return _servo2; } }

        public Servo Servo3 { get { return _servo3; } }

        public Servo Servo4 { get { return _servo4; } }

        /// <summary>
        /// Stored in 1/3 microsecond steps, so a raw 60000 is a 20000 microsecond period; there is
        /// no range check, any UInt16 reaches the unit.
        /// </summary>
        public UInt16 CyclicServosPeriod
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.CyclicServoPeriod);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.CyclicServoPeriod, value);
                InvokePropertyChanged("CyclicServosPeriod");
            }
        }
        /// <summary>
        /// Kept under its own tag, so the tail servo can run a period that differs from the cyclic
        /// servos'.
        /// </summary>
        public UInt16 TailServoPeriod
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.TailServoPeriod);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.TailServoPeriod, value);
                InvokePropertyChanged("TailServoPeriod");
            }
        }
        /// <summary>
        /// Icon and type are stored as plain numbers picked from the servo lists; nothing here
        /// checks that a number is in those lists.
        /// </summary>
        public UInt16 CyclicServoIcon
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.CyclicServoIcon);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.CyclicServoIcon, value);
                InvokePropertyChanged("CyclicServoIcon");
            }
        }
        public UInt16 TailServoIcon
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.TailServoIcon);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.TailServoIcon, value);
                InvokePropertyChanged("TailServoIcon");
            }
        }
        public UInt16 CyclicServoType
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.CyclicServoType);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.CyclicServoType, value);
                InvokePropertyChanged("CyclicServoType");
            }
        }
        /// <summary>
        /// Same form as CyclicServoType, under the tail's own tag.
        /// </summary>
        public UInt16 TailServoType
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.TailServoType);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.TailServoType, value);
                InvokePropertyChanged("TailServoType");
            }
        }
    }
}
