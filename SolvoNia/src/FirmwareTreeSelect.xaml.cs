/*
 * Lets the user pick the firmware to load from the tree the web service gives: one node per
 * category, holding its firmware names. defaultSelection, when it is in the tree, is selected at
 * the start. For a mandatory update there is no Cancel button. OK with a firmware selected sets
 * SelectedFirmware and ends the dialog with true.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SolvoNia.BrainService;
using SolvoNia.Resources;

namespace SolvoNia
{
    public partial class FirmwareTreeSelect : Window
    {
        public FirmwareTreeSelect(List<CategoryOfFirmware> tree, string defaultSelection, string currentFirmware, bool mandatoryUpdate)
        {
            InitializeComponent();

            txtCurrent.Text = Resource.CurrentFW + ": " + currentFirmware;

            if (mandatoryUpdate)
            {
                btnCancel.Visibility = Visibility.Collapsed;
                txtMandatory.Visibility = Visibility.Visible;
            }

            foreach (var category in tree)
            {
                var categoryItem = new TreeViewItem { Header = category.Name };
                tvFirmware.Items.Add(categoryItem);

                if (category.FirmwareNames == null)
                    continue;

                foreach (var firmwareName in category.FirmwareNames)
                {
                    // Only the firmware items carry a Tag: the name OK returns
                    var firmwareItem = new TreeViewItem { Header = firmwareName, Tag = firmwareName };
                    categoryItem.Items.Add(firmwareItem);

                    if (firmwareName == defaultSelection)
                    {
                        categoryItem.IsExpanded = true;
                        firmwareItem.IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// The name of the chosen firmware, as GetFirmware wants it.
        /// </summary>
        public string SelectedFirmware { get; private set; }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            var item = tvFirmware.SelectedItem as TreeViewItem;
            if (item == null || item.Tag == null)
            {
                MessageBox.Show(Resource.FWNotSelected, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            SelectedFirmware = (string)item.Tag;
            DialogResult = true;
        }
    }
}
