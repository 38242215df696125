/*
 * Shows the live head speed that the unit's governor measures, in rpm. Parent is the info view
 * model, whose refresh rate the governor page raises while it is shown.
 */
namespace SolvoNia.ViewModels.Info
{
    public class GovernorViewModel : ViewModelBase<Models.Info.Governor>
    {
        private readonly InfoViewModel _parent;

        public GovernorViewModel(Models.Info.Governor instance, InfoViewModel parent)
            : base(instance)
        {
            _parent = parent;
        }

        public InfoViewModel Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// The unit counts in tenths of rpm.
        /// </summary>
        public double Currentspeed
        {
            get { return Instance.Currentspeed / 10.0; }
        }

        public override void Dispose()
        {
        }

        public override void ForceRefresh()
        {
            InvokePropertyChanged("Currentspeed");
        }
    }
}
