using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using Rentano.Utils.ProxyManager;

namespace ELDETEC.Updater.PatcherApplication.Download
{
    /// <summary>
    /// Pobiera plik przez ustawione proxy do nowego katalogu w katalogu tymczasowym
    /// </summary>
    public class Downloader
    {
        public event ProgressChangedEventHandler ProgressChanged;
        public event AsyncCompletedEventHandler DownloadCompleted;

        /// <summary>
        /// Starts the download and returns the path that the file is written to. The events come
        /// on the caller's synchronization context; a failed download leaves no folder behind.
        /// </summary>
        public string DownloadAsync(string url, object userState)
        {
            Uri uri = new Uri(url);
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string filePath = Path.Combine(folder, Path.GetFileName(uri.LocalPath));
            Directory.CreateDirectory(folder);

            WebClient client = new WebClient();
            client.Proxy = ProxySettings.Proxy;
            client.DownloadProgressChanged += (sender, e) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(e.ProgressPercentage, userState));
            };
            client.DownloadFileCompleted += (sender, e) =>
            {
                client.Dispose();
                if (e.Error != null)
                    Directory.Delete(folder, true);
                if (DownloadCompleted != null)
                    DownloadCompleted(this, e);
            };
            client.DownloadFileAsync(uri, filePath, userState);
            return filePath;
        }
    }
}
