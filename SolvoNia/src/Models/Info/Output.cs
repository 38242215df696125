/*
 * Reads the controller's current servo and throttle outputs and the swashplate position as
 * read-only properties. Each is a direct lookup in the shared info cache under its own InfoTag.
 */
using SolvoNia.Communication;

namespace SolvoNia.Models.Info
{
    public class Output : InfoModelBase
    {

        public Output(IGetSetValue getSetInterface, Info parent) : base(getSetInterface, parent)
        {
        }

        public short Servo1
        {
            get
            {
                return this.GetCachedInfo(InfoTag.InfoServo1);
            }
        }

        public short Servo2
        {
            get
            {
                return this.GetCachedInfo(InfoTag.InfoServo2);
            }
        }

        public short Servo3
        {
            get
            {
                return this.GetCachedInfo(InfoTag.InfoServo3);
            }
        }

        public short Servo4
        {
            get
            {
                return this.GetCachedInfo(InfoTag.InfoServo4);
            }
        }

        public ushort SwashplatePosition
        {
            get
            {
                // The position comes back as a short and is cast to ushort unchecked. Negative
                // cached values wrap into the upper range, so -2 becomes 65534.
                return (ushort)this.GetCachedInfo(InfoTag.SwashPosition);
            }
        }

        /// <summary>
        /// Servo0 is declared after the other servos, but it reads its own InfoServo0 tag in the
        /// same way.
        /// </summary>
        public short Servo0
        {
            get
            {
                return this.GetCachedInfo(InfoTag.InfoServo0);
            }
        }

        public short Throttle
        {
            get
            {
                return this.GetCachedInfo(InfoTag.InfoThrottle);
            }
        }
    }
}
