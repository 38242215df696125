/*
 * Shows an arrow image from a fixed wizard bar folder and picks the normal or the disabled file by
 * IsEnabled. A bubbling Click is raised on mouse-up only while the control is enabled. The bound
 * ImageSource is computed, so changes to Filename or to the enabled state raise a notification for
 * it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace SolvoNia
{
    /// <summary>
    /// Interaction logic for ImgArrow.xaml
    /// </summary>
    public partial class ImgArrow : INotifyPropertyChanged
    {
        /// <summary>
        /// The click event which this object raises
        /// </summary>
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ImgArrow));
        private const string NormalFormat = @"/SolvoNia;component/Image/icon/wizard bar/normal/{0}";
        private const string DisabledFormat = @"/SolvoNia;component/Image/icon/wizard bar/disabled/{0}";
        private string _filename;

        /// <summary>
        /// The Click event
        /// </summary>
        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        public ImgArrow()
        {
            InitializeComponent();
            // Listening on the control itself keeps the icon in step when the control is enabled
            // or disabled.
            IsEnabledChanged += ImgArrowIsEnabledChanged;
        }




        private void ImgArrowIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnPropertyChanged("ImageSource");
        }

        /// <summary>
        /// Gets the image source to use.
        /// </summary>
        public string ImageSource
        {
            // There is no pressed state here; a null Filename shows the empty icon.
            get { return Filename == null ? @"/SolvoNia;component/Image/icon/empty.png" : string.Format(IsEnabled ? NormalFormat : DisabledFormat, Filename); }
        }

        /// <summary>
        /// Gets or sets the filename to get the button from.
        /// </summary>
        public string Filename
        {
            get { return _filename; }
            set
            {
                _filename = value;
                OnPropertyChanged("Filename");
                // Needed because ImageSource is computed and has no setter of its own.
                OnPropertyChanged("ImageSource");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Event Handler
        private void ImageMouseUp(object sender, MouseButtonEventArgs e)
        {
            // A disabled arrow swallows the mouse-up, so no Click reaches parent elements.
            if (IsEnabled)
            {

                RaiseEvent(new RoutedEventArgs(ClickEvent, this));
            }
        }
        #endregion

    }
}
