using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;

namespace MyPhotoEditor
{
    /// <summary>
    /// ChangeHSVWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ChangeHSVWindow : Window
    {
        #region "Win32 API的相关定义，用于获取窗口消息"
        private HwndSource hwndSource;

        /// <summary>
        /// The hook needs the window's HWND, which first exists when the presentation source is
        /// initialized.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            if (hwndSource != null)
            {
                hwndSource.AddHook(new HwndSourceHook(hwndSourceHook));
            }
        }

        private IntPtr hwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == 0x0018)    //WM_SHOWWINDOW
            {
                //取窗体菜单
                IntPtr hMenu = Win32API.GetSystemMenu(hwnd, false);
                if (hMenu != IntPtr.Zero)
                {
                    //让窗体菜单的关闭按钮失效
                    Win32API.EnableMenuItem(hMenu, Win32API.SC_CLOSE, Win32API.MF_BYCOMMAND | Win32API.MF_GRAYED);
                }
            }
            else if (msg == Win32API.WM_SYSCOMMAND)    //系统命令
            {
                // The low four bits of a system command's wParam are used internally by Windows,
                // so they are masked off before comparing with SC_CLOSE.
                if ((wParam.ToInt32() & 0xFFF0) == Win32API.SC_CLOSE)
                {
                    //屏蔽ALT+F4关闭窗口
                    handled = true;
                }
            }
            // Setting handled to true stops WPF passing the close command on, so the window stays
            // open; other messages flow through unchanged.
            return IntPtr.Zero;
        }
        #endregion

        WriteableBitmap writeableBmpPreview;
        double[] arrDeltaHSV;
        /// <summary>
        /// Unadjusted preview pixels. Every update recomputes from this copy so that adjustments
        /// never pile up. Being static, it is replaced whenever another instance is constructed.
        /// </summary>
        public static byte[] arrPixelDataBase;
        private bool canChangeValue;

        public ChangeHSVWindow(BitmapSource bmp, Int16 orientation, ref double[] arr)
        {
            InitializeComponent();

            System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(new WindowInteropHelper(this).Handle);

            //根据工作区的大小设置预览区的缩放比例
            double scalex = imagePreview.MaxWidth / bmp.PixelWidth;
            double scaley = imagePreview.MaxHeight / bmp.PixelHeight;
            scalex = Math.Min(scalex, scaley);
            scaley = Math.Min(scalex, scaley);

            //生成缩放后的图像
            DrawingVisual targetVisual = new DrawingVisual();
            DrawingContext targetContext = targetVisual.RenderOpen();
            // The drawing rectangle is the bitmap's truncated pixel size in device-independent
            // units, scaled by 96 / DPI, so the drawing fills the bitmap exactly at any DPI.
            targetContext.DrawImage(bmp, new Rect(0, 0, (int)(bmp.PixelWidth * scalex) * 96.0 / g.DpiX,
                (int)(bmp.PixelHeight * scaley) * 96.0 / g.DpiY));
            targetContext.Close();

            RenderTargetBitmap newbmp = new RenderTargetBitmap((int)(bmp.PixelWidth * scalex),
                (int)(bmp.PixelHeight * scaley), g.DpiX, g.DpiY,
                PixelFormats.Pbgra32);
            g.Dispose();
            newbmp.Render(targetVisual);

            //设置预览图像
            writeableBmpPreview = new WriteableBitmap(BitmapFrame.Create(newbmp));
            imagePreview.Source = writeableBmpPreview;

            //设置翻转预览图像
            ScaleTransform flipTrans = new ScaleTransform(1, 1);
            flipTrans.CenterX = gridPreviewArea.Width / 2;
            flipTrans.CenterY = gridPreviewArea.Height / 2;

            //设置旋转预览图像
            RotateTransform rotateTrans = new RotateTransform(0);
            rotateTrans.CenterX = gridPreviewArea.Width / 2;
            rotateTrans.CenterY = gridPreviewArea.Height / 2;

            //设置组合变换预览图像
            TransformGroup transforms = new TransformGroup();
            // Children apply in order, so the flip happens before the rotation. Orientations 5 and
            // 7 depend on this.
            transforms.Children.Add(flipTrans);
            transforms.Children.Add(rotateTrans);
            imagePreview.LayoutTransform = transforms;

            // Values follow the EXIF orientation numbering. Anything outside 1..8 is treated as 1
            // and leaves the preview untransformed.
            if (orientation < 1 || orientation > 8)
            {
                orientation = 1;
            }

            switch (orientation)
            {
                case (1):
                    //The 0th row is at the visual top of the image, and the 0th column is the visual left-hand side.
                    break;
                case (2):
                    //The 0th row is at the visual top of the image, and the 0th column is the visual right-hand side.
                    flipTrans.ScaleX = -1;
                    break;
                case (3):
                    //The 0th row is at the visual bottom of the image, and the 0th column is the visual right-hand side.
                    rotateTrans.Angle = 180;
                    break;
                case (4):
                    //The 0th row is at the visual bottom of the image, and the 0th column is the visual left-hand side.
                    flipTrans.ScaleX = -1;
                    rotateTrans.Angle = 180;
                    break;
                case (5):
                    //The 0th row is the visual left-hand side of the image, and the 0th column is the visual top.
                    flipTrans.ScaleX = -1;
                    rotateTrans.Angle = 270;
                    break;
                case (6):
                    //The 0th row is the visual right-hand side of the image, and the 0th column is the visual top.
                    rotateTrans.Angle = 90;
                    break;
                case (7):
                    //The 0th row is the visual right-hand side of the image, and the 0th column is the visual bottom.
                    flipTrans.ScaleX = -1;
                    rotateTrans.Angle = 90;
                    break;
                case (8):
                    //The 0th row is the visual left-hand side of the image, and the 0th column is the visual bottom.
                    rotateTrans.Angle = 270;
                    break;
            }

            //Load data
            //Get pixel data before change hue
            int bytesPerPixel = (writeableBmpPreview.Format.BitsPerPixel + 7) / 8;
            // Pbgra32 gives 4 bytes per pixel, so a row has no padding: 320 pixels wide means 1280
            // bytes.
            int rowSize = bytesPerPixel * writeableBmpPreview.PixelWidth;

            arrPixelDataBase = new byte[writeableBmpPreview.PixelHeight * rowSize];
            writeableBmpPreview.CopyPixels(Int32Rect.Empty, arrPixelDataBase, rowSize, 0);

            //保存参数
            arrDeltaHSV = arr;

            //初始标志
            canChangeValue = true;
        }

        private void slider_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Slider slider = (Slider)sender;
            double newValue = 1.0;
            double scale = 0.0;
            if (slider.Orientation == Orientation.Horizontal)
            {
                // Maps the thumb's pixel movement to value units: the hue slider moves 360/220,
                // about 1.64 degrees, per pixel.
                scale = (slider.Maximum - slider.Minimum) / slider.Width * e.HorizontalChange;
            }
            else if (slider.Orientation == Orientation.Vertical)
            {
                scale = (slider.Maximum - slider.Minimum) / slider.Width * e.VerticalChange;
            }

            newValue = slider.Value + scale;

            //检查新值在最小值和最大值的范围之外，原定值
            if (newValue < slider.Minimum)
            {
                newValue = slider.Minimum;
            }
            if (newValue > slider.Maximum)
            {
                newValue = slider.Maximum;
            }

            //保存新值
            slider.Value = newValue;
        }

        private void slider_DragStarted(object sender, DragStartedEventArgs e)
        {
            // Suppresses ValueChanged while dragging, so the preview is recomputed once on release
            // rather than at every step.
            canChangeValue = false;
        }

        private void slider_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Turned back on first, so clicks and keys on the track later refresh the preview
            // through ValueChanged.
            canChangeValue = true;
            if (canChangeValue)
            {
                Slider slider = (Slider)sender;
                //显示变化的数值
                string sliderName = slider.Name;
                // 0 is hue, 1 is brightness and 2 is saturation. -1 leaves every label unchanged.
                int nSegment = -1;  //选择的Slider
                if (sliderName == sliderColorPhase.Name)
                {
                    nSegment = 0;
                }
                else if (sliderName == sliderBrightness.Name)
                {
                    nSegment = 1;
                }
                else if (sliderName == sliderVivitness.Name)
                {
                    nSegment = 2;
                }

                SetChangeValueDisplay(nSegment, slider.Value);

                //改变色相
                ChangeHSV();
            }
        }

        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (canChangeValue)
            {
                Slider slider = (Slider)sender;
                //显示变化的数值
                string sliderName = slider.Name;
                int nSegment = -1;  //选择的Slider
                if (sliderName == sliderColorPhase.Name)
                {
                    nSegment = 0;
                }
                else if (sliderName == sliderBrightness.Name)
                {
                    nSegment = 1;
                }
                else if (sliderName == sliderVivitness.Name)
                {
                    nSegment = 2;
                }
                SetChangeValueDisplay(nSegment, slider.Value);

                //改变色相
                ChangeHSV();
            }
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // The caller receives the order hue, saturation, brightness, which differs from the
            // order of the slider rows.
            arrDeltaHSV[0] = sliderColorPhase.Value;
            arrDeltaHSV[1] = sliderVivitness.Value;
            arrDeltaHSV[2] = sliderBrightness.Value;
            DialogResult = true;
            this.Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            arrDeltaHSV[0] = 0;
            arrDeltaHSV[1] = 0;
            arrDeltaHSV[2] = 0;
            DialogResult = false;
            this.Close();
        }

        private bool ChangeHSV()
        {
            // With no pixel data, nothing is written and the preview keeps its last image.
            if (arrPixelDataBase.Length <= 0)
            {
                return false;
            }

            // Works on a copy so the base pixels stay the starting point for the next change.
            byte[] pxDataBase = (byte[])arrPixelDataBase.Clone();

            //Calculate bytes per pixel of source
            int nBytesPerPixel = (writeableBmpPreview.Format.BitsPerPixel + 7) / 8;

            int i = 0;

            //Iterate pixel
            //format bgr
            while (i < pxDataBase.Length)
            {
                // Bytes are B, G, R, A. The alpha byte at i+3 is carried over unchanged.
                RGBConverter converter = new RGBConverter();
                double[] arrHSV = converter.ConvertToHSV(Convert.ToInt32(pxDataBase[i + 2]),
                    Convert.ToInt32(pxDataBase[i + 1]), Convert.ToInt32(pxDataBase[i]));
                double[] arrNewHSV = new double[3];
                arrNewHSV[0] = arrHSV[0] + sliderColorPhase.Value;
                arrNewHSV[1] = arrHSV[1] + sliderVivitness.Value;
                arrNewHSV[2] = arrHSV[2] + sliderBrightness.Value;
                // Wraps hue into 0..360: 350 + 30 becomes 20, and 10 - 180 becomes 190.
                while (arrNewHSV[0] < 0)
                {
                    arrNewHSV[0] += 360;
                }
                while (arrNewHSV[0] >= 360)
                {
                    arrNewHSV[0] -= 360;
                }
                // Saturation and brightness offsets range from -1 to 1, and the results are
                // clamped to 0..1.
                for (int j = 1; j < 3; j++)
                {
                    if (arrNewHSV[j] > 1)
                    {
                        arrNewHSV[j] = 1;
                    }
                    if (arrNewHSV[j] < 0)
                    {
                        arrNewHSV[j] = 0;
                    }
                }
                // A hue of -1 marks a grey, which has no hue to saturate, so it stays grey.
                if (arrHSV[0] < 0)
                {
                    arrNewHSV[1] = 0;
                }
                int[] arrnewRGB = converter.ConvertFromHSV(arrNewHSV[0], arrNewHSV[1], arrNewHSV[2]);
                // The converter must return 0..255, since Convert.ToByte throws on values outside
                // that range.
                pxDataBase[i + 2] = Convert.ToByte(arrnewRGB[0]);
                pxDataBase[i + 1] = Convert.ToByte(arrnewRGB[1]);
                pxDataBase[i] = Convert.ToByte(arrnewRGB[2]);

                i += nBytesPerPixel;
            }

            //Write the pixel data to the DIB.
            writeableBmpPreview.WritePixels(new Int32Rect(0, 0, writeableBmpPreview.PixelWidth,
                writeableBmpPreview.PixelHeight), pxDataBase,
                writeableBmpPreview.PixelWidth * nBytesPerPixel, 0);

            return true;
        }

        /// <summary>
        /// Hue is shown in whole degrees and the others as percentages. Truncation toward zero
        /// turns -0.005 into "+0%" and 0.257 into "+25%".
        /// </summary>
        private void SetChangeValueDisplay(int nSegment, double value)
        {
            if (nSegment == 0)
            {
                int intValue = (int)value;
                if (intValue >= 0)
                {
                    textBlockColorPhaseValue.Text = "+" + intValue.ToString();
                }
                else
                {
                    textBlockColorPhaseValue.Text = intValue.ToString();
                }
            }
            else if (nSegment == 1)
            {
                int intValue = (int)(value * 100);
                if (intValue >= 0)
                {
                    textBlockBrightnessValue.Text = "+" + intValue.ToString() + "%";
                }
                else
                {
                    textBlockBrightnessValue.Text = intValue.ToString() + "%";
                }
            }
            else if (nSegment == 2)
            {
                int intValue = (int)(value * 100);
                if (intValue >= 0)
                {
                    textBlockVivitnessValue.Text = "+" + intValue.ToString() + "%";
                }
                else
                {
                    textBlockVivitnessValue.Text = intValue.ToString() + "%";
                }
            }
        }
    }
}
