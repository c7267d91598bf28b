/*
 * Holds four strings for XML serialization through plain read-write properties, so null or empty
 * values pass unchanged.
 */
using System;
using System.Xml.Serialization;

namespace BelbeRio.Upgrader
{
	[Serializable]
	[XmlType("ACTPD")]
	public class cPriceDetail
	{
		private string salePriceDesc;

		private string salePriceFoundDesc;

		private string langcode;

		private string countryCode;

		public string SalePriceDesc
		{
			get
			{
				return salePriceDesc;
			}
			set
			{
				salePriceDesc = value;
			}
		}

		public string SalePriceFoundDesc
		{
			get
			{
				return salePriceFoundDesc;
			}
			set
			{
				salePriceFoundDesc = value;
			}
		}

		public string Langcode
		{
			get
			{
				return langcode;
			}
			set
			{
				langcode = value;
			}
		}

		public string CountryCode
		{
			get
			{
				return countryCode;
			}
			set
			{
				countryCode = value;
			}
		}

		/// <summary>
		/// XmlSerializer needs this public parameterless constructor to create instances when
		/// reading XML.
		/// </summary>
		public cPriceDetail()
		{
		}
	}
}
