using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelbeRio.Base;
using BelbeRio.JunkBase;
using Newtonsoft.Json.Linq;

namespace BelbeRio.Utility
{
	public static class cChrome
	{
		/// <summary>
		/// Where a Preferences file names the default search engine's address.
		/// </summary>
		public static readonly string[] arrSearchTokens = { "default_search_provider_data.template_url_data.url", "default_search_provider.search_url" };

		/// <summary>
		/// The search address of Chrome's default search engine, from the Preferences file of the
		/// first profile that names one, which sPreferences gives; null when none does.
		/// </summary>
		public static string GetChromeSearch(out string sPreferences)
		{
			sPreferences = null;
			try
			{
				var oFound = JunkPrivacyLocs.ChromeProfiles.Select(x => Path.Combine(x, "Preferences")).Where(File.Exists)
					.Select(x => new { sFile = x, sSearch = GetPreferences(x, arrSearchTokens).FirstOrDefault() }).FirstOrDefault(x => x.sSearch != null);
				sPreferences = oFound?.sFile;
				return oFound?.sSearch;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cChrome.GetChromeSearch", ex);
				return null;
			}
		}

		/// <summary>
		/// The values that the Preferences file sets at the tokens, in their order, each item of a
		/// list on its own; empty ones left out.
		/// </summary>
		public static List<string> GetPreferences(string sFile, string[] arrTokens)
		{
			try
			{
				JObject oPreferences = JObject.Parse(File.ReadAllText(sFile));
				return arrTokens.Select(x => oPreferences.SelectToken(x)).Where(x => x != null)
					.SelectMany(x => x is JArray ? x.Values<string>() : new[] { (string)x }).Where(x => !string.IsNullOrEmpty(x)).ToList();
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cChrome.GetPreferences", ex);
				return new List<string>();
			}
		}
	}
}
