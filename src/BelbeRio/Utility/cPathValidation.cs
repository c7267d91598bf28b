using System;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
	/// <summary>
	/// Tidies paths read from the registry, shortcuts and tasks.
	/// </summary>
	public static class cPathValidation
	{
		/// <summary>
		/// The path without surrounding blanks and quotes.
		/// </summary>
		public static string CleanPath(string sPath)
		{
			try
			{
				return sPath.Trim().Trim('"').Trim();
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cPathValidation.CleanPath", ex);
				return sPath;
			}
		}
	}
}
