/*
 * Shows a countdown that ends the dialog with a true result. A System.Timers.Timer ticks once a
 * second on a worker thread and lowers Remaining, whose change event updates the label bound to it
 * through DataContext. When the count reaches zero, DialogResult is set through the Dispatcher on
 * the UI thread; the button sets it directly. Closing stops and disposes the timer.
 */
namespace SolvoNia
{
    using System;
    using System.ComponentModel;
    using System.Timers;
    using System.Windows;

    /// <summary>
    /// Only used after a disconnection has occurred
    /// </summary>
    public partial class DisconnectionForm : INotifyPropertyChanged
    {
        private readonly Timer _timer = new Timer(1000);
        private int _remaining;

        /// <summary>
        /// Creates a instance of a Form
        /// </summary>
        /// <param name="timeout">Duration of Form</param>
        public DisconnectionForm(TimeSpan timeout)
        {
            _timer.Elapsed += TimerElapsed;
            // Fractions of a second are cut off, so 5.9 s gives 5 ticks. A zero or negative
            // timeout still closes after the first tick, since 0 becomes -1.
            Remaining = (int)timeout.TotalSeconds;
            InitializeComponent();
            DataContext = this;
            _timer.Start();
        }

        /// <summary>
        /// Creates a instance of a Form with a duration of five seconds
        /// </summary>
        public DisconnectionForm()
            : this(new TimeSpan(0, 0, 5))
        {
        }

        /// <summary>
        /// Time before form closes
        /// </summary>
        public int Remaining
        {
            get { return _remaining; }
            set
            {
                _remaining = value;
                InvokePropertyChanged("Remaining");
            }
        }

        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                --Remaining;
                // Testing for not above zero also catches negative counts; DialogResult must be
                // set on the window's own thread, so it is invoked there.
                if (!(Remaining > 0))
                    Dispatcher.Invoke(new Action(() => DialogResult = true));
            }
            catch { }
        }

        /// <summary>
        /// Invokes the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        private void InvokePropertyChanged(string propertyName)
        {
            // The local copy keeps the null check and the call on the same handler list.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Event monitor if a property has changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invoked on Form closing
        /// </summary>
        /// <param name="e">Arguments</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Stopping here ends further ticks once the window closes.
            _timer.Stop();
            _timer.Dispose();
        }

        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
