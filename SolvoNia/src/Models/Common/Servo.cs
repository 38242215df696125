/*
 * Declares the neutral and two throw values that every numbered servo class maps to its own
 * CommonTags, so views can bind to any servo through this one type.
 */
using SolvoNia.Communication;

namespace SolvoNia.Models.Common
{
    public abstract class Servo : ModelBase
    {
        public abstract ushort Neutral { get; set; }

        public abstract short ThrowPos { get; set; }

        public abstract short ThrowNeg { get; set; }

        protected Servo(IGetSetValue getSetInterface, ModelBase parent) : base(getSetInterface, parent)
        {
        }
    }
}
