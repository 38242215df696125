/*
 * Backs a manuals page whose image buttons each open one bundled PDF guide. Every click handler
 * passes a fixed file name to OpenPDF, which builds the path under the app folder's Manual
 * directory and picks a German subfolder from the saved language setting.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Diagnostics;

using SolvoNia.Models;
using SolvoNia.ViewModels;


namespace SolvoNia.Views.Manuals
{
    public partial class BrainView : UserControl
    {
        public BrainView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each handler is bound by its Click attribute in the XAML, so renaming one needs the same
        /// change there.
        /// </summary>
        private void JetiIntegration_Click(object sender, RoutedEventArgs e)
        { OpenPDF("README_for_Jeti_integration_for_BRAIN.pdf"); }

        private void ESCDatasLogTelemetry_Click(object sender, RoutedEventArgs e)
        { OpenPDF("README_for_ESC_datas_log_and_telemetry.pdf"); }

        private void Bluetooth_Click(object sender, RoutedEventArgs e)
        { OpenPDF("README_for_MSH_Bluetooth.pdf"); }

        private void Potentiometers_Click(object sender, RoutedEventArgs e)
        { OpenPDF("README_for_Analogic_integration_by_TX_dials.pdf"); }

        private void HottTelem_Click(object sender, RoutedEventArgs e)
        { OpenPDF("README_for_HoTT_telemetry_and_integration_for_BRAIN.pdf"); }

        private void Spektrum_Click(object sender, RoutedEventArgs e)
        { OpenPDF("README_for_Spektrum_Integration.pdf"); }

        private void OpenTX_Click(object sender, RoutedEventArgs e)
        { OpenPDF("README_for_OpenTX_EdgeTX_integration_for_BRAIN.pdf"); }

        private void OpenPDF(string FileName)
        {
            // Any exception in these steps is discarded by the empty catch, so a missing file or
            // viewer leaves the click without effect.
            try
            {
                string languageFolder = "";
                // Only the exact value "de" adds Deutsch\; a missing Langage key throws here and
                // ends in the catch.
                if (MainWindow._configuration.AppSettings.Settings["Langage"].Value == "de")
                    languageFolder = "Deutsch\\";
                System.Diagnostics.Process P = new System.Diagnostics.Process();
                // With "X.pdf" and "de", this yields BaseDirectory + Manual\Deutsch\X.pdf.
                P.StartInfo.FileName = System.AppDomain.CurrentDomain.BaseDirectory + "Manual\\" + languageFolder + FileName;
                // UseShellExecute defaults to true on .NET Framework, so the shell opens the PDF
                // with its associated program.
                P.Start();
            }
            catch { }
        }

        private void TandemRotors_Click(object sender, RoutedEventArgs e)
        { OpenPDF("README_for_Tandem_Rotors.pdf"); }

        private void Ethos_Click(object sender, RoutedEventArgs e)
        { OpenPDF("README_for_Ethos_Integration_for_BRAIN.pdf"); }

        private void SRXL2_Click(object sender, RoutedEventArgs e)
        { OpenPDF("README_for_SRXL2_&_MULTI_module_integration_for_BRAIN.pdf"); }
    }
}
