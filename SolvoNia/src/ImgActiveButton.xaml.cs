/*
 * Shows a button as an image whose file depends on its state: pressed while the left button is
 * held over it, normal when enabled, otherwise disabled. The XAML binds the Image's Source to the
 * computed ImageSource. Every setter and handler that changes Filename, Directory, the pressed
 * flag or the enabled state therefore raises a change for ImageSource so the binding reads it
 * again. Releasing the mouse over the image raises the bubbling Click routed event.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace SolvoNia
{
    /// <summary>
    /// Interaction logic for imgActiveButton.xaml
    /// </summary>
    public partial class ImgActiveButton : INotifyPropertyChanged
    {
        /// <summary>
        /// The Click event
        /// </summary>
        public event RoutedEventHandler Click
        {
            // Handlers are held by the routed-event system, so Click bubbles up to parent
            // elements.
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        /// <summary>
        /// The click event which this object raises
        /// </summary>
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ImgActiveButton));
        /// <summary>
        /// {0} is the file name and {1} the folder, e.g. Directory "menu" and Filename "save.png"
        /// while pressed give /SolvoNia;component/Image/icon/menu/active/save.png.
        /// </summary>
        private const string NormalFormat = @"/SolvoNia;component/Image/icon/{1}/normal/{0}";
        private const string ActiveFormat = @"/SolvoNia;component/Image/icon/{1}/active/{0}";
        private const string DisabledFormat = @"/SolvoNia;component/Image/icon/{1}/disabled/{0}";

        private string _directory;
        private string _filename;
        private bool _isActive;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ImgActiveButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the image source to use.
        /// </summary>
        public string ImageSource
        {
            // The pressed look is checked before IsEnabled, and a null Filename falls back to the
            // empty icon whatever the state.
            get { return Filename == null ? @"/SolvoNia;component/Image/icon/empty.png" : string.Format(IsActive ? ActiveFormat : IsEnabled ? NormalFormat : DisabledFormat, Filename, Directory); }
        }

        /// <summary>
        /// Gets or sets whether this object is active.
        /// </summary>
        protected bool IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                OnPropertyChanged("IsActive");
                // ImageSource has no setter, so this extra notification is the only way the bound
                // Image learns of the new state.
                OnPropertyChanged("ImageSource");
            }
        }

        /// <summary>
        /// Gets or sets the directory to get the button from.
        /// </summary>
        public string Directory
        {
            get { return _directory; }
            set
            {
                _directory = value;
                OnPropertyChanged("Directory");
                OnPropertyChanged("ImageSource");
            }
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
                OnPropertyChanged("ImageSource");
            }
        }


        #region INotifyPropertyChanged Members

        /// <summary>
        /// The property changed event handler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when a property has changed.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Click is raised on every mouse-up over the image, whichever button was released, before
        /// the pressed look is cleared.
        /// </summary>
        private void ImageMouseUp(object sender, MouseButtonEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(ClickEvent, this));
            IsActive = false;
        }

        private void ImageMouseDown(object sender, MouseButtonEventArgs e)
        {
            IsActive = true;
        }
        private void ImageMouseLeave(object sender, MouseEventArgs e)
        {
            IsActive = false;
        }

        /// <summary>
        /// Coming back while the left button is still held shows the pressed look again after
        /// MouseLeave cleared it.
        /// </summary>
        private void ImageMouseEnter(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                IsActive = true;
        }

        private void Image_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // IsEnabled passes from the control down to the Image, so this fires when the control
            // is disabled or enabled and swaps the icon.
            OnPropertyChanged("ImageSource");
        }
        #endregion
    }
}
