/*
 * Gives the Info sub-models read access to their parent's shared cache. All siblings read the same
 * snapshot that the last RefreshValues stored.
 */
using System.Diagnostics;
using SolvoNia.Communication;

namespace SolvoNia.Models.Info
{
    public class InfoModelBase : ModelBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Info _infoParent;

        public InfoModelBase(IGetSetValue getSetInterface, Info parent)
            : base(getSetInterface, parent)
        {
            _infoParent = parent;
        }

        protected short GetCachedInfo(InfoTag tag)
        {
            return _infoParent.GetCachedValue(tag);
        }
    }
}
