/*
 * Code-behind for the orientation view; after loading its XAML it shows the module orientation
 * debug element only when the App's IsDevelopers flag is set.
 */
using System.Windows;
using System.Windows.Controls;

namespace SolvoNia.Views.Advanced.Common
    {
    /// <summary>
    /// Логика взаимодействия для OrientationView.xaml
    /// </summary>
    public partial class OrientationView
        {
        public OrientationView()
            {
            this.InitializeComponent();
            if (((App) Application.Current).IsDevelopers)
                {
                ModuleOrientationDebug.Visibility = Visibility.Visible;
                }
            }
        }
    }
