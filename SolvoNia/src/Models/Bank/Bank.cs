/*
 * A numbered bank that builds and owns four sub-models, CyclicRegulation, TailRegulation, Input
 * and GovAndStab, and exposes them through read-only properties. Each sub-model gets the same
 * communication interface and this bank as its parent. That lets it reach the bank, and its
 * Number, from its own constructor.
 */
using System.Diagnostics;
using SolvoNia.Communication;

namespace SolvoNia.Models.Bank
{
    public class Bank : ModelBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly CyclicRegulation _cyclicRegulation;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly GovAndStab _govAndStab;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Input _input;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte _number;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly TailRegulation _tailRegulation;

        public Bank(IGetSetValue getSetInterface, Brain parent, byte number)
            : base(getSetInterface, parent)
        {
            // The number is stored before any sub-model is built. A child that reads Number while
            // it is being constructed, as BankedModelBase does, therefore gets the real value
            // rather than the default zero.
            _number = number;
            _cyclicRegulation = new CyclicRegulation(getSetInterface, this);
            _tailRegulation = new TailRegulation(getSetInterface, this);
            _input = new Input(getSetInterface, this);
            _govAndStab = new GovAndStab(getSetInterface, this);
        }

        public GovAndStab GovAndStab { get { return _govAndStab; } }

        public CyclicRegulation CyclicRegulation { get { return _cyclicRegulation; } }

        public TailRegulation TailRegulation { get { return _tailRegulation; } }

        public Input Input { get { return _input; } }

        public byte Number { get { return _number; } }
    }
}
