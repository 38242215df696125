/*
 * Holds one bank's governor, rescue and stabilization settings as read-write properties backed
 * entirely by the device interface. Each getter reads the value for this model's BankNumber and a
 * BankTag straight from Interface. Each setter writes the value back first and then raises a
 * property-change notification so bound views reread it. Switch settings, bailout and the flight
 * style icon use the unsigned get/set pair, while angle, gain, zero offsets, pitch increment and
 * rescue time use the signed pair. A property's type and its call pair have to change together.
 */
using SolvoNia.Communication;
using System;

namespace SolvoNia.Models.Bank
{
    public class GovAndStab : BankedModelBase
    {
        
        public GovAndStab(IGetSetValue getSetInterface, Bank parent) : base(getSetInterface, parent) { }


        public UInt16 GovSwitch
        {
            get
            {
                return this.Interface.GetBankUnsignedValue(this.BankNumber, BankTag.GovSwitch);
            }
            set
            {
                this.Interface.SetBankUnsignedValue(this.BankNumber, BankTag.GovSwitch, value);
                // The string passed to InvokePropertyChanged must match the property name exactly,
                // because WPF bindings match change notifications by name. If the property is
                // renamed without this literal, bound controls keep showing stale values.
                this.InvokePropertyChanged("GovSwitch");
            }
        }

        public UInt16 RescueSwitch
        {
            get
            {
                return this.Interface.GetBankUnsignedValue(this.BankNumber, BankTag.RescueSwitch);
            }
            set
            {
                this.Interface.SetBankUnsignedValue(this.BankNumber, BankTag.RescueSwitch, value);
                this.InvokePropertyChanged("RescueSwitch");
            }
        }

        public UInt16 GovUseBailout
        {
            get
            {
                return this.Interface.GetBankUnsignedValue(this.BankNumber, BankTag.GovUseBailout);
            }
            set
            {
                this.Interface.SetBankUnsignedValue(this.BankNumber, BankTag.GovUseBailout, value);
                this.InvokePropertyChanged("GovUseBailout");
            }
        }

        public Int16 StabMaxAngle
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.StabMaxAngle);
            }
            set
            {
                // The signed setter passes negative values, such as a negative zero offset,
                // straight to the interface. No range is enforced in this class.
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.StabMaxAngle, value);
                this.InvokePropertyChanged("StabMaxAngle");
            }
        }

        public Int16 StabGain
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.StabGain);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.StabGain, value);
                this.InvokePropertyChanged("StabGain");
            }
        }

        public Int16 StabZeroRoll
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.StabZeroRoll);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.StabZeroRoll, value);
                this.InvokePropertyChanged("StabZeroRoll");
            }
        }

        public Int16 StabZeroNick
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.StabZeroNick);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.StabZeroNick, value);
                this.InvokePropertyChanged("StabZeroNick");
            }
        }

        public Int16 PitchIncrement
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.PitchIncrement);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.PitchIncrement, value);
                this.InvokePropertyChanged("PitchIncrement");
            }
        }

        public Int16 RescueTime
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.RescueTime);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.RescueTime, value);
                this.InvokePropertyChanged("RescueTime");
            }
        }

        public UInt16 FlightStyleIcon
        {
            get
            {
                // The flight style icon has no dedicated tag and is stored under BankTag.Info11.
                // Any other property using that tag for the same bank reads and writes this same
                // value.
                return this.Interface.GetBankUnsignedValue(this.BankNumber, BankTag.Info11);
            }
            set
            {
                this.Interface.SetBankUnsignedValue(this.BankNumber, BankTag.Info11, value);
                this.InvokePropertyChanged("FlightStyleIcon");
            }
        }






    }
}
