/*
 * Wraps one bank of the model for data binding. BankViewModel builds four child view models from
 * the bank's sub-objects and passes Dispose and ForceRefresh on to each of them.
 * GovAndStabViewModel turns governor, stabilisation and rescue fields, stored as raw integers,
 * into switches, degrees, percents and seconds. Its setters clamp input, write the encoded value,
 * and raise notifications for the edited property and for every property the write affects.
 * Turning stabilisation off zeroes the rescue word and resets the gain, and a few getters repair
 * out-of-range stored values by writing a default back.
 */
#region

using System;
using System.Diagnostics;
using System.Windows;
using SolvoNia.Models.Bank;
using SolvoNia.Models.Info;
using SolvoNia.Resources;

#endregion

namespace SolvoNia.ViewModels.Bank
{
    public class BankViewModel : ViewModelBase<Models.Bank.Bank>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly CyclicRegulationViewModel _cyclic;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly GovAndStabViewModel _govAndStab;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly InputViewModel _input;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly TailRegulationViewModel _tail;
        private readonly BrainViewModel _parent;

        #region ctor

        /// <summary>
        /// Each child view model wraps the matching sub-object of the same bank instance. The
        /// governor/stabilisation child also gets this bank, so it can reach its owner through
        /// getBank.
        /// </summary>
        public BankViewModel(Models.Bank.Bank instance, Channels channels, BrainViewModel parent)
            : base(instance)
        {
            _cyclic = new CyclicRegulationViewModel(instance.CyclicRegulation, parent);
            _input = new InputViewModel(instance.Input);
            _tail = new TailRegulationViewModel(instance.TailRegulation, channels, parent);
            _govAndStab = new GovAndStabViewModel(instance.GovAndStab, parent, this);
            _parent = parent;
        }
        #endregion ctor

        public GovAndStabViewModel GovAndStab
        {
            get { return _govAndStab; }
        }

        /// <summary>
        /// Stored zero-based: NameComplete adds one before display.
        /// </summary>
        public byte Number
        {
            get { return Instance.Number; }
        }

        public CyclicRegulationViewModel Cyclic
        {
            get { return _cyclic; }
        }

        public InputViewModel Input
        {
            get { return _input; }
        }

        public TailRegulationViewModel Tail
        {
            get { return _tail; }
        }

        public string Name
        {
            // Formats the bank template with an empty argument and trims it, giving the label
            // without a number.
            get { return String.Format(Resource.BankFormat.Trim(), ""); }
        }

        public string NameComplete
        {
            get
            {
                // Shows the number one-based, with Resource.Default appended for the first bank.
                // For example, Number 0 gives "1" followed by the Default text, and Number 2 gives
                // "3".
                return String.Format(Resource.BankFormat,
                                     String.Format("{0}{1}", Instance.Number + 1,
                                                   Instance.Number == 0 ? Resource.Default : ""));
            }
        }

        #region NotifyChange summary

        /// <summary>
        ///     Release resources.
        /// </summary>
        public override void Dispose()
        {
            // Disposes the four children in the same order that ForceRefresh refreshes them.
            Input.Dispose();
            Tail.Dispose();
            Cyclic.Dispose();
            GovAndStab.Dispose();
        }

        /// <summary>
        ///     Force raising change events on each property setters, the purpose is mainly to refresh bindings.
        /// </summary>
        public override void ForceRefresh()
        {
            Input.ForceRefresh();
            Tail.ForceRefresh();
            Cyclic.ForceRefresh();
            GovAndStab.ForceRefresh();
        }

        public override string ToString()
        {
            return Name;
        }

        #endregion

