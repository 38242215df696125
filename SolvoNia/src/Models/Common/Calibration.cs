/*
 * Holds the three gyro calibration offsets, which are common values not tied to a bank. Each
 * getter reads its CommonTag through the shared interface, and each setter writes the value and
 * then raises a notification with the property's name. Unlike the bank and governor models, it
 * offers no ClearCache.
 */
using System;
using SolvoNia.Communication;

namespace SolvoNia.Models.Common
{
    public class Calibration : ModelBase
    {
        public Calibration(IGetSetValue getSetInterface, ModelBase parent)
            : base(getSetInterface, parent)
            { }
        /// <summary>
        /// All three offsets are Int16, so they run from -32768 to 32767 and use the signed common
        /// calls.
        /// </summary>
        public Int16 XCal
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.GyroCalibX);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GyroCalibX, value);
                InvokePropertyChanged("XCal");
            }
        }
        public Int16 YCal
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.GyroCalibY);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GyroCalibY, value);
                InvokePropertyChanged("YCal");
            }
        }
        public Int16 ZCal
        {
            get
            {
                return Interface.GetCommonSignedValue(CommonTag.GyroCalibZ);
            }
            set
            {
                Interface.SetCommonSignedValue(CommonTag.GyroCalibZ, value);
                InvokePropertyChanged("ZCal");
            }
        }
    }
}
