/*
 * Aggregates the live diagnostic readings of an Info model. It builds child view models for
 * channels, gyro, output, integrals, governor and autostab, and its constructor starts a
 * background thread that periodically has the model reload its values and then refreshes each
 * child and its own voltage and temperature properties. The polling interval is 2000 ms, or 100 ms
 * while HighSpeed is set, and polling pauses while AutoRefresh is off. Only Dispose stops that
 * thread, before it disposes the remaining children.
 */
using System;
using System.Diagnostics;
using System.Threading;
using SolvoNia.Models.Info;
using SolvoNia.Resources;

namespace SolvoNia.ViewModels.Info
{
    public class InfoViewModel : ViewModelBase<Models.Info.Info>
    {
        private const double r1 = 82.0;
        private const double r2 = 20.0;
        private const double range = 4096.0;
        private const double voltage = 3.3;
        /// <summary>
        /// Volts per raw count from the named constants: 3.3 × (82 + 20) / (20 × 4096) is about
        /// 0.00411, so a reading of 1000 counts gives about 4.11 V.
        /// </summary>
        private const double ratio = (voltage * (r1 + r2)) / (r2 * range);
        private const double diode_dejection = 0.65;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ChannelsViewModel _channels;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly GovernorViewModel _governor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly GyroViewModel _gyro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IntegralsViewModel _integrals;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly OutputViewModel _output;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly AutostabViewModel _autostab;
        private readonly Thread _thread;
        private bool _autoRefresh = true;
        private bool _run = true;
        private int _sleep = 2000;

        public InfoViewModel(Models.Info.Info instance, BrainViewModel brainViewModel)
            : base(instance)
        {
            _channels = new ChannelsViewModel(instance.Channels,this, brainViewModel);
            _gyro = new GyroViewModel(instance.Gyro);
            _output = new OutputViewModel(instance.Output);
            _integrals = new IntegralsViewModel(instance.Integrals);
            _governor = new GovernorViewModel(instance.Governor,this);
            _autostab = new AutostabViewModel(instance.Autostab, brainViewModel);
            // Started at once; it runs until Dispose clears _run or aborts it.
            _thread = new Thread(ThreadMethod) {Priority = ThreadPriority.Normal};
            _thread.Start();
        }

        public AutostabViewModel Autostab
        {
            get{ return _autostab;}
        }

        public IntegralsViewModel Integrals
        {
            get { return _integrals; }
        }

        public OutputViewModel Output
        {
            get { return _output; }
        }

        public GovernorViewModel Governor
        {
            get { return _governor; }
        }

        public bool AutoRefresh
        {
            get { return _autoRefresh; }
            set { _autoRefresh = value; InvokePropertyChanged("AutoRefresh"); }
        }

        public ChannelsViewModel Channels
        {
            get { return _channels; }
        }

        public GyroViewModel Gyro
        {
            get { return _gyro; }
        }

        private int Sleep
        {
            get { return _sleep; }
            set { _sleep = value; }
        }

        public bool HighSpeed
        {
            // Write-only; a new interval takes effect after the current sleep ends.
            set { Sleep = value ? 100 : 2000; }
        }

        private void ThreadMethod()
        {
            while (_run)
            {
                try
                {
                    // Because the thread sleeps first, the first refresh comes one interval after
                    // construction. While AutoRefresh is off the loop keeps waking but neither
                    // reloads nor notifies.
                    Thread.Sleep(Sleep);

                    if(!AutoRefresh)
                    {
                        continue;
                    }

                    // The model is reloaded before ForceRefresh so that the notifications carry
                    // the new values.
                    Instance.RefreshValues();
                    ForceRefresh();
                }
                catch (ThreadAbortException)
                {
                    // An abort issued by Dispose ends the loop instead of propagating.
                    return;
                }
            }
        }

        public double ServoVoltage
        {
            get 
            {

                ushort s_voltage = Instance.ServoVoltage;
                // The batch string is parsed as hexadecimal: below 20 hex (32 decimal) the scaled
                // value is used as is, otherwise the fixed 0.65 is added, so 1000 counts read as
                // about 4.11 V or about 4.76 V.
                return ((Convert.ToInt32(MainWindow.Batch_Produzione,16) < 20) ? (s_voltage * ratio ) : (s_voltage * ratio + diode_dejection) );                
            }
        }

        public double CPUTemperature
        {
            get
            {
                return Instance.CPUTemperature;
            }
        }

        public double CPUVoltage
        {
            get
            {
                // Divided by 1000, so 3300 reads as 3.3.
                return Instance.CPUVoltage/1000d;
            }
        }

        public override void Dispose()
        {
            // Clearing _run lets the loop finish its current pass; if the thread is still alive
            // after 2 seconds it is aborted, and if a second 2-second wait also fails an exception
            // is thrown.
            _run = false;
            if (!_thread.Join(2000))
            {
                _thread.Abort();
                if (!_thread.Join(2000)) throw new Exception("Cannot stop underlying thread !");
            }
            _channels.Dispose();
            _gyro.Dispose();
            _integrals.Dispose();
            _output.Dispose();
        }

        public override void ForceRefresh()
        {
            // Each child refreshes itself before this view model raises its own three values.
            _channels.ForceRefresh();
            _gyro.ForceRefresh();
            _integrals.ForceRefresh();
            _output.ForceRefresh();
            _governor.ForceRefresh();
            _autostab.ForceRefresh();
            InvokePropertyChanged("ServoVoltage");
            InvokePropertyChanged("CPUTemperature");
            InvokePropertyChanged("CPUVoltage");
        }

        public override string ToString()
        {
            return Resource.InfoTab;
        }

        public void ForceSampleRate()
        {
            // A sample-rate refresh is requested only when interface logs are enabled and the
            // sample rate reads 0.
            if(Instance.Brain.Common.Logs.SampleRate == 0 && (Instance.Brain.Common.Logs.InterfaceLogsEnable)) Instance.Brain.Common.Logs.ForceRefreshSamplerate();
        }

        public string Image
        {
            get { return @"/SolvoNia;component/Image/icon/diagnostic/BasicRealTime.png"; }
        }
    }
}
