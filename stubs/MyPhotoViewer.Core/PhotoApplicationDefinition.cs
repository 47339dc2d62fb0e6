// Replacement for the viewer's core library (not available here): the programs that the editor
// hands a picture to, read from the program's settings (App.config).
using System;
using System.Configuration;
using System.IO;

namespace Com.Pelvitia.PC.MyPhotoViewer.Core
{
    public class PhotoApplicationDefinition
    {
        private static PhotoApplicationDefinition definition = new PhotoApplicationDefinition();

        public static PhotoApplicationDefinition Default
        {
            get { return definition; }
        }

        private PhotoApplicationDefinition()
        {
            this.SaveApplication = new PhotoApplication("SaveApplication");
            this.MailApplication = new PhotoApplication("MailApplication");
            this.PrintApplication = new PhotoApplication("PrintApplication");
        }

        public PhotoApplication SaveApplication { get; private set; }

        public PhotoApplication MailApplication { get; private set; }

        public PhotoApplication PrintApplication { get; private set; }
    }

    public class PhotoApplication
    {
        // 設定のキーは「名前.Name」「名前.ToolTip」「名前.Program」「名前.Arguments」
        public PhotoApplication(string strSettingName)
        {
            this.Name = ConfigurationManager.AppSettings[strSettingName + ".Name"] ?? "";
            this.ToolTip = ConfigurationManager.AppSettings[strSettingName + ".ToolTip"] ?? "";
            this.Program = Environment.ExpandEnvironmentVariables(ConfigurationManager.AppSettings[strSettingName + ".Program"] ?? "");
            this.Arguments = ConfigurationManager.AppSettings[strSettingName + ".Arguments"] ?? "\"{0}\"";
        }

        public string Name { get; private set; }

        public string ToolTip { get; private set; }

        // 起動するプログラム
        public string Program { get; private set; }

        // プログラムの引数。{0} が写真のパスになる
        public string Arguments { get; private set; }

        public bool Installed
        {
            get { return this.Program != "" && File.Exists(this.Program); }
        }
    }
}
