/*
 * Maps the Servo4 tags onto the three abstract members of Servo. Neutral uses the unsigned get and
 * set calls, while the two throw values use the signed calls. Each setter writes through the
 * interface and then raises a notification.
 */
using SolvoNia.Communication;

namespace SolvoNia.Models.Common.ServosImpl
{
    public class Servo4 : Servo
    {
        public Servo4(IGetSetValue getSetInterface, ModelBase parent) : base(getSetInterface, parent)
        {
        }

        public override ushort Neutral
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.Servo4Neutral); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.Servo4Neutral, value);
                // The notification uses the base member name, matching every servo class, so a
                // binding made through a Servo reference works for any servo number.
                InvokePropertyChanged("Neutral");
            }
        }

        public override short ThrowPos
        {
            get { return this.Interface.GetCommonSignedValue(CommonTag.Servo4ThrowPos); }
            set
            {
                this.Interface.SetCommonSignedValue(CommonTag.Servo4ThrowPos, value);
                InvokePropertyChanged("ThrowPos");
            }
        }

        public override short ThrowNeg
        {
            get { return this.Interface.GetCommonSignedValue(CommonTag.Servo4ThrowNeg); }
            set
            {
                this.Interface.SetCommonSignedValue(CommonTag.Servo4ThrowNeg, value);
                InvokePropertyChanged("ThrowNeg");
            }
        }
    }
}
