/*
 * Code-behind that, in developer mode only, makes the debug group and the antigravity label,
 * slider and text visible once at construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace SolvoNia.Views.Advanced.Bank
{
	public partial class InputView : UserControl
	{
		#region .ctor
		public InputView()
		{
			InitializeComponent();

            SetDeveloperInterface();
		}
		#endregion .ctor

        private void SetDeveloperInterface()
        {
            if (((App)Application.Current).IsDevelopers)
            {
                grpDebug.Visibility = Visibility.Visible;
                lblAntigravity.Visibility = Visibility.Visible;
                sldAntigravity.Visibility = Visibility.Visible;
                txtAntigravity.Visibility = Visibility.Visible;
            }
        }
	}
}
