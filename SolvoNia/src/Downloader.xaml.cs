/*
 * Downloads the new software from url into the temporary folder, showing the progress, then starts
 * the downloaded file and closes. Closing the window during the download cancels it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows;
using SolvoNia.Resources;

namespace SolvoNia
{
    public partial class Downloader : Window
    {
        private readonly string _url;
        private readonly string _fileName;
        private readonly WebClient _client = new WebClient();

        public Downloader(string url, string currentVersion, string latestVersion)
        {
            InitializeComponent();

            _url = url;
            _fileName = Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(url).LocalPath));

            Title = string.Format("{0} {1} -> {2}", Resource.DownloadProgress, currentVersion, latestVersion);

            _client.DownloadProgressChanged += Client_DownloadProgressChanged;
            _client.DownloadFileCompleted += Client_DownloadFileCompleted;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _client.DownloadFileAsync(new Uri(_url), _fileName);
        }

        private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            pbDownload.Value = e.ProgressPercentage;
        }

        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled)
                return;

            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Close();
                return;
            }

            Process.Start(_fileName);
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (_client.IsBusy)
                _client.CancelAsync();
        }
    }
}
