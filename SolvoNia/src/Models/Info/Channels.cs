/*
 * Exposes the controller's live receiver state as read-only properties. Each getter asks the
 * shared info base for the cached reading under one InfoTag and returns it as is, with nothing
 * stored here. Stick and auxiliary channels, receiver and satellite connection and working flags,
 * and the active bank number all go through the same GetCachedInfo path. Every read therefore
 * reflects whatever that cache held at the moment of the call.
 */
using SolvoNia.Communication;

namespace SolvoNia.Models.Info
{
    /// <summary>
    /// Has no setters. The parent Info and IGetSetValue given to the constructor go to
    /// InfoModelBase, and they supply every value read here.
    /// </summary>
    public class Channels : InfoModelBase
    {

        public Channels(IGetSetValue getSetInterface, Info parent) : base(getSetInterface, parent)
        {
        }

        public short Roll
        {
            get
            {
                return this.GetCachedInfo(InfoTag.RxRoll);
            }
        }

        public short Nick
        {
            get
            {
                return this.GetCachedInfo(InfoTag.RxNick);
            }
        }

        public short Tail
        {
            get
            {
                return this.GetCachedInfo(InfoTag.RxTail);
            }
        }

        public short Pitch
        {
            get
            {
                return this.GetCachedInfo(InfoTag.RxPitch);
            }
        }

        public short Gain
        {
            get
            {
                return this.GetCachedInfo(InfoTag.RxGain);
            }
        }

        public short Throttle
        {
            get
            {
                return this.GetCachedInfo(InfoTag.RxThrottle);
            }
        }

        public short Aux
        {
            get
            {
                return this.GetCachedInfo(InfoTag.RxAux);
            }
        }

        public short Aux2
        {
            get
            {
                return this.GetCachedInfo(InfoTag.RxAux2);
            }
        }

        public short Aux3
        {
            get
            {
                return this.GetCachedInfo(InfoTag.RxAux3);
            }
        }

        public short Aux4
        {
            get
            {
                return this.GetCachedInfo(InfoTag.RxAux4);
            }
        }

        /// <summary>
        /// Connection and working states are returned as raw short values. The code does not map
        /// them to booleans, so callers decide which values count as true.
        /// </summary>
        public short ReceiverConnected
        {
            get
            {
                return this.GetCachedInfo(InfoTag.ReceiverConnected);
            }
        }

        public short Sat1Connected
        {
            get
            {
                return this.GetCachedInfo(InfoTag.Sat1Connected);
            }
        }

        public short Sat2Connected
        {
            get
            {
                return this.GetCachedInfo(InfoTag.Sat2Connected);
            }
        }

        public short ReceiverWorking
        {
            get
            {
                return this.GetCachedInfo(InfoTag.ReceiverWorking);
            }
        }

        public short Sat1Working
        {
            get
            {
                return this.GetCachedInfo(InfoTag.Sat1Working);
            }
        }

        public short Sat2Working
        {
            get
            {
                return this.GetCachedInfo(InfoTag.Sat2Working);
            }
        }

        public ushort CurrentBank
        {
            get
            {
                // The short from the cache is cast to ushort with no range check, so a cached -1
                // reads as 65535.
                return (ushort)this.GetCachedInfo(InfoTag.CurrentBank);
            }
        }
    }
}
