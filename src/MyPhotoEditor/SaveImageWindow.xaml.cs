/*
 * Dialog that asks for the name under which an edited image is saved. The constructor proposes the
 * first free "name_N" beside the original file and keeps the original extension. OK builds the
 * full path, asks before overwriting an existing file, and closes with DialogResult true. Cancel
 * closes with false. A window hook disables the system Close command, so only these two buttons
 * close the dialog. FilePath returns the path built by the last OK.
 */
namespace MyPhotoEditor
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using System.IO;

    /// <summary>
    /// SaveImageWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SaveImageWindow : Window
    {     
        // ウィンドウ表示用
        HwndSource hwndSource = null;

        // ファイルのフルパスを保存
        private string strFilePath = "";

        // ファイルの拡張子を保存
        private string strFileExtension = "";

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="strBaseFileFullName"></param>
        public SaveImageWindow(string strBaseFileFullName)
        {
            InitializeComponent();

            // ファイル相関の情報を取得する
            FileInfo fileInfo = new FileInfo(strBaseFileFullName);
            // The extension is kept apart and added back on OK, so the user edits only the base
            // name.
            strFileExtension = fileInfo.Extension;
            this.textBoxFolderNameValue.Text = fileInfo.DirectoryName;

            string strFileNameExceptExtension = Path.GetFileNameWithoutExtension(fileInfo.Name);

            // 修正していないファイルが存在したら、ファイル名にある番号をアップする
            int iValue = 1;
            // Counting starts at 1. With photo.jpg and photo_1.jpg present, the proposed name is
            // photo_2.
            while (File.Exists(fileInfo.Directory + @"\" + strFileNameExceptExtension + "_" + iValue.ToString() + fileInfo.Extension))
            {
                iValue++;
            }

            this.textBoxInputFileNameValue.Text = strFileNameExceptExtension + "_" + iValue.ToString();
            // Focus plus select-all means typing replaces the whole proposed name.
            this.textBoxInputFileNameValue.Focus();
            this.textBoxInputFileNameValue.SelectAll();

        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // The HwndSource exists only once the native window has been created, so the hook is
            // added here and not in the constructor.
            base.OnSourceInitialized(e);

            // ハンドルの取得
            hwndSource = (HwndSource)HwndSource.FromVisual(this);

            // フック設定
            if (null != hwndSource)
            {
                hwndSource.AddHook(this.hwndSourceHook);
            }
        }

        /// <summary>
        /// フック内容
        /// </summary>
        private IntPtr hwndSourceHook(
            IntPtr hwnd
          , int msg
          , IntPtr wParam
          , IntPtr lParam
          , ref bool handled
        )
        {
            // メッセージ処理
            switch (msg)
            {
                // WM_SHOWWINDOW
                case 0x0018:
                    {
                        // メニュー取得
                        IntPtr hMenu = Win32API.GetSystemMenu(hwnd, false);
                        // Greys out Close in the system menu each time the window is shown, which
                        // also disables the title-bar close button.
                        if (IntPtr.Zero != hMenu)
                        {
                            // 閉じるメニュー無効化
                            Win32API.EnableMenuItem(hMenu, Win32API.SC_CLOSE, Win32API.MF_GRAYED);
                        }
                        break;
                    }

                case Win32API.WM_SYSCOMMAND:
                    {
                        // The low four bits of wParam are used by the system, so they are masked
                        // off before the comparison. Marking SC_CLOSE as handled blocks closing
                        // from the system menu, from Alt+F4 and from the title bar. Close() in the
                        // button handlers sends WM_CLOSE, so the buttons still work.
                        if ((wParam.ToInt32() & 0xFFF0) == Win32API.SC_CLOSE)
                        {
                            // 閉じるメニューが選択されたときは、処理済みとして返す
                            handled = true;
                        }
                        break;
                    }

                default:
                    break;
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// 決定ボタンを押したら、ファイル保存パスを保存する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            string strEnteredFileName = this.textBoxInputFileNameValue.Text;

            // もしユーザが入力拡張しているままで、保存するので、拡張子を削除する
            string strLowerCaseFileName = strEnteredFileName.ToLower();
            // Strips the extension if the user typed it, ignoring case, but only when it sits at
            // the very end. With .jpg as the extension, photo_2.JPG becomes photo_2, while
            // photo.jpg.bak stays as entered.
            int iIndex = strLowerCaseFileName.LastIndexOf(this.strFileExtension.ToLower());
            if ((iIndex != -1) && (iIndex == (strEnteredFileName.Length - this.strFileExtension.Length)))
            {
                strEnteredFileName = strEnteredFileName.Remove(iIndex);
            }

            // 保存画像のフルパス
            strFilePath = this.textBoxFolderNameValue.Text + @"\" + strEnteredFileName + this.strFileExtension;

            // もし保存しようとしているファイルが既に存在したら、上書きするのですか
            if (File.Exists(this.strFilePath))
            {
                string strFileName = strEnteredFileName + this.strFileExtension;
                MessageBoxResult messageBoxResult = MessageBox.Show
                                                    (
                                                      strFileName + Properties.Resources.MessageBoxSaveImageInformValue,
                                                      Properties.Resources.MessageBoxSaveImageInformTitle,
                                                      MessageBoxButton.YesNo,
                                                      MessageBoxImage.Asterisk
                                                    );

                // Answering No keeps the dialog open, but strFilePath already holds the rejected
                // path. DialogResult, not FilePath, shows whether a path was confirmed.
                if (messageBoxResult == MessageBoxResult.No)
                {
                    return;
                }
            }

            DialogResult = true;
            Close();
        }

        /// <summary>
        /// キャンセルボタンを押したら、ウィンドウを閉じる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCnacel_Click(object sender, RoutedEventArgs e)
        {
            // FilePath keeps whatever an earlier OK set; it stays empty if OK was never pressed.
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// ユーザが選択したファイルパス
        /// </summary>
        public string FilePath
        {
            get { return this.strFilePath; }
        }

    }
}
