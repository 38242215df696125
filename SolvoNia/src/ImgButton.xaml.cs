/*
 * Turns an Image into a clickable button whose picture comes from a resource path built out of
 * Directory and Filename, and keeps a shared, static record of which button is active. A mouse-up
 * on the image raises the bubbling Click event. It then records the button both as the last one
 * clicked overall and as the chosen one of its LastActiveGroup. Every instance registers itself in
 * AllInstances when it is built or loaded and leaves it when unloaded, so the static helpers can
 * raise IsActive and ImageSource notifications on all of them, and the ElementName binding in the
 * markup uses these to reload the picture.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace SolvoNia
{
	/// <summary>
	/// Логика взаимодействия для ImgButton.xaml
	/// </summary>
	public partial class ImgButton : INotifyPropertyChanged
	{
		public static readonly RoutedEvent ClickEvent =
			EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ImgButton));

		public event RoutedEventHandler Click
		{
			add { AddHandler(ClickEvent, value); }
			remove { RemoveHandler(ClickEvent, value); }
		}

		public static readonly DependencyProperty ActiveGroupProperty =
			DependencyProperty.Register("LastActiveGroup", typeof (string), typeof (ImgButton),
			                            new PropertyMetadata(string.Empty));

		private string _directory, _filename;
		private static ImgButton _lastActive;

		private const string NormalFormat = @"/SolvoNia;component/Image/icon/{1}/normal/{0}";
		private const string ActiveFormat = @"/SolvoNia;component/Image/icon/{1}/active/{0}";
		private const string DisabledFormat = @"/SolvoNia;component/Image/icon/{1}/disabled/{0}";

		/// <summary>
		/// Maps a group name to its active button; a group whose entry is null or absent has no
		/// active member.
		/// </summary>
		private static readonly Dictionary<string, ImgButton> Groups = new Dictionary<string, ImgButton>();

		private static readonly List<ImgButton> AllInstances = new List<ImgButton>();

		public ImgButton()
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

		/// <summary>
		/// Raises change notifications on every button when group is null, otherwise only on
		/// buttons whose LastActiveGroup equals it.
		/// </summary>
		private static void Renew(string group)
		{
			foreach (var button in AllInstances)
			{
				if (group == null || button.LastActiveGroup == group)
				{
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
				// Active wins over enabled and disabled. For Directory "menu" and Filename
				// "save.png", an active button yields
				// /SolvoNia;component/Image/icon/menu/active/save.png.
				return string.Format(IsActive ? ActiveFormat : (IsEnabled ? NormalFormat : DisabledFormat), Filename, Directory);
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
				// Example: after clicking A in group x and then C with no group, A stays active
				// through Groups and C through _lastActive.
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

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}

		private void ImageMouseUp(object sender, MouseButtonEventArgs e)
		{
			// Click handlers run inside RaiseEvent, before the active state below changes, so they
			// still see the previous IsActive.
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

		public static void SetLastActiveForItsGroup(ImgButton instance)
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
					_lastActive = null;
					Groups[ActiveGroup] = null;
					button.OnPropertyChanged("IsActive");
					button.OnPropertyChanged("ImageSource");
				}
			}
			Renew(null);
		}
	}
}
