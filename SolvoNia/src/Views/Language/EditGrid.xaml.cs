/*
 * A dialog shows an English resource string next to its editable translation. Saving copies the
 * edited text to ChangedText, which otherwise stays empty.
 */
using System.Windows;
using System.Windows.Controls;
using SolvoNia.ViewModels;


namespace SolvoNia.Views.Language
{
    /// <summary>
    /// Logica di interazione per EditGrid.xaml
    /// </summary>
    public partial class EditGrid : Window
    {
        private string _changedtext = "";

        public EditGrid(string sResEn, string sRes)
        {
            InitializeComponent();
            this.lblEnglish.Text = sResEn;
            this.txtStr.Text = sRes;
        }    
        
        private void btnSalva_Click(object sender, RoutedEventArgs e)
        {
            this.ChangedText = txtStr.Text;
            // Setting DialogResult closes a window opened with ShowDialog.
            DialogResult = true;
        }

        public string ChangedText
        {
            get { return _changedtext; }
            set { _changedtext = value; }
        }
    }
}
