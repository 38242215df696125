/*
 * Exposes two signed speed controller settings, a minimum and a zero point, read and written
 * through the IGetSetValue instance given to the constructor. Each set raises a change
 * notification named after the property, and nothing here checks one value against the other.
 */
using SolvoNia.Communication;

namespace SolvoNia.Models.Common
{
    public class EscConfig : ModelBase
    {
        public EscConfig(IGetSetValue getSetInterface, ModelBase parent) : base(getSetInterface, parent)
        {
        }

        public short MinValue
        {
            get { return this.Interface.GetCommonSignedValue(CommonTag.EscMin); }
            set
            {
                this.Interface.SetCommonSignedValue(CommonTag.EscMin, value);
                InvokePropertyChanged("MinValue");
            }
        }

        public short ZeroValue
        {
            get { return this.Interface.GetCommonSignedValue(CommonTag.EscZero); }
            set
            {
                this.Interface.SetCommonSignedValue(CommonTag.EscZero, value);
                InvokePropertyChanged("ZeroValue");
            }
        }
    }
}
