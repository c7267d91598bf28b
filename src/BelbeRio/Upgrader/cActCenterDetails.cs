using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelbeRio.Upgrader
{
	/// <summary>
	/// The offer catalogue: the other products the toolbox offers.
	/// </summary>
	[Serializable]
	[XmlType("ACTCD")]
	public class cActCenterDetails
	{
		public List<cActItem> LsItems { get; set; } = new List<cActItem>();
	}
}
