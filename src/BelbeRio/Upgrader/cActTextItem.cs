using System;
using System.Xml.Serialization;

namespace BelbeRio.Upgrader
{
	/// <summary>
	/// An offer's texts in one language: the descriptions and the button's caption, for a product
	/// that is installed and for one that is not (the Url texts are the purchase button's).
	/// </summary>
	[Serializable]
	[XmlType("ACTTD")]
	public class cActTextItem
	{
		public string LangCode { get; set; }
		public string InstalledDesc { get; set; }
		public string NotInstalledDesc { get; set; }
		public string InstalledDesc2 { get; set; }
		public string NotInstalledDesc2 { get; set; }
		public string DlBtnInstalledText { get; set; }
		public string DlBtnNotInstalledText { get; set; }
		public string DlBtnInstalledUrlText { get; set; }
		public string DlBtnNotInstalledUrlText { get; set; }
	}
}
