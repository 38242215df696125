/*
 * Maps the Servo3 tags onto the three abstract members of Servo. Neutral uses the unsigned get and
 * set calls, while the two throw values use the signed calls. Each setter writes through the
 * interface and then raises a notification.
 */
using SolvoNia.Communication;

namespace SolvoNia.Models.Common.ServosImpl
{
    public class Servo3 : Servo
    {
        public Servo3(IGetSetValue getSetInterface, ModelBase parent) : base(getSetInterface, parent)
        {
        }

        public override ushort Neutral
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.Servo3Neutral); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.Servo3Neutral, value);
                // The notification uses the base member name, matching every servo class, so a
                // binding made through a Servo reference works for any servo number.
                InvokePropertyChanged("Neutral");
            }
        }

        public override short ThrowPos
        {
            get { return this.Interface.GetCommonSignedValue(CommonTag.Servo3ThrowPos); }
            set
            {
                this.Interface.SetCommonSignedValue(CommonTag.Servo3ThrowPos, value);
                InvokePropertyChanged("ThrowPos");
            }
        }

        public override short ThrowNeg
        {
            get { return this.Interface.GetCommonSignedValue(CommonTag.Servo3ThrowNeg); }
            set
            {
                this.Interface.SetCommonSignedValue(CommonTag.Servo3ThrowNeg, value);
                InvokePropertyChanged("ThrowNeg");
            }
        }
    }
}
