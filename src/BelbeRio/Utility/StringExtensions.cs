using System;
using System.Text;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
	public static class StringExtensions
	{
		/// <summary>
		/// The CRC-64 (ECMA-182 polynomial, reflected, as in xz) of the text's UTF-8 bytes: the
		/// same text always gives the same number.
		/// </summary>
		public static ulong GetCrcUInt64(this string sText)
		{
			try
			{
				ulong nCrc = ulong.MaxValue;
				foreach (byte nByte in Encoding.UTF8.GetBytes(sText))
				{
					nCrc ^= nByte;
					for (int nBit = 0; nBit < 8; nBit++)
						nCrc = (nCrc & 1) != 0 ? (nCrc >> 1) ^ 0xC96C5795D7870F42UL : nCrc >> 1;
				}
				return ~nCrc;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("StringExtensions.GetCrcUInt64", ex);
				return 0;
			}
		}

		/// <summary>
		/// GetCrcUInt64 as a signed number, as the signature tables store it.
		/// </summary>
		public static long GetCrcInt64OfString(this string sText)
		{
			return unchecked((long)sText.GetCrcUInt64());
		}

		/// <summary>
		/// The text in lower case; null stays null.
		/// </summary>
		public static string ToLowerOrDefault(this string sText)
		{
			return sText == null ? null : sText.ToLower();
		}

		public static string to_s(this string sText)
		{
			return sText;
		}

		public static byte[] GetBytesOfString(this string sText)
		{
			return Encoding.UTF8.GetBytes(sText);
		}

		/// <summary>
		/// The CRC-32 (IEEE 802.3 polynomial, reflected, as in zip) of the bytes.
		/// </summary>
		public static long CRC32(this byte[] arrData)
		{
			uint nCrc = uint.MaxValue;
			foreach (byte nByte in arrData)
			{
				nCrc ^= nByte;
				for (int nBit = 0; nBit < 8; nBit++)
					nCrc = (nCrc & 1) != 0 ? (nCrc >> 1) ^ 0xEDB88320 : nCrc >> 1;
			}
			return ~nCrc;
		}

		/// <summary>
		/// The match found in the text; the whole text when there is none.
		/// </summary>
		public static string ExtractMatch(this string sText, string sMatch)
		{
			return string.IsNullOrEmpty(sMatch) ? sText : sMatch;
		}
	}
}
