using System;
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
		/// The search address of Chrome's default search engine, from the Preferences file of the
		/// first profile that names one; null when none does.
		/// </summary>
		public static string GetChromeSearch()
		{
			try
			{
				return JunkPrivacyLocs.ChromeProfiles.Select(x => Path.Combine(x, "Preferences")).Where(File.Exists)
					.Select(x => JObject.Parse(File.ReadAllText(x)))
					.Select(x => (string)(x.SelectToken("default_search_provider_data.template_url_data.url") ?? x.SelectToken("default_search_provider.search_url")))
					.FirstOrDefault(x => x != null);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cChrome.GetChromeSearch", ex);
				return null;
			}
		}
	}
}
