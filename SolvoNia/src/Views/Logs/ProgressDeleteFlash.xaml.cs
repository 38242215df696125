/*
 * Shows a progress bar that fills over about 25 seconds. A 250 ms timer raises pbStatus by one per
 * tick, and after 100 ticks it stops the timer and closes the window. OnClosing cancels every
 * other close attempt until ForceExit is set. The timer and counter are static, shared by all
 * instances.
 */
using System;
using System.Windows;
using System.Windows.Threading;


namespace SolvoNia.Views.Logs
{
    /// <summary>
    /// Logica di interazione per ProgressDeleteFlash.xaml
    /// </summary>
    public partial class ProgressDeleteFlash
    {
        static DispatcherTimer dispatcherTimer;
        static int tSec = 0;


        public ProgressDeleteFlash(string sTitle = "")
        {
            InitializeComponent();

            if (!string.IsNullOrEmpty(sTitle)) Title = sTitle + " - " + Title;


            dispatcherTimer = new DispatcherTimer(DispatcherPriority.Send);
            dispatcherTimer.Tick += dispatcherTimer_Tick;
            dispatcherTimer.Interval = TimeSpan.FromMilliseconds(250);
            dispatcherTimer.Start();
        }
        private bool ForceExit = false;
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // 100 ticks at 250 ms each is 25 seconds. Resetting tSec lets a later window start
            // again from empty.
            if (tSec == 100)
            {
                dispatcherTimer.Stop();
                tSec = 0;
                ForceExit = true;
                this.Close();
                return;
            }
             tSec++;
             pbStatus.Value = tSec;
             SolvoNia.ViewModels.BrainViewModel DBContext = this.DataContext as SolvoNia.ViewModels.BrainViewModel;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // After the timer has finished, the base handler and the cancel are skipped, so the
            // close goes through.
            if (ForceExit) return;
            base.OnClosing(e);
            e.Cancel = true;
        }
    }
}
