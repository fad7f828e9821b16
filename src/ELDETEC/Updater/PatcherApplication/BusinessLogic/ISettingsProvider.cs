/*
 * Read-only settings contract for the patcher: a restart flag, a log folder, a version-check URL,
 * two integer version parts, SQL timeouts and an array of queue names.
 */
namespace ELDETEC.Updater.PatcherApplication.BusinessLogic
{
	#region Interface ISettingsProvider
	public interface ISettingsProvider
	{
		bool RestartPCAfterSuccess { get; }
		string LocalLogFolder { get; }
		string VersionCheckUrl { get; }
		int UpdateFromOxygenMajorVersion { get; }
		int UpdateFromOxygenMinorVersion { get; }
		int SqlExportTimeoutInMinutes { get; }
		int SqlCommandDefaultTimeoutInMinutes { get; }
		int SqlConnectTimeout { get; }
		string[] PrepareShutdownAndUpdateQueues { get; }
	}
	#endregion  Interface ISettingsProvider
}
