using System;
using TALREVIK.Properties;

namespace BelbeRio.Base
{
	/// <summary>
	/// The program's texts, from its resources.
	/// </summary>
	public static class StringLoader
	{
		/// <summary>
		/// The text of the resource key; the key itself where the resources have none.
		/// </summary>
		public static string GetString(string sKey)
		{
			try
			{
				return Resources.ResourceManager.GetString(sKey) ?? sKey;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("StringLoader.GetString", ex);
				return sKey;
			}
		}
	}
}
