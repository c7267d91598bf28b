using System.Threading;

namespace BelbeRio.Base
{
	/// <summary>
	/// The running scans that other threads coordinate with.
	/// </summary>
	public class cSApplication
	{
		public cScannerInfo Scanner = new cScannerInfo();

		public class cScannerInfo
		{
			/// <summary>
			/// Set to let the registry scan go on (cThreadHandle.ResumeThread).
			/// </summary>
			public ManualResetEvent ThreadRegHandle = new ManualResetEvent(false);
		}
	}
}
