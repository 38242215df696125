/*
 * Shows a window that polls the X, Y and Z readings of a gyro view model on a background thread
 * until one passes ±30. It then stores the matching Axis in SensedAxis and sets DialogResult to
 * true. The constructor starts the thread, and OnClosing stops it by clearing the shared _run flag
 * and waiting for it to end.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using SolvoNia.ViewModels;
using SolvoNia.ViewModels.Common;
using SolvoNia.ViewModels.Info;

namespace SolvoNia.Views.Basic
{
	public partial class GyroSensing : Window
	{
		private const Double Threshold = 30.0;

		private readonly GyroViewModel _gyro;
		private readonly Thread _runningThread;
		private readonly SensingAxis _sensingAxis;

		public GyroSensing(GyroViewModel gyro, SensingAxis sensingAxis) : this()
		{
			_gyro = gyro;
			_sensingAxis = sensingAxis;
			_runningThread = new Thread(ThreadMethod);
			_runningThread.Start();
		}

		public enum SensingAxis
		{
			Roll,
			Nick,
			Yaw
		}

		private Boolean _run = true;

        public GyroSensing()
        {
            InitializeComponent();
        }

        public Axis SensedAxis { get; private set; }

		private void ThreadMethod()
		{
			while (_run)
			{
				SensedAxis = Sense();
				
				if(SensedAxis != Axis.None)
				{
					// DialogResult must be set on the UI thread, so it is queued through the
					// Dispatcher and the thread returns at once. For a window shown with
					// ShowDialog, this closes it.
					Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
						(Action)(() => DialogResult = true));
					return;
				}
			}
		}

		private Axis Sense()
		{
			var x = _gyro.X;	
			var y = _gyro.Y;	
			var z = _gyro.Z;	

			// Checks run X, then Y, then Z, so x=35 with y=-40 yields PositiveX.
			if (x > Threshold)
				return Axis.PositiveX;
			if (x < -Threshold)
				return Axis.NegativeX;
			if(y > Threshold)
				return Axis.PositiveY;
			if( y < -Threshold )
				return Axis.NegativeY;
            if (z > Threshold)
                return Axis.PositiveZ;
            if( z < -Threshold )
				return Axis.NegativeZ;

			return Axis.None;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			_run = false;

			if(_runningThread.Join(3000) == false)
			{
				_runningThread.Abort();
				if(_runningThread.Join(3000) == false)
					throw new Exception("Cannot stop underlying thread !");
			}
			base.OnClosing(e);
		}

    }
}
