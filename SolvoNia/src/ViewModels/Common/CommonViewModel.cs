/*
 * Wraps the Common model for binding. The constructor builds one child view model per sub-model of
 * the instance, and the class exposes those children along with a flight count and five flight
 * times. Each flight time is rebuilt from a pair of 16-bit halves on the model on every get, so a
 * change only shows after a property-changed notification, which the reset methods and
 * ForceRefresh raise. Dispose and ForceRefresh pass the call on to the child view models.
 */
using System;
using System.Diagnostics;
using SolvoNia.Models;
using SolvoNia.Models.Common;
using SolvoNia.Models.Info;
using SolvoNia.Resources;
using SolvoNia.ViewModels.Common;
using SolvoNia.ViewModels.Info;
using System.Windows;

namespace SolvoNia.ViewModels.Common
{
    public class CommonViewModel : ViewModelBase<Models.Common.Common>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly CalibrationViewModel _calibration;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly CcpmViewModel _ccpm;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly EscConfigViewModel _escConfig;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly GovernorViewModel _governor;
         [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly OrientationViewModel _orientation;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ReceiverViewModel _receiver;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ServosViewModel _servos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly LogsViewModel _logs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly RescueViewModel _rescue;
        /// <summary>
        /// Holds the BrainViewModel also handed to several children; here it is kept only so
        /// getBrain can return it.
        /// </summary>
        private readonly BrainViewModel _parent;

        public CommonViewModel(Models.Common.Common instance, InfoViewModel infoViewModel, BrainViewModel parent)
            : base(instance)
        {
            // Each child wraps the matching sub-model of instance, so instance must be non-null.
            // Receiver and Governor also take the InfoViewModel (Governor only its Governor part),
            // and several children take the parent brain.
            _calibration = new CalibrationViewModel(instance.Calibration);
            _ccpm = new CcpmViewModel(instance.Ccpm, parent);
            _escConfig = new EscConfigViewModel(instance.EscConfig);
            _receiver = new ReceiverViewModel(instance.Receiver, infoViewModel, parent);
            _servos = new ServosViewModel(instance.Servos, parent);
            _orientation = new OrientationViewModel(instance.Orientation);
            _governor = new GovernorViewModel(instance.Governor, infoViewModel.Governor, parent);
            _logs = new LogsViewModel(instance.Logs);
            _rescue = new RescueViewModel(instance.Rescue, parent);
            _parent = parent;
        }

        public GovernorViewModel Governor
        {
            get { return _governor; }
        }

        public OrientationViewModel Orientation
        {
            get { return _orientation; }
        }

        public LogsViewModel Logs
        {
            get { return _logs; }
        }

        public ServosViewModel Servos
        {
            get { return _servos; }
        }

        public ReceiverViewModel Receiver
        {
            get { return _receiver; }
        }

        public EscConfigViewModel EscConfig
        {
            get { return _escConfig; }
        }

        public CcpmViewModel Ccpm
        {
            get { return _ccpm; }
        }

        public CalibrationViewModel Calibration
        {
            get { return _calibration; }
        }
        
        public RescueViewModel Rescue
        {
            get { return _rescue; }
        }

        /// <summary>
        /// Read straight from the model with no setter, so bindings see a new value only when a
        /// FlightCount change is raised, as ResetFlightCounters and ForceRefresh do.
        /// </summary>
        public UInt16 FlightCount
        {
            get { return Instance.FlightCount; }
        }

        public string FlightTime
        {
            get
            {
                UInt16 low = Instance.FlightTimeLow;
                UInt16 high = Instance.FlightTimeHigh;

                // The high half is shifted up 16 bits and the low half added to make one seconds
                // total; for example, high 1 and low 3661 give 65536 + 3661 = 69197 seconds.
                Int32 seconds = (high << 16) + low;

                // Hours are not wrapped at 24. For 69197 seconds, hours are 19, minutes are (69197
                // - 68400) / 60 = 13, and seconds are 69197 % 60 = 17, so the text is 19h : 13m :
                // 17s.
                Int32 hh = seconds / 3600;
                Int32 mm = (seconds - (hh * 3600)) / 60;
                Int32 ss = (seconds % 60);

                return string.Format("{0}h : {1}m : {2}s", hh, mm, ss);
            }
        }
        
         /// <summary>
         /// FlightTime2 to FlightTime5 repeat the same split and format over their own Low/High
         /// pairs, so a change to the format has to be made in all five getters.
         /// </summary>
         public string FlightTime2
        {
            get
            {
                UInt16 low = Instance.FlightTimeLow2;
                UInt16 high = Instance.FlightTimeHigh2;

                Int32 seconds = (high << 16) + low;

                Int32 hh = seconds / 3600;
                Int32 mm = (seconds - (hh * 3600)) / 60;
                Int32 ss = (seconds % 60);

                return string.Format("{0}h : {1}m : {2}s", hh, mm, ss);
            }
        }
        public string FlightTime3
        {
            get
            {
                UInt16 low = Instance.FlightTimeLow3;
                UInt16 high = Instance.FlightTimeHigh3;

                Int32 seconds = (high << 16) + low;

                Int32 hh = seconds / 3600;
                Int32 mm = (seconds - (hh * 3600)) / 60;
                Int32 ss = (seconds % 60);

                return string.Format("{0}h : {1}m : {2}s", hh, mm, ss);
            }
        }

        public string FlightTime4
        {
            get
            {
                UInt16 low = Instance.FlightTimeLow4;
                UInt16 high = Instance.FlightTimeHigh4;

                Int32 seconds = (high << 16) + low;

                Int32 hh = seconds / 3600;
                Int32 mm = (seconds - (hh * 3600)) / 60;
                Int32 ss = (seconds % 60);

                return string.Format("{0}h : {1}m : {2}s", hh, mm, ss);
            }
        }

        public string FlightTime5
        {
            get
            {
                UInt16 low = Instance.FlightTimeLow5;
                UInt16 high = Instance.FlightTimeHigh5;

                Int32 seconds = (high << 16) + low;

                Int32 hh = seconds / 3600;
                Int32 mm = (seconds - (hh * 3600)) / 60;
                Int32 ss = (seconds % 60);

                return string.Format("{0}h : {1}m : {2}s", hh, mm, ss);
            }
        }

        /// <summary>
        /// Zeroes the count and the first time pair only, leaving FlightTime2 to FlightTime5 as
        /// they are, then raises change for both computed properties so bound views re-read the
        /// model.
        /// </summary>
        public void ResetFlightCounters()
        {
            Instance.FlightCount = 0;
            Instance.FlightTimeHigh = 0;
            Instance.FlightTimeLow = 0;

            InvokePropertyChanged("FlightCount");
            InvokePropertyChanged("FlightTime");
        }
         /// <summary>
         /// Each numbered reset clears just its own pair and notifies only the matching property;
         /// FlightCount is left untouched.
         /// </summary>
         public void ResetFlightTime2()
        {            
            Instance.FlightTimeHigh2 = 0;
            Instance.FlightTimeLow2 = 0;            
            InvokePropertyChanged("FlightTime2");
        }
         public void ResetFlightTime3()
        {            
            Instance.FlightTimeHigh3 = 0;
            Instance.FlightTimeLow3 = 0;            
            InvokePropertyChanged("FlightTime3");
        }

         public void ResetFlightTime4()
        {            
            Instance.FlightTimeHigh4 = 0;
            Instance.FlightTimeLow4 = 0;            
            InvokePropertyChanged("FlightTime4");
        }

         public void ResetFlightTime5()
        {            
            Instance.FlightTimeHigh5 = 0;
            Instance.FlightTimeLow5 = 0;            
            InvokePropertyChanged("FlightTime5");
        }

        /// <summary>
        /// Passes disposal on to the child view models; this class holds nothing of its own to
        /// release.
        /// </summary>
        public override void Dispose()
        {
            Calibration.Dispose();
            Ccpm.Dispose();
            EscConfig.Dispose();
            Receiver.Dispose();
            Servos.Dispose();
            Governor.Dispose();
            Rescue.Dispose();
        }

        /// <summary>
        /// Children refresh first. The names raised afterwards cover the getters here that compute
        /// from the model and have no setter of their own to announce a change.
        /// </summary>
        public override void ForceRefresh()
        {
            Calibration.ForceRefresh();
            Ccpm.ForceRefresh();
            EscConfig.ForceRefresh();
            Receiver.ForceRefresh();
            Servos.ForceRefresh();
            Governor.ForceRefresh();
            Orientation.ForceRefresh();
            Logs.ForceRefresh();
            Rescue.ForceRefresh();

            InvokePropertyChanged("FlightCount");
            InvokePropertyChanged("FlightTime");
            InvokePropertyChanged("FlightTime2");
            InvokePropertyChanged("FlightTime3");
            InvokePropertyChanged("FlightTime4");
            InvokePropertyChanged("FlightTime5");
            InvokePropertyChanged("MotorDrivenTail");
        }
        /// <summary>
        /// Returns the CommonTab resource string, so a control showing this object as text displays
        /// that label.
        /// </summary>
        public override string ToString()
        {
            return Resource.CommonTab;
        }
        /// <summary>
        /// Exposes the BrainViewModel passed to the constructor.
        /// </summary>
        public BrainViewModel getBrain
        {
            get { return _parent; }
        }
        /// <summary>
        /// Fixed pack URI of an icon resource inside the SolvoNia assembly.
        /// </summary>
        public string Image
        {
            get { return "/SolvoNia;component/Image/icon/advanced/Common.png"; }
        }

        /// <summary>
        /// Raw halves behind FlightTime, for bindings that need the unformatted values; neither
        /// ForceRefresh nor ResetFlightCounters raises a change for these names.
        /// </summary>
        public UInt16 FlightTimeLow
        {
            get { return Instance.FlightTimeLow; }
        }

        public UInt16 FlightTimeHigh
        {
            get { return Instance.FlightTimeHigh; }
        }
    }
}
