/*
 * Log settings of the unit: the sample rate, the trigger that starts recording to flash, and the
 * value recorded on each of the ten log channels. InterfaceLogsEnable is not stored on the unit;
 * it tells whether the program's log interface is live.
 */
using System;
using SolvoNia.Communication;

namespace SolvoNia.Models.Common
{
    /// <summary>
    /// Keeps no values of its own apart from InterfaceLogsEnable: every other getter asks Interface
    /// for the value under its CommonTag, and every setter writes through Interface and then raises
    /// PropertyChanged with the property's own name, so bound views read the value back.
    /// </summary>
    public class Logs : ModelBase
    {
        public Logs(IGetSetValue getSetInterface, ModelBase parent)
            : base(getSetInterface, parent)
        { }

        /// <summary>
        /// A plain auto-property, so setting it raises no PropertyChanged and views bound to it are
        /// not told when code changes it.
        /// </summary>
        public bool InterfaceLogsEnable { get; set; }

        /// <summary>
        /// Each get goes through Interface; ForceRefreshSamplerate clears Interface's cache so that
        /// the next read of this value is fetched anew.
        /// </summary>
        public UInt16 SampleRate
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.SampleRate);
            }
            set
            {
                // Any UInt16 is passed on without a range check, and the notification comes after
                // the write, so handlers that read SampleRate back do so after the write.
                Interface.SetCommonUnsignedValue(CommonTag.SampleRate, value);
                InvokePropertyChanged("SampleRate");
            }
        }
        /// <summary>
        /// Also written without a range check, so the number goes to the unit exactly as given.
        /// </summary>
        public UInt16 LogTrigger
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.LogTrigger);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.LogTrigger, value);
                InvokePropertyChanged("LogTrigger");
            }
        }
        /// <summary>
        /// LogChannel1 to LogChannel10 all follow this pattern, LogChannelN on tag LogN; the string
        /// passed to InvokePropertyChanged must match the property name exactly, or bindings on
        /// that channel miss the change.
        /// </summary>
        public UInt16 LogChannel1
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.Log1);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.Log1, value);
                InvokePropertyChanged("LogChannel1");
            }
        }
        public UInt16 LogChannel2
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.Log2);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.Log2, value);
                InvokePropertyChanged("LogChannel2");
            }
        }
        public UInt16 LogChannel3
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.Log3);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.Log3, value);
                InvokePropertyChanged("LogChannel3");
            }
        }
        public UInt16 LogChannel4
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.Log4);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.Log4, value);
                InvokePropertyChanged("LogChannel4");
            }
        }
        public UInt16 LogChannel5
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.Log5);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.Log5, value);
                InvokePropertyChanged("LogChannel5");
            }
        }
        public UInt16 LogChannel6
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.Log6);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.Log6, value);
                InvokePropertyChanged("LogChannel6");
            }
        }
        public UInt16 LogChannel7
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.Log7);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.Log7, value);
                InvokePropertyChanged("LogChannel7");
            }
        }
        public UInt16 LogChannel8
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.Log8);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.Log8, value);
                InvokePropertyChanged("LogChannel8");
            }
        }
        public UInt16 LogChannel9
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.Log9);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.Log9, value);
                InvokePropertyChanged("LogChannel9");
            }
        }
        /// <summary>
        /// The tenth and last channel; another channel would need its own CommonTag and a property
        /// of this same form.
        /// </summary>
        public UInt16 LogChannel10
        {
            get
            {
                return Interface.GetCommonUnsignedValue(CommonTag.Log10);
            }
            set
            {
                Interface.SetCommonUnsignedValue(CommonTag.Log10, value);
                InvokePropertyChanged("LogChannel10");
            }
        }

        /// <summary>
        /// Drops the cached values, so SampleRate is read from the unit again by the bindings that
        /// the notification wakes.
        /// </summary>
        public void ForceRefreshSamplerate()
        {
            // Must come before the notification: bindings woken by it read SampleRate at once, and
            // with the cache still filled they would get the old value.
            Interface.ClearCache();
            // Only SampleRate is announced; other bound properties are not told here and show new
            // values only when they are next read.
            InvokePropertyChanged("SampleRate");
        }
    }
}
