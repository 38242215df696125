/*
 * Shows the product, the software version, and the firmware and serial of the connected unit.
 */
using System;
using System.Windows;
using SolvoNia.Resources;

namespace SolvoNia
{
    public partial class AboutBox : Window
    {
        public AboutBox()
        {
            InitializeComponent();

            txtProduct.Text = Customizer.ProductName;
            txtSoftware.Text = "Software: " + MainWindow.GetCurrentVersion();
            txtFirmware.Text = Resource.CurrentFW + ": " + MainWindow.FwVersion;
            txtSerial.Text = "Serial: " + MainWindow.SerialNumber;
        }

        /// <summary>
        /// Run when the user enters the key that unlocks all models.
        /// </summary>
        public Action KeyEntered { get; set; }
    }
}
