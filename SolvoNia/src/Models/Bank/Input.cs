/*
 * Holds one bank's stick-input shaping settings: per-axis acceleration and expo for nick, roll,
 * tail and pitch, cyclic and tail deadbands and dynamics, and antigravity. Every property is a
 * signed 16-bit value read from and written to the device interface for this model's BankNumber
 * under a BankTag. Each setter writes before raising its change notification, so a view that
 * rereads on the event sees the result of the write. ClearCache lets callers drop whatever the
 * interface holds cached.
 */
using SolvoNia.Communication;
using System;

namespace SolvoNia.Models.Bank
{
    /// <summary>
    /// The class adds no fields of its own. The interface and bank number passed to the constructor
    /// go to BankedModelBase, and they decide where every property reads and writes.
    /// </summary>
    public class Input :BankedModelBase
    {
        public Input(IGetSetValue getSetInterface, Bank parent) : base(getSetInterface, parent)
        {
        }



        public Int16 NickAcceleration
        {
            get
            {
                // The property name and the tag differ in form, NickAcceleration against
                // NickAccel. Bindings use the property name, while the interface uses the tag.
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.NickAccel);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.NickAccel, value);
                // The notification comes after the write, so a handler that reads NickAcceleration
                // does so after the new value has gone through Interface. Every setter below keeps
                // the same order.
                this.InvokePropertyChanged("NickAcceleration");
            }
        }

        public Int16 RollAcceleration
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.RollAccel);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.RollAccel, value);
                this.InvokePropertyChanged("RollAcceleration");
            }
        }

        public Int16 TailAcceleration
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.TailAccel);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.TailAccel, value);
                this.InvokePropertyChanged("TailAcceleration");
            }
        }

        public Int16 PitchAcceleration
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.PitchAccel);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.PitchAccel, value);
                this.InvokePropertyChanged("PitchAcceleration");
            }
        }

        public Int16 NickExpo
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.NickExpo);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.NickExpo, value);
                this.InvokePropertyChanged("NickExpo");
            }
        }

        public Int16 RollExpo
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.RollExpo);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.RollExpo, value);
                this.InvokePropertyChanged("RollExpo");
            }
        }

        public Int16 TailExpo
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.TailExpo);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.TailExpo, value);
                this.InvokePropertyChanged("TailExpo");
            }
        }

        public Int16 PitchExpo
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.PitchExpo);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.PitchExpo, value);
                this.InvokePropertyChanged("PitchExpo");
            }
        }

        public Int16 CyclicStickDeadBand
        {
            get
            {
                // The deadband properties are named CyclicStickDeadBand and TailStickDeadBand,
                // while their tags are CyclicDeadband and TailDeadband. The literal in each setter
                // follows the property name, which is what bindings listen for.
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.CyclicDeadband);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.CyclicDeadband, value);
                this.InvokePropertyChanged("CyclicStickDeadBand");
            }
        }

        public Int16 TailStickDeadBand
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.TailDeadband);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.TailDeadband, value);
                this.InvokePropertyChanged("TailStickDeadBand");
            }
        }


        public Int16 CyclicDynamic
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.CyclicDynamic);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.CyclicDynamic, value);
                this.InvokePropertyChanged("CyclicDynamic");
            }
        }

        public Int16 TailDynamic
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.TailDynamic);
            }
            set
            {
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.TailDynamic, value);
                this.InvokePropertyChanged("TailDynamic");
            }
        }

        public Int16 Antigravity
        {
            get
            {
                return this.Interface.GetBankSignedValue(this.BankNumber, BankTag.Antigravity);
            }
            set
            {
                // Setters pass the value through unchanged, so negative numbers and the full Int16
                // range reach the interface. No clamping happens here.
                this.Interface.SetBankSignedValue(this.BankNumber, BankTag.Antigravity, value);
                this.InvokePropertyChanged("Antigravity");
            }
        }


        /// <summary>
        /// Forwards to Interface.ClearCache without a bank number or tag. Whatever it clears is
        /// therefore not narrowed to this bank or to the input settings alone.
        /// </summary>
        public void ClearCache()
        {
            this.Interface.ClearCache();
        }
    }
}
