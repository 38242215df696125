/*
 * Maps receiver settings to ushort properties: the binding switch, the receiver type, the channel
 * assigned to each control function, up to four auxiliary channels and three calibration channel
 * and parameter pairs. Each getter reads one CommonTag through the IGetSetValue instance given to
 * the constructor. Each setter writes through that same instance before raising a change
 * notification with the property's own name, so a listener that reads the property again goes back
 * through the interface after the write call. The class holds no fields, so two instances built on
 * the same interface read and write the same values.
 */
using SolvoNia.Communication;

namespace SolvoNia.Models.Common
{
    public class Receiver : ModelBase
    {
        /// <summary>
        /// Both arguments are passed unchanged to ModelBase; this class adds no state of its own.
        /// </summary>
        public Receiver(IGetSetValue getSetInterface, ModelBase parent) : base(getSetInterface, parent)
        {
        }

        /// <summary>
        /// BindSW uses the same unsigned get and set calls as the channel numbers, so it is written
        /// as a bare ushort with no conversion.
        /// </summary>
        public ushort BindSW
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.BindSW); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.BindSW, value);
                InvokePropertyChanged("BindSW");
            }
        }
        /// <summary>
        /// No range check is made here: any ushort from 0 to 65535 is passed to the interface as
        /// given, and an out-of-range channel is accepted or rejected only by the interface itself.
        /// </summary>
        public ushort ThrottleChannel
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.ThrottleChannel); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.ThrottleChannel, value);
                InvokePropertyChanged("ThrottleChannel");
            }
        }
        /// <summary>
        /// Nothing here rejects two function properties holding the same channel number; if
        /// RollChannel and NickChannel are both set to 2, both writes go through and both
        /// notifications fire.
        /// </summary>
        public ushort RollChannel
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.RollChannel); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.RollChannel, value);
                InvokePropertyChanged("RollChannel");
            }
        }
        public ushort NickChannel
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.NickChannel); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.NickChannel, value);
                InvokePropertyChanged("NickChannel");
            }
        }
        public ushort TailChannel
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.TailChannel); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.TailChannel, value);
                InvokePropertyChanged("TailChannel");
            }
        }
        public ushort GainChannel
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.GainChannel); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.GainChannel, value);
                InvokePropertyChanged("GainChannel");
            }
        }
        public ushort PitchChannel
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.PitchChannel); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.PitchChannel, value);
                InvokePropertyChanged("PitchChannel");
            }
        }
        public ushort BankChannel
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.BankChannel); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.BankChannel, value);
                InvokePropertyChanged("BankChannel");
            }
        }
        /// <summary>
        /// AuxChannel has no number in its name and sits apart from Aux2Channel to Aux4Channel
        /// further down, which use their own tags; a caller handling all auxiliary inputs has to
        /// touch all four properties.
        /// </summary>
        public ushort AuxChannel
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.AuxChannel); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.AuxChannel, value);
                InvokePropertyChanged("AuxChannel");
            }
        }
        /// <summary>
        /// RxType uses the same unsigned calls as the channel properties, so any type code fits the
        /// 0 to 65535 range and no enum conversion is applied in this class.
        /// </summary>
        public ushort RxType
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.RxType); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.RxType, value);
                InvokePropertyChanged("RxType");
            }
        }

        /// <summary>
        /// The three calibration channels are paired by number with Calibration1Par to
        /// Calibration3Par below; each half has its own tag, so changing a pair takes two separate
        /// writes, each raising its own notification.
        /// </summary>
        public ushort Calibration1Channel
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.Calibration1Channel); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.Calibration1Channel, value);
                InvokePropertyChanged("Calibration1Channel");
            }
        }
        public ushort Calibration2Channel
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.Calibration2Channel); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.Calibration2Channel, value);
                InvokePropertyChanged("Calibration2Channel");
            }
        }
        public ushort Calibration3Channel
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.Calibration3Channel); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.Calibration3Channel, value);
                InvokePropertyChanged("Calibration3Channel");
            }
        }

        /// <summary>
        /// Each parameter is stored independently of its channel; setting Calibration1Par does not
        /// read or change Calibration1Channel.
        /// </summary>
        public ushort Calibration1Par
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.Calibration1Par); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.Calibration1Par, value);
                InvokePropertyChanged("Calibration1Par");
            }
        }
        public ushort Calibration2Par
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.Calibration2Par); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.Calibration2Par, value);
                InvokePropertyChanged("Calibration2Par");
            }
        }
        public ushort Calibration3Par
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.Calibration3Par); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.Calibration3Par, value);
                InvokePropertyChanged("Calibration3Par");
            }
        }

        /// <summary>
        /// Aux2Channel to Aux4Channel follow the same write-then-notify pattern as the channel
        /// properties above.
        /// </summary>
        public ushort Aux2Channel
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.Aux2Channel); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.Aux2Channel, value);
                InvokePropertyChanged("Aux2Channel");
            }
        }
        public ushort Aux3Channel
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.Aux3Channel); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.Aux3Channel, value);
                InvokePropertyChanged("Aux3Channel");
            }
        }
        public ushort Aux4Channel
        {
            get { return this.Interface.GetCommonUnsignedValue(CommonTag.Aux4Channel); }
            set
            {
                this.Interface.SetCommonUnsignedValue(CommonTag.Aux4Channel, value);
                InvokePropertyChanged("Aux4Channel");
            }
        }


    }
}
