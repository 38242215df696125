/*
 * Backs a receiver settings view. It wraps a Receiver model, held as the base class's Instance,
 * together with the parent BrainViewModel's banks. Channel and parameter properties cast between
 * the model's ushort fields and enums, and they raise change notification after each write.
 * Bank-wide values read as an aggregate over _parent.Banks and write to every bank. The lookup
 * dictionaries are pruned by developer mode in the constructor and by MainWindow.unitType in
 * RxTypeNames. Choosing a receiver type applies a Presets method; enabling binding shows a
 * message, saves configuration and ends the process.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SolvoNia.Resources;
using SolvoNia.ViewModels.Info;
using System.ComponentModel;

namespace SolvoNia.ViewModels.Common
{
    using SolvoNia.Models.Common;

    /// <summary>
    /// Channel, receiver type and calibration properties read and write Instance directly. The
    /// tail, rescue and stabilisation properties read and write every bank of _parent instead, so
    /// they reflect several models at once rather than one.
    /// </summary>
    public class ReceiverViewModel : ViewModelBase<Receiver>
    {
        /// <summary>
        /// Held only so it can be handed out through Info; nothing else here reads it.
        /// </summary>
        private readonly InfoViewModel _infoViewModel;
        /// <summary>
        /// Supplies Banks for the aggregate properties. It is also returned by getBrain, which the
        /// RxType setter uses to reach Common.Governor.
        /// </summary>
        private readonly BrainViewModel _parent;

        /// <summary>
        /// Display names for NoChannel and Channel0 through Channel15, taken from resources.
        /// Channels returns this dictionary as it is, and nothing in this class removes entries
        /// from it.
        /// </summary>
        private readonly IDictionary<Channel, string> _channels = new Dictionary<Channel, string>
		{
            { Channel.NoChannel, Resource.NoChannel },
			{ Channel.Channel0, Resource.Channel0 },
			{ Channel.Channel1, Resource.Channel1 },
			{ Channel.Channel2, Resource.Channel2 },
			{ Channel.Channel3, Resource.Channel3 },
			{ Channel.Channel4, Resource.Channel4 },
			{ Channel.Channel5, Resource.Channel5 },
			{ Channel.Channel6, Resource.Channel6 },
			{ Channel.Channel7, Resource.Channel7 },
			{ Channel.Channel8, Resource.Channel8 },
			{ Channel.Channel9, Resource.Channel9 },
			{ Channel.Channel10, Resource.Channel10 },
			{ Channel.Channel11, Resource.Channel11 },
			{ Channel.Channel12, Resource.Channel12 },
			{ Channel.Channel13, Resource.Channel13 },
			{ Channel.Channel14, Resource.Channel14 },
			{ Channel.Channel15, Resource.Channel15 }
		};

        /// <summary>
        /// Keyed by byte rather than by Channel. Only the values 1 and 0 have labels, so a selector
        /// bound to ChannelsRescue offers exactly these two choices.
        /// </summary>
        private readonly IDictionary<byte, string> _channelsrescue = new Dictionary<byte, string>
        {
            { 1, Resource.AuxChannel },
            { 0, Resource.AuxNoChannel },
        };

        /// <summary>
        /// A narrower list holding NoChannel plus Channel7 to Channel15. A view bound to
        /// ChannelCalibration therefore cannot offer Channel0 to Channel6, although the calibration
        /// channel setters would accept them.
        /// </summary>
        private readonly IDictionary<Channel, string> _channelscalibration = new Dictionary<Channel, string>
        {
            { Channel.NoChannel, Resource.NoChannel },
            { Channel.Channel7, Resource.Channel7 },
            { Channel.Channel8, Resource.Channel8 },
            { Channel.Channel9, Resource.Channel9 },
            { Channel.Channel10, Resource.Channel10 },
            { Channel.Channel11, Resource.Channel11 },
            { Channel.Channel12, Resource.Channel12 },
            { Channel.Channel13, Resource.Channel13 },
            { Channel.Channel14, Resource.Channel14 },
            { Channel.Channel15, Resource.Channel15 }
        };

        /// <summary>
        /// Receiver type labels, mixing resource strings with literal text. The constructor and the
        /// RxTypeNames getter remove entries from this dictionary. Because it is the same object
        /// that gets returned, each removal lasts for the lifetime of this instance.
        /// </summary>
        private readonly IDictionary<RxType, string> _rxTypeNames = new Dictionary<RxType, string>
        {
            { RxType.NoRx, Resource.NoRx },
            { RxType.SeparateRx, Resource.SeparateChannelRx },
            { RxType.PpmSum, Resource.PpmSum },
            { RxType.OpenTX, Resource.OpenTx },
            { RxType.FrSky, "F.Port STD(inverted)" },
            { RxType.FBus, "F.Bus" },
            { RxType.SumdNEW, Resource.SumdNEW },
            { RxType.HottTelem, Resource.HottTelem },
            { RxType.JetiEXbus, Resource.JetiEXbus },
            { RxType.FutabaSbus, Resource.FutabaSBUS },
            { RxType.TBSCrossfire, "TBS/ELRS Crossfire" },
            { RxType.Dsm2Sats, Resource.SpektrumDsm2Sat },
            { RxType.Dsm2ms11, Resource.SpektrumDsm2Satms11 },
            { RxType.DsmxSats, Resource.SpektrumDsmXSat },
            { RxType.SpektrumSRXL, Resource.SpektrumSRXL },
            { RxType.Sumd, Resource.HoTTSRXL },
            { RxType.Xbus_a, "Xbus_a" },
            { RxType.P2Bus, "P2Bus" },
            { RxType.Mikado, "Mikado" },
        };

        /// <summary>
        /// Calibration parameter labels are literal strings rather than resources, so they are not
        /// localised. The TestA to TestH entries remain only in developer mode, because the
        /// constructor removes them otherwise.
        /// </summary>
        private readonly IDictionary<CalibrationPar, string> _calibrationpars = new Dictionary<CalibrationPar, string>
        {
            { CalibrationPar.NoCalibrationPar, "No Calibration Parameter" },
            { CalibrationPar.CcpmCyclicRing, "CCPM: Cyclic Ring" },
            { CalibrationPar.CcpmPitchMixer, "CCPM: Pitch Out Max" },
            { CalibrationPar.CcpmAileronMixer, "CCPM: Aileron Out Max" },
            { CalibrationPar.CcpmElevatorMixer, "CCPM: Elevator Out Max" },
            { CalibrationPar.CcpmRotation, "CCPM: Swashplate phasing" },
            { CalibrationPar.mahCFactor, "Telemetry: mAh Correction Factor %" },
            { CalibrationPar.HottConsumedAlarm, "Telemetry: mAh Max Usable" },
            { CalibrationPar.MinV2Start, "Telemetry: Min V to go (cell numbers)" },
            { CalibrationPar.GovSpeed1, "Governor: Speed 1" },
            { CalibrationPar.GovSpeed2, "Governor: Speed 2" },
            { CalibrationPar.GovSpeed3, "Governor: Speed 3" },
            { CalibrationPar.GovP, "Governor: Prop.Gain" },
            { CalibrationPar.GovI, "Governor: Integral Gain" },
            { CalibrationPar.GovD, "Governor: Derivate Gain" },
            { CalibrationPar.GovPitchPrecomp, "Governor: Pitch Precomp." },
            { CalibrationPar.GovCyclicPrecomp, "Governor: Cyclic Precomp." },
            { CalibrationPar.GovTailPrecomp, "Governor: Tail Precomp." },
            { CalibrationPar.GovSplupRamp, "Governor: Spoolup ramp" },
            { CalibrationPar.GovRampUp, "Governor: Ramp up" },
            { CalibrationPar.GovRampDown, "Governor: Ramp down" },
            { CalibrationPar.GovDeadZone, "Governor: Deadzone" },
            { CalibrationPar.GovBailoutRamp, "Governor: Bailout Ramp" },
            { CalibrationPar.GovBailoutTimeout, "Governor: Bailout Timeout" },
            { CalibrationPar.Aileron_P, "Aileron: Proportional Gain" },
            { CalibrationPar.Aileron_I, "Aileron: Integral Gain" },
            { CalibrationPar.Aileron_D, "Aileron: Derivate Gain" },
            { CalibrationPar.Aileron_F, "Aileron: Feed Forward Gain" },
            { CalibrationPar.CyclicAileronRotSpeed, "Aileron: Max Rotation Speed" },
            { CalibrationPar.Elev_P, "Elev.: Proportional Gain" },
            { CalibrationPar.Elev_I, "Elev.: Integral Gain" },
            { CalibrationPar.Elev_D, "Elev.: Derivate Gain" },
            { CalibrationPar.Elev_F, "Elev.: Feed Forward Gain" },
            { CalibrationPar.CyclicElevRotSpeed, "Elev.: Max Rotation Speed" },
            { CalibrationPar.Agility, "Agility" },
            { CalibrationPar.TailDragPrecomp, "Tail Drag Compensation" },
            { CalibrationPar.Tail_P, "Tail: Proportional Gain" },
            { CalibrationPar.Tail_I, "Tail: Integral Gain" },
            { CalibrationPar.Tail_D, "Tail: Derivate Gain" },
            { CalibrationPar.TailPitchPrecomp, "Tail: Pitch Precomp." },
            { CalibrationPar.TailCyclicPrecomp, "Tail: Cyclic Precomp." },
            { CalibrationPar.TailAsymmetry, "Tail: Asymmetry" },
            { CalibrationPar.TailRotationalSpeed, "Tail: Max Rotational Speed" },
            { CalibrationPar.CyclicDeadband, "Cyclic stick deadband" },
            { CalibrationPar.TailDeadband, "Tail stick deadband" },
            { CalibrationPar.AileronExpo, "Aileron Exponential" },
            { CalibrationPar.ElevatorExpo, "Elevator Exponential" },
            { CalibrationPar.TailExpo, "Tail Exponential" },
            { CalibrationPar.PitchExpo, "Pitch Exponential (lightening)" },
            { CalibrationPar.TailDynamic, "Tail Dynamic" },
            { CalibrationPar.PitchPump, "Pitch Pump" },
            { CalibrationPar.CyclicGains, "Cyclic Gains A+E" },
            { CalibrationPar.TestA, "Test A" },
            { CalibrationPar.TestB, "Test B" },
            { CalibrationPar.TestC, "Test C" },
            { CalibrationPar.TestD, "Test D" },
            { CalibrationPar.TestE, "Test E" },
            { CalibrationPar.TestF, "Test F" },
            { CalibrationPar.TestG, "Test G" },
            { CalibrationPar.TestH, "Test H" },
        };

        /// <summary>
        /// Started by BindSW only so that its RunWorkerCompleted event fires. BackgroundWorker
        /// raises that event on the synchronization context that was current when RunWorkerAsync
        /// was called, so the bind message box shows on the UI thread. This class attaches no
        /// DoWork handler.
        /// </summary>
        private readonly BackgroundWorker ShowMessageBind = new BackgroundWorker();

        /// <summary>
        /// Takes the model for the base class, keeps the info view model and the parent, and
        /// subscribes to tail changes on the banks. It then removes the developer-only dictionary
        /// entries when the application is not in developer mode.
        /// </summary>
        public ReceiverViewModel(Receiver instance, InfoViewModel infoViewModel, BrainViewModel parent)
            : base(instance)
        {
            _infoViewModel = infoViewModel;
            _parent = parent;

            // Bank settings can change outside this view model. This subscription lets a change to
            // any bank's IsProportionalFixed re-raise IsTailSetInSoftware. Banks is enumerated
            // once here, so only the banks present at construction are watched.
            foreach (var bank in parent.Banks)
                bank.Tail.PropertyChanged += Tail_PropertyChanged;

            // App.Current is converted with "as", so it must be an App here for IsDevelopers to be
            // read. Outside developer mode, two receiver types and the eight test parameters are
            // dropped before any view reads the lists.
            if (!(App.Current as App).IsDevelopers)
            {
                _rxTypeNames.Remove(RxType.Mikado);
                _rxTypeNames.Remove(RxType.P2Bus);

                _calibrationpars.Remove(CalibrationPar.TestA);
                _calibrationpars.Remove(CalibrationPar.TestB);
                _calibrationpars.Remove(CalibrationPar.TestC);
                _calibrationpars.Remove(CalibrationPar.TestD);
                _calibrationpars.Remove(CalibrationPar.TestE);
                _calibrationpars.Remove(CalibrationPar.TestF);
                _calibrationpars.Remove(CalibrationPar.TestG);
                _calibrationpars.Remove(CalibrationPar.TestH);
            }
        }

        /// <summary>
        /// Forwards one property only. A tail change on any bank raises IsTailSetInSoftware here.
        /// Derived values such as IsTailChannelEnabled and the two visibility flags are raised by
        /// this class's setter or by ForceRefresh, not by this handler.
        /// </summary>
        void Tail_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsProportionalFixed")
                this.InvokePropertyChanged("IsTailSetInSoftware");
        }

        #region Bindings

        /// <summary>
        /// A single switch for the whole helicopter, backed by per-bank flags.
        /// </summary>
        public bool IsTailSetInSoftware
        {
            // Any returns true as soon as one bank is fixed. Banks with flags true and false
            // therefore read as true, and an empty Banks reads as false.
            get
            {
                // If any is set... Software gyro
                return _parent.Banks.Any(b => b.Tail.IsProportionalFixed);
            }
            // Writes one value to every bank, which also brings mixed banks into agreement. It
            // then raises each property computed from the bank flags, because those getters have
            // no change events of their own. Without this they would show stale values.
            set
            {
                // Set all banks
                foreach (var bank in _parent.Banks)
                    bank.Tail.IsProportionalFixed = value;

                this.InvokePropertyChanged("IsTailSetInSoftware");
                this.InvokePropertyChanged("IsTailChannelEnabled");
                this.InvokePropertyChanged("IsHeadingLockBackground");
                this.InvokePropertyChanged("IsTailFixedHeadingLock");
                this.InvokePropertyChanged("TailFixedGain");
                this.InvokePropertyChanged("IsTailSetInSoftwareVisibility");
                this.InvokePropertyChanged("IsTailSetInSoftwareNotVisibility");
            }
        }

        /// <summary>
        /// A heading-lock switch applied to all banks together.
        /// </summary>
        public bool IsTailFixedHeadingLock
        {
            // Unlike IsTailSetInSoftware, every bank must agree: banks with true and false read as
            // false. With no banks, All returns true.
            get
            {
                // All banks must be set
                return _parent.Banks.All(b => b.Tail.IsSoftwareGainHeadingLock);
            }

            // Writes the value to every bank and then raises the background brush as well, because
            // that brush is derived from this property.
            set
            {
                // Set all banks
                foreach (var bank in _parent.Banks)
                    bank.Tail.IsSoftwareGainHeadingLock = value;

                this.InvokePropertyChanged("IsTailFixedHeadingLock");
                this.InvokePropertyChanged("IsHeadingLockBackground");
            }
        }

        /// <summary>
        /// A new SolidColorBrush is built on each read: green when IsTailFixedHeadingLock is true,
        /// red otherwise. It only changes after a notification from the heading-lock setter, the
        /// IsTailSetInSoftware setter or ForceRefresh.
        /// </summary>
        public Brush IsHeadingLockBackground
        {
            get
            {
                return new SolidColorBrush(IsTailFixedHeadingLock ? Colors.Green : Colors.Red) { };
            }
        }

        /// <summary>
        /// Shows one number for a value that each bank holds separately.
        /// </summary>
        public double TailFixedGain
        {
            // Enumerable.Average throws InvalidOperationException on an empty sequence, so this
            // getter needs at least one bank.
            get
            {
                // The average is good enough
                return _parent.Banks.Average(b => b.Tail.ProportionalSoftwareGain);
            }

            // Moves every bank by the same delta, so their differences stay the same. Example:
            // banks at 10, 20 and 30 average 20. Setting 25 gives a delta of 5, the banks become
            // 15, 25 and 35, and the average reads back as 25.
            set
            {
                double oldvalue = this.TailFixedGain;
                double delta = value - oldvalue;

                foreach (var bank in _parent.Banks)
                    bank.Tail.ProportionalSoftwareGain += delta;

                this.InvokePropertyChanged("TailFixedGain");
            }
        }

        /// <summary>
        /// Averages PitchIncrement across banks and shows it as a short.
        /// </summary>
        public short RescueFixedGain
        {
            // Average returns a double, and the short cast truncates toward zero. Banks at 3 and 4
            // therefore read as 3, not 3.5.
            get
            {
                // The average is good enough
                return (short)_parent.Banks.Average(b => b.GovAndStab.PitchIncrement);
            }

            // The delta is an int because subtracting one short from another gives an int in C#;
            // the per-bank add casts it back. Example: banks at 3 and 4 read as 3. Setting 5 gives
            // a delta of 2, the banks become 5 and 6, and the value reads back as 5 because 5.5
            // truncates.
            set
            {
                short oldvalue = this.RescueFixedGain;
                int delta = value - oldvalue;

                foreach (var bank in _parent.Banks)
                    bank.GovAndStab.PitchIncrement += (short)delta;

                this.InvokePropertyChanged("RescueFixedGain");
            }
        }

        /// <summary>
        /// A double average, so unlike the short properties it does not truncate. An empty Banks
        /// throws here as well.
        /// </summary>
        public double RescueFixedTime
        {
            get
            {
                // The average is good enough
                return _parent.Banks.Average(b => b.GovAndStab.RescueTime);
            }

            // Uses the same delta shift as TailFixedGain. Banks at 1.0 and 2.0 read as 1.5;
            // setting 2.5 adds 1.0 to each bank, giving 2.0 and 3.0.
            set
            {
                double oldvalue = this.RescueFixedTime;
                double delta = value - oldvalue;

                foreach (var bank in _parent.Banks)
                    bank.GovAndStab.RescueTime += delta;

                this.InvokePropertyChanged("RescueFixedTime");
            }
        }

        /// <summary>
        /// Averages StabGain across banks and shows it as a short, truncated like RescueFixedGain.
        /// </summary>
        public short FixedStabGain
        {
            get
            {
                // The average is good enough
                return (short)_parent.Banks.Average(b => b.GovAndStab.StabGain);
            }

            // Shifts each bank by the int delta, as RescueFixedGain does. ForceRefresh does not
            // list this property, so this setter is the only place in this class that raises it.
            set
            {
                short oldvalue = this.FixedStabGain;
                int delta = value - oldvalue;

                foreach (var bank in _parent.Banks)
                    bank.GovAndStab.StabGain += (short)delta;

                this.InvokePropertyChanged("FixedStabGain");
            }
        }

        /// <summary>
        /// Averages MaxAngle across banks and shows it as a short, truncated toward zero.
        /// </summary>
        public short FixedMaxAngle
        {
            get
            {
                // The average is good enough
                return (short)_parent.Banks.Average(b => b.GovAndStab.MaxAngle);
            }

            // Uses the same delta shift as FixedStabGain, and ForceRefresh does not list this
            // property either.
            set
            {
                short oldvalue = this.FixedMaxAngle;
                int delta = value - oldvalue;

                foreach (var bank in _parent.Banks)
                    bank.GovAndStab.MaxAngle += (short)delta;

                this.InvokePropertyChanged("FixedMaxAngle");
            }
        }

        /// <summary>
        /// Raised by the IsTailSetInSoftware setter and by ForceRefresh, because it has no change
        /// source of its own.
        /// </summary>
        public bool IsTailChannelEnabled
        {
            get
            {
                return !this.IsTailSetInSoftware;
            }
        }

        /// <summary>
        /// Collapsed rather than Hidden, so the hidden element takes no layout space.
        /// </summary>
        public Visibility IsTailSetInSoftwareVisibility
        {
            get
            {
                return this.IsTailSetInSoftware ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The inverse of IsTailSetInSoftwareVisibility. At any one read exactly one of the two is
        /// Visible.
        /// </summary>
        public Visibility IsTailSetInSoftwareNotVisibility
        {
            get
            {
                return !this.IsTailSetInSoftware ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        #endregion

        /// <summary>
        /// Exposes the info view model received in the constructor so that the view can bind to it
        /// through this object.
        /// </summary>
        public InfoViewModel Info
        {
            get
            {
                return _infoViewModel;
            }
        }

        /// <summary>
        /// Returns the full channel list. Unlike RxTypeNames, reading this does not change it.
        /// </summary>
        public IDictionary<Channel, string> Channels
        {
            get
            {
                return _channels;
            }
        }

        /// <summary>
        /// Returns the two-entry byte-keyed list unchanged.
        /// </summary>
        public IDictionary<byte, string> ChannelsRescue
        {
            get
            {
                return _channelsrescue;
            }
        }
        /// <summary>
        /// Returns the calibration subset, without Channel0 to Channel6.
        /// </summary>
        public IDictionary<Channel, string> ChannelCalibration
        {
            get
            {
                return _channelscalibration;
            }
        }

        /// <summary>
        /// Reading this property removes entries as well as returning them. The removals depend on
        /// MainWindow.unitType at the moment of reading, and they stay, because the same dictionary
        /// is returned each time.
        /// </summary>
        public IDictionary<RxType, string> RxTypeNames
        {
            get
            {
                // Both of these unit types lose SeparateRx. The one compared without the trailing
                // 2 also loses five more protocol entries, whether or not the application is in
                // developer mode.
                if (MainWindow.unitType == "BrainMicro" || MainWindow.unitType == "BrainMicro2")
                {
                    _rxTypeNames.Remove(RxType.SeparateRx);
                    if (MainWindow.unitType == "BrainMicro")
                    {
                        _rxTypeNames.Remove(RxType.FrSky);
                        _rxTypeNames.Remove(RxType.HottTelem);
                        _rxTypeNames.Remove(RxType.OpenTX);
                        _rxTypeNames.Remove(RxType.FBus);
                        _rxTypeNames.Remove(RxType.TBSCrossfire);
                    }
                }
                else
                {
                    // For a "BrainStd" unit, the same five protocol entries are removed only
                    // outside developer mode.
                    if (MainWindow.unitType == "BrainMicro" || MainWindow.unitType == "BrainStd")
                    {
                        if (!(App.Current as App).IsDevelopers)
                        {
                            _rxTypeNames.Remove(RxType.HottTelem);
                            _rxTypeNames.Remove(RxType.OpenTX);
                            _rxTypeNames.Remove(RxType.FrSky);
                            _rxTypeNames.Remove(RxType.FBus);
                            _rxTypeNames.Remove(RxType.TBSCrossfire);
                        }
                    }
                }

                // Sumd is removed for every unit type, so it never reaches the list, even though
                // the RxType setter still has a preset case for it.
                _rxTypeNames.Remove(RxType.Sumd);

                // The live dictionary is returned, not a copy, so any later removal affects
                // everyone bound to it.
                return _rxTypeNames;
            }
        }

        /// <summary>
        /// Casts the model's ushort to Channel and back. This setter stores the value without
        /// checking for conflicts, unlike AuxChannel and the calibration channels, which check
        /// against this one.
        /// </summary>
        public Channel ThrottleChannel
        {
            get
			{
                return (Channel)this.Instance.ThrottleChannel;
            }
            set
            {
                this.Instance.ThrottleChannel = (ushort)value;

                this.InvokePropertyChanged("ThrottleChannel");
            }
        }
        
        /// <summary>
        /// Reads and writes Instance.RollChannel directly; the auxiliary and calibration setters
        /// refuse any channel already stored here.
        /// </summary>
        public Channel RollChannel
        {
            get
            {
                return (Channel)this.Instance.RollChannel;
            }
            set
            {
                this.Instance.RollChannel = (ushort)value;

                this.InvokePropertyChanged("RollChannel");
            }
        }

        public Channel NickChannel
        {
            get
            {
                return (Channel)this.Instance.NickChannel;
            }
            set
            {
                this.Instance.NickChannel = (ushort)value;

                this.InvokePropertyChanged("NickChannel");
            }
        }

        public Channel TailChannel
        {
            get
            {
                return (Channel)this.Instance.TailChannel;
            }
            set
            {
                this.Instance.TailChannel = (ushort)value;

                this.InvokePropertyChanged("TailChannel");
            }
        }

        /// <summary>
        /// GainChannel counts as a conflict for the auxiliary and calibration channels only while
        /// IsTailSetInSoftware is false.
        /// </summary>
        public Channel GainChannel
        {
            get
            {
                return (Channel)this.Instance.GainChannel;
            }
            set
            {
                this.Instance.GainChannel = (ushort)value;

                this.InvokePropertyChanged("GainChannel");
            }
        }

        public Channel PitchChannel
        {
            get
            {
                return (Channel)this.Instance.PitchChannel;
            }
            set
            {
                this.Instance.PitchChannel = (ushort)value;

                this.InvokePropertyChanged("PitchChannel");
            }
        }

        /// <summary>
        /// Like the other primary channels, this one is written without checks but blocks the same
        /// channel in the Aux and Calibration setters.
        /// </summary>
        public Channel BankChannel
        {
            get
            {
                return (Channel)this.Instance.BankChannel;
            }
            set
            {
                this.Instance.BankChannel = (ushort)value;

                this.InvokePropertyChanged("BankChannel");
            }
        }

        /// <summary>
        /// An auxiliary channel that may not share a channel with any other function.
        /// </summary>
        public Channel AuxChannel
        {
            get
            {
                return (Channel)this.Instance.AuxChannel;
            }
            set
            {
                // NoChannel skips the conflict check, so any number of functions can be cleared at
                // once.
                if (value != Channel.NoChannel)
                {
                    // Refuses a channel already used by the calibration or primary functions. The
                    // gain channel counts as used only while the tail is not set in software.
                    // Example: with RollChannel on Channel3, choosing Channel3 here shows the
                    // warning and leaves the model unchanged.
                    if ((ushort)value != this.Instance.Calibration2Channel &&
                        (ushort)value != this.Instance.Calibration3Channel &&
                        (ushort)value != this.Instance.RollChannel &&
                        (ushort)value != this.Instance.NickChannel &&
                        (ushort)value != this.Instance.TailChannel &&
                        (ushort)value != this.Instance.PitchChannel &&
                        ((ushort)value != this.Instance.GainChannel || this.IsTailSetInSoftware) &&
                        (ushort)value != this.Instance.BankChannel &&
                        (ushort)value != this.Instance.ThrottleChannel &&
                        (ushort)value != this.Instance.Calibration1Channel)
                        this.Instance.AuxChannel = (ushort)value;
                    else
                        MessageBox.Show(Resource.CalibrationChNotSelectable, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);

                    // Raised even when the value was refused, so the bound control reads back the
                    // stored channel instead of keeping the refused one.
                    this.InvokePropertyChanged("AuxChannel");
                }
                else
                {
                    // Stores NoChannel's numeric value directly. This numeric value is different
                    // from the 0xFFFF that the Aux2 to Aux4 getters also treat as no channel.
                    this.Instance.AuxChannel = (ushort)value;

                    this.InvokePropertyChanged("AuxChannel");
                }
            }
        }

        /// <summary>
        /// The receiver type, whose setter also applies a matching preset.
        /// </summary>
        public RxType RxType
        {
            get
            {
                return (RxType)this.Instance.RxType;
            }
            set
            {
                // The model is updated before the switch runs, so the new type is stored whichever
                // case runs, including types with no case.
                this.Instance.RxType = (ushort)value;

                // Values with no case, such as DsmXms22 and SpektrumSRXL22ms, are stored and
                // notified but get no preset.
                switch (value)
                {
                    // MinV2Start is set before the preset runs, so the preset can still override
                    // it.
                    case RxType.SeparateRx:
                        // Set this software to special value...
                        this.getBrain.Common.Governor.MinV2Start = 1;

                        Presets.StandardReceiver4Advanced(this);
                        break;
                    case RxType.Dsm2Sats:
                        Presets.Dsm2Sats4Advanced(this);
                        break;
                    case RxType.FutabaSbus:
                        Presets.Sbus4Advanced(this);
                        break;
                    case RxType.NoRx:
                        Presets.NoReceiver4Advanced(this);
                        break;
                    case RxType.DsmxSats:
                        Presets.DsmxSats4Advanced(this);
                        break;
                    case RxType.PpmSum:
                        Presets.PpmSum4Advanced(this);
                        break;
                    case RxType.Sumd:
                        Presets.Hott4Advanced(this);
                        break;
                    case RxType.JetiEXbus:
                        Presets.JetiEXbus4Advanced(this);
                        break;
                    case RxType.SpektrumSRXL:
                        Presets.SpektrumSRXL4Advanced(this);
                        break;
                    case RxType.SumdNEW:
                        Presets.SumdNEW4Advanced(this);
                        break;
                    case RxType.Dsm2ms11:
                        Presets.Dsm2ms11Sats4Advanced(this);
                        break;
                    case RxType.HottTelem:
                        // GPS is cleared after the preset runs, so it ends up false whatever the
                        // preset set.
                        Presets.HottTelem4Advanced(this);
                        this.getBrain.Common.Governor.GPS = false;
                        break;
                    case RxType.OpenTX:
                        // As with HottTelem, GPS is cleared after the preset so that the preset
                        // cannot leave it on.
                        Presets.OpenTx4Advanced(this);
                        this.getBrain.Common.Governor.GPS = false;
                        break;
                    case RxType.FrSky:
                        Presets.FrSky4Advanced(this);
                        break;
                    case RxType.FBus:
                        Presets.FBus4Advanced(this);
                        break;
                    case RxType.Mikado:
                        Presets.Mikado4Advanced(this);
                        break;
                    case RxType.TBSCrossfire:
                        Presets.TBSCrossfire4Advanced(this);
                        break;
                    case RxType.Xbus_a:
                        Presets.Xbus_a4Advanced(this);
                        break;
                    case RxType.P2Bus:
                        Presets.P2Bus4Advanced(this);
                        break;
                }

                // DiagramFilename depends on RxType, so it is raised here too; otherwise the
                // wiring image would keep showing the previous type.
                this.InvokePropertyChanged("RxType");
                this.InvokePropertyChanged("DiagramFilename");
            }
        }

        /// <summary>
        /// Builds a pack URI path to a wiring image in the assembly's resources. The unit type
        /// chooses a filename suffix, and the receiver type chooses the image family. Example: unit
        /// "BrainStd2" with FBus gives ".../connection/sbus_2" followed by Customizer.ProductName
        /// and ".png".
        /// </summary>
        public string DiagramFilename
        {
            get
            {
                // The suffix is empty here. This branch has no TBSCrossfire case, so that type
                // falls to the default.
                if (MainWindow.unitType == "BrainStd")
                {
                    switch(this.RxType)
                    {
                        case RxType.Dsm2Sats:
                        case RxType.DsmxSats:
                        case RxType.Dsm2ms11:
                            return $"/SolvoNia;component/Image/icon/connection/spektrum_{Customizer.ProductName}.png";
                        case RxType.FutabaSbus:
                        case RxType.PpmSum:
                        case RxType.JetiEXbus:
                        case RxType.FrSky:
                        case RxType.FBus:
                        case RxType.P2Bus:
                            return $"/SolvoNia;component/Image/icon/connection/sbus_{Customizer.ProductName}.png";
                        case RxType.SeparateRx:
                            return $"/SolvoNia;component/Image/icon/connection/std_{Customizer.ProductName}.png";
                        case RxType.HottTelem:
                            return $"/SolvoNia;component/Image/icon/connection/sumdtelem_{Customizer.ProductName}.png";
                        case RxType.SpektrumSRXL:
                        case RxType.SumdNEW:
                            return $"/SolvoNia;component/Image/icon/connection/spk_srxl_{Customizer.ProductName}.png";
                        case RxType.OpenTX:
                            return $"/SolvoNia;component/Image/icon/connection/frs_{Customizer.ProductName}.png";
                        case RxType.Xbus_a:
                            return $"/SolvoNia;component/Image/icon/connection/xbusa_{Customizer.ProductName}.png";
                        // NoRx and the other unlisted types return an empty string, so no image
                        // path is produced for them.
                        default:
                            return "";
                    }
                }
                else if (MainWindow.unitType == "BrainMicro")
                {
                    switch (this.RxType)
                    {
                        case RxType.Dsm2Sats:
                        case RxType.DsmxSats:
                        case RxType.Dsm2ms11:
                            return $"/SolvoNia;component/Image/icon/connection/spektrum_u{Customizer.ProductName}.png";
                        case RxType.FutabaSbus:
                        case RxType.PpmSum:
                        case RxType.JetiEXbus:
                        case RxType.FrSky:
                        case RxType.FBus:
                        case RxType.P2Bus:
                            return $"/SolvoNia;component/Image/icon/connection/sbus_u{Customizer.ProductName}.png";
                        case RxType.HottTelem:
                            return $"/SolvoNia;component/Image/icon/connection/sumdtelem_u{Customizer.ProductName}.png";
                        case RxType.SpektrumSRXL:
                        case RxType.SumdNEW:
                            return $"/SolvoNia;component/Image/icon/connection/spk_srxl_u{Customizer.ProductName}.png";
                        case RxType.OpenTX:
                            return $"/SolvoNia;component/Image/icon/connection/frs_u{Customizer.ProductName}.png";
                        case RxType.Xbus_a:
                            return $"/SolvoNia;component/Image/icon/connection/xbusa_u{Customizer.ProductName}.png";
                        default:
                            return $"/SolvoNia;component/Image/icon/connection/norx_u{Customizer.ProductName}.png";
                    }
                }
                else if (MainWindow.unitType == "BrainMini2")
                {
                    switch (this.RxType)
                    {
                        case RxType.Dsm2Sats:
                        case RxType.DsmxSats:
                        case RxType.Dsm2ms11:
                            return $"/SolvoNia;component/Image/icon/connection/spektrum_m{Customizer.ProductName}.png";
                        case RxType.FutabaSbus:
                        case RxType.PpmSum:
                        case RxType.JetiEXbus:
                        case RxType.FrSky:
                        case RxType.FBus:
                        case RxType.P2Bus:
                            return $"/SolvoNia;component/Image/icon/connection/sbus_m{Customizer.ProductName}.png";
                        case RxType.SeparateRx:
                            return $"/SolvoNia;component/Image/icon/connection/std_m{Customizer.ProductName}.png";
                        case RxType.HottTelem:
                            return $"/SolvoNia;component/Image/icon/connection/sumdtelem_m{Customizer.ProductName}.png";
                        case RxType.SpektrumSRXL:
                        case RxType.SumdNEW:
                            return $"/SolvoNia;component/Image/icon/connection/spk_srxl_m{Customizer.ProductName}.png";
                        case RxType.OpenTX:
                            return $"/SolvoNia;component/Image/icon/connection/frs_m{Customizer.ProductName}.png";
                        case RxType.TBSCrossfire:
                            return $"/SolvoNia;component/Image/icon/connection/crossfire_m{Customizer.ProductName}.png";
                        case RxType.Xbus_a:
                            return $"/SolvoNia;component/Image/icon/connection/xbusa_m{Customizer.ProductName}.png";
                        default:
                            return "";
                    }
                }
                else if (MainWindow.unitType == "BrainMicro2")
                {
                    switch (this.RxType)
                    {
                        case RxType.Dsm2Sats:
                        case RxType.DsmxSats:
                        case RxType.Dsm2ms11:
                            return $"/SolvoNia;component/Image/icon/connection/spektrum_u2{Customizer.ProductName}.png";
                        case RxType.FutabaSbus:
                        case RxType.PpmSum:
                        case RxType.JetiEXbus:
                        case RxType.FrSky:
                        case RxType.FBus:
                        case RxType.P2Bus:
                            return $"/SolvoNia;component/Image/icon/connection/sbus_u2{Customizer.ProductName}.png";
                        case RxType.SeparateRx:
                            return $"/SolvoNia;component/Image/icon/connection/std_u2{Customizer.ProductName}.png";
                        case RxType.HottTelem:
                            return $"/SolvoNia;component/Image/icon/connection/sumdtelem_u2{Customizer.ProductName}.png";
                        case RxType.SpektrumSRXL:
                        case RxType.SumdNEW:
                            return $"/SolvoNia;component/Image/icon/connection/spk_srxl_u2{Customizer.ProductName}.png";
                        case RxType.OpenTX:
                            return $"/SolvoNia;component/Image/icon/connection/frs_u2{Customizer.ProductName}.png";
                        case RxType.TBSCrossfire:
                            return $"/SolvoNia;component/Image/icon/connection/crossfire_u2{Customizer.ProductName}.png";
                        case RxType.Xbus_a:
                            return $"/SolvoNia;component/Image/icon/connection/xbusa_u2{Customizer.ProductName}.png";
                        default:
                            return "";
                    }
                }
                else if (MainWindow.unitType == "BrainStd2")
                {
                    switch (this.RxType)
                    {
                        case RxType.Dsm2Sats:
                        case RxType.DsmxSats:
                        case RxType.Dsm2ms11:
                            return $"/SolvoNia;component/Image/icon/connection/spektrum_2{Customizer.ProductName}.png";
                        case RxType.FutabaSbus:
                        case RxType.PpmSum:
                        case RxType.JetiEXbus:
                        case RxType.FrSky:
                        case RxType.FBus:
                        case RxType.P2Bus:
                            return $"/SolvoNia;component/Image/icon/connection/sbus_2{Customizer.ProductName}.png";
                        case RxType.SeparateRx:
                            return $"/SolvoNia;component/Image/icon/connection/std_2{Customizer.ProductName}.png";
                        case RxType.HottTelem:
                            return $"/SolvoNia;component/Image/icon/connection/sumdtelem_2{Customizer.ProductName}.png";
                        case RxType.SpektrumSRXL:
                        case RxType.SumdNEW:
                            return $"/SolvoNia;component/Image/icon/connection/spk_srxl_2{Customizer.ProductName}.png";
                        case RxType.OpenTX:
                            return $"/SolvoNia;component/Image/icon/connection/frs_2{Customizer.ProductName}.png";
                        case RxType.TBSCrossfire:
                            return $"/SolvoNia;component/Image/icon/connection/crossfire_2{Customizer.ProductName}.png";
                        case RxType.Xbus_a:
                            return $"/SolvoNia;component/Image/icon/connection/xbusa_2{Customizer.ProductName}.png";
                        default:
                            return "";
                    }
                }
                else if (MainWindow.unitType == "BrainBT2")
                {
                    switch (this.RxType)
                    {
                        case RxType.Dsm2Sats:
                        case RxType.DsmxSats:
                        case RxType.Dsm2ms11:
                            return $"/SolvoNia;component/Image/icon/connection/spektrum_2bt{Customizer.ProductName}.png";
                        case RxType.FutabaSbus:
                        case RxType.PpmSum:
                        case RxType.JetiEXbus:
                        case RxType.FrSky:
                        case RxType.FBus:
                        case RxType.P2Bus:
                            return $"/SolvoNia;component/Image/icon/connection/sbus_2bt{Customizer.ProductName}.png";
                        case RxType.SeparateRx:
                            return $"/SolvoNia;component/Image/icon/connection/std_2bt{Customizer.ProductName}.png";
                        case RxType.HottTelem:
                            return $"/SolvoNia;component/Image/icon/connection/sumdtelem_2bt{Customizer.ProductName}.png";
                        case RxType.SpektrumSRXL:
                        case RxType.SumdNEW:
                            return $"/SolvoNia;component/Image/icon/connection/spk_srxl_2bt{Customizer.ProductName}.png";
                        case RxType.OpenTX:
                            return $"/SolvoNia;component/Image/icon/connection/frs_2bt{Customizer.ProductName}.png";
                        case RxType.TBSCrossfire:
                            return $"/SolvoNia;component/Image/icon/connection/crossfire_2bt{Customizer.ProductName}.png";
                        case RxType.Xbus_a:
                            return $"/SolvoNia;component/Image/icon/connection/xbusa_2bt{Customizer.ProductName}.png";
                        default:
                            return "";
                    }
                }
                else if (MainWindow.unitType == "BrainHD2")
                {
                    switch (this.RxType)
                    {
                        case RxType.Dsm2Sats:
                        case RxType.DsmxSats:
                        case RxType.Dsm2ms11:
                            return $"/SolvoNia;component/Image/icon/connection/spektrum_2hd{Customizer.ProductName}.png";
                        case RxType.FutabaSbus:
                        case RxType.PpmSum:
                        case RxType.JetiEXbus:
                        case RxType.FrSky:
                        case RxType.FBus:
                        case RxType.P2Bus:
                            return $"/SolvoNia;component/Image/icon/connection/sbus_2hd{Customizer.ProductName}.png";
                        case RxType.SeparateRx:
                            return $"/SolvoNia;component/Image/icon/connection/std_2hd{Customizer.ProductName}.png";
                        case RxType.HottTelem:
                            return $"/SolvoNia;component/Image/icon/connection/sumdtelem_2hd{Customizer.ProductName}.png";
                        case RxType.SpektrumSRXL:
                        case RxType.SumdNEW:
                            return $"/SolvoNia;component/Image/icon/connection/spk_srxl_2hd{Customizer.ProductName}.png";
                        case RxType.OpenTX:
                            return $"/SolvoNia;component/Image/icon/connection/frs_2hd{Customizer.ProductName}.png";
                        case RxType.TBSCrossfire:
                            return $"/SolvoNia;component/Image/icon/connection/crossfire_2hd{Customizer.ProductName}.png";
                        case RxType.Xbus_a:
                            return $"/SolvoNia;component/Image/icon/connection/xbusa_2hd{Customizer.ProductName}.png";
                        default:
                            return "";
                    }
                }
                else if (MainWindow.unitType == "BrainHDBT2")
                {
                    switch (this.RxType)
                    {
                        case RxType.Dsm2Sats:
                        case RxType.DsmxSats:
                        case RxType.Dsm2ms11:
                            return $"/SolvoNia;component/Image/icon/connection/spektrum_2hdbt{Customizer.ProductName}.png";
                        case RxType.FutabaSbus:
                        case RxType.PpmSum:
                        case RxType.JetiEXbus:
                        case RxType.FrSky:
                        case RxType.FBus:
                        case RxType.P2Bus:
                            return $"/SolvoNia;component/Image/icon/connection/sbus_2hdbt{Customizer.ProductName}.png";
                        case RxType.SeparateRx:
                            return $"/SolvoNia;component/Image/icon/connection/std_2hdbt{Customizer.ProductName}.png";
                        case RxType.HottTelem:
                            return $"/SolvoNia;component/Image/icon/connection/sumdtelem_2hdbt{Customizer.ProductName}.png";
                        case RxType.SpektrumSRXL:
                        case RxType.SumdNEW:
                            return $"/SolvoNia;component/Image/icon/connection/spk_srxl_2hdbt{Customizer.ProductName}.png";
                        case RxType.OpenTX:
                            return $"/SolvoNia;component/Image/icon/connection/frs_2hdbt{Customizer.ProductName}.png";
                        case RxType.TBSCrossfire:
                            return $"/SolvoNia;component/Image/icon/connection/crossfire_2hdbt{Customizer.ProductName}.png";
                        case RxType.Xbus_a:
                            return $"/SolvoNia;component/Image/icon/connection/xbusa_2hdbt{Customizer.ProductName}.png";
                        default:
                            return "";
                    }
                }
                else
                {
                    // Any unit type not named above, including an empty or null one, falls here.
                    // It uses the "_u" images, adds TBSCrossfire, and defaults to the norx image.
                    switch (this.RxType)
                    {
                        case RxType.Dsm2Sats:
                        case RxType.DsmxSats:
                        case RxType.Dsm2ms11:
                            return $"/SolvoNia;component/Image/icon/connection/spektrum_u{Customizer.ProductName}.png";
                        case RxType.FutabaSbus:
                        case RxType.PpmSum:
                        case RxType.JetiEXbus:
                        case RxType.FrSky:
                        case RxType.FBus:
                        case RxType.P2Bus:
                            return $"/SolvoNia;component/Image/icon/connection/sbus_u{Customizer.ProductName}.png";
                        case RxType.HottTelem:
                            return $"/SolvoNia;component/Image/icon/connection/sumdtelem_u{Customizer.ProductName}.png";
                        case RxType.SpektrumSRXL:
                        case RxType.SumdNEW:
                            return $"/SolvoNia;component/Image/icon/connection/spk_srxl_u{Customizer.ProductName}.png";
                        case RxType.OpenTX:
                            return $"/SolvoNia;component/Image/icon/connection/frs_u{Customizer.ProductName}.png";
                        case RxType.TBSCrossfire:
                            return $"/SolvoNia;component/Image/icon/connection/crossfire_u{Customizer.ProductName}.png";
                        case RxType.Xbus_a:
                            return $"/SolvoNia;component/Image/icon/connection/xbusa_u{Customizer.ProductName}.png";
                        default:
                            return $"/SolvoNia;component/Image/icon/connection/norx_u{Customizer.ProductName}.png";
                    }
                }
            }
        }

        /// <summary>
        /// Overrides the base disposal with an empty body.
        /// </summary>
        public override void Dispose()
        {
        }

        /// <summary>
        /// The model stores 1 for true; any other stored number reads as false.
        /// </summary>
        public bool BindSW
        {
            get
            {
                return (this.Instance.BindSW == 1);
            }

            set
            {
                // Only turning binding on is checked. Turning it off is always written.
                if (value)
                {
                    // Allowed when the type is one of the six listed in the negated chain or is
                    // SumdNEW. Example: FutabaSbus matches none of the six and is not SumdNEW, so
                    // it takes the warning branch.
                    if (!(this.RxType != RxType.DsmxSats &&
                        this.RxType != RxType.Dsm2Sats &&
                        this.RxType != RxType.SpektrumSRXL &&
                        this.RxType != RxType.Dsm2ms11 &&
                        this.RxType != RxType.DsmXms22 &&
                        this.RxType != RxType.SpektrumSRXL22ms) ||
                        this.RxType == RxType.SumdNEW)
                    {
                        // The flag is stored and notified before the worker starts, so the model
                        // already holds 1 when the completion handler saves configuration and ends
                        // the process.
                        this.Instance.BindSW = (ushort)(value ? 1 : 0);

                        this.InvokePropertyChanged("BindSW");

                        // SumdNEW and SpektrumSRXL get the SRXL-specific message; the other
                        // accepted types get the general bind message.
                        if (this.RxType == RxType.SumdNEW || this.RxType == RxType.SpektrumSRXL)
                        {
                            // A handler is added on every accepted call, and it runs once the
                            // empty worker finishes.
                            ShowMessageBind.RunWorkerCompleted += ShowSrxlBindMessage_RunWorkerCompleted;
                            ShowMessageBind.RunWorkerAsync();
                        }
                        else
                        {
                            ShowMessageBind.RunWorkerCompleted += ShowMessageBind_RunWorkerCompleted;
                            ShowMessageBind.RunWorkerAsync();
                        }
                    }
                    else
                    {
                        // The model is left unchanged. Raising BindSW makes the bound control read
                        // back false.
                        MessageBox.Show(Resource.BindingSpektrumWarning, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                        this.InvokePropertyChanged("BindSW");
                    }

                }
                else
                {
                    this.Instance.BindSW = (ushort)(value ? 1 : 0);
                    this.InvokePropertyChanged("BindSW");
                }
            }
        }

        /// <summary>
        /// Re-raises a fixed list of property names so that bindings re-read the model, for example
        /// after it has been filled from another source. FixedStabGain, FixedMaxAngle and
        /// RxTypeNames are not in the list.
        /// </summary>
        public override void ForceRefresh()
        {
            // RxType is raised before DiagramFilename, which comes last, though each binding
            // re-reads on its own notification.
            this.InvokePropertyChanged("RxType");
            this.InvokePropertyChanged("RollChannel");
            this.InvokePropertyChanged("NickChannel");
            this.InvokePropertyChanged("TailChannel");
            this.InvokePropertyChanged("PitchChannel");
            this.InvokePropertyChanged("GainChannel");
            this.InvokePropertyChanged("IsTailSetInSoftware");
            this.InvokePropertyChanged("IsTailChannelEnabled");
            this.InvokePropertyChanged("IsHeadingLockBackground");
            this.InvokePropertyChanged("IsTailFixedHeadingLock");
            this.InvokePropertyChanged("TailFixedGain");
            this.InvokePropertyChanged("BankChannel");
            this.InvokePropertyChanged("ThrottleChannel");
            this.InvokePropertyChanged("AuxChannel");
            this.InvokePropertyChanged("Aux2Channel");
            this.InvokePropertyChanged("Aux3Channel");
            this.InvokePropertyChanged("Aux4Channel");
            this.InvokePropertyChanged("BindSW");
            this.InvokePropertyChanged("RescueFixedGain");
            this.InvokePropertyChanged("RescueFixedTime");
            this.InvokePropertyChanged("Calibration1Channel");
            this.InvokePropertyChanged("Calibration2Channel");
            this.InvokePropertyChanged("Calibration3Channel");
            this.InvokePropertyChanged("Calibration1Par");
            this.InvokePropertyChanged("Calibration2Par");
            this.InvokePropertyChanged("Calibration3Par");
            this.InvokePropertyChanged("DiagramFilename");
            this.InvokePropertyChanged("IsTailSetInSoftwareVisibility");
            this.InvokePropertyChanged("IsTailSetInSoftwareNotVisibility");
        }

        /// <summary>
        /// Runs when the worker completes. After the user dismisses the message, only the modified
        /// sections of MainWindow._configuration are saved, and then Environment.Exit(0) ends the
        /// process, so nothing after it in the event chain runs.
        /// </summary>
        private void ShowMessageBind_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            MessageBox.Show(Resource.BindingSpektrum, Resource.BindingSpektrumSRXLTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            MainWindow._configuration.Save(ConfigurationSaveMode.Modified);
            Environment.Exit(0);
        }
        /// <summary>
        /// The same sequence as the general handler, with only the message text different.
        /// </summary>
        private void ShowSrxlBindMessage_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            MessageBox.Show(Resource.BindingSpektrumSRXL, Resource.BindingSpektrumSRXLTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            MainWindow._configuration.Save(ConfigurationSaveMode.Modified);
            Environment.Exit(0);
        }

        /// <summary>
        /// The first of three calibration channels, each refusing a channel that another function
        /// already uses.
        /// </summary>
        public Channel Calibration1Channel
        {
            get
            {
                return (Channel)this.Instance.Calibration1Channel;
            }
            set
            {
                // NoChannel bypasses the check, so clearing always succeeds.
                if (value != Channel.NoChannel)
                {
                    // Checks against the other two calibration channels, every primary channel and
                    // AuxChannel, and against GainChannel only while the tail is not set in
                    // software. Aux2Channel to Aux4Channel are not compared.
                    if ((ushort)value != this.Instance.Calibration2Channel &&
                    (ushort)value != this.Instance.Calibration3Channel &&
                    (ushort)value != this.Instance.RollChannel &&
                    (ushort)value != this.Instance.NickChannel &&
                    (ushort)value != this.Instance.TailChannel &&
                    (ushort)value != this.Instance.PitchChannel &&
                    ((ushort)value != this.Instance.GainChannel || this.IsTailSetInSoftware) &&
                    (ushort)value != this.Instance.BankChannel &&
                    (ushort)value != this.Instance.ThrottleChannel &&
                    (ushort)value != this.Instance.AuxChannel)
                        this.Instance.Calibration1Channel = (ushort)value;
                    else
                        MessageBox.Show(Resource.CalibrationChNotSelectable, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);

                    // Raised on refusal too, so the bound control returns to the stored channel.
                    this.InvokePropertyChanged("Calibration1Channel");
                }
                else
                {
                    this.Instance.Calibration1Channel = (ushort)value;
                    this.InvokePropertyChanged("Calibration1Channel");
                }
            }
        }

        /// <summary>
        /// Same check as Calibration1Channel, with Calibration1 and Calibration3 as the sibling
        /// channels compared.
        /// </summary>
        public Channel Calibration2Channel
        {
            get
            {
                return (Channel)this.Instance.Calibration2Channel;
            }
            set
            {
                if (value != Channel.NoChannel)
                {
                    if ((ushort)value != this.Instance.Calibration1Channel &&
                    (ushort)value != this.Instance.Calibration3Channel &&
                    (ushort)value != this.Instance.RollChannel &&
                    (ushort)value != this.Instance.NickChannel &&
                    (ushort)value != this.Instance.TailChannel &&
                    (ushort)value != this.Instance.PitchChannel &&
                    ((ushort)value != this.Instance.GainChannel || this.IsTailSetInSoftware) &&
                    (ushort)value != this.Instance.BankChannel &&
                    (ushort)value != this.Instance.ThrottleChannel &&
                    (ushort)value != this.Instance.AuxChannel)
                        this.Instance.Calibration2Channel = (ushort)value;
                    else
                        MessageBox.Show(Resource.CalibrationChNotSelectable, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);

                    this.InvokePropertyChanged("Calibration2Channel");
                }
                else
                {
                    this.Instance.Calibration2Channel = (ushort)value;
                    this.InvokePropertyChanged("Calibration2Channel");
                }
            }
        }

        /// <summary>
        /// Same check, comparing against Calibration1 and Calibration2.
        /// </summary>
        public Channel Calibration3Channel
        {
            get
            {
                return (Channel)this.Instance.Calibration3Channel;
            }
            set
            {
                if (value != Channel.NoChannel)
                {
                    if ((ushort)value != this.Instance.Calibration1Channel &&
                    (ushort)value != this.Instance.Calibration2Channel &&
                    (ushort)value != this.Instance.RollChannel &&
                    (ushort)value != this.Instance.NickChannel &&
                    (ushort)value != this.Instance.TailChannel &&
                    (ushort)value != this.Instance.PitchChannel &&
                    ((ushort)value != this.Instance.GainChannel || this.IsTailSetInSoftware) &&
                    (ushort)value != this.Instance.BankChannel &&
                    (ushort)value != this.Instance.ThrottleChannel &&
                    (ushort)value != this.Instance.AuxChannel)
                        this.Instance.Calibration3Channel = (ushort)value;
                    else
                        MessageBox.Show(Resource.CalibrationChNotSelectable, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);

                    this.InvokePropertyChanged("Calibration3Channel");
                }
                else
                {
                    this.Instance.Calibration3Channel = (ushort)value;
                    this.InvokePropertyChanged("Calibration3Channel");
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary. In developer mode it still holds TestA to TestH.
        /// </summary>
        public IDictionary<CalibrationPar, string> CalibrationPars
        {
            get
            {
                return _calibrationpars;
            }
        }

        /// <summary>
        /// Selects which parameter the first calibration channel adjusts.
        /// </summary>
        public CalibrationPar Calibration1Par
        {
            get
            {
                // 0xFFFF is treated as unset and replaced with 0 in the model itself, so reading
                // this property can change the model even when no setter is called.
                if (this.Instance.Calibration1Par == 0xFFFF)
                    this.Instance.Calibration1Par = 0;
                return (CalibrationPar)this.Instance.Calibration1Par;
            }
            set
            {
                // Stores the enum's numeric value as is. Nothing here checks that the parameter is
                // in CalibrationPars.
                this.Instance.Calibration1Par = (ushort)value;
                this.InvokePropertyChanged("Calibration1Par");
            }
        }

        /// <summary>
        /// Uses the same 0xFFFF-to-0 write-back on read as Calibration1Par.
        /// </summary>
        public CalibrationPar Calibration2Par
        {
            get
            {
                if (this.Instance.Calibration2Par == 0xFFFF)
                    this.Instance.Calibration2Par = 0;
                return (CalibrationPar)this.Instance.Calibration2Par;
            }
            set
            {
                this.Instance.Calibration2Par = (ushort)value;
                this.InvokePropertyChanged("Calibration2Par");
            }
        }
        /// <summary>
        /// Uses the same 0xFFFF-to-0 write-back on read as the other two parameter properties.
        /// </summary>
        public CalibrationPar Calibration3Par
        {
            get
            {
                if (this.Instance.Calibration3Par == 0xFFFF)
                    this.Instance.Calibration3Par = 0;
                return (CalibrationPar)this.Instance.Calibration3Par;
            }
            set
            {
                this.Instance.Calibration3Par = (ushort)value;
                this.InvokePropertyChanged("Calibration3Par");
            }
        }

        /// <summary>
        /// An extra auxiliary channel with no conflict check.
        /// </summary>
        public Channel Aux2Channel
        {
            get
            {
                int auxval;
                // 0xFFFF reads as NoChannel. Unlike the calibration parameter getters, nothing is
                // written back, so the model keeps 0xFFFF until a value is set.
                if (this.Instance.Aux2Channel == 0xFFFF)
                    auxval = (int)Channel.NoChannel;
                else
                    auxval = this.Instance.Aux2Channel;
                return (Channel)auxval;
            }
            set
            {
                // Stores the enum's numeric value. Choosing NoChannel therefore writes its number
                // rather than 0xFFFF, and both read back as NoChannel.
                this.Instance.Aux2Channel = (ushort)value;

                this.InvokePropertyChanged("Aux2Channel");
            }
        }

        /// <summary>
        /// Maps 0xFFFF to NoChannel on read without writing back, as Aux2Channel does.
        /// </summary>
        public Channel Aux3Channel
        {
            get
            {
                int auxval;
                if (this.Instance.Aux3Channel == 0xFFFF)
                    auxval = (int)Channel.NoChannel;
                else
                    auxval = this.Instance.Aux3Channel;
                return (Channel)auxval;
            }
            set
            {
                this.Instance.Aux3Channel = (ushort)value;

                this.InvokePropertyChanged("Aux3Channel");
            }
        }

        /// <summary>
        /// The same read mapping and direct write as Aux2Channel and Aux3Channel.
        /// </summary>
        public Channel Aux4Channel
        {
            get
            {
                int auxval;
                if (this.Instance.Aux4Channel == 0xFFFF)
                    auxval = (int)Channel.NoChannel;
                else
                    auxval = this.Instance.Aux4Channel;
                return (Channel)auxval;
            }
            set
            {
                this.Instance.Aux4Channel = (ushort)value;

                this.InvokePropertyChanged("Aux4Channel");
            }
        }
        /// <summary>
        /// Returns the parent passed to the constructor. The RxType setter uses it to reach
        /// Common.Governor for MinV2Start and GPS.
        /// </summary>
        public BrainViewModel getBrain
        {
            get { return _parent; }
        }
    }
}
