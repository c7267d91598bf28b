using System;
using System.Collections.Generic;
using System.ServiceProcess;
using Microsoft.Win32;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
	/// <summary>
	/// An installed Windows service, as registered under HKLM\SYSTEM\CurrentControlSet\Services.
	/// </summary>
	public class cServiceController
	{
		public const string SERVICES_KEY = @"SYSTEM\CurrentControlSet\Services";

		/// <summary>
		/// The Type bits of a service that runs in its own or in a shared process; drivers have
		/// neither.
		/// </summary>
		private const int SERVICE_WIN32 = 0x30;

		public string ServiceName { get; set; }

		public string DisplayName { get; set; }

		public string ImagePath { get; set; }

		/// <summary>
		/// The service's state from the service control manager; Stopped where it can't be asked.
		/// </summary>
		public cEnumsAll.ServiceControllerStatus Status
		{
			get
			{
				try
				{
					using (ServiceController oService = new ServiceController(ServiceName))
					{
						return (cEnumsAll.ServiceControllerStatus)oService.Status;
					}
				}
				catch (Exception ex)
				{
					GlobalObjects.AppLogger.LogException("cServiceController.Status", ex);
					return cEnumsAll.ServiceControllerStatus.Stopped;
				}
			}
		}

		/// <summary>
		/// The registered services, drivers left out. DisplayName is the key name where the
		/// service has none; ImagePath is null where it has none.
		/// </summary>
		public static IEnumerable<cServiceController> GetServices()
		{
			List<cServiceController> lsServices = new List<cServiceController>();
			try
			{
				using (RegistryKey oServices = Registry.LocalMachine.OpenSubKey(SERVICES_KEY))
				{
					foreach (string sName in oServices?.GetSubKeyNames() ?? new string[0])
					{
						using (RegistryKey oService = oServices.OpenSubKey(sName))
						{
							if (oService != null && (Convert.ToInt32(oService.GetValue("Type", 0)) & SERVICE_WIN32) != 0)
							{
								lsServices.Add(new cServiceController()
								{
									ServiceName = sName,
									DisplayName = Convert.ToString(oService.GetValue("DisplayName", sName)),
									ImagePath = oService.GetValue("ImagePath") as string
								});
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cServiceController.GetServices", ex);
			}
			return lsServices;
		}
	}
}
