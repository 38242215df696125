/*
 * Reads the controller's tail, roll and nick integral terms as read-only short values. Each one is
 * fetched from the shared info cache by its InfoTag on every property access.
 */
using SolvoNia.Communication;

namespace SolvoNia.Models.Info
{
    public class Integrals : InfoModelBase
    {

        public Integrals(IGetSetValue getSetInterface, Info parent) : base(getSetInterface, parent)
        {
        }

        public short TailIntegral
        {
            get
            {
                return this.GetCachedInfo(InfoTag.TailIntegral);
            }
        }

        public short RollIntegral
        {
            get
            {
                return this.GetCachedInfo(InfoTag.RollIntegral);
            }
        }

        public short NickIntegral
        {
            get
            {
                // Reads the tag NickIntegal, the nick counterpart of the two tags above.
                return this.GetCachedInfo(InfoTag.NickIntegal);
            }
        }
    }
}
