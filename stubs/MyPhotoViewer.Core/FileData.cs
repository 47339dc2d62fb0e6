// Replacement for the viewer's core library (not available here): the picture file that the
// editor opens, with the Exif details the editor shows.
using System;
using System.IO;
using System.Text;
using System.Drawing.Imaging;

namespace Com.Pelvitia.PC.MyPhotoViewer.Core
{
    public class FileData
    {
        private const int EXIF_MODEL = 0x0110;
        private const int EXIF_DATETIMEORIGINAL = 0x9003;

        public FileData(string path)
        {
            this.Path = path;
            this.EventName = new DirectoryInfo(System.IO.Path.GetDirectoryName(path)).Name;
            this.Metadata = new Metadata();
            this.Metadata.DateTaken = File.GetLastWriteTime(path);
            this.Metadata.CameraModel = "";

            // A missing or unreadable file keeps the defaults above.
            PropertyItem[] piArray = ExifInformation.GetPropertyItems(path);
            if (piArray == null)
            {
                return;
            }
            foreach (PropertyItem pi in piArray)
            {
                // Exif ASCII values end with '\0'.
                string strValue = Encoding.ASCII.GetString(pi.Value).TrimEnd('\0', ' ');
                DateTime dtTaken;
                if (pi.Id == EXIF_DATETIMEORIGINAL && DateTime.TryParseExact(strValue, "yyyy:MM:dd HH:mm:ss", null, System.Globalization.DateTimeStyles.None, out dtTaken))
                {
                    this.Metadata.DateTaken = dtTaken;
                }
                else if (pi.Id == EXIF_MODEL)
                {
                    this.Metadata.CameraModel = strValue;
                }
            }
        }

        public string Path { get; private set; }

        // 写真のあるフォルダの名前
        public string EventName { get; private set; }

        public Metadata Metadata { get; private set; }
    }

    public class Metadata
    {
        // Exif DateTimeOriginal, else the file's last write time
        public DateTime DateTaken { get; set; }

        // Exif Model, else ""
        public string CameraModel { get; set; }
    }
}
