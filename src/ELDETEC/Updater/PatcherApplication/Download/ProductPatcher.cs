/*
 * Asks the update service about a product version, then downloads the setup it names, turning both
 * asynchronous callbacks into its own events. A check that reports an update stores the
 * UpdateInformation and raises GetUpdateInformationCompleted; a service error, a null result or no
 * update all raise NoUpdate. DownloadUpdate reads the stored information, so it must follow a
 * check that found an update; otherwise _updateInformation is null and the call throws. The
 * download ends in DownloadUpdateCompleted with the saved file path, or in DownloadUpdateError
 * with the setup URL.
 */
using System;
using System.ComponentModel;
using ELDETEC.Updater.Common;
using NLog;

namespace ELDETEC.Updater.PatcherApplication.Download
{
    /// <summary>
    /// Pyta usługę aktualizacji o nową wersję produktu i pobiera jej instalator
    /// </summary>
    public class ProductPatcher : IProductPatcher
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly IServiceProxy _serviceProxy;
        private readonly Downloader _downloader;
        /// <summary>
        /// Set only when the service reports an update; later read by DownloadUpdate and by both
        /// download outcomes.
        /// </summary>
        private UpdateInformation _updateInformation;
        /// <summary>
        /// Path that DownloadAsync returns when it starts the download; it is passed on in
        /// DownloadUpdateCompleted.
        /// </summary>
        private string _updateFilePath;

        public event EventHandler<UpdateInformationEventArgs> GetUpdateInformationCompleted;
        public event EventHandler NoUpdate;
        public event ProgressChangedEventHandler ProgressChanged;
        public event EventHandler<DownloadUpdateCompletedEventArgs> DownloadUpdateCompleted;
        public event EventHandler<DownloadUpdateErrorEventArgs> DownloadUpdateError;

        public ProductPatcher(IServiceProxy serviceProxy, Downloader downloader)
        {
            if (serviceProxy == null) throw new ArgumentNullException("serviceProxy");
            if (downloader == null) throw new ArgumentNullException("downloader");

            _serviceProxy = serviceProxy;
            _downloader = downloader;
            // Hooked up once in the constructor, so every CheckUpdate reports through the same
            // handler.
            _serviceProxy.GetUpdateInformationCompleted += OnGetUpdateInformationCompleted;
            _downloader.ProgressChanged += (sender, e) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, e);
            };
            _downloader.DownloadCompleted += OnDownloadCompleted;
        }

        public void CheckUpdate(string product, string version)
        {
            _serviceProxy.GetUpdateInformationAsync(product, version);
        }

        public void DownloadUpdate()
        {
            // The update information is passed as userState, so every ProgressChanged event
            // carries it as UserState.
            _updateFilePath = _downloader.DownloadAsync(_updateInformation.SetupUrl, _updateInformation);
        }

        private void OnGetUpdateInformationCompleted(object sender, GetUpdateInformationCompletedEventArgs e)
        {
            // A service error is logged and then falls through to NoUpdate, so listeners see it as
            // "no update".
            if (e.Error != null)
            {
                _logger.ErrorException("Błąd połączenia z usługą aktualizacji", e.Error);
            }
            else if (e.Result != null && e.Result.HasUpdate)
            {
                _updateInformation = e.Result;
                if (GetUpdateInformationCompleted != null)
                    GetUpdateInformationCompleted(this, new UpdateInformationEventArgs(_updateInformation));
                // Returning here keeps NoUpdate from also being raised after an update was found.
                return;
            }

            if (NoUpdate != null)
                NoUpdate(this, EventArgs.Empty);
        }

        private void OnDownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                _logger.ErrorException("Błąd pobrania aktualizacji", e.Error);
                // The error event carries only the setup URL; the exception itself goes only to
                // the log.
                if (DownloadUpdateError != null)
                    DownloadUpdateError(this, new DownloadUpdateErrorEventArgs(_updateInformation.SetupUrl));
            }
            else if (DownloadUpdateCompleted != null)
            {
                DownloadUpdateCompleted(this, new DownloadUpdateCompletedEventArgs(_updateFilePath, _updateInformation));
            }
        }
    }
}
