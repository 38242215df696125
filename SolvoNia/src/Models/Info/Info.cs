/*
 * Owns the info sub-models and a lock-guarded cache of short values keyed by InfoTag.
 * RefreshValues fetches a fresh dictionary from the interface and swaps it in whole. Every read
 * goes through GetCachedValue under the same lock, so a reader never sees a half-replaced cache.
 * Missing tags and reads before the first successful refresh both yield 0.
 */
using System.Collections.Generic;
using System.Diagnostics;
using SolvoNia.Communication;

namespace SolvoNia.Models.Info
{
    public class Info : ModelBase
    {
        private readonly object _cacheLock = new object();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Channels _channels;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Governor _governor;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Gyro _gyro;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Integrals _integrals;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Brain _brain;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Output _output;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Autostab _autostab;

        /// <summary>
        /// Null until the first non-null fetch. After that it is only ever replaced whole, never
        /// changed in place.
        /// </summary>
        private IDictionary<InfoTag, short> _cache;

        public Info(IGetSetValue getSetInterface, Brain parent)
            : base(getSetInterface, parent)
        {
            _brain = parent;
            _channels = new Channels(getSetInterface, this);
            _gyro = new Gyro(getSetInterface, this);
            _integrals = new Integrals(getSetInterface, this);
            _output = new Output(getSetInterface, this);
            _governor = new Governor(getSetInterface, this);
            _autostab = new Autostab(getSetInterface, this);
        }

        public Autostab Autostab { get { return _autostab; } }

        public Governor Governor { get { return _governor; } }

        public Brain Brain { get { return _brain; } }

        public Output Output { get { return _output; } }

        public Integrals Integrals { get { return _integrals; } }

        public Gyro Gyro { get { return _gyro; } }

        public Channels Channels { get { return _channels; } }


        public void RefreshValues()
        {
            lock (_cacheLock)
            {
                var infos = Interface.GetInfos();
                // A failed fetch leaves the previous cache in place, so readers keep getting the
                // last good values.
                if (infos == null) return;
                _cache = infos;
                // GetCachedValue takes _cacheLock again on the same thread, which works because C#
                // lock is reentrant. The ushort cast reinterprets the bits: a stored -1 becomes
                // 65535, so any nonzero short passes the > 0 test.
                ushort updatedValue = (ushort)GetCachedValue(InfoTag.UpdatedValue);
                if (updatedValue > 0)
                    MainWindow.ForceRefreshPotentiometers(updatedValue);
            }
        }

        /// <summary>
        /// These ushort properties reinterpret the stored short rather than clamp it. A cached -2
        /// reads as 65534.
        /// </summary>
        public ushort ServoVoltage { get { return (ushort)GetCachedValue(InfoTag.ServoVoltage); } }

        public ushort CPUTemperature { get { return (ushort)GetCachedValue(InfoTag.CPUtemperature); } }

        public ushort CPUVoltage { get { return (ushort)GetCachedValue(InfoTag.CPUVoltage); } }

        public ushort UpdatedValue { get { return (ushort)GetCachedValue(InfoTag.UpdatedValue); } }


        /// <summary>
        /// A return of 0 cannot be told apart from a tag that is absent or a cache that has not yet
        /// been filled.
        /// </summary>
        public short GetCachedValue(InfoTag tag)
        {
            lock (_cacheLock)
            {
                if (_cache == null || !_cache.ContainsKey(tag)) return 0;
                return _cache[tag];
            }
        }
    }
}
