/*
 * Shows the Autostab model's target roll and nick values in degrees and offers a command that
 * copies them into every bank as the stabilization zero point, then shows the user a modal
 * warning.
 */
using System;
using SolvoNia.Models.Info;
using SolvoNia.Resources;
using System.Windows;
using SolvoNia.ViewModels.Bank;

namespace SolvoNia.ViewModels.Info
{
    public class AutostabViewModel : ViewModelBase<Autostab>
    {
        private readonly BrainViewModel _brainViewModel;
        private readonly Command _setLevelCmd;

        public AutostabViewModel(Autostab instance, BrainViewModel brainViewModel)
            : base(instance)
        {
            _brainViewModel = brainViewModel;
            _setLevelCmd = new Command(SetLevelProc); 
        }

        public double TargetRoll
        {
            // Scales raw values so that 32767 maps to 180 and then rounds; 16384 reads as 90.
            get { return Math.Round(Instance.TargetRoll * 180.0 / 32767.0); }
        }

        public double TargetNick
        {
            get { return Math.Round(Instance.TargetNick * 180.0 / 32767.0); }
        }

        private void SetLevelProc()
        {
            
            // Each bank of the brain receives the same pair of targets.
            foreach(BankViewModel bank in _brainViewModel.Banks)
            {
                bank.GovAndStab.StabZeroNick = TargetNick;
                bank.GovAndStab.StabZeroRoll = TargetRoll;
            }
            MessageBox.Show("Now put your trims back to zero on each configuration !", "Warning !!!", MessageBoxButton.OK,
                            MessageBoxImage.Exclamation);            
        }

        public Command SetLevelCmd
        {
            get { return _setLevelCmd;}  
        }

        public override void Dispose()
        {
           
        }

        public override void ForceRefresh()
        {
            InvokePropertyChanged("TargetRoll");
            InvokePropertyChanged("TargetNick");
        }

    }
}
