using System;

namespace BelbeRio.Repository
{
	public static class cStaticData
	{
		/// <summary>
		/// True on a 64-bit operating system.
		/// </summary>
		public static readonly bool is64bit = Environment.Is64BitOperatingSystem;
	}
}
