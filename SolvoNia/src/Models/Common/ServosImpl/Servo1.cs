/*
 * Maps the Servo1 tags onto the three abstract members of Servo. Neutral uses the unsigned get and
 * set calls, while the two throw values use the signed calls. Each setter writes through the
 * interface and then raises a notification.
 */
using SolvoNia.Communication;

namespace SolvoNia.Models.Common.ServosImpl
{
    public class Servo1 : Servo
    {
        public Servo1(IGetSetValue getSetInterface, ModelBase parent) : base(getSetInterface, parent)
        {
        }

        public override ushort Neutral
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.Servo1Neutral); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.Servo1Neutral, value);
                // The notification uses the base member name, matching every servo class, so a
                // binding made through a Servo reference works for any servo number.
                InvokePropertyChanged("Neutral");
            }
        }

        public override short ThrowPos
        {
            get { return this.Interface.GetCommonSignedValue(CommonTag.Servo1ThrowPos); }
            set
            {
                this.Interface.SetCommonSignedValue(CommonTag.Servo1ThrowPos, value);
                InvokePropertyChanged("ThrowPos");
            }
        }

        public override short ThrowNeg
        {
            get { return this.Interface.GetCommonSignedValue(CommonTag.Servo1ThrowNeg); }
            set
            {
                this.Interface.SetCommonSignedValue(CommonTag.Servo1ThrowNeg, value);
                InvokePropertyChanged("ThrowNeg");
            }
        }
    }
}
