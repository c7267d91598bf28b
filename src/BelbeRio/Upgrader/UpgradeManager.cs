using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using BelbeRio.Base;

namespace BelbeRio.Upgrader
{
	public class UpgradeManager
	{
		/// <summary>
		/// The offer catalogue that the offer updater left in the data folder, as XML; null when
		/// there is none or it can't be read.
		/// </summary>
		public cActCenterDetails GetDownloadedActData()
		{
			try
			{
				string sPath = GlobalObjects.GetActDataPath();
				if (!File.Exists(sPath))
					return null;
				using (XmlReader oReader = XmlReader.Create(sPath))
				{
					return (cActCenterDetails)new XmlSerializer(typeof(cActCenterDetails)).Deserialize(oReader);
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("UpgradeManager.GetDownloadedActData", ex);
				return null;
			}
		}
	}
}
