/*
 * Defines a WPF window type that is constructed from a file name.
 */
using System.Windows;
using System.Windows.Controls;

namespace SolvoNia
{
    public class PDFViewer : Window
    {
        public PDFViewer(string FileName)
        {
        }
    }
}
