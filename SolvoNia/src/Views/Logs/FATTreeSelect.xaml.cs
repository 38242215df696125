/*
 * Shows recorded log numbers from FatLog in a list and lets the user pick one. The selection
 * handler keeps the chosen number, as text, in SelectedFATFile, and OK or a double-click closes
 * the dialog with DialogResult true. The constructor first sorts the numbers and then rotates
 * them, so the run after the first gap larger than 60000 comes first.
 */
using System.Windows;
using System.Windows.Controls;
using SolvoNia.Resources;
using System;
namespace SolvoNia.Views.Logs
{
    /// <summary>
    /// Logica di interazione per FATTreeSelect.xaml
    /// </summary>
    public partial class FATTreeSelect : Window
    {
        private class Flight
        {
            public string Name { get; set; }

            public string ID { get; set; }
        }

         

        string _selectedFATFile;

        #region Constructors
        public FATTreeSelect(int[] FatLog)
        {

            InitializeComponent();


            // Sorts the caller's array in place, and the rotation below also writes back into that
            // same array.
            Array.Sort(FatLog);

            int SwichFatterIndex = 0;

            // Finds the first adjacent pair whose difference exceeds 60000. SwichFatterIndex
            // becomes the index of the later value, or stays 0 if no such gap exists. For example,
            // {5,10,70020,70030} gives 2.
            for (int spos = 0; !(spos > FatLog.GetUpperBound(0) - 1); spos++)
            {
                if (FatLog[spos + 1] - FatLog[spos] > 60000)
                {
                    SwichFatterIndex = spos + 1;
                    break;
                }
            }

            if (SwichFatterIndex > 0)
            {
                // newVal is a snapshot of the sorted array. Elements from SwichFatterIndex onward
                // move to the front, and the earlier ones are appended, so {5,10,70020,70030}
                // becomes {70020,70030,5,10}.
                int[] newVal = new int[FatLog.GetUpperBound(0) + 1];
                Array.Copy(FatLog, newVal, FatLog.GetUpperBound(0) + 1);

                for (int spos = SwichFatterIndex; !(spos > newVal.GetUpperBound(0)); spos++) FatLog[spos - SwichFatterIndex] = newVal[spos];
                for (int spos = 0; !(spos > SwichFatterIndex - 1); spos++) FatLog[spos + newVal.Length - SwichFatterIndex] = newVal[spos];

            }


            for (int fIdFly = 0; fIdFly <= FatLog.GetUpperBound(0); fIdFly++)
            {
                // Entries equal to 0 are not listed.
                if (FatLog[fIdFly] != 0)
                {
                    lstvFlight.Items.Add(new Flight
                    {
                        Name = "Recorded Log number",
                        ID = FatLog[fIdFly].ToString()
                    });
                }


            }
        





        }

        public string SelectedFATFile
        {
            get { return _selectedFATFile; }
            set { _selectedFATFile = value; }
        }

       

        #endregion

        #region Event Handlers

        private void OkClick(object sender, RoutedEventArgs e)
        {
            base.DialogResult = true;
        }

        private void lstvFlight_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection leaves the previously chosen ID in place.
            if (lstvFlight.SelectedItems.Count == 0) return;

            Flight MyUser = (Flight)lstvFlight.SelectedItems[0];
            _selectedFATFile = MyUser.ID;  
        }

        private void lstvFlight_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            
            
            // Reuses the OK handler, so a double-click accepts the current selection.
            OkClick(null, null);

        }
       
       
        #endregion



    }
}
