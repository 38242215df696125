/*
 * Exposes the governor's current speed from the unit's info data, read-only, through GetCachedInfo
 * and InfoTag.GovCurSpeed.
 */
using SolvoNia.Communication;

namespace SolvoNia.Models.Info
{
    public class Governor : InfoModelBase
    {
        public Governor(IGetSetValue getSetInterface, Info parent) : base(getSetInterface, parent)
        {
        }

        public short Currentspeed { get { return GetCachedInfo(InfoTag.GovCurSpeed); } }
    }
}
