using System;

namespace BelbeRio.Base
{
	/// <summary>
	/// Attaches a second string to an enum member, such as the image shown for a junk or privacy trace.
	/// </summary>
	internal class GeneralAttribute : Attribute
	{
		private string _value;

		public string Value
		{
			get
			{
				return this._value;
			}
		}

		public GeneralAttribute(string value)
		{
			this._value = value;
		}
	}
}
