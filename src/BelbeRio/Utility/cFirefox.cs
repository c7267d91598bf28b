using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BelbeRio.Base;
using BelbeRio.JunkBase;

namespace BelbeRio.Utility
{
	/// <summary>
	/// The search and home page settings of Firefox's profiles, from their prefs.js files.
	/// </summary>
	public class cFirefox
	{
		/// <summary>
		/// A line of prefs.js: user_pref("name", value); a text value is in quotes.
		/// </summary>
		private static readonly Regex oPrefPattern = new Regex(@"^user_pref\(""([^""]+)"",\s*""?(.*?)""?\);$");

		private List<string> lsProfiles;

		/// <summary>
		/// Lists the Firefox profiles, again when bReload; true when there is one.
		/// </summary>
		public bool Initialize(bool bReload)
		{
			try
			{
				if (bReload || lsProfiles == null)
					lsProfiles = JunkPrivacyLocs.MozillaProfiles ?? new List<string>();
				return lsProfiles.Count > 0;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cFirefox.Initialize", ex);
				return false;
			}
		}

		/// <summary>
		/// The search settings of every profile that Initialize listed.
		/// </summary>
		public List<cBrowserSearchItem> GetFirefoxSearch()
		{
			return (lsProfiles ?? new List<string>()).SelectMany(GetFirefoxSearch).ToList();
		}

		/// <summary>
		/// The profile's settings about searching and the home page (their names hold "search",
		/// "homepage" or "keyword"); a profile whose folder name holds ".default" is the default one.
		/// </summary>
		public List<cBrowserSearchItem> GetFirefoxSearch(string sProfile)
		{
			try
			{
				string sPrefsPath = Path.Combine(sProfile, "prefs.js");
				return GetPrefs(sPrefsPath).Where(x => new[] { "search", "homepage", "keyword" }.Any(y => x.Key.IndexOf(y, StringComparison.OrdinalIgnoreCase) >= 0))
					.Select(x => new cBrowserSearchItem
					{
						data = new cBrowserDataEntry { ItemName = x.Key, Value = x.Value },
						file = new FileInfo(sPrefsPath),
						bIsDefaultProfile = Path.GetFileName(sProfile).Contains(".default")
					}).ToList();
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cFirefox.GetFirefoxSearch", ex);
				return new List<cBrowserSearchItem>();
			}
		}

		/// <summary>
		/// The home page (browser.startup.homepage) that the prefs file sets, and through
		/// sBrowserStartPage its new-tab page (browser.newtab.url); empty where it sets none.
		/// </summary>
		public string GetHomeAndBrowserStartPageURL(string sPrefsPath, ref string sBrowserStartPage)
		{
			Dictionary<string, string> dicPrefs = GetPrefs(sPrefsPath);
			string sValue;
			sBrowserStartPage = dicPrefs.TryGetValue("browser.newtab.url", out sValue) ? sValue : string.Empty;
			return dicPrefs.TryGetValue("browser.startup.homepage", out sValue) ? sValue : string.Empty;
		}

		private static Dictionary<string, string> GetPrefs(string sPrefsPath)
		{
			Dictionary<string, string> dicPrefs = new Dictionary<string, string>();
			try
			{
				if (File.Exists(sPrefsPath))
				{
					foreach (Match oMatch in File.ReadAllLines(sPrefsPath).Select(x => oPrefPattern.Match(x.Trim())).Where(x => x.Success))
						dicPrefs[oMatch.Groups[1].Value] = oMatch.Groups[2].Value;
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cFirefox.GetPrefs", ex);
			}
			return dicPrefs;
		}
	}
}
