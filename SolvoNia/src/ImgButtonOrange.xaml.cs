/*
 * Works like the plain image button but adds an IsOrange state that shows an orange picture while
 * the button is not active. Clicking raises the bubbling Click event. It then records the button
 * as last clicked overall and as the active one of its LastActiveGroup, in static state shared
 * only by instances of this class. Every instance joins AllInstances when it is built or loaded and
 * leaves it when unloaded. The static helpers walk that list to clear a group's active or orange
 * state and to raise the IsActive and ImageSource notifications that the ElementName binding in
 * the markup uses to reload the picture.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace SolvoNia
{
	/// <summary>
	/// Логика взаимодействия для ImgButtonOrange.xaml
	/// </summary>
	public partial class ImgButtonOrange : INotifyPropertyChanged
	{
		public static readonly RoutedEvent ClickEvent =
			EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ImgButtonOrange));

		public event RoutedEventHandler Click
		{
			add { AddHandler(ClickEvent, value); }
			remove { RemoveHandler(ClickEvent, value); }
		}

		public static readonly DependencyProperty ActiveGroupProperty =
			DependencyProperty.Register("LastActiveGroup", typeof (string), typeof (ImgButtonOrange),
			                            new PropertyMetadata(string.Empty));

		public static readonly DependencyProperty IsOrangeProperty =
			DependencyProperty.Register("IsOrange", typeof(bool), typeof(ImgButtonOrange),
										new PropertyMetadata(false, OnIsOrangeChanged));

		private static void OnIsOrangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var button = (ImgButtonOrange)d;
			button.OnPropertyChanged("IsOrange");
			button.OnPropertyChanged("ImageSource");
		}

		private string _directory, _filename;
		private static ImgButtonOrange _lastActive;

		private const string NormalFormat = @"/SolvoNia;component/Image/icon/{1}/normal/{0}";
		private const string ActiveFormat = @"/SolvoNia;component/Image/icon/{1}/active/{0}";
		private const string DisabledFormat = @"/SolvoNia;component/Image/icon/{1}/disabled/{0}";
		private const string OrangeFormat = @"/SolvoNia;component/Image/icon/{1}/orange/{0}";

		private static readonly Dictionary<string, ImgButtonOrange> Groups = new Dictionary<string, ImgButtonOrange>();

		private static readonly List<ImgButtonOrange> AllInstances = new List<ImgButtonOrange>();

		public ImgButtonOrange()
		{
			AllInstances.Add(this);
			Loaded += ButtonLoaded;
			Unloaded += (s, e) => AllInstances.Remove(this);
			InitializeComponent();
		}

		private void ButtonLoaded(object sender, RoutedEventArgs e)
		{
			if (AllInstances.Contains(this))
				return;
			AllInstances.Add(this);
			OnPropertyChanged("IsActive");
			OnPropertyChanged("ImageSource");
		}

		private static void Renew(string group)
		{
			foreach (var button in AllInstances)
			{
				if (group == null || button.LastActiveGroup == group)
				{
					// A refresh of a named group also clears IsOrange on its members, while the
					// null refresh after a click leaves orange marks in place.
					if (group != null)
						button.IsOrange = false;
					button.OnPropertyChanged("IsActive");
					button.OnPropertyChanged("ImageSource");
				}
			}
		}
		
		public string ImageSource
		{
			get
			{
				if (Filename == null)
					return @"/SolvoNia;component/Image/icon/empty.png";
				// Precedence is active, then orange, then enabled, then disabled, so an orange
				// button that gets clicked shows its active picture.
				return string.Format(IsActive ? ActiveFormat : (IsOrange ? OrangeFormat : (IsEnabled ? NormalFormat : DisabledFormat)),
					Filename, Directory);
			}
		}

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

		public bool IsActive
		{
			get
			{
				return
					Equals(_lastActive, this) ||
					!string.IsNullOrWhiteSpace(LastActiveGroup) &&
					Groups.ContainsKey(LastActiveGroup) && Equals(Groups[LastActiveGroup], this);
			}
		}

		public string LastActiveGroup
		{
			get { return (string)GetValue(ActiveGroupProperty); }
			set
			{
				SetValue(ActiveGroupProperty, value);
				Renew(value);
			}
		}

		public bool IsOrange
		{
			get { return (bool)GetValue(IsOrangeProperty); }
			// Any change of the value raises IsOrange and ImageSource, so the picture follows it.
			set { SetValue(IsOrangeProperty, value); }
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}

		private void ImageMouseUp(object sender, MouseButtonEventArgs e)
		{
			// Handlers run before the active state below is updated, so they see the old IsActive.
			RaiseEvent(new RoutedEventArgs(ClickEvent, this));
			_lastActive = this;
			SetLastActiveForItsGroup(this);
		}

		private void ImageIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			foreach (var button in AllInstances)
			{
				button.OnPropertyChanged("ImageSource");
			}
		}

		public static void SetLastActiveForItsGroup(ImgButtonOrange instance)
		{
			if (!string.IsNullOrWhiteSpace(instance.LastActiveGroup))
				Groups[instance.LastActiveGroup] = instance;
			Renew(null);
		}

		public static void RemoveActiveForThisGroup(string ActiveGroup)
		{
			foreach (var button in AllInstances)
			{
				if (button.LastActiveGroup == ActiveGroup)
				{
					// Any matching button also clears the last-clicked button, whatever its group,
					// before the group entry is set to null.
					_lastActive = null;
					Groups[ActiveGroup] = null;
					button.OnPropertyChanged("IsActive");
					button.OnPropertyChanged("ImageSource");
				}
			}
			Renew(null);
		}

		public static void RemoveOrangeForThisGroup(string ActiveGroup)
		{
			foreach (var button in AllInstances)
			{
				if (button.LastActiveGroup == ActiveGroup)
				{
					// Resets the orange mark on every member of the group and raises ImageSource
					// here as well.
					button.IsOrange = false;
					button.OnPropertyChanged("IsOrange");
					button.OnPropertyChanged("ImageSource");
				}
			}
		}
	}
}
