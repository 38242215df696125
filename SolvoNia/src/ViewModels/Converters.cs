/*
 * Extension methods convert raw 16-bit values to and from degrees per second, signed and unsigned
 * percent, and angle. Every From method clamps its input first, so in-range results fit the target
 * type; To methods do not clamp.
 */
using System;
namespace SolvoNia.ViewModels {
    public static class Converters {
        #region DegreePerSecond
        public static double ConvertToDegreePerSecond(this short value) {
            return value/16.4/1.176;
        }

        public static short ConvertFromDegreePerSecond(this double value) {
            // Clamps to 80..1000 before scaling: 80 gives 80*16.4*1.176 = 1542.912, rounded to
            // 1543.
            if (value < 80) value = 80;
            if (value > 1000) value = 1000;

            return (short) Math.Round(value*16.4*1.176);
        }

        public static short ConvertFromDegreePerSecondTail(this double value)
        {
            if (value < 100) value = 100;
            if (value > 1000) value = 1000;

            return (short)Math.Round(value * 16.4 * 1.176);
        }

        #endregion
        #region Percent

        public static double ConvertToQ15Percent(this short value) {
            // Positives divide by 32767 and negatives by 32768, so 32767 maps to exactly 100 and
            // -32768 to exactly -100.
            return 100.0*value/(value > 0 ? 32767 : 32768);
        }

        public static short ConvertFromQ15Percent(this double value) {
            if (value > 100) value = 100;
            else
            if (value < -100) value = -100;

            // The cast truncates toward zero: 50 gives 0.5*32767 = 16383.5, stored as 16383.
            return (short) (0.01*value*(value > 0 ? 32767 : 32768));
        }

        public static double ConvertToUnsignedQ15Percent(this ushort value) {
            return 100.0*value/65535;
        }

        public static ushort ConvertFromUnsignedQ15Percent(this double value) {
            if (value < 0) value = 0;
            if (value > 100) value = 100;
            return (ushort) (0.01*value*65535);
        }

        #endregion
        #region Angle

        public static double ConvertToQ15Angle(this short angle) {
            return angle*180.0/(angle > 0 ? 32767 : 32768);
        }

        public static short ConvertFromQ15Angle(this double angle) {
            if (angle > 180) angle = 180;
            else
            if (angle < -180) angle = -180;

            // Same split divisor as percent; 90 truncates to 16383.
            return (short) (angle/180*(angle > 0 ? 32767 : 32768));
        }

        #endregion
    }
}
