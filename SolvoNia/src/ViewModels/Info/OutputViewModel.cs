/*
 * Shows the live outputs of the unit: the five servo outputs and the throttle as the unit sends
 * them, and the swashplate position, which AddTrim reads to choose what a trim moves.
 */
using SolvoNia.Models.Info;

namespace SolvoNia.ViewModels.Info
{
    public class OutputViewModel : ViewModelBase<Output>
    {
        public OutputViewModel(Output instance)
            : base(instance)
        {
        }

        public short Servo0
        {
            get { return Instance.Servo0; }
        }

        public short Servo1
        {
            get { return Instance.Servo1; }
        }

        public short Servo2
        {
            get { return Instance.Servo2; }
        }

        public short Servo3
        {
            get { return Instance.Servo3; }
        }

        public short Servo4
        {
            get { return Instance.Servo4; }
        }

        public short Throttle
        {
            get { return Instance.Throttle; }
        }

        /// <summary>
        /// The number the unit reports, taken in the order of the enum; a number the enum does
        /// not name counts as neutral.
        /// </summary>
        public SwashplatePosition SwashplatePosition
        {
            get { return (SwashplatePosition)Instance.SwashplatePosition; }
        }

        public override void Dispose()
        {
        }

        public override void ForceRefresh()
        {
            InvokePropertyChanged("Servo0");
            InvokePropertyChanged("Servo1");
            InvokePropertyChanged("Servo2");
            InvokePropertyChanged("Servo3");
            InvokePropertyChanged("Servo4");
            InvokePropertyChanged("Throttle");
            InvokePropertyChanged("SwashplatePosition");
        }
    }
}
