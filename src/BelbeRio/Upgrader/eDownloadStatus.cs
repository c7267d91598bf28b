/*
 * Outcome of a download: not started, succeeded or failed.
 */
namespace BelbeRio.Upgrader
{
	public enum eDownloadStatus
	{
		NotStarted,
		Success,
		Failed
	}
}
