/*
 * Lets the user pick a language from cmbLanguage and creates an empty resource file named
 * "Resource.<code>.resx" in the application's Resources folder. It warns and stays open when
 * nothing is selected or that file already exists. On success the code is stored in SelLanguage
 * and the dialog closes with DialogResult true, so callers should read SelLanguage only after
 * ShowDialog returns true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SolvoNia.Views.Language
{
    /// <summary>
    /// Logica di interazione per AddLanguage.xaml
    /// </summary>
    public partial class AddLanguage : Window
    {
        private string _sellanguage = "";
        public AddLanguage()
        {
            InitializeComponent();
        }

        private void btnAddLanguage_Click(object sender, RoutedEventArgs e)
        {
            if (cmbLanguage.SelectedValue == null)
            {
                MessageBox.Show(SolvoNia.Resources.Resource.LanguageEditSelect, SolvoNia.Resources.Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                // The combo items are key/value pairs whose Value is the language code that names
                // the file, e.g. "de" gives Resource.de.resx.
                string Sig = ((KeyValuePair<string, string>)cmbLanguage.SelectedValue).Value;
                string sNameFile = "Resource." + Sig + ".resx";

                if (System.IO.File.Exists(AppDomain.CurrentDomain.BaseDirectory + "Resources\\" + sNameFile))
                {
                    MessageBox.Show(SolvoNia.Resources.Resource.LanguageAddAlready, SolvoNia.Resources.Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else
                {
                    // Generate writes the resx header with no entries, and Close flushes the file
                    // to disk.
                    System.Resources.ResXResourceWriter r = new System.Resources.ResXResourceWriter(AppDomain.CurrentDomain.BaseDirectory + "Resources\\Resource." + Sig + ".resx");
                    r.Generate();
                    r.Close();

                    // Set before DialogResult, because assigning DialogResult closes the window
                    // and the caller then reads this value.
                    SelLanguage = Sig;

                    this.DialogResult = true;
                }

            }
        }

        public string SelLanguage
        {
            get { return _sellanguage; }
            set { _sellanguage = value; }
        }
    }
}
