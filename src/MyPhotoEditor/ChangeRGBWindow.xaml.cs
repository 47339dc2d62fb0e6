/*
 * Shows a scaled, orientation-corrected preview of a bitmap and lets the user adjust its blue,
 * green and red channels with three sliders. The chosen values go back through an array supplied
 * by the caller. The constructor renders the thumbnail and stores its untouched pixels in
 * arrPixelDataBase, and only then turns on value handling. Each slider change, or the end of a
 * drag, recomputes one channel of the preview from that stored copy and updates the percentage
 * text for that slider. OK writes the slider values into the caller's array and Cancel writes
 * zeros; the system Close command is blocked, so one of these two buttons ends the dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using System.Drawing;

namespace MyPhotoEditor
{
	/// <summary>
	/// ChangeRGBWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class ChangeRGBWindow : Window
    {
        /// <summary>
        /// Messages watched by the hook: WM_SHOWWINDOW is used to grey out Close in the system
        /// menu, and WM_SYSCOMMAND is where a close request arrives.
        /// </summary>
        private const int WM_SHOWWINDOW = 0x0018;    //ウィンドウ表示
        private const int WM_SYSCOMMAND = 0x0112;    //システムコマンド

        /// <summary>
        /// Byte offsets inside one 4-byte Pbgra32 pixel. They are also the indices into
        /// arrDeltaRGB, so the caller's array is ordered blue, green, red.
        /// </summary>
        private const int COLOR_CHANNEL_BYTE_OF_BLUE = 0;     //ブルーのチャンネル
        private const int COLOR_CHANNEL_BYTE_OF_GREEN = 1;    //グリーンのチャンネル
        private const int COLOR_CHANNEL_BYTE_OF_RED = 2;      //レッドのチャンネル

        private HwndSource hwndSource = null;    //ウィンドウハンドル

        private WriteableBitmap writeableBmpPreview = null;  //WriteableBitmap

        /// <summary>
        /// The caller's array, kept by reference so that buttonOK_Click and buttonCancel_Click
        /// write results straight into it; it needs at least three elements.
        /// </summary>
        private double[] arrDeltaRGB;    //配列のポインタ
        /// <summary>
        /// Unmodified preview pixels, captured once in the constructor. Each recomputation starts
        /// from these, so repeated slider moves do not compound. Being static, it is shared by all
        /// instances and replaced by each new window.
        /// </summary>
        public static byte[] arrPixelDataBase;    //オリジナルのプレビュー画像
        /// <summary>
        /// False while a thumb is dragged, so ValueChanged does not redraw for every step. As a
        /// field it also starts false, which stops ValueChanged from touching the unbuilt preview
        /// while InitializeComponent sets the initial slider values.
        /// </summary>
        private bool canChangeValue;    //入力できるかどうか

        //ウィンドウ初期化開始
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // The hook needs the Win32 handle, which exists only once the source is initialized,
            // so it is attached here rather than in the constructor.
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
                    // The low four bits of a system command are masked off before comparing with
                    // SC_CLOSE. Setting handled stops the close request, whether it comes from the
                    // title bar button or from Alt+F4.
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

        public ChangeRGBWindow(WriteableBitmap bmp, Int16 orientation, ref double[] arr)
        {
            InitializeComponent();

            //ビデオカードへアクセスするための "Graphicsオブジェクト" を取得する。
            Graphics hdc = Graphics.FromHwnd(new WindowInteropHelper(this).Handle);

            // Scale factors that fit the bitmap within the preview's maximum size. Example:
            // MaxWidth 400, MaxHeight 300 and an 800 by 400 bitmap give 0.5 and 0.75.
            double fRatio = imagePreview.MaxWidth / bmp.PixelWidth;
            double fCompareHRatio = imagePreview.MaxHeight / bmp.PixelHeight;

            //プレビュー画像表記の大きさを決めるための比率を求める。
            fRatio = Math.Min(fRatio, fCompareHRatio);
            // Both factors now hold the smaller value, so the aspect ratio is kept. In the example
            // above both become 0.5 and the thumbnail is 400 by 200 pixels.
            fCompareHRatio = Math.Min(fRatio, fCompareHRatio);

            //サムネイル作成
            DrawingVisual drawVisual = new DrawingVisual();
            DrawingContext drawContext = drawVisual.RenderOpen();

            // The rectangle is in device-independent units, so it is scaled by 96 / DPI to cover
            // exactly the render target's pixels at the window's DPI.
            drawContext.DrawImage(bmp, new Rect(0, 0, (int)(bmp.PixelWidth * fRatio) * 96.0 / hdc.DpiX, (int)(bmp.PixelHeight * fCompareHRatio) * 96.0 / hdc.DpiY));
            drawContext.Close();

            // The render target has the truncated pixel size the drawn rectangle covers. It uses
            // the window's DPI and Pbgra32, so each pixel is 4 bytes in B, G, R, A order. The
            // channel constants rely on that order.
            RenderTargetBitmap rtBmp = new RenderTargetBitmap((int)(bmp.PixelWidth * fRatio), (int)(bmp.PixelHeight * fCompareHRatio), hdc.DpiX, hdc.DpiY, PixelFormats.Pbgra32);
            // The Graphics object is needed only for its DPI values, so it is released before
            // rendering.
            hdc.Dispose();
            rtBmp.Render(drawVisual);

            // Wrapping the render in a WriteableBitmap lets SetPreviewImage overwrite its pixels
            // in place, which updates imagePreview directly.
            writeableBmpPreview = new WriteableBitmap(BitmapFrame.Create(rtBmp));

            imagePreview.Source = writeableBmpPreview;

            //プレビュー画像回転の準備
            ScaleTransform scaleTransform = new ScaleTransform(1, 1);
            // The group applies the mirror before the rotation, which matches the "mirror, then
            // rotate" cases below. Only the transform changes; the pixel bytes stay unrotated, so
            // channel edits are unaffected.
            scaleTransform.CenterX = gridPreviewArea.Width / 2;
            scaleTransform.CenterY = gridPreviewArea.Height / 2;

            RotateTransform rotateTransform = new RotateTransform(0);
            rotateTransform.CenterX = gridPreviewArea.Width / 2;
            rotateTransform.CenterY = gridPreviewArea.Height / 2;

            TransformGroup transformGroup = new TransformGroup();
            transformGroup.Children.Add(scaleTransform);
            transformGroup.Children.Add(rotateTransform);

            imagePreview.LayoutTransform = transformGroup;

            // Codes outside 1 to 8 are treated as 1, so the preview is shown as is.
            if (orientation < 1 || orientation > 8)
            {
                orientation = 1;
            }

            switch (orientation)
            {
                case 1:
                    //不動
                    break;

                case 2:
                    //左右反転
                    scaleTransform.ScaleX = -1;
                    break;

                case 3:
                    //180度回転
                    rotateTransform.Angle = 180;
                    break;

                case 4:
                    //左右反転後に180度回転
                    scaleTransform.ScaleX = -1;
                    rotateTransform.Angle = 180;
                    break;

                case 5:
                    //左右反転後に270度回転
                    scaleTransform.ScaleX = -1;
                    rotateTransform.Angle = 270;
                    break;

                case 6:
                    //90度回転
                    rotateTransform.Angle = 90;
                    break;

                case 7:
                    //左右反転後に90度回転
                    scaleTransform.ScaleX = -1;
                    rotateTransform.Angle = 90;
                    break;

                case 8:
                    //270度回転
                    rotateTransform.Angle = 270;
                    break;
            }

            //色情報をプレビュー用書式で作る。
            int colorChannel = (writeableBmpPreview.Format.BitsPerPixel + 7) / 8;
            // (BitsPerPixel + 7) / 8 rounds up to whole bytes, giving 4 for Pbgra32. The stride
            // has no row padding, so a 400-pixel-wide preview gives 1600 bytes per row.
            // Int32Rect.Empty copies the whole bitmap.
            int stride = colorChannel * writeableBmpPreview.PixelWidth;
            arrPixelDataBase = new byte[writeableBmpPreview.PixelHeight * stride];
            writeableBmpPreview.CopyPixels(Int32Rect.Empty, arrPixelDataBase, stride, 0);

            arrDeltaRGB = arr;

            // Turning on value handling last ensures the preview and the stored copy exist before
            // any slider event redraws.
            canChangeValue = true;
        }

        /// <summary>
        /// The raw slider values are returned, so the caller gets the same numbers the preview used
        /// for each channel.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            //値を明度（ブルー）に渡す。
            arrDeltaRGB[COLOR_CHANNEL_BYTE_OF_BLUE] = sliderColorPhaseBlue.Value;

            //値を明度（グリーン）に渡す。
            arrDeltaRGB[COLOR_CHANNEL_BYTE_OF_GREEN] = sliderColorPhaseGreen.Value;

            //値を明度（レッド）に渡す。
            arrDeltaRGB[COLOR_CHANNEL_BYTE_OF_RED] = sliderColorPhaseRed.Value;

            DialogResult = true;
            Close();
        }

        /// <summary>
        /// All three entries are reset to zero rather than left as they were, so the caller sees no
        /// adjustment.
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            //ゼロを明度（ブルー）に渡す。
            arrDeltaRGB[COLOR_CHANNEL_BYTE_OF_BLUE] = 0.0;

            //ゼロを明度（グリーン）に渡す。
            arrDeltaRGB[COLOR_CHANNEL_BYTE_OF_GREEN] = 0.0;

            //ゼロを明度（レッド）に渡す。
            arrDeltaRGB[COLOR_CHANNEL_BYTE_OF_RED] = 0.0;

            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Converts the thumb's pixel movement into a slider value: the value range divided by the
        /// width gives the value per pixel. Example: a range of -1 to 1 on a 200-pixel slider is
        /// 0.01 per pixel, so a 30-pixel drag adds 0.3.
        /// </summary>
        private void slider_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Slider slider = (Slider)sender;

            double dResult = 1.0;
            double dValue = 0.0;

            //値がスライダーの移動と同期するように連動させる。
            if (Orientation.Horizontal == slider.Orientation)
            {
                dValue = (slider.Maximum - slider.Minimum) / slider.Width * e.HorizontalChange;
            }
            else if (Orientation.Vertical == slider.Orientation)
            {
                dValue = (slider.Maximum - slider.Minimum) / slider.Width * e.VerticalChange;
            }

            // The sum is clamped to the slider range. Assigning Value during a drag raises
            // ValueChanged while canChangeValue is false, so only the thumb moves; the redraw
            // happens once in DragCompleted.
            dResult = slider.Value + dValue;

            //スライダーの最小値より小さいときは最小値に設定する。
            if (dResult < slider.Minimum)
            {
                dResult = slider.Minimum;
            }

            //スライダーの最大値よりも大きいときは最大値に設定する。
            if (dResult > slider.Maximum)
            {
                dResult = slider.Maximum;
            }

            //スライダーの調整完了し、変更された値を渡す。
            slider.Value = dResult;
        }

        //値が変更された場合の処理
        private void sliderColorPhase_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Clicks on the track and keyboard changes arrive with the flag true and redraw at
            // once.
            if (canChangeValue == true)
            {
                Slider slider = (Slider)sender;
                string strChg = slider.Name;
                // Stays at the blue channel (0) when the sender matches none of the three slider
                // names.
                int intColor = 0;

                //オブジェクトによってチャンネルを判断する。
                if (strChg == sliderColorPhaseRed.Name)
                {
                    intColor = COLOR_CHANNEL_BYTE_OF_RED;
                }
                else if (strChg == sliderColorPhaseGreen.Name)
                {
                    intColor = COLOR_CHANNEL_BYTE_OF_GREEN;
                }
                else if (strChg == sliderColorPhaseBlue.Name)
                {
                    intColor = COLOR_CHANNEL_BYTE_OF_BLUE;
                }

                //プレビュー用画像と明度の値を表示部に表示するために渡す。
                SetChangeValueDisplay(intColor, slider.Value);
                SetPreviewImage(intColor, slider.Value);
            }
        }

        //スライド開始
        //（ドラッグ操作による変更のために値変更できないようにしている）
        private void sliderColorPhase_DragStarted(object sender, DragStartedEventArgs e)
        {
            canChangeValue = false;
        }

        //スライド完了
        //（ドラッグ操作による変更のために値変更できないようにしている）
        private void sliderColorPhase_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Turns value handling back on, then redraws once with the final value, because
            // changes made during the drag were skipped.
            canChangeValue = true;

            Slider slider = (Slider)sender;
            string strSld = slider.Name;
            int intColor = 0;

            //オブジェクトによってチャンネルを判断する。
            if (strSld == sliderColorPhaseRed.Name)
            {
                intColor = COLOR_CHANNEL_BYTE_OF_RED;
            }
            else if (strSld == sliderColorPhaseGreen.Name)
            {
                intColor = COLOR_CHANNEL_BYTE_OF_GREEN;
            }
            else if (strSld == sliderColorPhaseBlue.Name)
            {
                intColor = COLOR_CHANNEL_BYTE_OF_BLUE;
            }

            //プレビュー用画像と明度の値を表示部に表示するために渡す。
            SetChangeValueDisplay(intColor, slider.Value);
            SetPreviewImage(intColor, slider.Value);
        }

        //プレビュー画像
        private void SetPreviewImage(int c, double value)
        {
            // Starts from the current preview pixels, so the other two channels keep whatever
            // adjustment earlier calls applied. Only channel c is recalculated from the stored
            // copy; i advances one pixel at a time and alpha is never written.
            int colorChannel = (writeableBmpPreview.Format.BitsPerPixel + 7) / 8;
            int stride = colorChannel * writeableBmpPreview.PixelWidth;
            byte[] arrPixelData = new byte[writeableBmpPreview.PixelHeight * stride];
            writeableBmpPreview.CopyPixels(Int32Rect.Empty, arrPixelData, stride, 0);

            //1ピクセル毎の処理
            for (int i = 0; i < writeableBmpPreview.PixelHeight * stride; i += colorChannel)
            {
                // A positive value moves the channel toward 255 by that fraction of the headroom;
                // a negative one moves it toward 0 by that fraction of the current level. The cast
                // truncates. Example: base 100 with 0.5 gives 100 + 155 × 0.5 = 177.5, stored as
                // 177; with -0.5 it gives 100 − 50 = 50. Values from -1 to 1 keep results within 0
                // to 255.
                if (value >= 0.0)
                {
                    arrPixelData[i + c] = (byte)(arrPixelDataBase[i + c] + ((255.0 - arrPixelDataBase[i + c]) * value));
                }
                else
                {
                    arrPixelData[i + c] = (byte)(arrPixelDataBase[i + c] + ((arrPixelDataBase[i + c] - 0) * value));
                }
            }

            //プレビューイメージに反映
            writeableBmpPreview.WritePixels(new Int32Rect(0, 0, writeableBmpPreview.PixelWidth, writeableBmpPreview.PixelHeight), arrPixelData, stride, 0, 0);
        }

        //スライダー下にある明度の数値に渡す。
        private void SetChangeValueDisplay(int c, double value)
        {
            // Shows a truncated percentage, with a plus sign for zero and above. For example,
            // 0.257 shows "+25%" and -0.257 shows "-25%". A channel index that matches none of the
            // three changes no text.
            int intResult = (int)(value * 100.0);

            if (c == COLOR_CHANNEL_BYTE_OF_BLUE)
            {
                if (intResult >= 0)
                {
                    textBlockBlueValue.Text = "+" + intResult.ToString() + "%";
                }
                else
                {
                    textBlockBlueValue.Text = intResult.ToString() + "%";
                }
            }
            else if (c == COLOR_CHANNEL_BYTE_OF_GREEN)
            {
                if (intResult >= 0)
                {
                    textBlockGreenValue.Text = "+" + intResult.ToString() + "%";
                }
                else
                {
                    textBlockGreenValue.Text = intResult.ToString() + "%";
                }
            }
            else if (c == COLOR_CHANNEL_BYTE_OF_RED)
            {
                if (intResult >= 0)
                {
                    textBlockRedValue.Text = "+" + intResult.ToString() + "%";
                }
                else
                {
                    textBlockRedValue.Text = intResult.ToString() + "%";
                }
            }

        }
    }
}
