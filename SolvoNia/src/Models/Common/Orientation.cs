/*
 * Exposes four gyro axes and three accelerometer axes as seven ushort properties that keep no
 * state of their own. Every getter asks the IGetSetValue instance passed to the constructor for
 * the value stored under one CommonTag. Every setter writes the value back through that same
 * instance and then raises a change notification named after the property. Nothing is cached, so
 * each read returns whatever the interface holds at that moment.
 */
using SolvoNia.Communication;

namespace SolvoNia.Models.Common
{
    public class Orientation : ModelBase
    {
        /// <summary>
        /// The interface and parent go straight to ModelBase; the properties below reach the
        /// interface only through the inherited Interface member.
        /// </summary>
        public Orientation(IGetSetValue getSetInterface, ModelBase parent) : base(getSetInterface, parent)
        {
        }

        /// <summary>
        /// The setter always writes and then notifies, with no check for an unchanged value, so
        /// assigning the current value still raises an event.
        /// </summary>
        public ushort RollAxis
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.RollGyro); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.RollGyro, value);
                // The notification name is a plain string and must match the property name
                // exactly; if the property is renamed and this literal is not, bound views stop
                // refreshing.
                InvokePropertyChanged("RollAxis");
            }
        }
        public ushort NickAxis
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.NickGyro); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.NickGyro, value);
                InvokePropertyChanged("NickAxis");
            }
        }
        public ushort TailAxis
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.TailGyro); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.TailGyro, value);
                InvokePropertyChanged("TailAxis");
            }
        }
        public ushort PiroAxis
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.PiroGyro); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.PiroGyro, value);
                InvokePropertyChanged("PiroAxis");
            }
        }

        /// <summary>
        /// The accelerometer properties use their own tags, separate from the gyro tags above, but
        /// follow the same read-through, write-then-notify pattern.
        /// </summary>
        public ushort RollAccelAxis
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.RollAccelAxis); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.RollAccelAxis, value);
                InvokePropertyChanged("RollAccelAxis");
            }
        }
        public ushort NickAccelAxis
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.NickAccelAxis); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.NickAccelAxis, value);
                InvokePropertyChanged("NickAccelAxis");
            }
        }
        public ushort VerticalAccelAxis
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.VerticalAccelAxis); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.VerticalAccelAxis, value);
                InvokePropertyChanged("VerticalAccelAxis");
            }
        }
    }
}
