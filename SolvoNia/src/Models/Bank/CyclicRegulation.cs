/*
 * Holds one bank's cyclic control tuning: stick ranges, P, I, D, feed-forward and stop gains,
 * dynamic gains, integral limit, relaxation, agility ring and tail drag compensation. Every
 * property reads and writes the device interface for this model's BankNumber and a BankTag. Each
 * setter raises its change notification after writing. Plain gains and the integral limit use the
 * unsigned pair; dynamic gains, ranges, relaxation, agility ring and drag compensation use the
 * signed pair. Only the two range getters have logic of their own: they fall back to a shared
 * cyclic factor when the per-axis value is zero.
 */
using SolvoNia.Communication;
using System;

namespace SolvoNia.Models.Bank
{
    public class CyclicRegulation : BankedModelBase
    {
        public CyclicRegulation(IGetSetValue getSetInterface, Bank parent) : base(getSetInterface, parent) { }

        /// <summary>
        /// RRange reports the roll-specific factor when one is set and the shared CyclicRxFactor
        /// otherwise. A stored zero counts as unset, so zero is reported only when both values are
        /// zero.
        /// </summary>
        public Int16 RRange
        {
            get
            {
                // With CyclicRRxFactor 0 and CyclicRxFactor 50 the getter returns 50; once the
                // roll factor is 60 it returns 60. In the nonzero case the roll tag is read twice,
                // once for the test and once for the return.
                if(this.Interface.GetBankSignedValue(this.BankNumber, BankTag.CyclicRRxFactor) == 0)
                    return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.CyclicRxFactor);
                else 
                    return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.CyclicRRxFactor);
            }
            // The setter writes only the roll-specific tag and never touches CyclicRxFactor.
            // Writing 0 makes the getter fall back to the shared factor, so a bound control can
            // show a different number from the one just set: set 0, read 50.
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.CyclicRRxFactor, value);
                this.InvokePropertyChanged("RRange");
            }
        }

        /// <summary>
        /// Uses the same fallback for the nick axis: a zero CyclicNRxFactor makes NRange report
        /// CyclicRxFactor, and the setter writes only CyclicNRxFactor. Changing one axis's range
        /// never changes the other's, but both follow the shared factor while their own value is
        /// zero.
        /// </summary>
        public Int16 NRange
        {
            get
            {
                if (this.Interface.GetBankSignedValue(this.BankNumber, BankTag.CyclicNRxFactor) == 0)
                    return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.CyclicRxFactor);
                else 
                    return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.CyclicNRxFactor);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.CyclicNRxFactor, value);
                this.InvokePropertyChanged("NRange");
            }
        }

        /// <summary>
        /// The value is passed through unchanged, with no scaling in this class. The same holds for
        /// every gain below.
        /// </summary>
        public UInt16 RollIntegralGain
        {
            get
            {
                return this.Interface.GetBankUnsignedValue(this.BankNumber, BankTag.RollI);
            }
            set
            {
                this.Interface.SetBankUnsignedValue(this.BankNumber, BankTag.RollI, value);
                this.InvokePropertyChanged("RollIntegralGain");
            }
        }

        public UInt16 RollDerivativeGain
        {
            get
            {
                return this.Interface.GetBankUnsignedValue(this.BankNumber, BankTag.RollD);
            }
            set
            {
                this.Interface.SetBankUnsignedValue(this.BankNumber, BankTag.RollD, value);
                this.InvokePropertyChanged("RollDerivativeGain");
            }
        }

        public UInt16 RollProportionalGain
        {
            get
            {
                return this.Interface.GetBankUnsignedValue(this.BankNumber, BankTag.RollP);
            }
            set
            {
                this.Interface.SetBankUnsignedValue(this.BankNumber, BankTag.RollP, value);
                this.InvokePropertyChanged("RollProportionalGain");
            }
        }


        /// <summary>
        /// Dynamic gains are signed, while the matching plain gains are unsigned, so this property
        /// can hold a negative value that RollProportionalGain cannot. When editing, keep the
        /// Int16/UInt16 type and the signed/unsigned call pair matched.
        /// </summary>
        public Int16 RollProportionalDynamicGain
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.RollDp);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.RollDp, value);
                this.InvokePropertyChanged("RollProportionalDynamicGain");
            }
        }

        public Int16 RollIntegralDynamicGain
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.RollDi);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.RollDi, value);
                this.InvokePropertyChanged("RollIntegralDynamicGain");
            }
        }

        public Int16 NickProportionalDynamicGain
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.NickDp);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.NickDp, value);
                this.InvokePropertyChanged("NickProportionalDynamicGain");
            }
        }

        public Int16 NickIntegralDynamicGain
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.NickDi);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.NickDi, value);
                this.InvokePropertyChanged("NickIntegralDynamicGain");
            }
        }


        /// <summary>
        /// Roll and nick properties are declared in mixed order. Each setter raises only its own
        /// property name, so changing one gain never notifies bindings on another.
        /// </summary>
        public UInt16 RollFeedForwardGain
        {
            get
            {
                return this.Interface.GetBankUnsignedValue(this.BankNumber, BankTag.RollF);
            }
            set
            {
                this.Interface.SetBankUnsignedValue(this.BankNumber, BankTag.RollF, value);
                this.InvokePropertyChanged("RollFeedForwardGain");
            }
        }

        public UInt16 NickIntegralGain
        {
            get
            {
                return this.Interface.GetBankUnsignedValue(this.BankNumber, BankTag.NickI);
            }
            set
            {
                this.Interface.SetBankUnsignedValue(this.BankNumber, BankTag.NickI, value);
                this.InvokePropertyChanged("NickIntegralGain");
            }
        }

        public UInt16 NickDerivativeGain
        {
            get
            {
                return this.Interface.GetBankUnsignedValue(this.BankNumber, BankTag.NickD);
            }
            set
            {
                this.Interface.SetBankUnsignedValue(this.BankNumber, BankTag.NickD, value);
                this.InvokePropertyChanged("NickDerivativeGain");
            }
        }

        public UInt16 NickProportionalGain
        {
            get
            {
                return this.Interface.GetBankUnsignedValue(this.BankNumber, BankTag.NickP);
            }
            set
            {
                this.Interface.SetBankUnsignedValue(this.BankNumber, BankTag.NickP, value);
                this.InvokePropertyChanged("NickProportionalGain");
            }
        }

        public UInt16 NickFeedForwardGain
        {
            get
            {
                return this.Interface.GetBankUnsignedValue(this.BankNumber, BankTag.NickF);
            }
            set
            {
                this.Interface.SetBankUnsignedValue(this.BankNumber, BankTag.NickF, value);
                this.InvokePropertyChanged("NickFeedForwardGain");
            }
        }

        public UInt16 MaxIntegral
        {
            get
            {
                // Stored unsigned under CyclicMaxIntegral. This class does not compare it with the
                // live integral readings; it only passes the setting through.
                return this.Interface.GetBankUnsignedValue(this.BankNumber, BankTag.CyclicMaxIntegral);
            }
            set
            {
                this.Interface.SetBankUnsignedValue(this.BankNumber, BankTag.CyclicMaxIntegral, value);
                this.InvokePropertyChanged("MaxIntegral");
            }
        }

        public Int16 RelaxationFactor
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.CyclicRelaxation);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.CyclicRelaxation, value);
                this.InvokePropertyChanged("RelaxationFactor");
            }
        }

        public Int16 NeutralRelaxationFactor
        {
            get
            {
                // Uses the RelaxationNeutral tag rather than a Cyclic-prefixed one. It is signed
                // and independent of RelaxationFactor.
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.RelaxationNeutral);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.RelaxationNeutral, value);
                this.InvokePropertyChanged("NeutralRelaxationFactor");
            }
        }

        public Int16 AgilityRing
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.AgilityRing);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.AgilityRing, value);
                this.InvokePropertyChanged("AgilityRing");
            }
        }

        public UInt16 RollStopGain
        {
            get
            {
                return this.Interface.GetBankUnsignedValue(this.BankNumber, BankTag.RollS);
            }
            set
            {
                this.Interface.SetBankUnsignedValue(this.BankNumber, BankTag.RollS, value);
                this.InvokePropertyChanged("RollStopGain");
            }
        }

        public UInt16 NickStopGain
        {
            get
            {
                return this.Interface.GetBankUnsignedValue(this.BankNumber, BankTag.NickS);
            }
            set
            {
                this.Interface.SetBankUnsignedValue(this.BankNumber, BankTag.NickS, value);
                this.InvokePropertyChanged("NickStopGain");
            }
        }

        public Int16 TailDragCompensation
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.TailDragCompensation);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.TailDragCompensation, value);
                this.InvokePropertyChanged("TailDragCompensation");
            }
        }

        public void ClearCache()
        {
            // Forwards to Interface.ClearCache with no bank or tag, so the call is not limited to
            // the cyclic settings. After it, the range getters make their zero test on whatever
            // the interface returns next.
            this.Interface.ClearCache();
        }

    } 
}
