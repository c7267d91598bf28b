/*
 * Lets a declaration carry one fixed string, set only by the constructor and read through Value.
 */
using System;

namespace BelbeRio.Base
{
	internal class TitleAttribute : Attribute
	{
		private string _value;

		public string Value
		{
			get
			{
				return this._value;
			}
		}

		public TitleAttribute(string value)
		{
			this._value = value;
		}
	}
}
