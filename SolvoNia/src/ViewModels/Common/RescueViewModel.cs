/*
 * Exposes a Rescue model's stabilisation and rescue channel settings for binding, converting
 * stored fields to view units with fixed scale factors. Choosing the rescue channel, enabling
 * stabilisation or enabling rescue writes the max angle, gain and switch word together, and
 * MaxAngleChannel's getter re-derives the channel choice from the stored angle. Pitch increment
 * and rescue time getters write defaults back when the stored value is out of range.
 */
using System;
using SolvoNia.Models.Common;


namespace SolvoNia.ViewModels.Common
{
    public class RescueViewModel : ViewModelBase<Rescue>
    {
        private const short PitchIncrementChannelDefault = 75;
        private const double RescueTimeChannelDefault = 0.6;
        private const byte _rescuenumberchannelnochannel = 0;
        private const byte _rescuenumberchannelauxchannel = 1;
        /// <summary>
        /// 0 means no channel and 1 an aux channel; it is not kept in the model and is rebuilt
        /// whenever MaxAngleChannel is read.
        /// </summary>
        private byte _rescuenumberchannel = _rescuenumberchannelnochannel;
        private readonly BrainViewModel _parent;

        public RescueViewModel(Rescue instance, BrainViewModel parent)
            : base(instance)
        {
            _parent = parent;
        }
        public byte RescueNumberChannel
        {
            get { return _rescuenumberchannel; }
            set
            {
                // The aux channel stores round(-45 × 32767/180 × 1.176) = -9633, which
                // MaxAngleChannel reads back as -45; any other value clears the angle and rescue
                // but is still kept as given.
                if (value == _rescuenumberchannelauxchannel)
                {
                    Instance.StabMaxAngleChannel = (short)Math.Round((-45 * (32767d / 180) * 1.176));
                }
                else
                {
                    Instance.StabMaxAngleChannel = 0;
                    IsRescueEnableChannel = false;
                }
                _rescuenumberchannel = value;
                InvokePropertyChanged("RescueNumberChannel");
                InvokePropertyChanged("MaxAngleChannel");
                InvokePropertyChanged("IsStabEnabledChannel");
                InvokePropertyChanged("IsRescueEnableChannel");
            }
        }

        public double MaxAngleChannel
        {
            get
            {
                // Inverse scaling; a stored 9633 gives round(44.998) = 45, and a result rounding
                // to 0 counts as no channel.
                var value = Math.Round(Instance.StabMaxAngleChannel * 180 / 32767d / 1.176);
                if (value == 0)
                    _rescuenumberchannel = _rescuenumberchannelnochannel;
                else
                    _rescuenumberchannel = _rescuenumberchannelauxchannel;
                InvokePropertyChanged("RescueNumberChannel");
                return value;
            }
            set
            {
                // Sign is dropped and the angle clamped to 15..50; 45 is stored as 9633.
                value = Math.Abs(value);
                if (value > 50) value = 50;
                if (value < 15) value = 15;
                Instance.StabMaxAngleChannel = (short)Math.Round(value / 180 * 32767d * 1.176);
                InvokePropertyChanged("MaxAngleChannel");
                InvokePropertyChanged("IsStabEnabledChannel");
            }
        }
        public double StabGainChannel
        {
            get { return Converters.ConvertToQ15Percent(Instance.StabGainChannel); }
            set
            {
                if (value < 20)
                    value = 20;
                Instance.StabGainChannel = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("StabGainChannel");
            }
        }

        public short PitchIncrementChannel
        {
            get
            {
                // Stored as value × 300, so 75 is 22500; integer division truncates on read, and a
                // result outside 60..90 is reset to 75 in the model.
                var value = (short)(Instance.PitchIncrementChannel / 300);
                if (value < 60 || value > 90)
                {
                    value = PitchIncrementChannelDefault;
                    Instance.PitchIncrementChannel = (short)(value * 300);
                }
                return value;
            }
            set
            {
                if (value > 90) value = 90;
                if (value < 60) value = 60;
                Instance.PitchIncrementChannel = (short)(value * 300);
                InvokePropertyChanged("PitchIncrementChannel");
            }
        }

        public double RescueTimeChannel
        {
            get
            {
                var value = Instance.RescueTimeChannel / 500d;
                if (value < 0.2 || value > 4)
                {
                    value = RescueTimeChannelDefault;
                    // Stored in units of 1/500: the 0.6 default is written as 300 and the 0.2..4
                    // range spans 100..2000.
                    Instance.RescueTimeChannel = (short)Math.Round(value * 500);
                }
                return value;
            }
            set
            {
                if (value > 4) value = 4;
                if (value < 0.2) value = 0.2;
                Instance.RescueTimeChannel = (short)Math.Round(value * 500);
                InvokePropertyChanged("RescueTimeChannel");
            }
        }

        public bool IsAcroEnableChannel
        {
            // Acro is the high byte of the switch word (256) and rescue the low byte (1); each
            // setter rebuilds the whole word from both flags.
            get { return (Instance.RescueSwitchChannel & 0xFF00) != 0; }
            set
            {
                Instance.RescueSwitchChannel = (ushort)((value ? 256 : 0) + (IsRescueEnableChannel ? 1 : 0));
                InvokePropertyChanged("IsRescueEnableChannel");
                InvokePropertyChanged("IsAcroEnableChannel");
            }
        }

        public bool IsRescueEnableChannel
        {
            get { return (Instance.RescueSwitchChannel & 0xFF) != 0; }
            set
            {
                Instance.RescueSwitchChannel = (ushort)((IsAcroEnableChannel ? 256 : 0) + (value ? 1 : 0));
                // Enabling rescue raises the gain to 40 and disabling sets 25, through the
                // StabGainChannel setter with its floor of 20.
                StabGainChannel = value ? 40 : 25;
                InvokePropertyChanged("IsRescueEnableChannel");
                InvokePropertyChanged("StabGainChannel");
                InvokePropertyChanged("IsAcroEnableChannel");
            }
        }

        public bool IsStabEnabledChannel
        {
            get
            {
                return Instance.StabMaxAngleChannel != 0;
            }
            set
            {
                // Enabling sets a 45 angle through MaxAngleChannel; disabling zeroes the angle,
                // sets gain 25 and clears the whole switch word, turning off acro and rescue.
                if (value)
                    MaxAngleChannel = 45;
                else
                {
                    Instance.StabMaxAngleChannel = 0;
                    StabGainChannel = 25;
                }
                if (!value)
                    Instance.RescueSwitchChannel = 0;
                InvokePropertyChanged("MaxAngleChannel");
                InvokePropertyChanged("IsStabEnabledChannel");
                InvokePropertyChanged("IsRescueEnableChannel");
                InvokePropertyChanged("StabGainChannel");
            }
        }


        public override void Dispose()
        {
        }

        public override void ForceRefresh()
        {
            InvokePropertyChanged("MaxAngleChannel");
            InvokePropertyChanged("IsStabEnabledChannel");
            InvokePropertyChanged("StabGainChannel");
            InvokePropertyChanged("PitchIncrementChannel");
            InvokePropertyChanged("RescueTimeChannel");
            InvokePropertyChanged("IsRescueEnableChannel");
            InvokePropertyChanged("IsStabEnabledChannel");
            InvokePropertyChanged("IsAcroEnableChannel");
        }

        public BrainViewModel getBrain
        {
            get { return _parent; }
        }
    }
}
