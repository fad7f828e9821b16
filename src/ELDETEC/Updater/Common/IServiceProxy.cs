namespace ELDETEC.Updater.Common
{
    /// <summary>
    /// The update service as the patcher uses it
    /// </summary>
    public interface IServiceProxy
    {
        string Url { get; set; }

        event GetUpdateInformationCompletedEventHandler GetUpdateInformationCompleted;

        void GetUpdateInformationAsync(string product, string version);
    }
}
