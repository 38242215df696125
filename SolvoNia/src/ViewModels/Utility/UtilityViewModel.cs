/*
 * Wraps the Utility model for the utility tab: it supplies the localized tab label and the icon
 * path and exposes the BrainViewModel it was created with. It has no bound values of its own, so
 * Dispose and ForceRefresh do nothing.
 */
using SolvoNia.Models.Utility;
using SolvoNia.Resources;

namespace SolvoNia.ViewModels.Utility
{
    public class UtilityViewModel : ViewModelBase<Models.Utility.Utility>
    {
        private readonly BrainViewModel  _parent; 

        public UtilityViewModel(Models.Utility.Utility instance, BrainViewModel brainViewModel)
            : base(instance)
        {
            _parent = brainViewModel;
        }

        public override string ToString()
        {
            return Resource.UtilityTab;
        }

        public override void Dispose()
        {
            
        }

        public override void ForceRefresh()
        {
           
        }

        public string Image
        {
            get { return @"/SolvoNia;component/Image/icon/advanced/Utility.png"; }
        }

        public BrainViewModel getBrain
        {
            get { return _parent; }
        }
    }
}
