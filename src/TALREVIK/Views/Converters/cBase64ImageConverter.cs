/*
 * Turns a base64 image string bound from the view model into a BitmapImage that is fully loaded.
 * Null, empty or undecodable text gives no image, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using BelbeRio.Base;

namespace TALREVIK.Views.Converters
{
    /// <summary>
    /// Shows a base64 icon ("data:image/gif;base64,..." or the bare base64 text) as an image.
    /// </summary>
    public class cBase64ImageConverter : IValueConverter
    {
        public object Convert(object oValue, Type oTargetType, object oParameter, CultureInfo oCulture)
        {
            try
            {
                string sBase64 = oValue as string;
                if (string.IsNullOrEmpty(sBase64))
                    return null;
                BitmapImage oImage = new BitmapImage();
                oImage.BeginInit();
                // OnLoad reads the whole stream during EndInit, so the image does not rely on the
                // stream afterwards.
                oImage.CacheOption = BitmapCacheOption.OnLoad;
                // With no comma, IndexOf gives -1 and Substring(0) keeps the whole text; otherwise
                // decoding starts after the first comma.
                oImage.StreamSource = new MemoryStream(System.Convert.FromBase64String(sBase64.Substring(sBase64.IndexOf(',') + 1)));
                oImage.EndInit();
                return oImage;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBase64ImageConverter.Convert", ex);
                return null;
            }
        }

        public object ConvertBack(object oValue, Type oTargetType, object oParameter, CultureInfo oCulture)
        {
            throw new NotSupportedException();
        }
    }
}
