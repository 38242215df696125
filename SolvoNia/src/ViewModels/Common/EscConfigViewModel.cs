/*
 * Presents an EscConfig model's minimum and zero throttle values as percentages from 0 to 20,
 * while the model stores them on a -100..100 percent scale through Converters. Each getter maps a
 * stored p to (p + 100) / 2 and clamps; each setter clamps and maps back with 2v - 100.
 */
using SolvoNia.Models.Common;

namespace SolvoNia.ViewModels.Common
{
    public class EscConfigViewModel : ViewModelBase<EscConfig>
    {

        public EscConfigViewModel(EscConfig instance) : base(instance)
        {
        }
        public double MinValue
        {
            get
            {
                // A stored -80% reads as 10; any stored value above -60% reads as 20 and any below
                // -100% as 0.
                double ret = (Converters.ConvertToQ15Percent(Instance.MinValue) + 100.0) / 2.0;
                //  Process <0% and >20%
                if (ret < 0.0) ret = 0.0;
                if (ret > 20.0) ret = 20.0;
                return ret;
            }
            set
            {
                //  set the throttle value and update UI
                //  Process <0% and >20%
                if (value > 20)  value = 20;
                if (value < 0) value = 0;
                //  convert to -100% - 0% - 100% format
                value = (value * 2.0) - 100.0;
                // A view value of 10 is written as -80 and 0 as -100.
                Instance.MinValue = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("MinValue");
            }
        }
        public double ZeroValue
        {
            get
            {
                double ret = (Converters.ConvertToQ15Percent(Instance.ZeroValue) + 100.0) / 2.0;
                //  Process <0% and >20%
                if (ret < 0.0) ret = 0.0;
                if (ret > 20.0) ret = 20.0;
                return ret;
            }
            set
            {
                //  set the throttle value and update UI
                //  Process <0% and >20%
                if (value > 20) value = 20;
                if (value < 0) value = 0;
                //  convert to -100% - 0% - 100% format
                value = (value * 2.0) - 100.0;
                Instance.ZeroValue = Converters.ConvertFromQ15Percent(value);
                InvokePropertyChanged("ZeroValue");
            }
        }
        
        
        public override void Dispose()
        {
        }

        public override void ForceRefresh()
        {
            InvokePropertyChanged("MinValue");
            InvokePropertyChanged("ZeroValue");
        }
    }
}
