/*
 * Swashplate mixing: the angle of each servo on the swashplate, the cyclic ring, the pitch, roll and
 * nick mixers and the rotation of the whole plate. All are signed common values in Q15, which
 * CcpmViewModel converts to degrees and percent.
 */
using System;
using SolvoNia.Communication;

namespace SolvoNia.Models
{
    public class Ccpm : ModelBase
    {
        public Ccpm(IGetSetValue getSetInterface, ModelBase parent)
            : base(getSetInterface, parent)
        { }
        public Int16 Servo0Angle
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.CcpmS0Angle);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.CcpmS0Angle, value);
                InvokePropertyChanged("Servo0Angle");
            }
        }
        public Int16 Servo1Angle
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.CcpmS1Angle);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.CcpmS1Angle, value);
                InvokePropertyChanged("Servo1Angle");
            }
        }
        public Int16 Servo2Angle
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.CcpmS2Angle);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.CcpmS2Angle, value);
                InvokePropertyChanged("Servo2Angle");
            }
        }
        public Int16 Servo3Angle
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.CcpmS3Angle);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.CcpmS3Angle, value);
                InvokePropertyChanged("Servo3Angle");
            }
        }
        public Int16 CyclicRing
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.CcpmCyclicRing);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.CcpmCyclicRing, value);
                InvokePropertyChanged("CyclicRing");
            }
        }
        public Int16 PitchMix
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.CcpmPitchMixer);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.CcpmPitchMixer, value);
                InvokePropertyChanged("PitchMix");
            }
        }
        public Int16 RollMix
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.CcpmAileronMixer);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.CcpmAileronMixer, value);
                InvokePropertyChanged("RollMix");
            }
        }
        public Int16 NickMix
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.CcpmElevatorMixer);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.CcpmElevatorMixer, value);
                InvokePropertyChanged("NickMix");
            }
        }
        public Int16 CyclicRotation
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.CcpmRotation);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.CcpmRotation, value);
                InvokePropertyChanged("CyclicRotation");
            }
        }

        public void ClearCache()
        {
            Interface.ClearCache();
        }
    }
}
