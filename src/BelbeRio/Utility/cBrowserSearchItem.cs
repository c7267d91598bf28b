using System.IO;

namespace BelbeRio.Utility
{
	/// <summary>
	/// A browser setting as read from the file of a profile.
	/// </summary>
	public class cBrowserSearchItem
	{
		public cBrowserDataEntry data { get; set; }

		public FileInfo file { get; set; }

		/// <summary>
		/// True when the profile is the browser's default one.
		/// </summary>
		public bool bIsDefaultProfile { get; set; }
	}
}
