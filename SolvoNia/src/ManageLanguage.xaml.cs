/*
 * Lets the user review and edit the translations of the application's strings for one selected
 * language, then saves them to a resx file or exports that file to a folder. Every key of the
 * English resource set is listed, sorted by key, next to its value read from
 * Resources\Resource.<language>.resx under the application folder. A status icon marks each row as
 * missing, found or edited. Editing a row through the editor dialog marks the window dirty, which
 * blocks export until the user saves and triggers a save prompt on close. Saving rewrites the file
 * and ends the process so the application can restart in that language. The file also holds a
 * Bluetooth name/PIN input dialog with validation and a port scanning window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.IO;

using System.Windows.Markup;

namespace SolvoNia
{
    /// <summary>
    /// Descrizione per ManageLanguage.
    /// </summary>
    public partial class ManageLanguage : Window
    {
        /// <summary>
        /// One row per English key; the same list instance is the grid's ItemsSource, so rows
        /// edited in the grid are exactly what the save step writes.
        /// </summary>
        List<StrResources> sResources = new List<StrResources>();
        /// <summary>
        /// Dirty flag: set only when the editor dialog returns true and cleared on save; it blocks
        /// export and drives the save prompt on closing.
        /// </summary>
        bool _sporco = false;
        /// <summary>
        /// Language code placed in the file name Resource.&lt;code&gt;.resx for loading, saving and
        /// exporting.
        /// </summary>
        string _sellanguage = "";

        public ManageLanguage(string SelLanguage)
        {
            this.InitializeComponent();

            _sporco = false;
            _sellanguage = SelLanguage;

            //Gestione Evento chiusura
            this.Closing += new System.ComponentModel.CancelEventHandler(ManageLanguage_Closing);

            LoadGrid();

            // The grid is already loaded at this point; First throws InvalidOperationException if
            // no StateData entry has SelLanguage as its value. The matching entry's key becomes
            // the header of the fourth column (index 3).
            KeyValuePair < string, string> lng = Views.Language.ResourceLanguage.StateData.First( p => p.Value == SelLanguage);

            DataGrid1.Columns[3].Header = lng.Key;
        }

        private void LoadGrid()
        {
            #region Store Resources

            // Clearing first keeps a repeated load from duplicating rows.
            sResources.Clear();
            
            //Caricatura stringhe in lingua US EN
            foreach(DictionaryEntry entry in SolvoNia.Resources.Resource.ResourceManagerFB)
            {
                // Each row starts with the Res_Ko icon and a null sValue; keys that exist only in
                // the translated file never get a row.
                sResources.Add(new StrResources() { sKey = entry.Key.ToString(), sValueEn = entry.Value.ToString(), sImage = "/SolvoNia;component/Image/icon/language/Res_Ko.png" });
            }

            //Ordinamento
            sResources.Sort((x, y) => x.sKey.CompareTo(y.sKey));


            // Recupero stringhe in lingua selezionata
            string currentDir = AppDomain.CurrentDomain.BaseDirectory.ToString();
            // For example, code "fr-FR" gives <base dir>Resources\Resource.fr-FR.resx.
            string _PathLoc = currentDir + "Resources\\Resource." + _sellanguage + ".resx";

            // The ResourceSet reads all entries from the resx reader when it is constructed.
            ResourceSet set = new ResourceSet(new ResXResourceReader(_PathLoc));


            for (int i = 0; i <= sResources.Count - 1; i++)
            {

                // GetString returns null for a key absent from the translated file, which leaves
                // that row's value null and its icon Res_Ko.
                string str1 = (set.GetString(sResources[i].sKey));

                if (str1 != null)
                {
                    //Trovato elemento in lingua -- lo inserisco
                    sResources[i].sValue = str1;
                    sResources[i].sImage = "/SolvoNia;component/Image/icon/language/Res_Ok.png";
                }
            }
            #endregion

            DataGrid1.ItemsSource = sResources;
            // Refresh forces a redraw because neither the List nor StrResources raises change
            // notifications.
            DataGrid1.Items.Refresh();

            set.Dispose();
        }

        private void btnSalva_Click(object sender, RoutedEventArgs e)
        {
            //Salva il file di risorsa aggiornato
            sResources = (List<StrResources>)DataGrid1.ItemsSource;
                   
            ResXResourceWriter resx;
            string currentDir = AppDomain.CurrentDomain.BaseDirectory.ToString();
            // The writer recreates the file from the rows alone, replacing its previous content.
            resx = new ResXResourceWriter(currentDir + "Resources\\Resource." + _sellanguage + ".resx");
            foreach(StrResources xx in sResources)
            {
                // Rows with no translation are left out of the file, so they stay missing on the
                // next load; an empty string would still be written.
                if (xx.sValue != null)
                    resx.AddResource(xx.sKey, xx.sValue);
            }

            resx.Generate();
            resx.Close();

            MessageBoxResult result2 = MessageBox.Show(SolvoNia.Resources.Resource.LanguageEditMsgReboot, "Info", MessageBoxButton.OK, MessageBoxImage.Information);
            // The flag is cleared before Exit so the state reads as saved.
            _sporco = false;

            //Chiudi applicazione e attivare il riavvio in lingua 
            Environment.Exit(0);
            
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            // Export copies the file on disk, so unsaved edits would not be included; the user
            // must save first.
            if (_sporco == true)
            {
                MessageBoxResult resultX = MessageBox.Show(SolvoNia.Resources.Resource.LanguageEditSaveBeforeExport, "Info", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            
            try
            {
                System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
                System.Windows.Forms.DialogResult rc = dlg.ShowDialog();


                if (rc == System.Windows.Forms.DialogResult.OK)
                {
                    // Copio il file resource richiesto nel folder scelto

                    string NameFile = "Resource." + _sellanguage + ".resx";

                    // File.Copy without the overwrite flag fails when the target exists, so any
                    // existing copy is deleted first.
                    if (File.Exists(dlg.SelectedPath + @"\" + NameFile) == true)
                        File.Delete(dlg.SelectedPath + @"\" + NameFile);


                    File.Copy(AppDomain.CurrentDomain.BaseDirectory.ToString() + "Resources\\" + NameFile,
                        dlg.SelectedPath + @"\" + NameFile);

                    MessageBoxResult result2 = MessageBox.Show(string.Format(SolvoNia.Resources.Resource.LanguageEditSaveSuccess, NameFile),"Info",MessageBoxButton.OK, MessageBoxImage.Information);

                }

            }
            catch (Exception ex)
            {
                // Failures from the dialog, the delete or the copy, such as a missing source file,
                // are shown to the user instead of propagating.
                MessageBoxResult result = MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Closing is never cancelled here: Yes raises the save button's Click, which writes the
        /// file and exits the process, while No discards the edits.
        /// </summary>
        private void ManageLanguage_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //Pagina Principale
            if (_sporco == true)
            {
                MessageBoxResult result = MessageBox.Show(SolvoNia.Resources.Resource.LanguageEditDoYouWantSave, "Info", MessageBoxButton.YesNo, MessageBoxImage.Information);

                if (result == MessageBoxResult.Yes)
                {
                    //Salvo resource e riavvio software
                    btnSalva.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                }

            }
        }

        private void DataGrid1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click with no selected row does nothing.
            if (DataGrid1.SelectedItem == null)
                return;

            // The editor gets the English text and the current translation, which may be null.
            Views.Language.EditGrid x = new Views.Language.EditGrid(((StrResources)DataGrid1.SelectedItem).sValueEn,((StrResources)DataGrid1.SelectedItem).sValue) { Owner = Application.Current.MainWindow };


            bool? res = x.ShowDialog();

            if (res == true)
            {
                // Only a confirmed edit marks the row with the edit icon, stores ChangedText and
                // sets the dirty flag.
                _sporco = true;
                ((StrResources)DataGrid1.SelectedItem).sImage = "/SolvoNia;component/Image/icon/language/Res_Edit.png";
                ((StrResources)DataGrid1.SelectedItem).sValue = x.ChangedText;
                DataGrid1.Items.Refresh();
            }
        }







        /// <summary>
        /// Setting this after construction does not reload the grid; it only changes the file used
        /// by later saves and exports.
        /// </summary>
        public string SelLanguage
        {
            get { return _sellanguage; }
            set
            {
                _sellanguage = value;
            }
        }



    }

    /// <summary>
    /// Grid row: sKey is the resource key, sValueEn the English text, sValue the translation (null
    /// when missing), and sImage the pack path of the status icon.
    /// </summary>
    public class StrResources
	{
		public string sKey
		{ 
			get;
			set;
		}

		public string sValue
		{ 
			get;
			set;
		}

		public string sValueEn
		{ 
			get;
			set;
		}


        public string sImage
        {
            get;
            set;
        }

	}


    #region Classi (NameInput, PortScanning, ...)
    /// <summary>
    /// Descrizione per NameInput.
    /// </summary>
    public partial class NameInput : Window
    {
        public NameInput()
        {
            //Abilito DataBinding direttamente verso l'interfaccia per il BtPin,BtName
            InitializeComponent();
            // Setting the DataContext on Loaded binds the XAML fields to BTName and BTPin on this
            // window.
            this.Loaded += (sender, e) => this.DataContext = this;

            // For these three unit types, the label text is replaced with the TTuBluetooth string.
            if (MainWindow.unitType.Equals("BrainMicro") || MainWindow.unitType.Equals("BrainMini2") ||
                MainWindow.unitType.Equals("BrainMicro2"))
            {
                txtBluetooth.Text = SolvoNia.Resources.Resource.TTuBluetooth;
            }
        }

        //Nome Bluetooth
        void OkClick(object sender, RoutedEventArgs e)
        {
            // In demo mode the dialog only warns and stays open.
            if (MainWindow._DemoMode)
            {
                MessageBox.Show(SolvoNia.Resources.Resource.BluetoothDemoMode, SolvoNia.Resources.Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // The name must be non-blank and at most 14 bytes in ASCII encoding, which counts one
            // byte per character. The PIN must be exactly four characters, each passing
            // char.IsDigit. For example, "0123" passes and "12a4" fails.
            if (string.IsNullOrWhiteSpace(BTName) ||
                Encoding.ASCII.GetByteCount(BTName) > 14 ||
                string.IsNullOrWhiteSpace(BTPin) ||
                BTPin.Length != 4 ||
                 !char.IsDigit(BTPin[0]) ||
                 !char.IsDigit(BTPin[1]) ||
                 !char.IsDigit(BTPin[2]) ||
                 !char.IsDigit(BTPin[3]))

                MessageBox.Show(this, SolvoNia.Resources.Resource.BluetoothError, string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
            else
                DialogResult = true;
        }

        //Nome Bluetooth
        public string BTName { get; set; }
        public string BTPin { get; set; }


        //Nome Bluetooth
        void CancelClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the dialog with false.
            DialogResult = false;
        }

    }


    /// <summary>
    /// Descrizione per PortScanning.
    /// </summary>
    public partial class PortScanning : Window
    {
        /// <summary>
        /// Chains to the string constructor with a null port.
        /// </summary>
        public PortScanning()
            : this(null)
        {
        }

        public PortScanning(string comPort)
        {
            InitializeComponent();

        }

    }
    #endregion
}
