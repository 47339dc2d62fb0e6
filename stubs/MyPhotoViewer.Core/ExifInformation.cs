// Replacement for the viewer's core library (not available here): reads and writes a picture
// file's Exif items through System.Drawing. Files are read through memory, so no handle stays
// open on a path that is written next.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace Com.Pelvitia.PC.MyPhotoViewer.Core
{
    public static class ExifInformation
    {
        private const int EXIF_ORIENTATION = 0x0112;
        private const short EXIF_TYPE_SHORT = 3;

        // Orientation タグの値。タグがない、または読めない時は -1
        public static short GetOrientation(string path)
        {
            PropertyItem[] piArray = GetPropertyItems(path);
            if (piArray != null)
            {
                foreach (PropertyItem pi in piArray)
                {
                    if (pi.Id == EXIF_ORIENTATION && pi.Value != null && pi.Value.Length >= 2)
                    {
                        return BitConverter.ToInt16(pi.Value, 0);
                    }
                }
            }
            return -1;
        }

        public static void SetOrientation(string path, short orientation)
        {
            // PropertyItem has no public constructor.
            PropertyItem pi = (PropertyItem)FormatterServices.GetUninitializedObject(typeof(PropertyItem));
            pi.Id = EXIF_ORIENTATION;
            pi.Type = EXIF_TYPE_SHORT;
            pi.Len = 2;
            pi.Value = BitConverter.GetBytes(orientation);
            SetPropertyItems(path, new PropertyItem[] { pi }, false);
        }

        // ファイルの Exif 項目。読めない時は null
        public static PropertyItem[] GetPropertyItems(string path)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(path)))
                using (Image img = Image.FromStream(ms, false, false))
                {
                    return img.PropertyItems;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the items into the file and says whether that succeeded. isRemoveOthers: true
        /// first removes the items the file has that are not among the given ones; false keeps them.
        /// </summary>
        public static bool SetPropertyItems(string path, PropertyItem[] piArray, bool isRemoveOthers)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(path)))
                using (Image img = Image.FromStream(ms, false, false))
                {
                    if (isRemoveOthers)
                    {
                        foreach (int iId in img.PropertyIdList.Except(piArray.Select(pi => pi.Id)))
                        {
                            img.RemovePropertyItem(iId);
                        }
                    }
                    foreach (PropertyItem pi in piArray)
                    {
                        img.SetPropertyItem(pi);
                    }

                    // The picture is encoded again in its own format, a JPEG at the highest quality.
                    ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == img.RawFormat.Guid);
                    EncoderParameters encParams = new EncoderParameters(1);
                    encParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);
                    img.Save(path, codec, codec.FormatID == ImageFormat.Jpeg.Guid ? encParams : null);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
