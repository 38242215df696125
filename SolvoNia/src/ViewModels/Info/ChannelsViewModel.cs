/*
 * Shows the live receiver channels of the unit as stick fractions: -1 to 1 for every channel but
 * the throttle, which reads 0 (low) to 1 (high). The current bank is given 1-based. Convert and
 * ConvertBack turn a raw channel value into such a fraction and back, for the tail gain too.
 */
using SolvoNia.Models.Info;

namespace SolvoNia.ViewModels.Info
{
    public class ChannelsViewModel : ViewModelBase<Channels>
    {
        private const double Ratio = 1176.0 / 1000.0;

        private readonly BrainViewModel _brain;

        public ChannelsViewModel(Channels instance, InfoViewModel parent, BrainViewModel brain)
            : base(instance)
        {
            _brain = brain;
        }

        #region Conversion

        public static double Convert(short value)
        {
            return (Ratio * value) / (value > 0 ? 32767 : 32768);
        }

        public static short ConvertBack(double value)
        {
            return (short)(value * (value > 0 ? 32767 : 32768) / Ratio);
        }

        #endregion

        public BrainViewModel GetBrain
        {
            get { return _brain; }
        }

        public double Roll
        {
            get { return Convert(Instance.Roll); }
        }

        public double Nick
        {
            get { return Convert(Instance.Nick); }
        }

        public double Tail
        {
            get { return Convert(Instance.Tail); }
        }

        public double Pitch
        {
            get { return Convert(Instance.Pitch); }
        }

        public double Gain
        {
            get { return Convert(Instance.Gain); }
        }

        public double Throttle
        {
            get { return (Convert(Instance.Throttle) + 1) / 2; }
        }

        public double Aux
        {
            get { return Convert(Instance.Aux); }
        }

        public double Aux2
        {
            get { return Convert(Instance.Aux2); }
        }

        public double Aux3
        {
            get { return Convert(Instance.Aux3); }
        }

        public double Aux4
        {
            get { return Convert(Instance.Aux4); }
        }

        /// <summary>
        /// 1-based, while the unit counts its banks from 0.
        /// </summary>
        public int CurrentBank
        {
            get { return Instance.CurrentBank + 1; }
        }

        public override void Dispose()
        {
        }

        public override void ForceRefresh()
        {
            InvokePropertyChanged("Roll");
            InvokePropertyChanged("Nick");
            InvokePropertyChanged("Tail");
            InvokePropertyChanged("Pitch");
            InvokePropertyChanged("Gain");
            InvokePropertyChanged("Throttle");
            InvokePropertyChanged("Aux");
            InvokePropertyChanged("Aux2");
            InvokePropertyChanged("Aux3");
            InvokePropertyChanged("Aux4");
            InvokePropertyChanged("CurrentBank");
        }
    }
}
