using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelbeRio.Upgrader
{
	/// <summary>
	/// One offered product of the catalogue: its links, where it counts as installed (a file or
	/// folder path, or a registry key when InstallTypeReg is set), the users, operating systems
	/// and install sources it is shown to, its texts by language and its prices by country.
	/// </summary>
	[Serializable]
	[XmlType("ACTI")]
	public class cActItem
	{
		public int ProductID { get; set; }
		public string ProductName { get; set; }
		public string IconUrl { get; set; }
		public string DownloadURL { get; set; }
		/// <summary>
		/// True when DownloadURL is a web page to open rather than an installer to download.
		/// </summary>
		public bool DownloadURLIsWeb { get; set; }
		public string BuyNowUrl { get; set; }
		public string TrackUrl { get; set; }
		public string ExeParams { get; set; }
		public string WebsiteUrl { get; set; }
		public string ProductEula { get; set; }
		public string ProductPrivacy { get; set; }
		public string InstalledPath { get; set; }
		public bool InstallTypeReg { get; set; }
		/// <summary>
		/// Whether the default language's texts and the "eng" price stand in for missing ones.
		/// </summary>
		public bool bShowEnglish { get; set; }
		public eNotifyType oNotiferType { get; set; }
		public List<string> LsOSList { get; set; } = new List<string>();
		public List<string> InclusioncSrc { get; set; } = new List<string>();
		public List<string> ExclusionSrc { get; set; } = new List<string>();
		public List<string> AppExePathList { get; set; } = new List<string>();
		public List<cActTextItem> TextDetails { get; set; } = new List<cActTextItem>();
		public List<cPriceDetail> LsPriceDetails { get; set; } = new List<cPriceDetail>();
	}
}
