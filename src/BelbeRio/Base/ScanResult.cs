using System;
using System.IO;
using BelbeRio.Base.SecScanner;
using BelbeRio.Base.StartupManager;
using BelbeRio.JunkBase;
using BelbeRio.SecBase;

namespace BelbeRio.Base
{
	/// <summary>
	/// One finding of a scan: a security finding (file, folder, service, registry entry, startup
	/// entry, browser item) or a junk or privacy trace. Its text members are never null; sGuid is
	/// unique to each finding and kept through serialization.
	/// </summary>
	[Serializable]
	public class ScanResult
	{
		private string _FileName = string.Empty;
		private string _Directory = string.Empty;
		private string _DisplayName = string.Empty;
		private string _Name = string.Empty;
		private string _StartupName = string.Empty;
		private string _Key = string.Empty;
		private string _Value = string.Empty;
		private string _Data = string.Empty;

		public string sGuid { get; } = Guid.NewGuid().ToString();

		public eSecScanType secScanType { get; set; }

		public eSubTypes SubCategory { get; set; }

		/// <summary>
		/// 1 once the clean removed the finding, else 0.
		/// </summary>
		public int Cleaned { get; set; }

		public string FileName { get { return _FileName; } set { _FileName = value ?? string.Empty; } }

		public string Directory { get { return _Directory; } set { _Directory = value ?? string.Empty; } }

		public string FullPath
		{
			get { return Path.Combine(Directory, FileName); }
		}

		public string DisplayName { get { return _DisplayName; } set { _DisplayName = value ?? string.Empty; } }

		/// <summary>
		/// The service name of a service finding.
		/// </summary>
		public string Name { get { return _Name; } set { _Name = value ?? string.Empty; } }

		public string StartupName { get { return _StartupName; } set { _StartupName = value ?? string.Empty; } }

		public eStartupType StartupType { get; set; }

		public cRegMainLight.ROOT_KEY Root { get; set; }

		public string Key { get { return _Key; } set { _Key = value ?? string.Empty; } }

		public string Value { get { return _Value; } set { _Value = value ?? string.Empty; } }

		public string Data { get { return _Data; } set { _Data = value ?? string.Empty; } }

		public bool Registry32BitView { get; set; }

		public cPrivacyFoundItem PrivacyFoundItem { get; set; }

		public cJunkFoundItem JunkFoundItem { get; set; }

		/// <summary>
		/// A hijacked page of a browser's settings file, which the clean sets back in the file.
		/// </summary>
		public cBrowserSettings BrowserSettings { get; set; }
	}
}
