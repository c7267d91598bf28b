using System.Collections.Generic;

namespace BelbeRio.Base.StartupManager
{
	/// <summary>
	/// The registry keys whose values start programs: Run and RunOnce of the current user, of the
	/// machine, and of the machine's 32-bit branch on 64-bit Windows.
	/// </summary>
	public static class cStartupLocation
	{
		public static List<string> sHKCU = new List<string>
		{
			@"Software\Microsoft\Windows\CurrentVersion\Run",
			@"Software\Microsoft\Windows\CurrentVersion\RunOnce"
		};

		public static List<string> sHKLM = new List<string>
		{
			@"Software\Microsoft\Windows\CurrentVersion\Run",
			@"Software\Microsoft\Windows\CurrentVersion\RunOnce"
		};

		public static List<string> sHKLMWOW3264 = new List<string>
		{
			@"Software\Wow6432Node\Microsoft\Windows\CurrentVersion\Run",
			@"Software\Wow6432Node\Microsoft\Windows\CurrentVersion\RunOnce"
		};
	}
}
