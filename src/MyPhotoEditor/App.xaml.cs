using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;

using Com.Pelvitia.PC.MyPhotoViewer.Core;

namespace MyPhotoEditor
{
    /// <summary>
    /// App.xaml の相互作用ロジック。写真を一枚開き、MainWindow が求める前後の写真や他のプログラムを開く
    /// </summary>
    public partial class App : Application
    {
        // SetImageInfo が扱う画像の拡張子
        private static readonly string[] arrPictureExtensions = { ".jpg", ".jpeg", ".gif", ".png", ".bmp" };

        private MainWindow mainWindow;

        // 起動時：第一引数の写真を開く
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            if (e.Args.Length == 0)
            {
                MessageBox.Show(MyPhotoEditor.Properties.Resources.MessageBoxReadFileErrorValue, MyPhotoEditor.Properties.Resources.MessageBoxReadFileErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                this.Shutdown();
                return;
            }

            // SaveImage builds a Uri from the path, which needs it absolute.
            this.mainWindow = new MainWindow(new FileData(Path.GetFullPath(e.Args[0])), false);
            this.mainWindow.handlerFileDataChange += new FileDataChangeEventHandler(mainWindow_handlerFileDataChange);
            this.mainWindow.handlerLaunchOtherProcess += new LaunchOtherProcessEventHandler(mainWindow_handlerLaunchOtherProcess);
            SetBackAndNextButton();
            this.mainWindow.Show();
        }

        // 保存した写真、前・次の写真を開く
        private void mainWindow_handlerFileDataChange(object sender, FileDataChangeEventArgs e)
        {
            string strOpenPath = e.FileName;
            if (e.Relation == Relation.Left)
            {
                strOpenPath = FindNeighbourPicture(e.FileName, -1);
            }
            else if (e.Relation == Relation.Right)
            {
                strOpenPath = FindNeighbourPicture(e.FileName, 1);
                // Delete raises Right for the file it has just removed: with no later picture the
                // one before opens, and with none left the editor closes.
                if (strOpenPath == null && !File.Exists(e.FileName))
                {
                    strOpenPath = FindNeighbourPicture(e.FileName, -1);
                    if (strOpenPath == null)
                    {
                        this.mainWindow.Close();
                        return;
                    }
                }
            }

            if (strOpenPath != null)
            {
                // Asks about unsaved changes itself, and may keep the current picture.
                this.mainWindow.SetEditedFileData(new FileData(strOpenPath));
            }
            SetBackAndNextButton();
        }

        // 他のプログラムを起動する
        private void mainWindow_handlerLaunchOtherProcess(object sender, LaunchOtherProcessEventArgs e)
        {
            PhotoApplication photoApplication = null;
            switch (e.Process)
            {
                case Processes.SaveToCD:
                    photoApplication = PhotoApplicationDefinition.Default.SaveApplication;
                    break;
                case Processes.AttachToMail:
                    photoApplication = PhotoApplicationDefinition.Default.MailApplication;
                    break;
                case Processes.Print:
                    photoApplication = PhotoApplicationDefinition.Default.PrintApplication;
                    break;
                case Processes.LinkToOtherSoftwares:
                    // Windows の「プログラムから開く」ダイアログ
                    Process.Start("rundll32.exe", "shell32.dll,OpenAs_RunDLL " + e.FileName);
                    return;
                case Processes.Slideshow:
                    // Stand-in for the viewer's slideshow: the program Windows has for the file.
                    Process.Start(e.FileName);
                    return;
            }
            Process.Start(photoApplication.Program, string.Format(photoApplication.Arguments, e.FileName));
        }

        // 前・次の写真がある時だけボタンを有効にする
        private void SetBackAndNextButton()
        {
            string strPath = this.mainWindow.GetEditedFileData().Path;
            this.mainWindow.SetBackButtonIsEnabled(FindNeighbourPicture(strPath, -1) != null);
            this.mainWindow.SetNextButtonIsEnabled(FindNeighbourPicture(strPath, 1) != null);
        }

        /// <summary>
        /// The picture just before (iDirection -1) or after (1) the file among the pictures in its
        /// folder, ordered by name; null when there is none. The file itself need not exist.
        /// </summary>
        private static string FindNeighbourPicture(string strPath, int iDirection)
        {
            string strFolder = Path.GetDirectoryName(strPath);
            string strName = Path.GetFileName(strPath);
            string strFound = null;
            // A start with a path in a missing folder has been reported by MainWindow already.
            if (!Directory.Exists(strFolder))
            {
                return null;
            }
            foreach (string strFile in Directory.GetFiles(strFolder))
            {
                if (!arrPictureExtensions.Contains(Path.GetExtension(strFile).ToLower()))
                {
                    continue;
                }
                string strFileName = Path.GetFileName(strFile);
                if (string.Compare(strFileName, strName, StringComparison.OrdinalIgnoreCase) * iDirection > 0
                    && (strFound == null || string.Compare(strFileName, Path.GetFileName(strFound), StringComparison.OrdinalIgnoreCase) * iDirection < 0))
                {
                    strFound = strFile;
                }
            }
            return strFound;
        }
    }
}
