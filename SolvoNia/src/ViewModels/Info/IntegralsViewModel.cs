/*
 * Shows the live tail, roll and nick integral terms of the unit's regulation loops.
 */
using SolvoNia.Models.Info;

namespace SolvoNia.ViewModels.Info
{
    /// <summary>
    /// Passes the live tail, roll and nick integral terms of the unit's regulation loops straight
    /// through from the model as raw short values, with no scaling.
    /// </summary>
    public class IntegralsViewModel : ViewModelBase<Integrals>
    {
        public IntegralsViewModel(Integrals instance)
            : base(instance)
        {
        }

        public short TailIntegral
        {
            get { return Instance.TailIntegral; }
        }

        public short RollIntegral
        {
            get { return Instance.RollIntegral; }
        }

        public short NickIntegral
        {
            get { return Instance.NickIntegral; }
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// Raises a change notice for each of the three values, so a bound view reads them again
        /// after the model has new numbers.
        /// </summary>
        public override void ForceRefresh()
        {
            InvokePropertyChanged("TailIntegral");
            InvokePropertyChanged("RollIntegral");
            InvokePropertyChanged("NickIntegral");
        }
    }
}
