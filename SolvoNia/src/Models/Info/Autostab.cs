/*
 * Exposes the roll and nick targets from the unit's info data, read-only, each through
 * GetCachedInfo with its InfoTag.
 */
using SolvoNia.Communication;

namespace SolvoNia.Models.Info
{
    public class Autostab : InfoModelBase
    {
        public Autostab(IGetSetValue getSetInterface, Info parent) : base(getSetInterface, parent)
        {
        }

        public short TargetRoll { get { return GetCachedInfo(InfoTag.TargetRoll); } }
        public short TargetNick { get { return GetCachedInfo(InfoTag.TargetNick); } }
    }
}