        /// <summary>
        /// Exposes the BrainViewModel passed to the constructor, which is also handed to the
        /// cyclic, tail and governor children.
        /// </summary>
        public BrainViewModel getBrain { get { return _parent; } }
        public string Image
        {
            get { return "/SolvoNia;component/Image/icon/advanced/Setup.png"; }
        }
    }

    /// <summary>
    /// Maps one bank's governor, stabilisation and rescue settings between raw model integers and
    /// UI units, keeping the flags that depend on each other consistent.
    /// </summary>
    public class GovAndStabViewModel : ViewModelBase<GovAndStab>
    {

        private readonly BrainViewModel _brain;
        private readonly BankViewModel _bank;

        /// <summary>
        /// Fallbacks used when PitchIncrement or RescueTime read a stored value outside the
        /// accepted range.
        /// </summary>
        private const short PitchIncrementDefault = 75;
        private const double RescueTimeDefault = 0.6;

        public GovAndStabViewModel(GovAndStab instance, BrainViewModel brain, BankViewModel bank)
            : base(instance)
        {
            _brain = brain;
            _bank = bank;
        }

        public bool IsGovEnable
        {
            get { return Instance.GovSwitch != 0; }
            set
            {
                // The model stores the switch as 1 or 0, and any nonzero stored value reads as
                // enabled.
                Instance.GovSwitch = (ushort) (value ? 1 : 0);
                // Bailout only applies with the governor on, so disabling the governor clears it
                // too; GovUseBailout is notified even when it did not change.
                if (!value) Instance.GovUseBailout = 0;
                InvokePropertyChanged("IsGovEnable");
                InvokePropertyChanged("GovUseBailout");
            }
        }

        public bool IsAcroEnable
        {
            // RescueSwitch packs two flags in one word: any bit in the high byte means acro, and
            // any bit in the low byte means rescue.
            get { return (Instance.RescueSwitch & 0xFF00) != 0; }
            set
            {
                // Rebuilds the whole word from the new acro flag and the current rescue flag. For
                // example, acro on with rescue on gives 0x101, and any other bits in the word are
                // dropped.
                Instance.RescueSwitch = (ushort) ((value ? 0x100 : 0) + (IsRescueEnable ? 1 : 0));
                InvokePropertyChanged("IsRescueEnable");
                InvokePropertyChanged("IsAcroEnable");
            }
        }

        public bool IsRescueEnable
        {
            get { return (Instance.RescueSwitch & 0x00FF) != 0; }
            set
            {
                // Same packing as IsAcroEnable, keeping the current acro bit and setting the low
                // bit from value.
                Instance.RescueSwitch = (ushort)((IsAcroEnable ? 0x100 : 0) + (value ? 1 : 0));
                // Enabling rescue also sets the stabilisation gain to 40 percent, and disabling it
                // sets 25, through the StabGain setter.
                if (value) StabGain = 40;
                else StabGain = 25;
                InvokePropertyChanged("IsRescueEnable");
                InvokePropertyChanged("StabGain");
                InvokePropertyChanged("IsAcroEnable");
            }
        }

        public bool GovUseBailout
        {
            get { return Instance.GovUseBailout != 0; }
            set
            {
                Instance.GovUseBailout = value ? (ushort) 1 : (ushort) 0;
                InvokePropertyChanged("GovUseBailout");
            }
        }

        public double MaxAngle
        {
            // The raw value is a fraction of 180 degrees on a 32767 scale, also multiplied by
            // 1.176. For example, raw 9633 gives 9633*180/32767/1.176 ≈ 45.0, so 45.
            get { return Math.Round((Instance.StabMaxAngle*180.0)/32767.0/1.176); }
            set
            {
                // The clamp keeps every angle written here at 15 or more, so only IsStabEnabled
                // can store the raw 0 that means stabilisation is off.
                if (value > 50) value = 50;
                if (value < 15) value = 15;
                // Inverse of the getter: 45 degrees gives 45/180*32767*1.176 ≈ 9633.5, rounded and
                // stored as 9633.
                Instance.StabMaxAngle = (short) Math.Round((value/180.0)*32767*1.176);
                InvokePropertyChanged("MaxAngle");
                InvokePropertyChanged("IsStabEnabled");
            }
        }

        public bool IsStabEnabled
        {
            // Stabilisation is on whenever a nonzero maximum angle is stored.
            get { return Instance.StabMaxAngle != 0; }
            set
            {
                // Enabling stores the 45 degree default through the MaxAngle setter, replacing any
                // earlier angle.
                if (value) MaxAngle = 45;
                else
                {
                    Instance.StabMaxAngle = 0;
                    // Disabling drops the gain back to 25 percent, the same value used when rescue
                    // is turned off.
                    StabGain = 25;
                }
                // With stabilisation off, the whole rescue word is zeroed, which clears both the
                // rescue and the acro flags.
                if (!value) Instance.RescueSwitch = 0;
                InvokePropertyChanged("MaxAngle");
                InvokePropertyChanged("IsStabEnabled");
                InvokePropertyChanged("IsRescueEnable");
                InvokePropertyChanged("IsAcroEnable");
            }
        }

        public double StabGain
        {
            get { return Converters.ConvertToQ15Percent(Instance.StabGain); }
            set
            {
                // Only a lower bound of 20 is applied here. The percent value is encoded through
                // Converters.ConvertFromQ15Percent.
                if (value < 20) value = 20;
                Instance.StabGain = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("StabGain");
            }
        }

        public double StabZeroRoll
        {
            // The stored value is a fraction of 180 degrees on a 32767 scale, with its sign
            // inverted. For example, raw -1820 reads as 10.0 degrees, rounded to one decimal.
            get { return Math.Round(Instance.StabZeroRoll/32767.0*-180.0, 1); }
            set
            {
                if (value > 20) value = 20;
                if (value < -20) value = -20;
                // Clamped to ±20 degrees first. For example, 10 gives 10/-180*32767 ≈ -1820.4,
                // stored as -1820.
                Instance.StabZeroRoll = (short) Math.Round(value/-180.0*32767);
                InvokePropertyChanged("StabZeroRoll");
            }
        }

        public double StabZeroNick
        {
            get { return Math.Round(Instance.StabZeroNick/32767.0*-180.0, 1); }
            set
            {
                if (value > 20) value = 20;
                if (value < -20) value = -20;
                Instance.StabZeroNick = (short) Math.Round(value/-180.0*32767);
                InvokePropertyChanged("StabZeroNick");
            }
        }

        public short PitchIncrement
        {
            get
            {
                // The model keeps the increment multiplied by 300, and integer division truncates:
                // raw 22650 reads as 75.
                var temp = (short)(Instance.PitchIncrement / 300);
                // A stored value outside 60..90 is replaced by the default 75, written back as
                // 22500 with no change notification.
                if (temp < 60 || temp > 90) {
                    temp = PitchIncrementDefault;
                    Instance.PitchIncrement = (short)(temp * 300);
                }
                return temp;
            }
            set
            {
                if (value > 90) value = 90;
                if (value < 60) value = 60;
                // After clamping, the largest product is 90*300 = 27000, which still fits in a
                // short.
                Instance.PitchIncrement = (short)(value * 300);
                InvokePropertyChanged("PitchIncrement");
            }
        }

        public double RescueTime
        {
            get {
                // The model stores the time multiplied by 500, so raw 300 reads as 0.6.
                var temp = Instance.RescueTime / 500.0;
                // Anything outside 0.2..4, including a stored 0, is replaced by 0.6 and written
                // back as raw 300, with no notification.
                if (temp < 0.2 || temp > 4) {
                    temp = RescueTimeDefault;
                    Instance.RescueTime = (short) Math.Round(temp*500);
                }
                return temp;
            }
            set
            {
                if (value > 4) value = 4;
                if (value < 0.2) value = 0.2;
                // Clamped to 0.2..4 first, so the stored value stays between 100 and 2000.
                Instance.RescueTime = (short)Math.Round(value * 500);
                InvokePropertyChanged("RescueTime");
            }
        }

        public ushort FlightStyleIcon
        {
            get { return Instance.FlightStyleIcon; }
            set
            {
                Instance.FlightStyleIcon = value;
                InvokePropertyChanged("FlightStyleIcon");
            }
        }

        #region NotifyChange summary

        /// <summary>
        ///     Release resources.
        /// </summary>
        public override void Dispose()
        {
        }

        public Visibility IsUnitVisible
        {
            // Passes through Visible and collapses every other visibility state from
            // FunitSelect.isUnitVisible, so Hidden becomes Collapsed.
            get { return FunitSelect.isUnitVisible == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        ///     Force raising change events on each property setters, the purpose is mainly to refresh bindings.
        /// </summary>
        public override void ForceRefresh()
        {
            // Re-raises a notification for every bindable property here, so bindings re-read the
            // model after it has been changed outside these setters.
            InvokePropertyChanged("IsGovEnable");
            InvokePropertyChanged("GovUseBailout");
            InvokePropertyChanged("IsStabEnabled");
            InvokePropertyChanged("MaxAngle");
            InvokePropertyChanged("StabGain");
            InvokePropertyChanged("StabZeroRoll");
            InvokePropertyChanged("StabZeroNick");
            InvokePropertyChanged("IsUnitVisible");
            InvokePropertyChanged("PitchIncrement");
            InvokePropertyChanged("IsRescueEnable");
            InvokePropertyChanged("RescueTime");
            InvokePropertyChanged("FlightStyleIcon");
            InvokePropertyChanged("IsAcroEnable");
        }

        #endregion

        /// <summary>
        /// Give access to the owning brain and bank objects passed to the constructor.
        /// </summary>
        public BrainViewModel getBrain { get { return _brain; } }
        public BankViewModel getBank{ get{ return _bank; } }
    }
}
