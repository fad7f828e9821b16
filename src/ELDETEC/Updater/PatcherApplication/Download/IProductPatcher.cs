/*
 * Contract for a patcher: CheckUpdate starts a check whose outcome arrives as
 * GetUpdateInformationCompleted or NoUpdate, and DownloadUpdate starts a download that reports
 * progress and ends in DownloadUpdateCompleted or DownloadUpdateError.
 */
using System;
using System.ComponentModel;

namespace ELDETEC.Updater.PatcherApplication.Download
{
    /// <summary>
    /// Sprawdza, czy produkt ma aktualizację, i pobiera ją
    /// </summary>
    public interface IProductPatcher
    {
        event EventHandler<UpdateInformationEventArgs> GetUpdateInformationCompleted;
        event EventHandler NoUpdate;
        event ProgressChangedEventHandler ProgressChanged;
        event EventHandler<DownloadUpdateCompletedEventArgs> DownloadUpdateCompleted;
        event EventHandler<DownloadUpdateErrorEventArgs> DownloadUpdateError;

        void CheckUpdate(string product, string version);
        void DownloadUpdate();
    }
}
