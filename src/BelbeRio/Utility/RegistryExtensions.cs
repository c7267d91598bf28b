using System;
using Microsoft.Win32;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
	/// <summary>
	/// Opens a registry root in the 32-bit or the 64-bit view.
	/// </summary>
	public static class RegistryExtensions
	{
		public enum RegistryHiveType
		{
			X86,
			X64
		}

		public static RegistryKey OpenBaseKey(RegistryHive hive, RegistryHiveType type)
		{
			try
			{
				return RegistryKey.OpenBaseKey(hive, type == RegistryHiveType.X86 ? RegistryView.Registry32 : RegistryView.Registry64);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("RegistryExtensions.OpenBaseKey", ex);
				return null;
			}
		}
	}
}
