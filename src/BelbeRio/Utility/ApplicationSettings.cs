using System;

namespace BelbeRio.Utility
{
	/// <summary>
	/// The settings of the program's user and system.
	/// </summary>
	public static class ApplicationSettings
	{
		public static readonly cReadXml ReadXml = new cReadXml();

		public class cReadXml
		{
			public cSystemDetails SystemDetails = new cSystemDetails();

			public cUserDetails UserDetails = new cUserDetails();
		}

		public class cSystemDetails
		{
			/// <summary>
			/// The code page that browser settings files are read with.
			/// </summary>
			public int encodingType = 65001;

			public string sUserName = Environment.UserName;
		}

		public class cUserDetails
		{
			public string UserName = Environment.UserName;
		}
	}
}
