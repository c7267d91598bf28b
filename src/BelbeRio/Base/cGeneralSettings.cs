namespace BelbeRio.Base
{
	/// <summary>
	/// The user's scan settings.
	/// </summary>
	public class cGeneralSettings
	{
		public cEnumsAll.eScanType ScanType { get; set; } = cEnumsAll.eScanType.QuickScan;

		/// <summary>
		/// True to take compressed files (zip, rar) aside from the checksum scan.
		/// </summary>
		public bool ScanCompressFile { get; set; }

		/// <summary>
		/// The language of the program's texts, which are in English.
		/// </summary>
		public cLanguage CurrentLanguage { get; set; } = new cLanguage { ShortNameAbv = "en" };
	}
}
