using System;
using System.Reflection;

namespace BelbeRio.Base
{
	/// <summary>
	/// Reads the strings attached to enum members.
	/// </summary>
	public static class EnumHelper
	{
		/// <summary>
		/// The member's [Title] value, or an empty string when it has none.
		/// </summary>
		public static string TitleOf(Enum value)
		{
			try
			{
				FieldInfo field = value.GetType().GetField(value.ToString());
				TitleAttribute title = field == null ? null : (TitleAttribute)Attribute.GetCustomAttribute(field, typeof(TitleAttribute));
				return title == null ? string.Empty : title.Value;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("EnumHelper.TitleOf", ex);
				return string.Empty;
			}
		}
	}
}
