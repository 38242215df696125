/*
 * Shows the live gyro readings of the unit: the rotation rates X, Y and Z in degrees per second,
 * and the X and Y angles in degrees that the level setting takes as its zero.
 */
using SolvoNia.Models.Info;

namespace SolvoNia.ViewModels.Info
{
    public class GyroViewModel : ViewModelBase<Gyro>
    {
        public GyroViewModel(Gyro instance)
            : base(instance)
        {
        }

        public double X
        {
            get { return Converters.ConvertToDegreePerSecond(Instance.X); }
        }

        public double Y
        {
            get { return Converters.ConvertToDegreePerSecond(Instance.Y); }
        }

        public double Z
        {
            get { return Converters.ConvertToDegreePerSecond(Instance.Z); }
        }

        public double XAngle
        {
            get { return Converters.ConvertToQ15Angle(Instance.XPi); }
        }

        public double YAngle
        {
            get { return Converters.ConvertToQ15Angle(Instance.YPi); }
        }

        public override void Dispose()
        {
        }

        public override void ForceRefresh()
        {
            InvokePropertyChanged("X");
            InvokePropertyChanged("Y");
            InvokePropertyChanged("Z");
            InvokePropertyChanged("XAngle");
            InvokePropertyChanged("YAngle");
        }
    }
}
