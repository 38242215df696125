/*
 * Wraps a Logs model with nothing to bind beyond the base class, so disposing and refreshing it do
 * nothing.
 */
using SolvoNia.Models;
using SolvoNia.Models.Common;
using SolvoNia.ViewModels.Common;

namespace SolvoNia.ViewModels.Common
{
    public class LogsViewModel : ViewModelBase<Logs>
    {
        public LogsViewModel(Logs instance)
            : base(instance)
        {
        }

        public override void Dispose()
        {
        }

        public override void ForceRefresh()
        {
        }
    }
}
