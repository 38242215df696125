/*
 * Wraps a Calibration model so its three short calibration values, XCal, YCal and ZCal, can be
 * bound and edited, with each setter writing straight into the model and raising a change notice
 * under the property's name.
 */
using SolvoNia.Models.Common;


namespace SolvoNia.ViewModels.Common
{
    public class CalibrationViewModel : ViewModelBase<Calibration>
    {

        public CalibrationViewModel(Calibration instance)
            : base(instance)
        {
        }

        public short XCal
        {
            get { return Instance.XCal; }
            set
            {
                Instance.XCal = value;
                InvokePropertyChanged("XCal");
            }
        }
        public short YCal
        {
            get { return Instance.YCal; }
            set
            {
                Instance.YCal = value;
                InvokePropertyChanged("YCal");
            }
        }
        public short ZCal
        {
            get { return Instance.ZCal; }
            set
            {
                Instance.ZCal = value;
                InvokePropertyChanged("ZCal");
            }
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// Raises notices for all three axes so bound views re-read the model after it was changed
        /// without going through these setters.
        /// </summary>
        public override void ForceRefresh()
        {
            InvokePropertyChanged("XCal");
            InvokePropertyChanged("YCal");
            InvokePropertyChanged("ZCal");
        }
    }
}
