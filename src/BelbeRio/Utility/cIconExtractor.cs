using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
	/// <summary>
	/// Turns a file's icon or an image into a GIF data URI ("data:image/gif;base64,...").
	/// </summary>
	public static class cIconExtractor
	{
		/// <summary>
		/// The data URI of the icon associated with the file, or an empty string.
		/// </summary>
		public static string GetBase64StringforIcon(string sPath)
		{
			try
			{
				using (Icon oIcon = Icon.ExtractAssociatedIcon(sPath))
				using (Bitmap oBitmap = oIcon.ToBitmap())
				{
					return CreateIconFromImage(oBitmap);
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cIconExtractor.GetBase64StringforIcon", ex);
				return string.Empty;
			}
		}

		public static string CreateIconFromImage(Image oImage)
		{
			try
			{
				using (MemoryStream oStream = new MemoryStream())
				{
					oImage.Save(oStream, ImageFormat.Gif);
					return "data:image/gif;base64," + Convert.ToBase64String(oStream.ToArray());
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cIconExtractor.CreateIconFromImage", ex);
				return string.Empty;
			}
		}
	}
}
