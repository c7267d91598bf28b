using System;
using System.Linq;
using Microsoft.Win32;

namespace BelbeRio.Base
{
	/// <summary>
	/// The operating system's name and whether the machine is a virtual one, read from the registry.
	/// </summary>
	public class cHardwareDetails
	{
		private static readonly string[] arrVirtualMachineMakers = { "virtual", "vmware", "qemu", "kvm", "xen", "parallels" };

		/// <summary>
		/// The operating system's product name, such as "Windows 10 Pro".
		/// </summary>
		public string OS;

		public bool IsVirtualMachine;

		public string DisplayOS
		{
			get { return OS; }
		}

		public cHardwareDetails()
		{
			try
			{
				OS = Convert.ToString(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName", null) ?? Environment.OSVersion.VersionString);
				string sBiosKey = @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS";
				string sMachine = (Registry.GetValue(sBiosKey, "SystemManufacturer", "") + " " + Registry.GetValue(sBiosKey, "SystemProductName", "")).ToLower();
				IsVirtualMachine = arrVirtualMachineMakers.Any(x => sMachine.Contains(x));
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cHardwareDetails.cHardwareDetails", ex);
			}
		}
	}
}
