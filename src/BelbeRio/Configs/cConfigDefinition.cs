using System;

namespace BelbeRio.Configs
{
	public static class cConfigDefinition
	{
		/// <summary>
		/// The user's roaming application data folder.
		/// </summary>
		public static string UserDataFolderPath => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
	}
}
