/*
 * Immutable event arguments that ProductPatcher raises. UpdateInformationEventArgs carries the
 * information found by the check. DownloadUpdateCompletedEventArgs derives from it, so a download
 * handler gets the saved file path together with the same information.
 * DownloadUpdateErrorEventArgs carries only the URL that failed.
 */
using System;
using ELDETEC.Updater.Common;

namespace ELDETEC.Updater.PatcherApplication.Download
{
    public class UpdateInformationEventArgs : EventArgs
    {
        private readonly UpdateInformation _updateInformation;

        public UpdateInformationEventArgs(UpdateInformation updateInformation)
        {
            _updateInformation = updateInformation;
        }

        public UpdateInformation UpdateInformation
        {
            get { return _updateInformation; }
        }
    }

    /// <summary>
    /// Inherits UpdateInformation from its base, so a handler does not need to keep the information
    /// from the earlier check.
    /// </summary>
    public class DownloadUpdateCompletedEventArgs : UpdateInformationEventArgs
    {
        private readonly string _updateFilePath;

        public DownloadUpdateCompletedEventArgs(string updateFilePath, UpdateInformation updateInformation)
            : base(updateInformation)
        {
            _updateFilePath = updateFilePath;
        }

        public string UpdateFilePath
        {
            get { return _updateFilePath; }
        }
    }

    /// <summary>
    /// Derives straight from EventArgs, so it carries no UpdateInformation, only the setup URL.
    /// </summary>
    public class DownloadUpdateErrorEventArgs : EventArgs
    {
        private readonly string _setupUrl;

        public DownloadUpdateErrorEventArgs(string setupUrl)
        {
            _setupUrl = setupUrl;
        }

        public string SetupUrl
        {
            get { return _setupUrl; }
        }
    }
}
