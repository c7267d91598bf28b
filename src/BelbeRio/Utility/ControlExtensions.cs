using System;
using System.IO;
using System.Security.Cryptography;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
	/// <summary>
	/// Checksums of files and helpers for URLs. The signature table Md5Hash lists, per malware,
	/// the GetCrcInt64OfString of each known file's MD5 (GetCrcInt64OfFile).
	/// </summary>
	public static class ControlExtensions
	{
		public static class cRegEx
		{
			/// <summary>
			/// A web address in a line of settings.
			/// </summary>
			public const string sHomePage = @"(https?://|www\.)[^""'\s,;)]+";
		}

		/// <summary>
		/// The MD5 of the file's content as 32 lowercase hex digits; an empty string when it can't
		/// be read (a folder, a missing file).
		/// </summary>
		public static string GetMD5HashResult(this string sFilePath)
		{
			try
			{
				using (FileStream oStream = new FileStream(sFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				using (MD5 oMd5 = MD5.Create())
				{
					return BitConverter.ToString(oMd5.ComputeHash(oStream)).Replace("-", "").ToLower();
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("ControlExtensions.GetMD5HashResult", ex);
				return string.Empty;
			}
		}

		/// <summary>
		/// The checksum by which the Md5Hash table lists a file: the CRC-64 of its MD5.
		/// </summary>
		public static long GetCrcInt64OfFile(string sFilePath)
		{
			return GetMD5HashResult(sFilePath).GetCrcInt64OfString();
		}

		/// <summary>
		/// A web address without its scheme, given one (http).
		/// </summary>
		public static string GetValidUrl(string sUrl)
		{
			return "http://" + sUrl;
		}
	}
}
