/*
 * Exposes cached gyro, accelerometer and temperature info tags as typed properties, and computes
 * per-axis zero calibration from the raw readings and the temperature change since calibration.
 */
using SolvoNia.Communication;

namespace SolvoNia.Models.Info
{
    public class Gyro : InfoModelBase
    {
        private readonly Info _parent;
        public Gyro(IGetSetValue getSetInterface, Info parent) : base(getSetInterface, parent)
        {
            _parent = parent;
        }

        public short X { get { return GetCachedInfo(InfoTag.GyroX); } }
        public short Y { get { return GetCachedInfo(InfoTag.GyroY); } }
        public short Z { get { return GetCachedInfo(InfoTag.GyroZ); } }
        public short RawX { get { return GetCachedInfo(InfoTag.RawGyroX); } }
        public short RawY { get { return GetCachedInfo(InfoTag.RawGyroY); } }
        public short RawZ { get { return GetCachedInfo(InfoTag.RawGyroZ); } }
        public short AccelX { get { return GetCachedInfo(InfoTag.AccelX); } }
        public short AccelY { get { return GetCachedInfo(InfoTag.AccelY); } }
        public short AccelZ { get { return GetCachedInfo(InfoTag.AccelZ); } }
        public short Temp { get { return GetCachedInfo(InfoTag.Temp); } }
        public ushort CalibTemp { get { return (ushort)GetCachedInfo(InfoTag.CalibTemp); } }
        public short XPi { get { return GetCachedInfo(InfoTag.XPi); } }
        public short YPi { get { return GetCachedInfo(InfoTag.YPi); } }
        
        /// <summary>
        /// Writes each axis calibration as -raw * 32768 / (Temp - CalibTemp), cast to short without
        /// clamping; e.g. RawX 1 with a delta of 4 gives XCal -8192. A zero delta returns early,
        /// which avoids dividing by zero and leaves the calibration unchanged.
        /// </summary>
        public void DoZeroCalibration()
        {
            int tempDelta = Temp - CalibTemp;
            if (tempDelta == 0) return;
            _parent.Brain.Common.Calibration.XCal=(short)((-RawX << 15) / tempDelta);
            _parent.Brain.Common.Calibration.YCal = (short)((-RawY << 15) / tempDelta);
            _parent.Brain.Common.Calibration.ZCal = (short)((-RawZ << 15) / tempDelta);
        }
    }
}
