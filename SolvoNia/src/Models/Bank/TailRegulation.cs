/*
 * Exposes one flight bank's tail regulation values as bindable properties that hold no state of
 * their own. Each getter fetches its value from the shared IGetSetValue, using the base class's
 * BankNumber plus a BankTag. Each setter writes the value back and then raises a change
 * notification named after the property. Int16 properties go through the signed bank calls and
 * UInt16 ones through the unsigned calls, so the property type fixes both the range a screen can
 * enter and the call that is made. ClearCache simply forwards to the same interface.
 */
using System;
using SolvoNia.Communication;

namespace SolvoNia.Models.Bank
{
    public class TailRegulation : BankedModelBase
    {
        /// <summary>
        /// Both arguments go straight to the base constructor and the class adds no fields, so
        /// everything it reports comes from the interface and the BankNumber the base provides.
        /// </summary>
        public TailRegulation(IGetSetValue getSetInterface, Bank parent)
            : base(getSetInterface, parent)
        { }
        /// <summary>
        /// Reads and writes the TailRxFactor tag; the property name and the tag name differ, so
        /// search by tag when tracing a value through the interface.
        /// </summary>
        public Int16 Range
        {
            get
            {
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailRxFactor);
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailRxFactor, value);
                // The write comes before the notification, so a listener that re-reads Range in
                // response goes back through the getter after the new value has been handed to the
                // interface. The string must match the property name exactly, because WPF bindings
                // match change notifications by name.
                InvokePropertyChanged("Range");
            }
        }
        public Int16 ProportionalGain
        {
            get
            {
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailP);
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailP, value);
                InvokePropertyChanged("ProportionalGain");
            }
        }
        /// <summary>
        /// Unsigned, so the setter accepts 0 to 65535 through the unsigned bank calls. The property
        /// type and the call pair must change together: a value such as 40000 fits a UInt16 but not
        /// an Int16, whose maximum is 32767.
        /// </summary>
        public UInt16 IntegralGain
        {
            get
            {
                return Interface.GetBankUnsignedValue(BankNumber, BankTag.TailI);
            }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.TailI, value);
                InvokePropertyChanged("IntegralGain");
            }
        }
        public Int16 IntegralDynamicGain
        {
            get
            {
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailDi);
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailDi, value);
                InvokePropertyChanged("IntegralDynamicGain");
            }
        }
        public Int16 ProportionalDynamicGain
        {
            get
            {
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailDp);
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailDp, value);
                InvokePropertyChanged("ProportionalDynamicGain");
            }
        }
        public UInt16 DerivativeGain
        {
            get
            {
                return Interface.GetBankUnsignedValue(BankNumber, BankTag.TailD);
            }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.TailD, value);
                InvokePropertyChanged("DerivativeGain");
            }
        }
        /// <summary>
        /// Backed by the TailPitchPrecomp tag, not by a tag named after the property.
        /// </summary>
        public Int16 PitchOffset
        {
            get
            {
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailPitchPrecomp);
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailPitchPrecomp, value);
                InvokePropertyChanged("PitchOffset");
            }
        }
        /// <summary>
        /// Also unsigned; like the other values here, it is written exactly as given, with no check
        /// against the other gains.
        /// </summary>
        public UInt16 MaxIntegral
        {
            get
            {
                return Interface.GetBankUnsignedValue(BankNumber, BankTag.TailMaxIntegral);
            }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.TailMaxIntegral, value);
                InvokePropertyChanged("MaxIntegral");
            }
        }
        public Int16 GainA
        {
            get
            {
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailGainA);
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailGainA, value);
                InvokePropertyChanged("GainA");
            }
        }
        public Int16 GainB
        {
            get
            {
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailGainB);
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailGainB, value);
                InvokePropertyChanged("GainB");
            }
        }
        public Int16 TailRelaxation
        {
            get
            {
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailRelaxation);
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailRelaxation, value);
                InvokePropertyChanged("TailRelaxation");
            }
        }
        public Int16 CyclicPrecomp
        {
            get
            {
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailCyclicPrecomp);
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailCyclicPrecomp, value);
                InvokePropertyChanged("CyclicPrecomp");
            }
        }
        public UInt16 FeedForwardGain
        {
            get
            {
                return Interface.GetBankUnsignedValue(BankNumber, BankTag.TailF);
            }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.TailF, value);
                InvokePropertyChanged("FeedForwardGain");
            }
        }
        public UInt16 StopGain
        {
            get
            {
                return Interface.GetBankUnsignedValue(BankNumber, BankTag.TailStopGain);
            }
            set
            {
                Interface.SetBankUnsignedValue(BankNumber, BankTag.TailStopGain, value);
                InvokePropertyChanged("StopGain");
            }
        }
        public Int16 Asymmetry
        {
            get
            {
                return Interface.GetBankSignedValue(BankNumber, BankTag.TailAsymmetry);
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.TailAsymmetry, value);
                InvokePropertyChanged("Asymmetry");
            }
        }
        /// <summary>
        /// Its tag, RPMPrecompensation, has no Tail prefix, but it still goes through the bank
        /// calls with BankNumber like the rest of this class.
        /// </summary>
        public Int16 RPMPrecompensation
        {
            get
            {
                return Interface.GetBankSignedValue(BankNumber, BankTag.RPMPrecompensation);
            }
            set
            {
                Interface.SetBankSignedValue(BankNumber, BankTag.RPMPrecompensation, value);
                InvokePropertyChanged("RPMPrecompensation");
            }
        }
        /// <summary>
        /// The call passes no BankNumber or tag, so nothing here narrows it to this bank or to tail
        /// values. It raises no property notifications, so bound screens are not told to re-read
        /// their values afterwards.
        /// </summary>
        public void ClearCache()
        {
            Interface.ClearCache();
        }
    }
}
