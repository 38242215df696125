/*
 * Exposes common, not per-bank, governor and throttle settings as bindable properties with no
 * stored state, along with a few common values whose tags carry no Gov prefix. Each getter reads a
 * CommonTag through the shared IGetSetValue, using the signed or unsigned call that matches the
 * property's Int16 or UInt16 type. Each setter writes through the matching call before raising a
 * notification named after the property. No property checks another, so each value is written
 * exactly as given, whatever the others hold. ClearCache forwards to the interface.
 */
using System;
using SolvoNia.Communication;

namespace SolvoNia.Models.Common
{
    public class Governor : ModelBase
    {
        /// <summary>
        /// The parent is typed ModelBase, as in Calibration, rather than a bank, and no call below
        /// passes a bank number.
        /// </summary>
        public Governor(IGetSetValue getSetInterface, ModelBase parent)
            : base(getSetInterface, parent)
        { }
        /// <summary>
        /// Ratio, TailRatio and Div are unsigned and map to GovRatio, GovTRatio and GovDiv, so each
        /// accepts 0 to 65535.
        /// </summary>
        public UInt16 Ratio
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.GovRatio);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovRatio, value);
                InvokePropertyChanged("Ratio");
            }
        }
        public UInt16 TailRatio
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.GovTRatio);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovTRatio, value);
                InvokePropertyChanged("TailRatio");
            }
        }
        public UInt16 Div
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.GovDiv);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovDiv, value);
                InvokePropertyChanged("Div");
            }
        }
        /// <summary>
        /// ZeroValue and MinValue read the EscZero and EscMin tags rather than Gov tags, and both
        /// are signed.
        /// </summary>
        public Int16 ZeroValue
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.EscZero);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.EscZero, value);
                InvokePropertyChanged("ZeroValue");
            }
        }
        public Int16 MinValue
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.EscMin);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.EscMin, value);
                InvokePropertyChanged("MinValue");
            }
        }
        /// <summary>
        /// Nothing compares ThrottleMin with ThrottleMax, so any ordering between the two is left
        /// to the caller; each setter writes its own tag only.
        /// </summary>
        public UInt16 ThrottleMin
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.GovMinThrottle);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovMinThrottle, value);
                InvokePropertyChanged("ThrottleMin");
            }
        }
        public UInt16 ThrottleMax
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.GovMaxThrottle);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovMaxThrottle, value);
                InvokePropertyChanged("ThrottleMax");
            }
        }
        public UInt16 ESCTelemetry
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.ESCTelemetry);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.ESCTelemetry, value);
                InvokePropertyChanged("ESCTelemetry");
            }
        }
        /// <summary>
        /// SpoolupRamp is unsigned, through GovSplupRamp, while RampUp and RampDown below are
        /// signed. The two kinds of ramp value therefore accept different ranges: 40000 is valid
        /// here but not for RampUp, whose limit is 32767.
        /// </summary>
        public UInt16 SpoolupRamp
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.GovSplupRamp);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovSplupRamp, value);
                InvokePropertyChanged("SpoolupRamp");
            }
        }
        public Int16  RampUp
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.GovRampUp);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GovRampUp, value);
                InvokePropertyChanged("RampUp");
            }
        }
        public Int16 RampDown
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.GovRampDown);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GovRampDown, value);
                InvokePropertyChanged("RampDown");
            }
        }
         /// <summary>
         /// Gain maps to the GovP tag. Together with GainI and GainD on GovI and GovD, all three
         /// use the signed calls, so the property type admits negative entries.
         /// </summary>
         public Int16 Gain
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.GovP);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GovP, value);
                InvokePropertyChanged("Gain");
            }
        }
       public Int16 GainI
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.GovI);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GovI, value);
                InvokePropertyChanged("GainI");
            }
        }
        public Int16 GainD
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.GovD);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GovD, value);
                InvokePropertyChanged("GainD");
            }
        }
        /// <summary>
        /// PitchForward, CyclicForward and TailForward use the GovPitch, GovCyclic and GovTail
        /// tags, all signed.
        /// </summary>
        public Int16 PitchForward
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.GovPitch);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GovPitch, value);
                InvokePropertyChanged("PitchForward");
            }
        }
        public Int16 CyclicForward
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.GovCyclic);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GovCyclic, value);
                InvokePropertyChanged("CyclicForward");
            }
        }
         public Int16 TailForward
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.GovTail);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GovTail, value);
                InvokePropertyChanged("TailForward");
            }
        }
        /// <summary>
        /// Speed1 to Speed3 are separate tags, GovSpeed1 to GovSpeed3. A screen that sets all three
        /// makes three writes and raises three notifications, one per property.
        /// </summary>
        public UInt16 Speed1
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.GovSpeed1);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovSpeed1, value);
                InvokePropertyChanged("Speed1");
            }
        }
        public UInt16 Speed2
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.GovSpeed2);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovSpeed2, value);
                InvokePropertyChanged("Speed2");
            }
        }
        public UInt16 Speed3
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.GovSpeed3);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovSpeed3, value);
                InvokePropertyChanged("Speed3");
            }
        }
        /// <summary>
        /// BailoutRamp and BailoutTimeout are unsigned and map to GovBailoutRamp and
        /// GovBailoutTimeout.
        /// </summary>
        public UInt16 BailoutRamp
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.GovBailoutRamp);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovBailoutRamp, value);
                InvokePropertyChanged("BailoutRamp");
            }
        }
        public UInt16 BailoutTimeout
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.GovBailoutTimeout);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovBailoutTimeout, value);
                InvokePropertyChanged("BailoutTimeout");
            }
        }
        /// <summary>
        /// IsElectric is a UInt16, not a bool, so a bound check box needs a converter, and the
        /// setter takes any number from 0 to 65535.
        /// </summary>
        public UInt16 IsElectric
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.GovElectric);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.GovElectric, value);
                InvokePropertyChanged("IsElectric");
            }
        }
        /// <summary>
        /// Signed, through GovDeadzone, like the gains above.
        /// </summary>
        public Int16 Deadzone
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.GovDeadzone);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GovDeadzone, value);
                InvokePropertyChanged("Deadzone");
            }
        }
        /// <summary>
        /// The notification string matches the lower-case property name exactly. Bindings match by
        /// name, so renaming the property means changing the string as well.
        /// </summary>
        public Int16 mahCFactor {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.mahCFactor);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.mahCFactor, value);
                InvokePropertyChanged("mahCFactor");
            }
        }
        /// <summary>
        /// HottConsumedAlarm and MinV2Start are signed common values kept in this model, even
        /// though their tags have no Gov prefix.
        /// </summary>
        public Int16 HottConsumedAlarm
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.HottConsumedAlarm);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.HottConsumedAlarm, value);
                InvokePropertyChanged("HottConsumedAlarm");
            }
        }
        public Int16 MinV2Start
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.MinV2Start);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.MinV2Start, value);
                InvokePropertyChanged("MinV2Start");
            }
        }

        /// <summary>
        /// The call takes no tag, so nothing here narrows it to governor values. It raises no
        /// notifications, so bound screens keep what they show until their properties are read
        /// again.
        /// </summary>
        public void ClearCache()
        {
            Interface.ClearCache();
        }
    }
}
