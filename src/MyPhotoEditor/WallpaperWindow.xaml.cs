/*
 * Sets the bitmap passed to the constructor as the desktop wallpaper, with a chosen position and
 * desktop background colour, and can restore the settings read when the window loaded.
 * Window_Loaded reads the current wallpaper path, tile, style and background colour from the
 * current user's registry. It preselects the matching radio button and colour, and saves the
 * bitmap as a preview BMP in a folder under the roaming application data folder. Preview applies
 * that file; OK saves a separate final BMP, applies it and deletes the preview; Cancel restores
 * the saved settings if anything was applied. Any failure sets the thread-static isErrorOccured,
 * after which the buttons report an error, restore the earlier settings and close.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.IO;
using Microsoft.Win32;
using System.Windows.Input;

namespace MyPhotoEditor
{
	/// <summary>
	/// WallpaperWindow.xaml の相互作用ロジック
	/// </summary>
    public partial class WallpaperWindow : Window
    {
        /// <summary>
        /// Messages used by the hook to disable the system Close command, as in the dialog above.
        /// </summary>
        private const int WM_SHOWWINDOW = 0x0018;    //ウィンドウ表示
        private const int WM_SYSCOMMAND = 0x0112;    //システムコマンド
        /// <summary>
        /// The system colour index of the desktop background, passed to SetSysColors through
        /// intArrayElements.
        /// </summary>
        private const int COLOR_DESKTOP = 1;         //デスクトップの色要素

        /// <summary>
        /// Registry paths under HKEY_CURRENT_USER that hold the wallpaper settings and the system
        /// colours.
        /// </summary>
        private string strRootKeyDesktop = @"Control Panel\Desktop";
        private string strRootKeyColors = @"Control Panel\Colors";

        private BitmapSource writeableBmpWallpaper = null;    //壁紙を登録するためのサムネイル
        private string strFolderPathWallpaper = "";    //壁紙データの格納先フォルダのパス
        private string strFileNamePreviewWallpaper = "";    //プレビュー用壁紙データのファイル名
        private string strFileNameWallpaper = "";           //確定壁紙データのファイル名
        private string strFileNamePreWallpaper = "";        //設定されていた現在の壁紙データのパス
        /// <summary>
        /// Fallbacks used when the registry has no tile or style value; tile 0 with style 2 selects
        /// the Fit option.
        /// </summary>
        private int intPreTileWallpaper = 0;        //設定されていた現在の壁紙データの状態を保存する。
        private int intPreWallpaperstyle = 2;       //設定されていた現在の壁紙データの状態を保存する。
        /// <summary>
        /// Default "R G B" text built from the current desktop colour. It is used when the registry
        /// has no Background value, and resetWallpaper writes it back.
        /// </summary>
        private string strPreBackgroundColor = System.Windows.SystemColors.DesktopColor.R.ToString() + " " + System.Windows.SystemColors.DesktopColor.G.ToString() + " " + System.Windows.SystemColors.DesktopColor.B.ToString();  //設定されていた現在のバックグラウンドカラーを保存する。
        private System.Windows.Media.Color colorPreBackgroundColor = System.Windows.SystemColors.DesktopColor;    //設定されていた現在のバックグラウンドカラーを保存する。

        /// <summary>
        /// A one-element array, because SetSysColors takes parallel arrays of colour indices and
        /// colour values.
        /// </summary>
        private int[] intArrayElements = { COLOR_DESKTOP };    //色設定に対する変更が格納されている配列を初期化する。

        /// <summary>
        /// Static and per thread, so the static registry helpers can report failures. Each
        /// constructor clears both flags, because otherwise an earlier window on the same thread
        /// would leave them set.
        /// </summary>
        [ThreadStatic]
        private static bool isWallpaperChanged;    //壁紙を変更する操作がされたかどうか
        [ThreadStatic]
        private static bool isErrorOccured;    //壁紙に関連する動作中にエラーが発生したかどうか
        private HwndSource hwndSource = null;    //ウィンドウハンドル

        //ウィンドウ初期化開始
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            if (hwndSource != null) hwndSource.AddHook(hwndSourceHook);
        }

        private IntPtr hwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                //ウィンドウ表示時・・・
                case WM_SHOWWINDOW:
                    IntPtr hMenu = Win32API.GetSystemMenu(hwnd, false);

                    if (hMenu != IntPtr.Zero)
                    {
                        //「閉じる」ボタンの無効化
                        Win32API.EnableMenuItem(hMenu, Win32API.SC_CLOSE, Win32API.MF_BYCOMMAND | Win32API.MF_GRAYED);
                    }
                    break;

                //システムコマンドが発生した場合、そのコマンドが「閉じる」であれば無効化する
                case WM_SYSCOMMAND:
                    if ((wParam.ToInt32() & 0xFFF0) == Win32API.SC_CLOSE)
                    {
                        handled = true;
                    }
                    break;

                default:
                    break;
            }

            return IntPtr.Zero;
        }

        public WallpaperWindow(BitmapSource bmp)
        {
            writeableBmpWallpaper = bmp;

            isWallpaperChanged = false;
            isErrorOccured = false;

            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The file names are relative to this folder, and setWallpaper joins them into the
            // full path handed to the system.
            strFolderPathWallpaper = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Fujitsu\MyPhotoEditor";
            strFileNameWallpaper = "wallpaper.bmp";
            strFileNamePreviewWallpaper = "preview_wallpaper.bmp";

            // Each read falls back to the field's current value when the key or value is missing.
            // Convert.ToInt32 also accepts the decimal text that setRegistryValue stores.
            strFileNamePreWallpaper = getRegistryValue(strRootKeyDesktop, "Wallpaper", strFileNamePreWallpaper) as string;
            intPreTileWallpaper = Convert.ToInt32(getRegistryValue(strRootKeyDesktop, "TileWallpaper", intPreTileWallpaper));
            intPreWallpaperstyle = Convert.ToInt32(getRegistryValue(strRootKeyDesktop, "Wallpaperstyle", intPreWallpaperstyle));
            strPreBackgroundColor = getRegistryValue(strRootKeyColors, "Background", strPreBackgroundColor) as string;

            // Tile 0 with a style other than 2 is Center, tile 1 is Tile, otherwise style 2 is Fit
            // and anything else Center. Example: tile 0 with style 2 fails the first two tests and
            // selects Fit.
            if (intPreTileWallpaper == 0 && intPreWallpaperstyle != 2)
            {
                radioButtonPositionCenter.IsChecked = true;
            }
            else if (intPreTileWallpaper == 1)
            {
                radioButtonPositionTile.IsChecked = true;
            }
            else if (intPreWallpaperstyle == 2)
            {
                radioButtonPositionFit.IsChecked = true;
            }
            else
            {
                radioButtonPositionCenter.IsChecked = true;
            }

            string[] arr = { "", "", "" };
            byte[] num = new byte[] { 0, 0, 0 };

            // The saved colour is decimal "R G B" text, and only exactly three fields are parsed;
            // "58 110 165" gives RGB(58, 110, 165). Any other shape uses the system desktop
            // colour.
            arr = strPreBackgroundColor.Split(' ');
            if (arr.Length == 3)
            {
                for (int i = 0; i < arr.Length; i++)
                {
                    num[i] = Convert.ToByte(arr[i]);
                }

                colorPreBackgroundColor = System.Windows.Media.Color.FromRgb(num[0], num[1], num[2]);
            }
            else
            {
                colorPreBackgroundColor = System.Windows.SystemColors.DesktopColor;
            }

            // The rectangle's brush holds the user's colour choice, and setWallpaper reads it back
            // from there.
            recBackgroundColor.Fill = new SolidColorBrush(colorPreBackgroundColor);

            // Skipped if a registry read already failed; the later steps run only while no error
            // has been recorded.
            if (isErrorOccured == false && Directory.Exists(strFolderPathWallpaper) == false)
            {
                //保存先がなければ作成する。
                try
                {
                    Directory.CreateDirectory(strFolderPathWallpaper);
                }
                catch
                {
                    isErrorOccured = true;
                }
            }

            if (isErrorOccured == false)
            {
                //画像保存ストリーム
                FileStream f = null;
                // The preview BMP is written now so that Preview can apply it without re-encoding.
                // The stream is closed after the try whether or not encoding succeeded.
                try
                {
                    f = File.Create(strFolderPathWallpaper + @"\" + strFileNamePreviewWallpaper);
                    BmpBitmapEncoder bmpEncoder = new BmpBitmapEncoder();
                    bmpEncoder.Frames.Add(BitmapFrame.Create(writeableBmpWallpaper));
                    bmpEncoder.Save(f);
                }
                catch
                {
                    isErrorOccured = true;
                }
                if (f != null) f.Close();
            }
        }

        private void buttonSetBackgroundColor_Click(object sender, RoutedEventArgs e)
        {
            // The Windows Forms dialog returns a System.Drawing colour, which is copied channel by
            // channel into a WPF colour.
            System.Windows.Forms.ColorDialog colorDialog = new System.Windows.Forms.ColorDialog();
            if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                System.Windows.Media.Color selectedColor = System.Windows.Media.Color.FromArgb(colorDialog.Color.A, colorDialog.Color.R, colorDialog.Color.G, colorDialog.Color.B);
                recBackgroundColor.Fill = new SolidColorBrush(selectedColor);
            }
        }

        /// <summary>
        /// A successful preview leaves the window open so the user can still confirm or cancel;
        /// after an error the earlier settings are restored and the window closes.
        /// </summary>
        private void buttonPreview_Click(object sender, RoutedEventArgs e)
        {
            // setWallpaper returns true even when a registry write inside it fails, because those
            // failures only set isErrorOccured. The flag is therefore checked again below.
            if (isErrorOccured == false && setWallpaper(strFileNamePreviewWallpaper) == false)
            {
                isErrorOccured = true;
            }

            //エラー識別 = 真であれば直前状態へ戻す。
            if (isErrorOccured == true)
            {
                MessageBox.Show(Properties.Resources.MessageBoxWallpaperErrorValue, Properties.Resources.MessageBoxWallpaperErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                resetWallpaper();
                Close();
            }
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (isErrorOccured == false)
            {
                //画像保存ストリーム
                FileStream f = null;
                // The final image goes to its own file so that the applied wallpaper does not
                // depend on the preview file, which is deleted afterwards.
                try
                {
                    f = File.Create(strFolderPathWallpaper + @"\" + strFileNameWallpaper);
                    BmpBitmapEncoder bmpEncoder = new BmpBitmapEncoder();
                    bmpEncoder.Frames.Add(BitmapFrame.Create(writeableBmpWallpaper));
                    bmpEncoder.Save(f);
                }
                catch
                {
                    isErrorOccured = true;
                }
                if (f != null) f.Close();

                // Runs even if saving set the error flag; the check below then restores the
                // previous settings.
                if (setWallpaper(strFileNameWallpaper) == false)
                {
                    isErrorOccured = true;
                }

                // A failed deletion is ignored and does not count as an error.
                try
                {
                    File.Delete(strFolderPathWallpaper + @"\" + strFileNamePreviewWallpaper);
                }
                catch
                { }
            }

            //エラー識別 = 真であれば直前状態へ戻す。
            if (isErrorOccured == true)
            {
                MessageBox.Show(Properties.Resources.MessageBoxWallpaperErrorValue, Properties.Resources.MessageBoxWallpaperErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                resetWallpaper();
            }

            // The window closes in both the success and the error case.
            Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Restores only if Preview or OK applied something; otherwise the desktop was never
            // changed. The preview file is removed either way, and failures are ignored.
            if (isWallpaperChanged == true)
            {
                resetWallpaper();
            }

            try
            {
                File.Delete(strFolderPathWallpaper + @"\" + strFileNamePreviewWallpaper);
            }
            catch
            { }

            Close();
        }

        /// <summary>
        /// Returns defaultValue when the key or value is missing, or when reading throws, in which
        /// case it also sets isErrorOccured. The key is closed after the try in every case.
        /// </summary>
        private static object getRegistryValue(string rootKey, string valueName, object defaultValue)
        {
            RegistryKey key = null;
            object value = defaultValue;

            try
            {
                key = Registry.CurrentUser.OpenSubKey(rootKey);
                if (key != null)
                {
                    value = key.GetValue(valueName, defaultValue);
                }
            }
            catch
            {
                isErrorOccured = true;
            }

            if (key != null)
            {
                key.Close();
            }

            return value;
        }

        /// <summary>
        /// CreateSubKey opens the key for writing and creates it if absent. With
        /// RegistryValueKind.String, integers are stored as decimal text, which Window_Loaded can
        /// read back. Failures set isErrorOccured instead of throwing.
        /// </summary>
        private static void setRegistryValue(string rootKey, string valueName, object value, RegistryValueKind kind)
        {
            RegistryKey key = null;
            try
            {
                key = Registry.CurrentUser.CreateSubKey(rootKey);
                if (key != null)
                {
                    key.SetValue(valueName, value, kind);
                }
            }
            catch
            {
                isErrorOccured = true;
            }

            if (key != null)
            {
                key.Close();
            }
        }

        /// <summary>
        /// Writes position and colour to the registry, changes the live desktop colour and applies
        /// the file as wallpaper, under a wait cursor that is restored before returning. Returns
        /// false only if something outside the registry helpers throws.
        /// </summary>
        private bool setWallpaper(string fileName)
        {
            bool b = false;
            
            Cursor cursor = this.Cursor;
            this.Cursor = Cursors.Wait;

            // Set before any change, so Cancel restores the old settings even if this call fails
            // partway.
            isWallpaperChanged = true;

            // When no position button is checked, the tile and style values are left as they were.
            try
            {
                //設定情報を格納する。
                if (radioButtonPositionCenter.IsChecked == true)
                {
                    setRegistryValue(strRootKeyDesktop, "TileWallpaper", 0, RegistryValueKind.String);
                    setRegistryValue(strRootKeyDesktop, "Wallpaperstyle", 0, RegistryValueKind.String);
                }
                else
                {
                    if (radioButtonPositionTile.IsChecked == true)
                    {
                        setRegistryValue(strRootKeyDesktop, "TileWallpaper", 1, RegistryValueKind.String);
                        setRegistryValue(strRootKeyDesktop, "Wallpaperstyle", 0, RegistryValueKind.String);
                    }
                    else
                    {
                        if (radioButtonPositionFit.IsChecked == true)
                        {
                            setRegistryValue(strRootKeyDesktop, "TileWallpaper", 0, RegistryValueKind.String);
                            setRegistryValue(strRootKeyDesktop, "Wallpaperstyle", 2, RegistryValueKind.String);
                        }
                    }
                }

                //色選択情報を格納する。
                SolidColorBrush brush = (SolidColorBrush)recBackgroundColor.Fill;
                // Written as "R G B", the three fields that Window_Loaded reads back.
                setRegistryValue(strRootKeyColors, "Background", brush.Color.R.ToString() + " " + brush.Color.G.ToString() + " " + brush.Color.B.ToString(), RegistryValueKind.String);

                //色の変換を行う。
                System.Drawing.Color color = System.Drawing.Color.FromArgb(brush.Color.A, brush.Color.R, brush.Color.G, brush.Color.B);
                // ToWin32 packs the colour as 0x00BBGGRR and drops alpha; R 0x10, G 0x20, B 0x30
                // becomes 0x00302010.
                int[] intArrayColor = { System.Drawing.ColorTranslator.ToWin32(color) };
                // SetSysColors changes the desktop colour for the running session.
                // SystemParametersInfo then applies the file: SPIF_UPDATEINIFILE saves the path to
                // the user profile and SPIF_SENDCHANGE notifies other windows.
                Win32API.SetSysColors(1, intArrayElements, intArrayColor);

                //壁紙を確定する。
                Win32API.SystemParametersInfo(Win32API.SPI_SETDESKWALLPAPER, 0, strFolderPathWallpaper + @"\" + fileName, Win32API.SPIF_UPDATEINIFILE | Win32API.SPIF_SENDCHANGE);

                b = true;
            }
            catch
            {
                b = false;
            }   

            this.Cursor = cursor;

            return b;
        }

        /// <summary>
        /// Writes back the values captured in Window_Loaded, including the previous wallpaper path,
        /// which setWallpaper never writes directly. It then reapplies the earlier colour and
        /// wallpaper with the same system calls.
        /// </summary>
        private bool resetWallpaper()
        {
            bool b = false;

            Cursor cursor = this.Cursor;
            this.Cursor = Cursors.Wait;

            try
            {
                setRegistryValue(strRootKeyDesktop, "Wallpaper", strFileNamePreWallpaper, RegistryValueKind.String);
                setRegistryValue(strRootKeyDesktop, "TileWallpaper", intPreTileWallpaper, RegistryValueKind.String);
                setRegistryValue(strRootKeyDesktop, "Wallpaperstyle", intPreWallpaperstyle, RegistryValueKind.String);
                setRegistryValue(strRootKeyColors, "Background", strPreBackgroundColor, RegistryValueKind.String);

                //色の変換を行う。
                System.Drawing.Color color = System.Drawing.Color.FromArgb(colorPreBackgroundColor.A, colorPreBackgroundColor.R, colorPreBackgroundColor.G, colorPreBackgroundColor.B);
                int[] intArrayColor = { System.Drawing.ColorTranslator.ToWin32(color) };
                // colorPreBackgroundColor was parsed from strPreBackgroundColor, so the live
                // colour matches the registry text restored above.
                Win32API.SetSysColors(1, intArrayElements, intArrayColor);

                //壁紙を確定する。
                Win32API.SystemParametersInfo(Win32API.SPI_SETDESKWALLPAPER, 0, strFileNamePreWallpaper, Win32API.SPIF_UPDATEINIFILE | Win32API.SPIF_SENDCHANGE);

                b = true;
            }
            catch
            {
                b = false;
            }   

            this.Cursor = cursor;

            return b;
        }
    }
}
