/*
 * Exposes rescue and stabilisation settings as properties that read and write one CommonTag each
 * through the IGetSetValue instance given to the constructor, raising a named change notification
 * after every write. Four of the values are signed shorts and use the signed get and set calls,
 * while the switch channel alone is an unsigned value.
 */
using SolvoNia.Communication;

namespace SolvoNia.Models.Common
{
    public class Rescue : ModelBase
    {
        public Rescue(IGetSetValue getSetInterface, ModelBase parent) : base(getSetInterface, parent)
        {
        }

        public short StabMaxAngleChannel
        {
            get { return this.Interface.GetCommonSignedValue(CommonTag.StabMaxAngleChannel); }
            set
            {
                this.Interface.SetCommonSignedValue(CommonTag.StabMaxAngleChannel, value);
                InvokePropertyChanged("StabMaxAngleChannel");
            }
        }

        public short StabGainChannel
        {
            get { return this.Interface.GetCommonSignedValue(CommonTag.StabGainChannel); }
            set
            {
                this.Interface.SetCommonSignedValue(CommonTag.StabGainChannel, value);
                InvokePropertyChanged("StabGainChannel");
            }
        }

        public short PitchIncrementChannel
        {
            get { return this.Interface.GetCommonSignedValue(CommonTag.PitchIncrementChannel); }
            set
            {
                this.Interface.SetCommonSignedValue(CommonTag.PitchIncrementChannel, value);
                InvokePropertyChanged("PitchIncrementChannel");
            }
        }

        /// <summary>
        /// This is the only property here that uses the unsigned calls, so it takes 0 to 65535,
        /// whereas the signed properties take -32768 to 32767; a value such as -1 cast to ushort
        /// arrives as 65535.
        /// </summary>
        public ushort RescueSwitchChannel
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.RescueSwitchChannel); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.RescueSwitchChannel, value);
                InvokePropertyChanged("RescueSwitchChannel");
            }
        }

        /// <summary>
        /// The setter always writes and then notifies, even when the value is unchanged.
        /// </summary>
        public short RescueTimeChannel
        {
            get { return this.Interface.GetCommonSignedValue(CommonTag.RescueTimeChannel); }
            set
            {
                this.Interface.SetCommonSignedValue(CommonTag.RescueTimeChannel, value);
                InvokePropertyChanged("RescueTimeChannel");
            }
        }
    }
}
