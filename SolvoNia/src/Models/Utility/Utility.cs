/*
 * Keeps the Brain it is constructed under: the constructor passes that Brain to ModelBase as the
 * parent and also stores it, typed, for the Brain property.
 */
using System.Diagnostics;
using SolvoNia.Communication;

namespace SolvoNia.Models.Utility
{
    public class Utility : ModelBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly private Brain _brain;
        
        public Utility(IGetSetValue getSetInterface, Brain parent)
            : base(getSetInterface, parent)
        {
            _brain = parent;
        }

        public Brain Brain
        {
            get { return _brain; }
        }
    }
} 
