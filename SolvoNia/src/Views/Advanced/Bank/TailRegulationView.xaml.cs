/*
 * Code-behind for the tail regulation bank view; after loading its XAML it shows a debug group and
 * the RPM precompensation label, slider and text box only when the App's IsDevelopers flag is set.
 */
using System.Windows;
using System.Windows.Controls;

namespace SolvoNia.Views.Advanced.Bank
    {
    /// <summary>
    /// Логика взаимодействия для TailRegulationView.xaml
    /// </summary>
    public partial class TailRegulationView
        {
        public TailRegulationView()
            {
            this.InitializeComponent();
            if (((App) Application.Current).IsDevelopers)
                {
                this.grpDebug.Visibility = Visibility.Visible;
                this.lblRPMPrecompensation.Visibility = Visibility.Visible;
                this.sldRPMPrecompensation.Visibility = Visibility.Visible;
                this.txtRPMPrecompensation.Visibility = Visibility.Visible;
                }
            }
        }
    }
