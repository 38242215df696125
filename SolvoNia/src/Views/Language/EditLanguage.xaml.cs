/*
 * Lists the language resource files found in the Resources folder and lets the user pick one to
 * edit. The picked code is returned in SelLanguage when the dialog closes with DialogResult true.
 * LoadLanguages builds the combo items by matching each file's code against
 * ResourceLanguage.StateData. Outside developer mode the "en" and "it" files are hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace SolvoNia.Views.Language
{
    /// <summary>
    /// Logica di interazione per EditLanguage.xaml
    /// </summary>
    public partial class EditLanguage : Window
    {
        private string _sellanguage = "";
        public EditLanguage()
        {
            InitializeComponent();
            LoadLanguages();
        }

        /// <summary>
        /// When sLanguage is given, the item whose code equals it is preselected. Otherwise, or
        /// when no item matches, the first item stays selected.
        /// </summary>
        private void LoadLanguages(string sLanguage=null)
        {
            Dictionary<string, string> ListOfStrings = new Dictionary<string, string>();

            string[] sFiles = System.IO.Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "Resources\\", "Resource.*.resx");
            for (int iFile = 0; iFile <= sFiles.GetUpperBound(0); iFile++)
            {
                // Strips the prefix and extension from the file name, e.g. "Resource.fr.resx"
                // becomes "fr".
                string Language = System.IO.Path.GetFileName(sFiles[iFile]);
                Language = Language.Replace("Resource.", "");
                Language = Language.Replace(".resx", "");
                // Failures are swallowed. A code with no StateData entry makes First throw, and a
                // repeated display key makes Add throw, so such files are simply left out of the
                // list.
                try
                {
                
                    if (((App)Application.Current).IsDevelopers)
                    {
                    var LanguageData = ResourceLanguage.StateData.First(p => p.Value == Language);
                    ListOfStrings.Add(LanguageData.Key, LanguageData.Value);
                    }
                    else
                    {
                        if (Language != "en" && Language != "it")
                        {
                            var LanguageData = ResourceLanguage.StateData.First(p => p.Value == Language);
                            ListOfStrings.Add(LanguageData.Key, LanguageData.Value);
                        }
                    }
                }
                catch
                { }
            }


            // Items are KeyValuePair entries. The Key is displayed, and the Value is the code read
            // back when the user confirms.
            cmbResLanguage.ItemsSource = ListOfStrings;
            cmbResLanguage.SelectedIndex = 0;
            cmbResLanguage.DisplayMemberPath = "Key";

            if (sLanguage != null)
            {
                for (int i = 0; i <= cmbResLanguage.Items.Count - 1; i++)
                    if (((KeyValuePair<string, string>)cmbResLanguage.Items[i]).Value == sLanguage) cmbResLanguage.SelectedIndex = i;
            }
        }

        private void btnEditLanguage_Click(object sender, RoutedEventArgs e)
        {
            if (cmbResLanguage.SelectedValue == null)
            {
                MessageBox.Show(SolvoNia.Resources.Resource.LanguageEditSelect, SolvoNia.Resources.Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                // Returns the language code (Value), not the displayed name (Key).
                SelLanguage = ((KeyValuePair<string, string>)cmbResLanguage.SelectedValue).Value;

                this.DialogResult = true;
            }
        }

        public string SelLanguage
        {
            get { return _sellanguage; }
            set { _sellanguage = value; }
        }
    }
}
