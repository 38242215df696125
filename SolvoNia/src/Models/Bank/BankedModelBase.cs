/*
 * A base for models that belong to one bank. It copies the parent bank's number once, at
 * construction, and gives subclasses read-only access to it through BankNumber.
 */
using System.Diagnostics;
using SolvoNia.Communication;

namespace SolvoNia.Models.Bank
{
    public class BankedModelBase : ModelBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte _bankNumber;

        public BankedModelBase(IGetSetValue getSetInterface, Bank parent)
            : base(getSetInterface, parent)
        {
            _bankNumber = parent.Number;
        }

        protected byte BankNumber
        {
            get { return _bankNumber; }
        }
    }
}
