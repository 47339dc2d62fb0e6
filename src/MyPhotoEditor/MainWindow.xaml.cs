/*
 * Shows one photo at a time in a WPF window and lets the user zoom, rotate, correct colours and
 * draw on it. SetFileDataAndUpdateComponent decodes the file into a Bgr32 WriteableBitmap. That
 * bitmap becomes the background of an ink canvas, and a copy of its pixels is kept for reset.
 * Pixel corrections rewrite the bitmap in place, drawing adds ink strokes on top, and rotation
 * changes a layout transform together with the file's Exif orientation tag. Saving renders the
 * transformed canvas to a new JPEG and copies the Exif data across. The isImageCorrected and
 * isImageSaved flags, with the stroke count, decide when the user is asked to save before
 * rotating, sharing, closing or switching files, while navigation and external-program requests
 * are raised as events for subscribers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Interop;
using System.ComponentModel;
using System.Drawing.Imaging;

using MyPhotoEditor.Properties;
using Com.Pelvitia.PC.MyPhotoViewer.Core;
using Com.Pelvitia.PC.MyPhotoViewer.Collaborators.FaceDetectClassify;
using Application = System.Windows.Application;

namespace MyPhotoEditor
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Reason the window closed, read through GetCloseReason. It stays NotClose unless the
        /// system-menu close hook or the back button sets it, and OnClosing resets it to NotClose
        /// whenever a close is cancelled.
        /// </summary>
        public enum CloseReasons { NotClose, WindowCloseButtonClicked, BackToIndexWindowButtonClicked };

        //ジェスチャー終了ID
        private const int GID_END = 2;
        //ジェスチャー開始フラグ
        private const int GF_BEGIN = 1;

        /// <summary>
        /// Image currently shown. Its Path is the source for reloading, saving, Exif reads and
        /// every navigation and launch event, so handlers assume it is set once the constructor has
        /// run.
        /// </summary>
        private FileData EditedFileData = null;
        /// <summary>
        /// Drawing surface sized to the image's pixel dimensions in SetFileDataAndUpdateComponent,
        /// so stroke coordinates are image pixel coordinates. It is what SaveImage and the
        /// wallpaper button render.
        /// </summary>
        private CustomClass.InkCanvasCustomized inkCanvasImageArea = new CustomClass.InkCanvasCustomized();
        /// <summary>
        /// Committed rotation, only ever set to 0, 90, 180 or 270 degrees. RotateImage steps it,
        /// and the size calculations swap width and height at 90 and 270.
        /// </summary>
        private RotateTransform rotateTransform = new RotateTransform();
        /// <summary>
        /// Live rotation while a two-finger rotate gesture is in progress. EndRotateGesture snaps
        /// it, returns it to 0 and turns the result into RotateImage calls on rotateTransform.
        /// </summary>
        private RotateTransform rotateTransformMT = new RotateTransform();
        /// <summary>
        /// Decoded image after conversion to Bgr32, so every pixel is 4 bytes. It is null after a
        /// failed load, which several handlers check before touching it.
        /// </summary>
        private WriteableBitmap writeableBmp = null;
        /// <summary>
        /// One attributes object shared with the canvas as its default, so changing colour, size or
        /// border data here affects the next stroke drawn.
        /// </summary>
        private DrawingAttributes dwgAttInk = new DrawingAttributes();
        /// <summary>
        /// Key under which the pen's border colour string is stored in dwgAttInk property data.
        /// SetPenOrStampMode replaces the value under this key whenever the pen variety changes.
        /// </summary>
        private Guid guidDwgAttBorder = new Guid(Properties.Resources.GuidDwgAttBorderColor);
        /// <summary>
        /// Set when a red-eye, RGB or HSV correction succeeds, and cleared on reset or reload.
        /// Together with the stroke count it marks the image as modified.
        /// </summary>
        private bool isImageCorrected = false;
        /// <summary>
        /// Set after a successful save. While it is true the modified checks skip the save prompt.
        /// A reload clears it.
        /// </summary>
        private bool isImageSaved = false;
        /// <summary>
        /// Pixels of the freshly loaded Bgr32 bitmap, width × 4 × height bytes. The reset button
        /// writes them back to undo every correction at once.
        /// </summary>
        private List<Byte> listPixelDataForReset = new List<Byte>();           //Reset用ピクセルデータ格納INリスト
        /// <summary>
        /// Last ScrollableHeight seen by scrollViewerImageArea_ScrollChanged. It is used to work
        /// out how far the extent grew or shrank so the view stays centred.
        /// </summary>
        private double dPreScrollableHeight = 0.0;      //表示エリアの同期用(Height用)
        private double dPreScrollableWidth = 0.0;       //表示エリアの同期用(Width用)
        private MainWindow.CloseReasons closeReason = MainWindow.CloseReasons.NotClose;
        /// <summary>
        /// Window handle source obtained in OnSourceInitialized. hwndSourceHook is attached to it
        /// to learn when the system close command arrives.
        /// </summary>
        private HwndSource hwndSource;


        //下記拡張MNTを定義するために、参照・取得する変数
        private int _dwCommand = GID_END;
        /// <summary>
        /// Gesture state for DecodeGesture. _dwCommand is GID_END when no gesture is active,
        /// _ptFirst is where a gesture began, and _ptSecond is the last position seen.
        /// </summary>
        private System.Windows.Point _ptFirst = new System.Windows.Point(0.0, 0.0);
        private System.Windows.Point _ptSecond = new System.Windows.Point(0.0, 0.0);
        /// <summary>
        /// For zoom this holds the finger-distance argument at the last zoom step, so a step
        /// happens only after a change of more than 5. For rotation it holds the argument used on
        /// the begin message.
        /// </summary>
        private ulong _dwArguments = 0;

        /// <summary>
        /// isRakuPC only decides whether the back-to-index button is shown. fd is loaded last,
        /// after the transforms, pen attributes, canvas and handlers exist, because loading writes
        /// into all of them.
        /// </summary>
        public MainWindow(FileData fd, bool isRakuPC)
        {
            // Windowの各コンポーネントを初期化
            InitializeComponent();

            //サムネイル表示を起動した場合の表示状態
            if (isRakuPC)
            {
                this.buttonBackIndexWindow.Visibility = Visibility.Visible;
                this.buttonBackIndexWindowText.Visibility = Visibility.Visible;
            }
            else
            {
                this.buttonBackIndexWindow.Visibility = Visibility.Collapsed;
                this.buttonBackIndexWindowText.Visibility = Visibility.Collapsed;
            }

            // [壁紙にセット]OSエディションによってボタンの不活性化
            // Windows7 Starter を判定する
            try
            {
                // dwOSVersionInfoSize must hold the marshalled struct size before GetVersionEx is
                // called, since the call reads it to know which layout it was given.
                Win32API.OSVERSIONINFO OsVersion = new Win32API.OSVERSIONINFO();
                OsVersion.dwOSVersionInfoSize = System.Runtime.InteropServices.Marshal.SizeOf(OsVersion);

                // OSのバージョン情報を取得
                Win32API.GetVersionEx(OsVersion);
                // Only version 6.1 is examined. For it, a Starter product type disables the
                // wallpaper button. Any exception from the native calls is swallowed and leaves
                // the button enabled.
                if (OsVersion.dwMajorVersion == 6 && OsVersion.dwMinorVersion == 1)
                {
                    // Windows7
                    uint pdwReturnedProductType;

                    Win32API.GetProductInfo(6, 1, 0, 0, out pdwReturnedProductType);
                    if (pdwReturnedProductType == Win32API.PRODUCT_STARTER)
                    {
                        // Windows 7 Starter
                        this.buttonWallpaper.IsEnabled = false;
                    }
                }
            }
            catch
            {
				// 何もしない
            }

			
            //他ソフトへリンクボタンの表示切替
            PhotoApplication PA;
            // Each of the three external programs supplies its button's label and tooltip. A
            // program that is not installed has its button collapsed rather than disabled.
            PA = PhotoApplicationDefinition.Default.SaveApplication;
            this.buttonSaveToCD.Content = PA.Name;
            this.buttonSaveToCD.ToolTip = PA.ToolTip;
            if (PA.Installed)
            {
                this.buttonSaveToCD.Visibility = Visibility.Visible;
            }
            else
            {
                this.buttonSaveToCD.Visibility = Visibility.Collapsed;
            }

            PA = PhotoApplicationDefinition.Default.MailApplication;
            this.buttonMail.Content = PA.Name;
            this.buttonMail.ToolTip = PA.ToolTip;
            if (PA.Installed)
            {
                this.buttonMail.Visibility = Visibility.Visible;
            }
            else
            {
                this.buttonMail.Visibility = Visibility.Collapsed;
            }

            PA = PhotoApplicationDefinition.Default.PrintApplication;
            this.buttonPrint.Content = PA.Name;
            this.buttonPrint.ToolTip = PA.ToolTip;
            if (PA.Installed)
            {
                this.buttonPrint.Visibility = Visibility.Visible;
            }
            else
            {
                this.buttonPrint.Visibility = Visibility.Collapsed;
            }

            
            //CommandBindingを追加
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, OnExecutedCommands, OnCanExecutedCommands));
            // Both commands go to the static OnExecutedCommands and OnCanExecutedCommands, which
            // tell them apart by e.Command. Undo and Redo act only on ink strokes.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, OnExecutedCommands, OnCanExecutedCommands));

            //ScaleTransformのScaleX,ScaleYとsliderImageSize.Valueの値をBindingしておく
            Binding bind = new Binding();
            // ScaleX and ScaleY both follow the zoom slider's value, so a value of 0.5 shows the
            // canvas at half size in both directions without any value-changed code.
            bind.ElementName = sliderImageSize.Name;
            bind.Path = new PropertyPath(Slider.ValueProperty);
            ScaleTransform scTransform = new ScaleTransform();
            BindingOperations.SetBinding(scTransform, ScaleTransform.ScaleXProperty, bind);
            BindingOperations.SetBinding(scTransform, ScaleTransform.ScaleYProperty, bind);
            //デフォルトの回転角度をセット
            rotateTransform.Angle = 0.0;
            rotateTransform.CenterX = gridInkCanvasImageArea.ActualWidth / 2;
            rotateTransform.CenterY = gridInkCanvasImageArea.ActualHeight / 2;
            //[MultiTouch]MultiTouch用・デフォルトの回転角度をセット
            rotateTransformMT.Angle = 0.0;
            rotateTransformMT.CenterX = gridInkCanvasImageArea.ActualWidth / 2;
            rotateTransformMT.CenterY = gridInkCanvasImageArea.ActualHeight / 2;
            //上記TransformGroupを作成
            TransformGroup transGroup = new TransformGroup();
            // Inside the group the order is committed rotation, then zoom, then gesture rotation,
            // so a live rotate gesture turns the already rotated and scaled image. As a
            // LayoutTransform it changes the canvas's layout size, so the scroll viewer's extent
            // follows zoom and rotation.
            transGroup.Children.Add(rotateTransform);
            transGroup.Children.Add(scTransform);
            transGroup.Children.Add(rotateTransformMT);          //[MultiTouch]MultiTouch用・追加
            //inkCanvasImageAreaにInkCanvasにTransformGroupをセット
            inkCanvasImageArea.LayoutTransform = transGroup;
            //InkCanvasにペンオプションをセット
            inkCanvasImageArea.EditingMode = InkCanvasEditingMode.None;  //デフォルト設定
            // The canvas starts with editing off. SetInkCanvasEditMode switches it to pen or
            // eraser only in painting mode.
            inkCanvasImageArea.DefaultDrawingAttributes = dwgAttInk;
            //gridInkCanvasにInkCanvasをAdd
            gridInkCanvasImageArea.Children.Add(inkCanvasImageArea);
            //EventHandlerを設定
            inkCanvasImageArea.Strokes.StrokesChanged += new StrokeCollectionChangedEventHandler(inkCanvasImageArea_StrokesChanged);
            // The stroke handler keeps the undo button in step with CanUndo. The mode handler
            // reapplies the pen size whenever the editing mode switches between pen and eraser.
            inkCanvasImageArea.EditingModeChanged += new System.Windows.RoutedEventHandler(inkCanvasImageArea_EditingModeChanged);

            //FileDataを取得して、ウィンドウを初期化する
            SetFileDataAndUpdateComponent(fd);

        }

        /// <summary>
        /// The hook is added here because the HwndSource exists only once the native window has
        /// been created. A presentation source that is not an HwndSource is skipped.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            this.hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            if (this.hwndSource != null)
            {
                this.hwndSource.AddHook(new HwndSourceHook(this.hwndSourceHook));
            }
        }

        private IntPtr hwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == Win32API.WM_SYSCOMMAND)
            {
                // In WM_SYSCOMMAND the low four bits of wParam are used by the system, so they are
                // masked off before comparing with SC_CLOSE. Only the reason is recorded, and
                // handled is left false so the close proceeds normally.
                if ((wParam.ToInt32() & 0xfff0) == Win32API.SC_CLOSE)
                {
                    this.closeReason = MainWindow.CloseReasons.WindowCloseButtonClicked;
                }
            }

            return IntPtr.Zero;
        }

        //[MultiTouch]ウィンドウメッセージ処理
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Attached in Window_Loaded. Only WM_GESTURE is acted on, and handled is never set, so
            // every message still reaches normal processing.
            switch (msg)
            {
                case Win32APIforMultiTouch.WM_GESTURE:
                    // マルチタッチのジェスチャーイベントをデコードする
                    DecodeGesture(lParam);
                    break;
                default:
                    break;
            }

            return hwnd;
        }

        //[MultiTouch]
        private void DecodeGesture(IntPtr lParam)
        {
            // cbSize must hold the structure's marshalled size before GetGestureInfo fills it. If
            // the call returns false the message is ignored.
            Win32APIforMultiTouch.GESTUREINFO gInfo = new Win32APIforMultiTouch.GESTUREINFO();
            gInfo.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Win32APIforMultiTouch.GESTUREINFO));

            if (Win32APIforMultiTouch.GetGestureInfo(lParam, ref gInfo))
            {
                // Gesture messages drive a small state machine. An end message returns to idle,
                // and the first message after idle only records starting values. Later messages
                // apply zoom, rotation or scrolling relative to those values. Exceptions are
                // swallowed, and the finally block closes the gesture info handle.
                try
                {
                    // ジェスチャーの終了イベント
                    if (gInfo.dwID == GID_END)
                    {
                        //回転ジェスチャー終了後、回転角度0に戻す
                        if (rotateTransformMT.Angle != 0)
                        {
                            // Only a rotation that left a non-zero angle needs snapping.
                            // EndRotateGesture turns it into whole quarter turns.
                            EndRotateGesture();
                        }

                        _dwCommand = GID_END;
                        return;
                    }
                    //ジェスチャーの開始: 直前のジェスチャーが終了している場合(_dwCommand == GID_END)
                    else if (_dwCommand == GID_END)
                    {
                        // 現在のイベントによって異なる処理を実行する
                        switch (gInfo.dwID)
                        {
                            // At the start of a zoom the finger-distance argument is stored as the
                            // baseline for later steps.
                            case Win32APIforMultiTouch.GID_ZOOM:    //ズーム
                                _dwCommand = Win32APIforMultiTouch.GID_ZOOM;
                                _ptFirst.X = gInfo.ptsLocation.x;
                                _ptFirst.Y = gInfo.ptsLocation.y;
                                _dwArguments = gInfo.ullArguments;
                                break;
                            case Win32APIforMultiTouch.GID_ROTATE:  //回転
                                _dwCommand = Win32APIforMultiTouch.GID_ROTATE;
                                _ptFirst.X = gInfo.ptsLocation.x;
                                _ptFirst.Y = gInfo.ptsLocation.y;
                                _dwArguments = 0;
                                // A rotate starts from angle 0 with a zero stored argument, so the
                                // first GF_BEGIN message handled below yields 0 radians.
                                rotateTransformMT.Angle = 0;
                                break;
                            // Both points start at the touch location, so the first pan update
                            // measures movement from where the finger came down.
                            case Win32APIforMultiTouch.GID_PAN:     //スクロール(ドラッグ）
                                _dwCommand = Win32APIforMultiTouch.GID_PAN;
                                _ptFirst.X = gInfo.ptsLocation.x;
                                _ptFirst.Y = gInfo.ptsLocation.y;
                                _ptSecond.X = gInfo.ptsLocation.x;
                                _ptSecond.Y = gInfo.ptsLocation.y;
                                _dwArguments = gInfo.ullArguments;
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // 現在のイベントによって異なる処理を実行する
                        switch (gInfo.dwID)
                        {
                            case Win32APIforMultiTouch.GID_ZOOM:
                                _dwCommand = Win32APIforMultiTouch.GID_ZOOM;
                                _ptSecond.X = gInfo.ptsLocation.x;
                                _ptSecond.Y = gInfo.ptsLocation.y;
                                // The zoom moves one SmallChange step only when the distance
                                // argument differs from the baseline by more than 5, and the
                                // baseline then moves to the new value. Example: with a baseline
                                // of 200, a new value of 210 passes 200 < 205, so the zoom steps
                                // in once and the baseline becomes 210. A new value of 203 changes
                                // nothing.
                                if (_dwArguments < (gInfo.ullArguments - 5))
                                {
                                    //画像拡大
                                    this.sliderImageSize.Value += this.sliderImageSize.SmallChange;
                                    _dwArguments = gInfo.ullArguments;
                                }
                                else if (_dwArguments > (gInfo.ullArguments + 5))
                                {
                                    //画像縮小
                                    this.sliderImageSize.Value -= this.sliderImageSize.SmallChange;
                                    _dwArguments = gInfo.ullArguments;
                                }

                                break;
                            case Win32APIforMultiTouch.GID_ROTATE:
                                {
                                    double dRadian = 0.0;
                                    double dAngle = 0.0;

                                    // 回転量を取得する
                                    if (gInfo.dwFlags == GF_BEGIN)
                                    {
                                        // On the GF_BEGIN message the stored argument, zero from
                                        // the start branch, is used, so rotation begins at 0.
                                        // Later messages use their own cumulative argument.
                                        dRadian = Win32APIforMultiTouch.GID_ROTATE_ANGLE_FROM_ARGUMENT((long)_dwArguments);
                                    }
                                    else
                                    {
                                        dRadian = Win32APIforMultiTouch.GID_ROTATE_ANGLE_FROM_ARGUMENT((long)gInfo.ullArguments);
                                    }

                                    // 角度に変換して、表示の回転方向に合わせる
                                    dAngle = 2.0 * (dRadian * 180.0 / Math.PI);
                                    // The degrees are doubled, negated to match the on-screen
                                    // direction and wrapped into 0..360. Example: -0.5 radians is
                                    // about -28.6 degrees, doubled to -57.3 and negated to 57.3,
                                    // already in range. +0.5 radians gives -57.3, wrapped to
                                    // 302.7.
                                    dAngle = -dAngle;
                                    while (dAngle > 360)
                                    {
                                        dAngle -= 360;
                                    }
                                    while (dAngle < 0)
                                    {
                                        dAngle += 360;
                                    }
                                    rotateTransformMT.Angle = dAngle;

                                    _dwCommand = Win32APIforMultiTouch.GID_ROTATE;
                                    _ptSecond.X = gInfo.ptsLocation.x;
                                    _ptSecond.Y = gInfo.ptsLocation.y;
                                    // The stored argument is updated only after the begin message,
                                    // so it stays zero while the gesture starts.
                                    if (gInfo.dwFlags != GF_BEGIN)
                                    {
                                        _dwArguments = gInfo.ullArguments;
                                    }
                                }
                                break;
                            case Win32APIforMultiTouch.GID_PAN:
                                {
                                    double dXDiff = 0.0;
                                    double dYDiff = 0.0;

                                    // 移動の量を計算する
                                    dXDiff = gInfo.ptsLocation.x - _ptSecond.X;
                                    // Movement since the last pan message. Subtracting it from the
                                    // scroll offsets moves the content with the finger: a finger
                                    // moving 30 pixels right lowers HorizontalOffset by 30.
                                    dYDiff = gInfo.ptsLocation.y - _ptSecond.Y;

                                    //スクロールを移動
                                    scrollViewerImageArea.ScrollToHorizontalOffset(scrollViewerImageArea.HorizontalOffset - dXDiff);
                                    scrollViewerImageArea.ScrollToVerticalOffset(scrollViewerImageArea.VerticalOffset - dYDiff);

                                    // The latest point becomes the reference for the next message,
                                    // so each update scrolls only by the incremental movement.
                                    _ptSecond.X = gInfo.ptsLocation.x;
                                    _ptSecond.Y = gInfo.ptsLocation.y;
                                }
                                break;
                            default:
                                // 何もしない
                                break;
                        }
                    }
                }
                catch
                {
                    // 何もしない
                }
                finally
                {
                    // メモリ解放
                    Win32APIforMultiTouch.CloseGestureInfoHandle(lParam);
                }
            }
        }

        //[MultiTouch]逃げ道・回転角度が0か90度ごとになっていない場合、補正する
        private void EndRotateGesture()
        {
            // Number of clockwise quarter turns to commit once the animation has run. Each branch
            // steps the angle one degree at a time towards the nearest multiple of 90, calling
            // UpdateLayout so each step is drawn. Example: 100 degrees falls in 90..135, steps
            // down to 90 and commits one turn. 320 steps up to 360 and commits none.
            int flgTurned = 0;

            if (rotateTransformMT.Angle < 45)
            {
                flgTurned = 0;
                while (rotateTransformMT.Angle > 0)
                {
                    rotateTransformMT.Angle -= 1;
                    gridImageArea.UpdateLayout();
                    for (int i = 0; i < 1000; i++) ;
                }
            }
            else if (rotateTransformMT.Angle >= 45 && rotateTransformMT.Angle < 90)
            {
                flgTurned = 1;
                while (rotateTransformMT.Angle < 90)
                {
                    rotateTransformMT.Angle += 1;
                    gridImageArea.UpdateLayout();
                    for (int i = 0; i < 1000; i++) ;
                }
            }
            else if (rotateTransformMT.Angle >= 90 && rotateTransformMT.Angle < 135)
            {
                flgTurned = 1;
                while (rotateTransformMT.Angle > 90)
                {
                    rotateTransformMT.Angle -= 1;
                    gridImageArea.UpdateLayout();
                    for (int i = 0; i < 1000; i++) ;
                }
            }
            else if (rotateTransformMT.Angle >= 135 && rotateTransformMT.Angle < 180)
            {
                flgTurned = 2;
                while (rotateTransformMT.Angle < 180)
                {
                    rotateTransformMT.Angle += 1;
                    gridImageArea.UpdateLayout();
                    for (int i = 0; i < 1000; i++) ;
                }
            }
            else if (rotateTransformMT.Angle >= 180 && rotateTransformMT.Angle < 225)
            {
                flgTurned = 2;
                while (rotateTransformMT.Angle > 180)
                {
                    rotateTransformMT.Angle -= 1;
                    gridImageArea.UpdateLayout();
                    for (int i = 0; i < 1000; i++) ;
                }
            }
            else if (rotateTransformMT.Angle >= 225 && rotateTransformMT.Angle < 270)
            {
                flgTurned = 3;
                while (rotateTransformMT.Angle < 270)
                {
                    rotateTransformMT.Angle += 1;
                    gridImageArea.UpdateLayout();
                    for (int i = 0; i < 1000; i++) ;
                }
            }
            else if (rotateTransformMT.Angle >= 270 && rotateTransformMT.Angle < 315)
            {
                flgTurned = 3;
                while (rotateTransformMT.Angle > 270)
                {
                    rotateTransformMT.Angle -= 1;
                    gridImageArea.UpdateLayout();
                    for (int i = 0; i < 1000; i++) ;
                }
            }
            else if (rotateTransformMT.Angle >= 315 && rotateTransformMT.Angle <= 360)
            {
                flgTurned = 0;
                while (rotateTransformMT.Angle < 360)
                {
                    rotateTransformMT.Angle += 1;
                    gridImageArea.UpdateLayout();
                    for (int i = 0; i < 1000; i++) ;
                }
            }

            // The live gesture angle is cleared before committing, so the image is not rotated
            // twice. The turns then go through RotateImage, which also updates Exif and may ask to
            // save.
            rotateTransformMT.Angle = 0;

            for (int i = 0; i < flgTurned; i++)
            {
                RotateImage(true);
            }
            
        }

        // Windowのロード直後
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // 画像整形
            SetSliderImageSizeMin();

            #region MultiTouch対応初期化

            // マルチタッチジェスチャー
            // see http://msdn2.microsoft.com/en-us/library/aa969149.aspx
            try
            {
                // マルチタッチジェスチャーを有効にさせる
                uint count = 3;
                // The zoom minimum was recalculated just above, once layout sizes are known. Zoom,
                // rotate and pan gestures are then each enabled with all their variants, and any
                // exception is swallowed so the window still opens without gestures.
                Win32APIforMultiTouch.GESTURECONFIG[] gc = new Win32APIforMultiTouch.GESTURECONFIG[count];
                gc[0].dwID = Win32APIforMultiTouch.GID_ZOOM;
                gc[0].dwWant = Win32APIforMultiTouch.GC_ALLGESTURES;
                gc[1].dwID = Win32APIforMultiTouch.GID_ROTATE;
                gc[1].dwWant = Win32APIforMultiTouch.GC_ALLGESTURES;
                gc[2].dwID = Win32APIforMultiTouch.GID_PAN;
                gc[2].dwWant = Win32APIforMultiTouch.GC_ALLGESTURES;
                Win32APIforMultiTouch.SetGestureConfig(
                    new WindowInteropHelper(this).Handle,   // ウィンドウハンドル
                    0,                                      // リザーブド
                    count,                                  // 設定数
                    gc,                                     // 設定
                    System.Runtime.InteropServices.Marshal.SizeOf(typeof(Win32APIforMultiTouch.GESTURECONFIG)) // サイズ
                );
            }
            catch
            {
                // 何もしない
            }

            // Gesture messages arrive only after SetGestureConfig above. WndProc is a second hook
            // on the same window, next to hwndSourceHook.
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(new HwndSourceHook(WndProc));

            #endregion
        }

        //アプリケーションの終了時ハンドラ※ATF経由
        protected override void OnClosing(CancelEventArgs e)
        {
            // The prompt appears only when the image has corrections or strokes and has not been
            // saved. Yes saves under a new name and cancels the close if saving fails. No closes
            // and discards the edits, and Cancel keeps the window open. Both cancel paths reset
            // closeReason so an earlier close click is not reported.
            if (this.isImageCorrected || this.inkCanvasImageArea.Strokes.Count > 0)
            {
                if (!this.isImageSaved)
                {
                    MessageBoxResult messageBoxResult = System.Windows.MessageBox.Show(Properties.Resources.MessageBoxCheckSaveImgeValue, Properties.Resources.MessageBoxCheckSaveImageTitle, MessageBoxButton.YesNoCancel);

                    if (messageBoxResult == MessageBoxResult.Yes)
                    {
                        string strNewFileName;
                        bool bSaveResult = SaveImage(out strNewFileName);
                        if (!bSaveResult)
                        {
                            e.Cancel = true;
                            this.closeReason = MainWindow.CloseReasons.NotClose;
                            return;
                        }
                    }

                    if (messageBoxResult == MessageBoxResult.Cancel)
                    {
                        e.Cancel = true;
                        this.closeReason = MainWindow.CloseReasons.NotClose;
                        return;
                    }
                }
            }
            base.OnClosing(e);
        }

        //戻るボタンpush
        private void buttonBackIndexWindow_Click(object sender, RoutedEventArgs e)
        {
            // The reason is set before Close so that GetCloseReason reports it after the window
            // closes. OnClosing can still reset it if the user cancels.
            this.closeReason = MainWindow.CloseReasons.BackToIndexWindowButtonClicked;
            this.Close();
        }

        //前へ click
        private void buttonBack_Click(object sender, RoutedEventArgs e)
        {
            // Navigation is only requested here. Subscribers decide which file lies to the left
            // and may call SetEditedFileData with it.
            NotifyFileDataChange(this.EditedFileData.Path, Relation.Left);
        }

        //次へ click
        private void buttonNext_Click(object sender, RoutedEventArgs e)
        {
            NotifyFileDataChange(this.EditedFileData.Path, Relation.Right);
        }

        //[スライドショー] click
        private void buttonSlideshow_Click(object sender, RoutedEventArgs e)
        {
            // The slideshow is requested through the launch event, starting from the current file.
            NotifyLaunchOtherProcess(this.EditedFileData.Path, Processes.Slideshow);
        }

        //モード変更_[ホーム] click
        private void buttonModeHome_Click(object sender, RoutedEventArgs e)
        {
            // The three mode buttons behave as tabs: the active mode's button is disabled.
            // SetInkCanvasEditMode reads that disabled state to decide whether drawing is allowed.
            this.buttonModeHome.IsEnabled = false;
            this.buttonModeCorrection.IsEnabled = true;
            this.buttonModePainting.IsEnabled = true;
            this.gridHome.Visibility = Visibility.Visible;
            this.gridEditCorrection.Visibility = Visibility.Hidden;
            this.gridEditPainting.Visibility = Visibility.Hidden;
            this.buttonDelete.Visibility = Visibility.Visible;
            this.buttonResetCorrection.Visibility = Visibility.Collapsed;
            this.buttonUndoPainting.Visibility = Visibility.Collapsed;

            SetInkCanvasEditMode();
        }

        //モード変更_[補正] click
        private void buttonModeCorrection_Click(object sender, RoutedEventArgs e)
        {
            // Correction mode shows the correction tools and the reset button. The canvas stops
            // accepting ink because painting mode is no longer active.
            this.buttonModeHome.IsEnabled = true;
            this.buttonModeCorrection.IsEnabled = false;
            this.buttonModePainting.IsEnabled = true;
            this.gridHome.Visibility = Visibility.Hidden;
            this.gridEditCorrection.Visibility = Visibility.Visible;
            this.gridEditPainting.Visibility = Visibility.Hidden;
            this.buttonDelete.Visibility = Visibility.Collapsed;
            this.buttonResetCorrection.Visibility = Visibility.Visible;
            this.buttonUndoPainting.Visibility = Visibility.Collapsed;

            SetInkCanvasEditMode();
        }

        //モード変更_[描く] click
        private void buttonModePainting_Click(object sender, RoutedEventArgs e)
        {
            // Painting mode shows the undo button. SetInkCanvasEditMode then turns on the pen or
            // eraser chosen earlier.
            this.buttonModeHome.IsEnabled = true;
            this.buttonModeCorrection.IsEnabled = true;
            this.buttonModePainting.IsEnabled = false;
            this.gridHome.Visibility = Visibility.Hidden;
            this.gridEditCorrection.Visibility = Visibility.Hidden;
            this.gridEditPainting.Visibility = Visibility.Visible;
            this.buttonDelete.Visibility = Visibility.Collapsed;
            this.buttonResetCorrection.Visibility = Visibility.Collapsed;
            this.buttonUndoPainting.Visibility = Visibility.Visible;

            SetInkCanvasEditMode();
        }

        //壁紙に設定 click
        private void buttonWallpaper_Click(object sender, RoutedEventArgs e)
        {
            // No picture after a failed load, so there is nothing to render.
            if (writeableBmp == null)
            {
                return;
            }
            // Output size follows the committed rotation. At 90 or 270 degrees width and height
            // are swapped, so a 4000×3000 image yields a 3000×4000 bitmap.
            int i_PixelWidth = 0;
            int i_PixelHeight = 0;
            if (this.rotateTransform.Angle == 0 || this.rotateTransform.Angle == 180)
            {
                i_PixelWidth = writeableBmp.PixelWidth;
                i_PixelHeight = writeableBmp.PixelHeight;
            }
            else if (this.rotateTransform.Angle == 90 || this.rotateTransform.Angle == 270)
            {
                i_PixelWidth = writeableBmp.PixelHeight;
                i_PixelHeight = writeableBmp.PixelWidth;
            }

            // The DPI is 96 divided by the zoom, which scales the render by the inverse of the
            // zoom so the zoomed canvas fills a bitmap of the image's own pixel size. Example: at
            // zoom 0.5 the DPI is 192, a factor of 2. Strokes are included because the whole
            // canvas is rendered.
            RenderTargetBitmap rtBmp = new RenderTargetBitmap(
                                                              i_PixelWidth,
                                                              i_PixelHeight,
                                                              96 / this.sliderImageSize.Value,
                                                              96 / this.sliderImageSize.Value,
                                                              PixelFormats.Pbgra32);
            rtBmp.Render(inkCanvasImageArea);
            // The rendered bitmap goes to a modal window, and this handler waits until it closes.
            WallpaperWindow wpWindow = new WallpaperWindow(rtBmp);
            wpWindow.ShowDialog();
        }

        //時計回り90度回転 click
        private void buttonRotateClockwise_Click(object sender, RoutedEventArgs e)
        {
            RotateImage(true);
        }

        //反時計回り90度回転 click
        private void buttonRotateAnticlockwise_Click(object sender, RoutedEventArgs e)
        {
            RotateImage(false);
        }

        //領域にあわせる click
        private void buttonDisplayFitSize_Click(object sender, RoutedEventArgs e)
        {
            // No picture after a failed load, so there is no size to fit.
            if (writeableBmp == null)
            {
                return;
            }
            //表示エリアに収まる倍率を縦横で計算し、小さい方をsliderImageSizeに設定する
            double dSizeWidth = (this.gridImageArea.ActualWidth - 2) / writeableBmp.PixelWidth;
            // Each ratio subtracts 2 from the area size before dividing by the image size, and the
            // smaller ratio wins so the whole image fits. Example: an area of 802×602 and an image
            // of 4000×3000 give 0.2 and 0.2. At 90 or 270 degrees the image's sides are swapped
            // first.
            double dSizeHeight = (this.gridImageArea.ActualHeight - 2) / writeableBmp.PixelHeight;
            //回転した分を加味
            if (this.rotateTransform.Angle == 90 || this.rotateTransform.Angle == 270)
            {
                dSizeWidth = (this.gridImageArea.ActualWidth - 2) / writeableBmp.PixelHeight;
                dSizeHeight = (this.gridImageArea.ActualHeight - 2) / writeableBmp.PixelWidth;
            }
            dSizeWidth = Math.Min(dSizeWidth, dSizeHeight);
            dSizeHeight = dSizeWidth;
            // The Slider clamps the value into its Minimum..Maximum range. For a small image the
            // fit ratio exceeds 1, so the image is enlarged as far as Maximum allows.
            this.sliderImageSize.Value = dSizeWidth;
        }

        //削除 click
        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            //ファイル操作構造体を作成
            Win32API.SHFILEOPSTRUCT shFileOpStr = new Win32API.SHFILEOPSTRUCT();
            // The window handle makes the shell's confirmation and progress dialogs owned by this
            // window.
            shFileOpStr.hwnd = new WindowInteropHelper(this).Handle;
            shFileOpStr.wFunc = Win32API.FOFunc.FO_DELETE;
            // pFrom is a list of paths ended by an extra null, so a single path needs two trailing
            // null characters.
            shFileOpStr.pFrom = this.EditedFileData.Path + '\0' + '\0';
            shFileOpStr.pTo = null;
            // FOF_ALLOWUNDO sends the file to the Recycle Bin instead of removing it outright.
            shFileOpStr.fFlags = Win32API.FOFlags.FOF_ALLOWUNDO;
            shFileOpStr.fAnyOperationsAborted = false;
            shFileOpStr.hNameMappings = IntPtr.Zero;
            shFileOpStr.lpszProgressTitle = "ファイルの削除";

            int iResult = Win32API.SHFileOperation(ref shFileOpStr);
            // After a zero result the view moves to the next image, leaving the deleted file. A
            // user cancel is ignored, and so is an abort reported through fAnyOperationsAborted.
            // Any other error code shows a message.
            if (iResult == 0)
            {
                //勝手にUndo（ごみ箱からファイルを削除）した場合、pFromにフルパスが残らずiResult=0になるので対応
                if (shFileOpStr.pFrom == this.EditedFileData.Path)
                {
                    NotifyFileDataChange(this.EditedFileData.Path, Relation.Right);
                }
            }
            else if (iResult != Win32API.ERROR_CANCELLED)
            {
                if (shFileOpStr.fAnyOperationsAborted)
                {
                    return;
                }
                else
                {
                    System.Windows.MessageBox.Show(Properties.Resources.MessageBoxDeleteFileErrorValue, Properties.Resources.MessageBoxDeleteFileErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }



        //画像補正_[赤目補正] click
        private void buttonRemoveRedEye_Click(object sender, RoutedEventArgs e)
        {
            // Each correction button passes a resource string, which EditImageData compares to
            // choose the operation.
            EditImageData(Properties.Resources.EditImageRemoveRedEye);
        }

        //画像補正_[RGB色補正] click
        private void buttonChangeRGB_Click(object sender, RoutedEventArgs e)
        {
            EditImageData(Properties.Resources.EditImageSetColorPhase);
        }

        //画像補正_[色調補正] click
        private void buttonChangeHSV_Click(object sender, RoutedEventArgs e)
        {
            EditImageData(Properties.Resources.EditImageChangeHSV);
        }

        //画像補正_[リセット] click
        private void buttonResetCorrection_Click(object sender, RoutedEventArgs e)
        {
            // writeableBmp is null after a failed load, and the list is empty if the load produced
            // no pixels. In either case there is nothing to restore.
            if (writeableBmp == null || this.listPixelDataForReset.Count == 0)
            {
                return;
            }

            // The saved list holds the Bgr32 pixels as loaded, so the row length is width × 4.
            // Writing them back undoes every correction at once but leaves ink strokes untouched.
            byte[] btImg = this.listPixelDataForReset.ToArray();
            writeableBmp.WritePixels(new System.Windows.Int32Rect(0, 0, writeableBmp.PixelWidth, writeableBmp.PixelHeight), btImg, writeableBmp.PixelWidth * 4, 0);
            // Reset stays disabled until the next successful correction. With isImageCorrected
            // cleared, the save prompts depend on strokes alone again.
            this.buttonResetCorrection.IsEnabled = false;
            this.isImageCorrected = false;

        }

        //描画_[ペン] click
        private void buttonPen_Click(object sender, RoutedEventArgs e)
        {
            // The two selection rectangles double as the tool state. SetInkCanvasEditMode treats a
            // visible pen rectangle with a hidden eraser rectangle as pen mode.
            this.recSelectedPen.Visibility = Visibility.Visible;
            this.recSelectedEraser.Visibility = Visibility.Hidden;
            this.comboBoxPenVariety.IsEnabled = true;
            this.listBoxColors.IsEnabled = true;
                        
            // 編集モード設定
            SetInkCanvasEditMode();
        }

        //描画_[消しゴム] click
        private void buttonEraser_Click(object sender, RoutedEventArgs e)
        {
            // The pen variety and colour lists are disabled because they do not affect erasing.
            // The EditingModeChanged handler then sizes the eraser from the pen size slider.
            this.recSelectedPen.Visibility = Visibility.Hidden;
            this.recSelectedEraser.Visibility = Visibility.Visible;
            this.comboBoxPenVariety.IsEnabled = false;
            this.listBoxColors.IsEnabled = false;
            this.inkCanvasImageArea.EditingMode = InkCanvasEditingMode.EraseByPoint;
        }

        //描画_ペンサイズスライダー
        private void sliderPenSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            //ペンのとき、Widthで制御
            if (inkCanvasImageArea.EditingMode == InkCanvasEditingMode.Ink)
            {
                // The same slider sets the ink width and height in pen mode, or the round eraser's
                // diameter in eraser mode. In any other mode the value stays on the slider and is
                // applied when the mode changes.
                dwgAttInk.Width = e.NewValue;
                dwgAttInk.Height = e.NewValue;
            }
            //消しゴムのとき、EraserShapeで制御
            if (inkCanvasImageArea.EditingMode == InkCanvasEditingMode.EraseByPoint)
            {
                inkCanvasImageArea.EraserShape = new EllipseStylusShape(e.NewValue, e.NewValue);
            }
        }

        //描画_ペンサイズ微小 click
        private void buttonPenSizeFine_Click(object sender, RoutedEventArgs e)
        {
            // LargeChange is a sixth of the pen size range, set in SetSliderPenSizeMax, so six
            // clicks cross the whole range. The Slider clamps at its limits.
            this.sliderPenSize.Value -= this.sliderPenSize.LargeChange;
        }

        //描画_ペンサイズ太め click
        private void buttonPenSizeBroad_Click(object sender, RoutedEventArgs e)
        {
            this.sliderPenSize.Value += this.sliderPenSize.LargeChange;
        }

        //描画_[筆種リストボックス]
        private void comboBoxPenVariety_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing the variety rebuilds the border data through SetInkCanvasEditMode, which
            // leaves the pen alone outside painting mode.
            SetInkCanvasEditMode();
        }

        //描画_[色リストボックス]
        private void listBoxColors_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each colour item's content must be a Rectangle filled with a SolidColorBrush. Its
            // colour becomes the ink colour and the fill of the three pen samples.
            System.Windows.Controls.ListBox lBox = (System.Windows.Controls.ListBox)sender;
            System.Windows.Controls.ListBoxItem lbi = (System.Windows.Controls.ListBoxItem)lBox.SelectedItem;

            // Ctrl+click on the selected colour clears the selection, so lbi can be null.
            if (lbi != null && lbi.Content != null)
            {
                Rectangle rec = (Rectangle)lbi.Content;
                SolidColorBrush selectedColor = (SolidColorBrush)rec.Fill;

                //ペンオプションの変更
                dwgAttInk.Color = selectedColor.Color;

                //ペンサンプルの色を変更
                this.ellipsePenVarietyNormal.Fill = selectedColor;
                this.ellipsePenVarietyBorderBlack.Fill = selectedColor;
                this.ellipsePenVarietyBorderWhite.Fill = selectedColor;
            }
        }

        //描く_元に戻す インクキャンバスのアンドゥイベント
        private void buttonUndoPainting_Click(object sender, RoutedEventArgs e)
        {
            // The button is enabled only while CanUndo holds, and each click removes the most
            // recent stroke change.
            if (this.inkCanvasImageArea.CanUndo)
            {
                //描画を一つ元に戻す
                this.inkCanvasImageArea.Undo();
            }
        }

        //Saveボタン_click
        private void buttonSaveImage_Click(object sender, RoutedEventArgs e)
        {
            // SaveImage shows its own error messages, so only success is handled here. The image
            // is marked saved, and subscribers are asked to open the saved file through
            // Relation.Own.
            string strSavedFileFullPath = "";

            //SaveImageFileを実行（内部でエラーメッセージ対応）
            bool bSaveResult = SaveImage(out strSavedFileFullPath);
            if (bSaveResult)
            {
                //isImageSavedフラグを建てる
                isImageSaved = true;

                //保存完了後、保存した画像を表示するTransition通知イベント
                NotifyFileDataChange(strSavedFileFullPath, Relation.Own);
            }
        }


        //スライダー_ドラッグにより値を変更
        private void slider_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // The drag distance becomes a value change in proportion to the slider's range over
            // its width. Example: a range of 0.2..3.2 on a slider 300 wide gives 0.01 per pixel,
            // so a 50 pixel drag adds 0.5. The result is clamped to Minimum and Maximum.
            Slider slider = (System.Windows.Controls.Slider)sender;
            double dNewValueSlider = 1.0;
            double dChangeValue = 0.0;

            if (slider.Orientation == Orientation.Horizontal)
            {
                dChangeValue = (slider.Maximum - slider.Minimum) / slider.Width * e.HorizontalChange;
            }
            else if (slider.Orientation == Orientation.Vertical)
            {
                dChangeValue = (slider.Maximum - slider.Minimum) / slider.Width * e.VerticalChange;
            }

            dNewValueSlider = slider.Value + dChangeValue;

            //最小値に張り付ける
            if (dNewValueSlider < slider.Minimum)
            {
                dNewValueSlider = slider.Minimum;
            }
            //最大値に張り付ける
            if (dNewValueSlider > slider.Maximum)
            {
                dNewValueSlider = slider.Maximum;
            }

            // 指定範囲の値を再設定
            slider.Value = dNewValueSlider;
        }




        //画像サイズ変更_[縮小] click
        private void buttonImageSizeSmall_Click(object sender, RoutedEventArgs e)
        {
            // LargeChange is a sixth of the zoom range, set in SetSliderImageSizeMin, so six
            // clicks go from the minimum to the maximum.
            this.sliderImageSize.Value -= this.sliderImageSize.LargeChange;
        }

        //画像サイズ変更_[拡大] click
        private void buttonImageSizeBig_Click(object sender, RoutedEventArgs e)
        {
            this.sliderImageSize.Value += this.sliderImageSize.LargeChange;
        }


        //表示エリアスクロールバー同期
        private void scrollViewerImageArea_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            //サイズ変更によるスクロールのフォーカスを、表示エリアの中心に（Height）
            if (e.ExtentHeightChange != 0)
            {
                // When the content extent changes, for example after zooming, the offset moves by
                // half the change in scrollable size so the same centre stays in view. Example:
                // scrollable height growing from 0 to 400 sets the offset to 0 + 200, the middle.
                // The result is clamped to 0..ScrollableHeight.
                double dChangedPosition = this.scrollViewerImageArea.VerticalOffset + (this.scrollViewerImageArea.ScrollableHeight - this.dPreScrollableHeight) / 2;
                if (dChangedPosition < 0)
                {
                    dChangedPosition = 0;
                }
                if (dChangedPosition > this.scrollViewerImageArea.ScrollableHeight)
                {
                    dChangedPosition = this.scrollViewerImageArea.ScrollableHeight;
                }
                this.scrollViewerImageArea.ScrollToVerticalOffset(dChangedPosition);
                // The new scrollable size is stored so the next extent change is measured from it.
                this.dPreScrollableHeight = this.scrollViewerImageArea.ScrollableHeight;
            }

            //表示エリアの中心に（Width）
            if (e.ExtentWidthChange != 0)
            {
                // The same centring is applied to the horizontal axis, with its own stored width.
                double dChangedPosition = this.scrollViewerImageArea.HorizontalOffset + (this.scrollViewerImageArea.ScrollableWidth - this.dPreScrollableWidth) / 2;
                if (dChangedPosition < 0)
                {
                    dChangedPosition = 0;
                }
                if (dChangedPosition > this.scrollViewerImageArea.ScrollableWidth)
                {
                    dChangedPosition = this.scrollViewerImageArea.ScrollableWidth;
                }
                this.scrollViewerImageArea.ScrollToHorizontalOffset(dChangedPosition);
                this.dPreScrollableWidth = this.scrollViewerImageArea.ScrollableWidth;
            }
        }

        //ウィンドウサイズ変更イベント
        private void gridImageArea_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //以下は、画像のサイズ変更用（スライダの最小値をウィンドウサイズによって制御）
            //ウィンドウサイズを変更したとき、表示エリア向けにSliderの最小値を変更する
            double dOldImageSize = sliderImageSize.Value;
            // The minimum zoom is recalculated for the new area size. If the zoom was not at the
            // old minimum it is kept, raised to the new minimum if needed. If it was at the old
            // minimum this block is skipped and only the Slider's own clamping applies.
            double dOldSliderMin = sliderImageSize.Minimum;
            SetSliderImageSizeMin();
            //ウィンドウサイズの変更とスライダ最小値の変更が起こったとき、スケール変更
            if (dOldImageSize != dOldSliderMin)
            {
                if (dOldImageSize < sliderImageSize.Minimum)
                {
                    dOldImageSize = sliderImageSize.Minimum;
                }

                //ウィンドウサイズが変更されたので、スケールを最大or最小ギリギリに設定する
                sliderImageSize.Value = dOldImageSize;
            }
        }

        //[キャンバス]Canvasのストロークが変更したときのイベント処理
        private void inkCanvasImageArea_StrokesChanged(object sender, StrokeCollectionChangedEventArgs e)
        {
            //Undo対応
            if (this.inkCanvasImageArea.CanUndo)
            {
                // Keeps the undo button in line with the canvas undo history after every stroke is
                // added or erased.
                this.buttonUndoPainting.IsEnabled = true;
            }
            else
            {
                this.buttonUndoPainting.IsEnabled = false;
            }
        }

        //[キャンバス]インクキャンバスの編集モードが変更したときのイベント処理
        private void inkCanvasImageArea_EditingModeChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            //ペンのとき、Widthで制御
            if (inkCanvasImageArea.EditingMode == InkCanvasEditingMode.Ink)
            {
                // Runs whenever the editing mode changes, so a tool switch picks up the current
                // slider size without the slider moving.
                dwgAttInk.Width = sliderPenSize.Value;
                dwgAttInk.Height = sliderPenSize.Value;
            }
            //消しゴムのとき、EraserShapeで制御
            if (inkCanvasImageArea.EditingMode == InkCanvasEditingMode.EraseByPoint)
            {
                inkCanvasImageArea.EraserShape = new EllipseStylusShape(sliderPenSize.Value, sliderPenSize.Value);
            }
        }


        //他ソフトに貼り付ける Click
        private void buttonLinkToOtherSoftwares_Click(object sender, RoutedEventArgs e)
        {
            // The CD, mail and print buttons share this pattern. An unsaved, modified image is
            // first saved under a new name (OK), or the action is dropped (Cancel). The external
            // program then gets the new file, or else the current one.
            string strTreatFileName = "";
            
            //画像に変更がある場合は、保存確認の後、その結果を他ソフトに貼り付ける
            if ((this.isImageCorrected || this.inkCanvasImageArea.Strokes.Count > 0) && !this.isImageSaved)
            {
                MessageBoxResult messageBoxResult = System.Windows.MessageBox.Show(Properties.Resources.MessageBoxLinkToOtherSoftwaresValue, Properties.Resources.MessageBoxLinkToOtherSoftwaresTitle, MessageBoxButton.OKCancel, MessageBoxImage.Information);

                if (messageBoxResult == MessageBoxResult.OK)
                {
                    bool bSaveResult = SaveImage(out strTreatFileName);
                    // A failed or dismissed save stops the action. Nothing is launched, and the
                    // image stays marked unsaved.
                    if (!bSaveResult)
                    {
                        return;
                    }
                    else
                    {
                        this.isImageSaved = true;

                        //保存完了後、保存した画像を表示するTransition通知イベント
                        NotifyFileDataChange(strTreatFileName, Relation.Own);
                    }
                }
                if (messageBoxResult == MessageBoxResult.Cancel)
                {
                    return;
                }
            }
            else 
            {
                strTreatFileName = this.EditedFileData.Path;
            }

            //他ソフトへリンクTransition通知イベント
            NotifyLaunchOtherProcess(strTreatFileName, Processes.LinkToOtherSoftwares);

        }

        //[CDに保存] Click
        private void buttonSaveToCD_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as the link button, requesting SaveToCD.
            string strTreatFileName = "";

            //画像に変更がある場合は、保存確認の後、その結果をCDに保存する
            if ((this.isImageCorrected || this.inkCanvasImageArea.Strokes.Count > 0) && !this.isImageSaved)
            {
                MessageBoxResult messageBoxResult = System.Windows.MessageBox.Show(Properties.Resources.MessageBoxSaveToCDValue, Properties.Resources.MessageBoxSaveToCDTitle, MessageBoxButton.OKCancel, MessageBoxImage.Information);
                if (messageBoxResult == MessageBoxResult.OK)
                {
                    bool bSaveResult = SaveImage(out strTreatFileName);
                    if (!bSaveResult)
                    {
                        return;
                    }
                    else
                    {
                        this.isImageSaved = true;

                        //保存完了後、保存した画像を表示するTransition通知イベント
                        NotifyFileDataChange(strTreatFileName, Relation.Own);
                    }
                }
                if (messageBoxResult == MessageBoxResult.Cancel)
                {
                    return;
                }
            }
            else
            {
                strTreatFileName = this.EditedFileData.Path;
            }

            //CDに保存 Transition通知イベント
            NotifyLaunchOtherProcess(strTreatFileName, Processes.SaveToCD);
        }

        //[メールに添付] Click
        private void buttonMail_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as the link button, requesting AttachToMail.
            string strTreatFileName = "";

            //画像に変更がある場合は、保存確認の後、その結果をメールに添付
            if ((this.isImageCorrected || this.inkCanvasImageArea.Strokes.Count > 0) && !this.isImageSaved)
            {
                MessageBoxResult messageBoxResult = System.Windows.MessageBox.Show(Properties.Resources.MessageBoxAttachToMailValue, Properties.Resources.MessageBoxAttachToMailTitle, MessageBoxButton.OKCancel, MessageBoxImage.Information);
                if (messageBoxResult == MessageBoxResult.OK)
                {
                    bool bSaveResult = SaveImage(out strTreatFileName);
                    if (!bSaveResult)
                    {
                        return;
                    }
                    else
                    {
                        this.isImageSaved = true;

                        //保存完了後、保存した画像を表示するTransition通知イベント
                        NotifyFileDataChange(strTreatFileName, Relation.Own);
                    }
                }
                if (messageBoxResult == MessageBoxResult.Cancel)
                {
                    return;
                }
            }
            else
            {
                strTreatFileName = this.EditedFileData.Path;
            }

            //メールに添付 Transition通知イベント
            NotifyLaunchOtherProcess(strTreatFileName, Processes.AttachToMail);

        }

        //[印刷] Click
        private void buttonPrint_Click(object sender, RoutedEventArgs e)
        {
            //[印刷]クリック・appliCommandクリック共通処理

            string strTreatFileName = "";

            //画像に変更がある場合は、保存確認の後、その結果を印刷
            if ((this.isImageCorrected || this.inkCanvasImageArea.Strokes.Count > 0) && !this.isImageSaved)
            {
                // Same flow as the link button, requesting Print.
                MessageBoxResult messageBoxResult = System.Windows.MessageBox.Show(Properties.Resources.MessageBoxPrintValue, Properties.Resources.MessageBoxPrintTitle, MessageBoxButton.OKCancel, MessageBoxImage.Information);
                if (messageBoxResult == MessageBoxResult.OK)
                {
                    bool bSaveResult = SaveImage(out strTreatFileName);
                    if (!bSaveResult)
                    {
                        return;
                    }
                    else
                    {
                        this.isImageSaved = true;

                        //保存完了後、保存した画像を表示するTransition通知イベント
                        NotifyFileDataChange(strTreatFileName, Relation.Own);
                    }
                }
                else if (messageBoxResult == MessageBoxResult.Cancel)
                {
                    return;
                }
            }
            else
            {
                strTreatFileName = this.EditedFileData.Path;
            }

            //印刷 Transition通知イベント
            NotifyLaunchOtherProcess(strTreatFileName, Processes.Print);

        }
        //[印刷] CommandBindingExecutedイベント → buttonPrint_click 実行
        private void PrintCommandExecuted(object target, ExecutedRoutedEventArgs e)
        {
            // Routes a print command to the same save-then-launch logic as the button, passing
            // target and the command args as the sender and RoutedEventArgs.
            this.buttonPrint_Click(target, e);
        }
        //[印刷] CommandBinding Canexecutedイベント
        private void PrintCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            //印刷不可の場合はここで除外する
            e.CanExecute = PhotoApplicationDefinition.Default.PrintApplication.Installed;
        }

        //画像の初期化
        private void SetFileDataAndUpdateComponent(FileData fd)
        {
            // 手書き領域をクリア。
            inkCanvasImageArea.Strokes.Clear();
            // Strokes and flags are cleared before loading, so a failed load does not carry the
            // previous image's edit state.
            this.isImageCorrected = false;
            this.isImageSaved = false;

            //画像に必要な値を取得
            this.EditedFileData = fd;
            // EditedFileData is set before decoding. After a failed load it names the new file
            // while writeableBmp stays null.
            MemoryStream ms = null;
            writeableBmp = null;
            try
            {
                // The file is read fully into memory and decoded from there, so the decoder does
                // not hold the file itself open.
                ms = new MemoryStream(File.ReadAllBytes(this.EditedFileData.Path));
                writeableBmp = new WriteableBitmap(BitmapFrame.Create(ms));
                ms.Close();
                // Converting to Bgr32 gives every pixel four bytes in blue, green, red, unused
                // order. The correction routines and the reset copy rely on this layout.
                if (writeableBmp.Format != PixelFormats.Bgr32)
                {
                    FormatConvertedBitmap fcBmp = new FormatConvertedBitmap(writeableBmp, PixelFormats.Bgr32, writeableBmp.Palette, 0);
                    writeableBmp = new WriteableBitmap(fcBmp);
                }
            }
            catch
            {
                // On any read or decode failure the stream is closed, an error is shown, and the
                // method returns before setting up the canvas. Later handlers check writeableBmp
                // for null.
                if (ms != null)
                {
                    ms.Close();
                }
                System.Windows.MessageBox.Show(Properties.Resources.MessageBoxReadFileErrorValue, Properties.Resources.MessageBoxReadFileErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            //ピクセルデータの格納
            int stride = (writeableBmp.Format.BitsPerPixel + 7) / 8;
            // Here stride holds bytes per pixel, 4 for Bgr32, so the array is width × 4 × height
            // bytes and each row is width × 4 bytes long.
            byte[] arrPixelData = new byte[writeableBmp.PixelWidth * stride * writeableBmp.PixelHeight];
            writeableBmp.CopyPixels(arrPixelData, writeableBmp.PixelWidth * stride, 0);
            this.listPixelDataForReset = arrPixelData.ToList<Byte>();

            // The bitmap is painted as the canvas background at its pixel size. The brush's scale
            // transform is centred so that a mirror with ScaleX -1 flips the image in place.
            System.Windows.Media.DrawingBrush drawingBrush = new System.Windows.Media.DrawingBrush(new System.Windows.Media.ImageDrawing(writeableBmp, new Rect(0.0, 0.0, writeableBmp.PixelWidth, writeableBmp.PixelHeight)));
            ScaleTransform scaleTransform = new ScaleTransform();
            scaleTransform.ScaleX = 1;
            scaleTransform.ScaleY = 1;
            scaleTransform.CenterX = drawingBrush.Drawing.Bounds.Width / 2;
            scaleTransform.CenterY = drawingBrush.Drawing.Bounds.Height / 2;
            drawingBrush.Transform = scaleTransform;

            //ペンの初期化
            //編集の初期化
            this.inkCanvasImageArea.ResetUndoRedo();
            // Undo history was cleared just before, so strokes from the previous image cannot be
            // undone onto this one. The canvas size equals the pixel size, so strokes use image
            // pixel coordinates.
            inkCanvasImageArea.Background = drawingBrush;
            inkCanvasImageArea.Width = writeableBmp.PixelWidth;
            inkCanvasImageArea.Height = writeableBmp.PixelHeight;
            dwgAttInk.Color = Colors.White;
            // Ink is enabled right away only if the painting tools are showing. Otherwise editing
            // stays off.
            inkCanvasImageArea.EditingMode = InkCanvasEditingMode.None;
            if (this.gridEditPainting.Visibility == Visibility.Visible)
            {
                inkCanvasImageArea.EditingMode = InkCanvasEditingMode.Ink;
            }
            else
            {
                inkCanvasImageArea.EditingMode = InkCanvasEditingMode.None;
            }
            // Rotation restarts at 0 and is then set from Exif, replacing any rotation left from
            // the previous image.
            rotateTransform.Angle = 0.0;
            //Exifの方向情報
            short sOrientation = ExifInformation.GetOrientation(this.EditedFileData.Path);
            // Values outside the Exif orientation range 1..8 are treated as 1, meaning no change.
            if (sOrientation < 1 || sOrientation > 8)
            {
                sOrientation = 1;
            }
            // Each Exif orientation maps to a committed rotation plus an optional horizontal
            // mirror on the background brush. 3 is 180°, 6 is 90° and 8 is 270°. 2, 4, 5 and 7 add
            // a mirror to 0°, 180°, 270° and 90° respectively.
            switch (sOrientation)
            {
                case 2:
                    scaleTransform.ScaleX = -1;
                    break;
                case 3:
                    rotateTransform.Angle = 180.0;
                    break;
                case 4:
                    scaleTransform.ScaleX = -1;
                    rotateTransform.Angle = 180.0;
                    break;
                case 5:
                    scaleTransform.ScaleX = -1;
                    rotateTransform.Angle = 270.0;
                    break;
                case 6:
                    rotateTransform.Angle = 90.0;
                    break;
                case 7:
                    scaleTransform.ScaleX = -1;
                    rotateTransform.Angle = 90.0;
                    break;
                case 8:
                    rotateTransform.Angle = 270.0;
                    break;
                case 1:
                default:
                    break;
            }

            //描画ペンサイズの設定
            SetSliderPenSizeMax();
            // The pen maximum is set from the image first, and the size then starts midway.
            // Example: a 4000×3000 image gives a maximum of 300, and with a minimum of 1 the start
            // size is 150.5.
            sliderPenSize.Value = (sliderPenSize.Maximum - sliderPenSize.Minimum) / 2 + sliderPenSize.Minimum;

            //描画色の設定
            SolidColorBrush selectedColor = new SolidColorBrush();
            // The ink colour comes from the selected swatch, or magenta when nothing is selected.
            if (listBoxColors != null && listBoxColors.SelectedItem != null)
            {
                System.Windows.Controls.ListBoxItem lbi = (System.Windows.Controls.ListBoxItem)listBoxColors.SelectedItem;
                Rectangle rec = (Rectangle)lbi.Content;
                selectedColor = (SolidColorBrush)rec.Fill;
            }
            else
            {
                //選択されていない場合はマゼンタにする
                selectedColor.Color = System.Windows.Media.Color.FromArgb(255, 255, 0, 255);
            }

            dwgAttInk.Color = selectedColor.Color;
            dwgAttInk.Height = sliderPenSize.Value;
            dwgAttInk.Width = sliderPenSize.Value;
            dwgAttInk.FitToCurve = false;  //挙動が不自然になるので…
            // The pen starts with a transparent border value. SetPenOrStampMode later removes this
            // entry and replaces it.
            dwgAttInk.AddPropertyData(guidDwgAttBorder, Properties.Resources.BorderColorTransparent);

            //ペンサンプルに初期色を入れる
            this.ellipsePenVarietyNormal.Fill = selectedColor;
            this.ellipsePenVarietyBorderBlack.Fill = selectedColor;
            this.ellipsePenVarietyBorderWhite.Fill = selectedColor;

            //ズーム設定
            SetSliderImageSizeMin();
            // The view starts at the minimum zoom, which fits the image in the area without
            // enlarging it beyond 100%.
            sliderImageSize.Value = sliderImageSize.Minimum;

            // Nothing has been corrected or drawn on the new image yet, so reset and undo start
            // disabled.
            buttonResetCorrection.IsEnabled = false;
            buttonUndoPainting.IsEnabled = false;

            //ファイル情報表示
            SetImageInfo();
        }

        //ファイル情報の更新
        private void SetImageInfo()
        {
            // The date, event name and camera model come from the FileData. Only the name and
            // extension are taken from the path.
            FileInfo fi = new FileInfo(this.EditedFileData.Path);

            string strYear = this.EditedFileData.Metadata.DateTaken.Year.ToString();
            string strMonth = this.EditedFileData.Metadata.DateTaken.Month.ToString();
            string strDay = this.EditedFileData.Metadata.DateTaken.Day.ToString();
            string strHour = this.EditedFileData.Metadata.DateTaken.Hour.ToString();
            string strMinute = this.EditedFileData.Metadata.DateTaken.Minute.ToString();
            // Each date part is left-padded with zeros, giving a fixed "yyyy/MM/dd HH:mm" form.
            // Year 7 becomes "0007" and month 3 becomes "03".
            while (strYear.Length < 4)
            {
                strYear = strYear.Insert(0, "0");
            }
            while (strMonth.Length < 2)
            {
                strMonth = strMonth.Insert(0, "0");
            }
            while (strDay.Length < 2)
            {
                strDay = strDay.Insert(0, "0");
            }
            while (strHour.Length < 2)
            {
                strHour = strHour.Insert(0, "0");
            }
            while (strMinute.Length < 2)
            {
                strMinute = strMinute.Insert(0, "0");
            }

            //撮影日時
            this.textValueDate.Text = strYear + "/" + strMonth + "/" + strDay + " " + strHour + ":" + strMinute;

            //ファイル名（拡張子を除く）
            string strFileName = System.IO.Path.GetFileNameWithoutExtension(fi.Name);
            this.textValueName.Text = strFileName;

            //Event名
            this.textValueEvent.Text = this.EditedFileData.EventName;
            // An empty event name or camera model is shown as " - " instead of a blank field.
            if (this.textValueEvent.Text == "")
            {
                this.textValueEvent.Text = " - ";
            }

            //撮影機器
            this.textValueMaker.Text = this.EditedFileData.Metadata.CameraModel;
            if (this.textValueMaker.Text == "")   //撮影機器の情報が取得できない場合
            {
                this.textValueMaker.Text = " - ";
            }

            //フォーマット
            if (fi.Extension.ToLower() == ".jpg" || fi.Extension.ToLower() == ".jpeg")
            {
                // The extension is compared in lower case, so ".JPG" and ".jpeg" both show JPEG.
                // Any extension not listed shows Unknown.
                this.textValueFormat.Text = "JPEG";
            }
            else if (fi.Extension.ToLower() == ".gif")
            {
                this.textValueFormat.Text = "GIF";
            }
            else if (fi.Extension.ToLower() == ".png")
            {
                this.textValueFormat.Text = "PNG";
            }
            else if (fi.Extension.ToLower() == ".bmp")
            {
                this.textValueFormat.Text = "BITMAP";
            }
            else
            {
                this.textValueFormat.Text = "Unknown";
            }

        }


        //画像の回転
        private void RotateImage(bool isClockwise)
        {
            //開いている画像が編集されている場合、確認の上、保存する
            string strWantSaveFilePath = "";
            // If the image is modified and unsaved, the user first saves it under a new name (OK),
            // and the rotation then applies to that new file. Cancel or a failed save leaves
            // everything unrotated. Otherwise the current file is rotated.
            if ((this.isImageCorrected || this.inkCanvasImageArea.Strokes.Count > 0) && !this.isImageSaved)
            {
                MessageBoxResult messageBoxResult = System.Windows.MessageBox.Show(Properties.Resources.MessageBoxRotateValue, Properties.Resources.MessageBoxRotateTitle, MessageBoxButton.OKCancel, MessageBoxImage.Information);

                if (messageBoxResult == MessageBoxResult.OK)
                {
                    bool bSaveResult = SaveImage(out strWantSaveFilePath);
                    if (!bSaveResult)
                    {
                        return;  //何もしない
                    }
                    else
                    {
                        this.isImageSaved = true;

                        //保存完了後、保存した画像を表示するTransition通知イベント
                        NotifyFileDataChange(strWantSaveFilePath, Relation.Own);
                    }
                }
                else if (messageBoxResult == MessageBoxResult.Cancel)
                {
                    return;  //何もしない
                }
            }
            else
            {
                strWantSaveFilePath = this.EditedFileData.Path;
            }

            //読み取り専用の場合はアクセス権を変更する
            FileAttributes fileAttribute = File.GetAttributes(strWantSaveFilePath);
            // Rotation writes the Exif orientation into the file, so a read-only file needs the
            // user's consent to clear its read-only attribute. Refusing stops before anything
            // changes.
            if ((fileAttribute & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                if (MessageBox.Show(Properties.Resources.MessageBoxSaveImageReadOnlyFile, Properties.Resources.MessageBoxSaveImageInformTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
                fileAttribute = fileAttribute & ~FileAttributes.ReadOnly;
                File.SetAttributes(strWantSaveFilePath, fileAttribute);
            }

            // 回転。
            if (isClockwise)
            {
                // The committed angle steps a quarter turn. The cast to int matches only the four
                // exact values, so any other angle is left unchanged.
                switch ((int)this.rotateTransform.Angle)
                {
                    case 0:
                        this.rotateTransform.Angle = 90.0;
                        break;
                    case 90:
                        this.rotateTransform.Angle = 180.0;
                        break;
                    case 180:
                        this.rotateTransform.Angle = 270.0;
                        break;
                    case 270:
                        this.rotateTransform.Angle = 0.0;
                        break;
                }
            }
            else
            {
                switch ((int)this.rotateTransform.Angle)
                {
                    case 0:
                        this.rotateTransform.Angle = 270.0;
                        break;
                    case 90:
                        this.rotateTransform.Angle = 0.0;
                        break;
                    case 180:
                        this.rotateTransform.Angle = 90.0;
                        break;
                    case 270:
                        this.rotateTransform.Angle = 180.0;
                        break;
                }
            }

            //Exifの方向情報取得
            short orientationData = ExifInformation.GetOrientation(strWantSaveFilePath);
            // An orientation of -1 or 0 is treated as 1. Values above 8 match no case and are
            // written back unchanged.
            if (orientationData == -1 || orientationData == 0)
            {
                orientationData = 1;
            }
            // The tables turn the Exif orientation a quarter turn and keep any mirror. Example: 1
            // (upright) becomes 6 clockwise and 8 anticlockwise. 6 becomes 3 clockwise, so two
            // clockwise turns from 1 give 180°.
            if (isClockwise)
            {
                //Exifの方向情報変更（時計回りに回転した場合）
                switch (orientationData)
                {
                    case 1:
                        orientationData = 6;
                        break;
                    case 2:
                        orientationData = 7;
                        break;
                    case 3:
                        orientationData = 8;
                        break;
                    case 4:
                        orientationData = 5;
                        break;
                    case 5:
                        orientationData = 2;
                        break;
                    case 6:
                        orientationData = 3;
                        break;
                    case 7:
                        orientationData = 4;
                        break;
                    case 8:
                        orientationData = 1;
                        break;
                }
            }
            else
            {
                //Exifの方向情報変更（反時計回りに回転した場合）
                switch (orientationData)
                {
                    case 1:
                        orientationData = 8;
                        break;
                    case 2:
                        orientationData = 5;
                        break;
                    case 3:
                        orientationData = 6;
                        break;
                    case 4:
                        orientationData = 7;
                        break;
                    case 5:
                        orientationData = 4;
                        break;
                    case 6:
                        orientationData = 1;
                        break;
                    case 7:
                        orientationData = 2;
                        break;
                    case 8:
                        orientationData = 3;
                        break;
                }
            }
            // The new orientation is written to the file at once, so the rotation persists without
            // a save. The zoom minimum is then recalculated for the swapped sides.
            ExifInformation.SetOrientation(strWantSaveFilePath, orientationData);

            //表示スケールを制御
            SetSliderImageSizeMin();

        }

        //画像サイズ変更の最小値変更
        private void SetSliderImageSizeMin()
        {
            // With no bitmap the slider keeps its current minimum and step.
            if (writeableBmp != null)
            {
                double dSizeWidth;
                double dSizeHeight;

                //横幅を保存
                dSizeWidth = writeableBmp.PixelWidth;
                dSizeHeight = writeableBmp.PixelHeight;

                //回転した分を加味
                if (this.rotateTransform.Angle == 90 || this.rotateTransform.Angle == 270)
                {
                    dSizeWidth = writeableBmp.PixelHeight;
                    dSizeHeight = writeableBmp.PixelWidth;
                }

                //エリア内に表示するための初期サイズチェック
                dSizeWidth = (this.gridImageArea.ActualWidth - 2) / dSizeWidth;
                // The fit ratio is (area − 2) divided by the image side, using swapped sides at 90
                // or 270 degrees. The smaller ratio fits both directions. Example: an area of
                // 1002×752 and an image of 500×400 give 2.0 and 1.875, so 1.875.
                dSizeHeight = (this.gridImageArea.ActualHeight - 2) / dSizeHeight;
                dSizeWidth = Math.Min(dSizeWidth, dSizeHeight);
                dSizeHeight = dSizeWidth;
                // A ratio above 1 is capped at 1, so the minimum zoom never enlarges a small
                // image; in the example it becomes 1.0. LargeChange is then set to a sixth of the
                // range between this minimum and the slider's Maximum.
                if (dSizeWidth > 1.0 && dSizeHeight > 1.0)
                {
                    dSizeWidth = 1.0;
                    dSizeHeight = 1.0;
                }

                //表示エリアに入る画像サイズ（最大）を計算し、最小値としてセット
                this.sliderImageSize.Minimum = dSizeWidth;
                //画像サイズ最小値を変更するたびに、最大値と最小値の差分を6分割するので、6分割単位に変更する
                this.sliderImageSize.LargeChange = (this.sliderImageSize.Maximum - this.sliderImageSize.Minimum) / 6.0;
            }
        }

        //ペンサイズ最大値変更
        private void SetSliderPenSizeMax()
        {
            // The maximum pen size is a tenth of the shorter image side, for example 300 for a
            // 4000×3000 image. LargeChange becomes a sixth of the range.
            if (writeableBmp != null)
            {
                //画像の短辺の1/10をペンの最大値とする
                sliderPenSize.Maximum = Math.Min(writeableBmp.PixelWidth, writeableBmp.PixelHeight) / 10.0;

                //ペンサイズ最大値を変更するたびに、最大値と最小値の差分を6分割するので、6分割単位に変更する
                this.sliderPenSize.LargeChange = (this.sliderPenSize.Maximum - this.sliderPenSize.Minimum) / 6.0;
            }
        }

        //インクキャンバスの編集モード設定
        private void SetInkCanvasEditMode()
        {
            // Painting mode is recognised by its mode button being disabled. There, the tool comes
            // from the selection rectangles, and the pen variety chooses the border colour, with
            // no selection falling back to a transparent border. In any other mode, editing is
            // off.
            if (!this.buttonModePainting.IsEnabled)  // [描く]モード選択かどうか？
            {
                if (this.recSelectedPen.Visibility == Visibility.Visible && this.recSelectedEraser.Visibility == Visibility.Hidden)
                {
                    //[ペン]
                    if (this.comboBoxPenVariety.SelectedItem == this.comboBoxPenVarietyNormal)
                    {
                        SetPenOrStampMode(Properties.Resources.BorderColorTransparent);
                    }
                    else if (this.comboBoxPenVariety.SelectedItem == this.comboBoxPenVarietyBorderBlack)
                    {
                        SetPenOrStampMode(Properties.Resources.BorderColorBlack);
                    }
                    else if (this.comboBoxPenVariety.SelectedItem == this.comboBoxPenVarietyBorderWhite)
                    {
                        SetPenOrStampMode(Properties.Resources.BorderColorWhite);
                    }
                    else //default（何も選択されていない場合）
                    {
                        SetPenOrStampMode(Properties.Resources.BorderColorTransparent);
                    }
                }
                else if (this.recSelectedPen.Visibility == Visibility.Hidden && this.recSelectedEraser.Visibility == Visibility.Visible)
                {
                    //[消しゴム]
                    inkCanvasImageArea.EditingMode = InkCanvasEditingMode.EraseByPoint;
                }
                else
                {
                    //default
                    inkCanvasImageArea.EditingMode = InkCanvasEditingMode.None;
                }
            }
            else //描く以外のモードを選択中
            {
                inkCanvasImageArea.EditingMode = InkCanvasEditingMode.None;
            }
        }
        //ペンの編集モード設定
        private void SetPenOrStampMode(string strBorderColor)
        {
            //筆の属性から現在の縁取り色データを除外しておく
            if (dwgAttInk.ContainsPropertyData(guidDwgAttBorder))
            {
                // The old entry is removed first so that only the new border value remains under
                // the key.
                dwgAttInk.RemovePropertyData(guidDwgAttBorder);
            }
            //筆に縁取り色データを追加
            dwgAttInk.AddPropertyData(guidDwgAttBorder, strBorderColor);

            //編集モード設定
            inkCanvasImageArea.EditingMode = InkCanvasEditingMode.None; //ペンを一回解除しないと色が更新しなかった
            // Switching to Ink also raises EditingModeChanged, which reapplies the slider's pen
            // size.
            inkCanvasImageArea.EditingMode = InkCanvasEditingMode.Ink;
        }


        //画像を保存する処理（内部で画像保存したとき、新保存ファイル名に上書き処理をする） 保存画像の画像処理もここで行う
        private bool SaveImage(out string strNewFileName)
        {
            // Returns true only when the user confirms a file name and writing succeeds, including
            // the Exif copy when the source has Exif items. strNewFileName stays empty when the
            // dialog is dismissed.
            bool bRes = false;
            strNewFileName = "";

            //ファイル名ダイアログを表示
            SaveImageWindow savingImageWindow = new SaveImageWindow(this.EditedFileData.Path);
            savingImageWindow.Owner = this;
            // The dialog starts from the current path. Its FilePath is used only when it returns
            // true.
            bRes = savingImageWindow.ShowDialog().Value;

            //保存ファイル名が確定した場合
            if (bRes)
            {
                //カーソルを待機状態にする
                Cursor cTempSoftCursor = this.Cursor;
                // The previous cursor is kept so the finally block can restore it whatever
                // happens.
                this.Cursor = Cursors.Wait;

                //新しいファイル名をこのクラスに渡す
                strNewFileName = savingImageWindow.FilePath;

                //保存しているときエラーが起こったらfalseを返す
                // fs is declared here, so the catch can close it when the encoder throws.
                FileStream fs = null;
                try
                {
                    //表示画像にインクキャンバスで筆を描画した画像
                    //表示画像の大きさ・サムネイルの大きさを回転を加味して取る
                    int i_PixelWidth = 0;
                    int i_PixelHeight = 0;
                    int i_SmallPixelWidth = 0;
                    int i_SmallPixelHeight = 0;
                    // The source file is decoded again only to learn whether it has an embedded
                    // thumbnail and what size it is. IgnoreImageCache makes the decoder read the
                    // file rather than a cached image.
                    BitmapDecoder bmpDecoder = BitmapDecoder.Create(new Uri(this.EditedFileData.Path), BitmapCreateOptions.IgnoreImageCache, BitmapCacheOption.Default);
                    BitmapFrame srcBmp = bmpDecoder.Frames[0];
                    // Output dimensions follow the committed rotation, with width and height
                    // swapped at 90 or 270 degrees for both the main image and the thumbnail.
                    if (this.rotateTransform.Angle == 0 || this.rotateTransform.Angle == 180)
                    {
                        i_PixelWidth = writeableBmp.PixelWidth;
                        i_PixelHeight = writeableBmp.PixelHeight;
                        if (srcBmp.Thumbnail != null)
                        {
                            i_SmallPixelWidth = srcBmp.Thumbnail.PixelWidth;
                            i_SmallPixelHeight = srcBmp.Thumbnail.PixelHeight;
                        }
                    }
                    else if (this.rotateTransform.Angle == 90 || this.rotateTransform.Angle == 270)
                    {
                        i_PixelWidth = writeableBmp.PixelHeight;
                        i_PixelHeight = writeableBmp.PixelWidth;
                        if (srcBmp.Thumbnail != null)
                        {
                            i_SmallPixelWidth = srcBmp.Thumbnail.PixelHeight;
                            i_SmallPixelHeight = srcBmp.Thumbnail.PixelWidth;
                        }
                    }

                    // As with the wallpaper button, a DPI of 96 divided by the zoom makes the
                    // zoomed canvas fill the image's own pixel size. Strokes, mirror and rotation
                    // are included.
                    RenderTargetBitmap rtBmp = new RenderTargetBitmap(
                                                                      i_PixelWidth,
                                                                      i_PixelHeight,
                                                                      96 / this.sliderImageSize.Value,
                                                                      96 / this.sliderImageSize.Value,
                                                                      PixelFormats.Pbgra32);
                    rtBmp.Render(inkCanvasImageArea);
                    
                    //縮小サムネイル（存在する場合のみ）
                    RenderTargetBitmap rtBmpThumbnail = null;
                    if (srcBmp.Thumbnail != null)
                    {
                        // The thumbnail DPI is further scaled by the thumbnail-to-image size
                        // ratio, so the same canvas shrinks to thumbnail size. Example: zoom 0.25,
                        // image width 4000 and thumbnail width 160 give 384 × 160 / 4000 = 15.36.
                        rtBmpThumbnail = new RenderTargetBitmap(
                                            i_SmallPixelWidth,
                                            i_SmallPixelHeight,
                                            96 / this.sliderImageSize.Value * i_SmallPixelWidth / i_PixelWidth ,
                                            96 / this.sliderImageSize.Value * i_SmallPixelHeight / i_PixelHeight,
                                            PixelFormats.Pbgra32);
                        rtBmpThumbnail.Render(inkCanvasImageArea);  
                    }
                    
                    //JPEG形式で保存する
                    fs = new FileStream(strNewFileName, FileMode.Create);
                    // The output is always JPEG at quality 100, whatever the source format.
                    JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                    encoder.QualityLevel = 100;

                    //元の画像に縮小サムネイルがあった場合は、保存時にも縮小サムネイルを付ける
                    if (srcBmp.Thumbnail != null)
                     {
                        // When the source has an embedded thumbnail, the new frame carries the
                        // rendered thumbnail too.
                        encoder.Frames.Add(BitmapFrame.Create(rtBmp, rtBmpThumbnail));
                    }
                    else
                    {
                        encoder.Frames.Add(BitmapFrame.Create(rtBmp));
                    }
                    // The stream is closed right after encoding, before the Exif data is written
                    // to the new file by name.
                    encoder.Save(fs);
                    
                    fs.Close();

                    // 指定したJPEGファイルからExif情報を取得する
                    PropertyItem[] piArray = ExifInformation.GetPropertyItems(this.EditedFileData.Path);
                    // Exif items are read from the source file. When there are none, the save
                    // counts as successful without copying anything.
                    if (piArray != null && piArray.Length > 0)
                    {
                        int iLength = piArray.Length;
                        for (int iExifIndex = 0; iExifIndex < iLength; iExifIndex++)
                        {
                            // 「orientation」情報が存在した場合:回転は画像に反映済みなので方向を標準に戻しておく
                            if (piArray[iExifIndex].Id == 0x0112 && piArray[iExifIndex].Type == 3)
                            {
                                piArray[iExifIndex].Value = BitConverter.GetBytes(1);
                            }
                        }

                        //Exif情報を新規生成ファイルに書き込む
                        bRes = ExifInformation.SetPropertyItems(strNewFileName, piArray, false);
                        // A false result from the Exif write makes SaveImage return false and show
                        // an error. The JPEG written above stays on disk.
                        if (!bRes)
                        {
                            System.Windows.MessageBox.Show(Properties.Resources.MessageBoxSaveImageErrorValue, Properties.Resources.MessageBoxSaveImageErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
                catch
                {
                    // Any exception closes the stream if it was opened, shows an error and reports
                    // failure. The finally block restores the cursor in every case.
                    if (fs != null)
                    {
                        fs.Close();
                    }
                    System.Windows.MessageBox.Show(Properties.Resources.MessageBoxSaveImageErrorValue, Properties.Resources.MessageBoxSaveImageErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    bRes = false;
                }
                finally
                {
                    this.Cursor = cTempSoftCursor;
                }
            }
            return bRes;
        }


        //外部公開メソッドここから------------------

        //現在開いている画像のFileDataを返す
        public FileData GetEditedFileData()
        {
            // Lets callers read which file is open.
            return this.EditedFileData;
        }

        //現在開いている画像のFileDataを渡す
        public void SetEditedFileData(FileData fd)
        {
            // Uses the same save prompt as OnClosing. Cancel or a failed save keeps the current
            // image and ignores fd, while No discards the edits.
            if (this.isImageCorrected || this.inkCanvasImageArea.Strokes.Count > 0)
            {
                if (!this.isImageSaved)
                {
                    MessageBoxResult messageBoxResult = System.Windows.MessageBox.Show(Properties.Resources.MessageBoxCheckSaveImgeValue, Properties.Resources.MessageBoxCheckSaveImageTitle, MessageBoxButton.YesNoCancel);

                    if (messageBoxResult == MessageBoxResult.Yes)
                    {
                        string strNewFileName;
                        bool bSaveResult = SaveImage(out strNewFileName);
                        if (!bSaveResult)
                        {
                            return;
                        }
                    }

                    if (messageBoxResult == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }
            }
            //画像の変更破棄OR保存完了→新しいFileDataで初期化
            InitializeComponent();
            // Reloading resets strokes, flags, transforms and sliders. Reapplying the edit mode
            // afterwards keeps the pen active if painting mode is showing.
            SetFileDataAndUpdateComponent(fd);
            SetInkCanvasEditMode();
        }

        //ウィンドウが閉じた理由を呼び出し元が取得したいとき
        public MainWindow.CloseReasons GetCloseReason()
        {
            // Returns the value recorded by hwndSourceHook, the back button or OnClosing.
            return this.closeReason;
        }

        /// <summary>
        /// Lets callers enable or disable the next button; this window never changes it itself.
        /// </summary>
        public void SetNextButtonIsEnabled(bool isEnabled)
        {
            this.buttonNext.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Counterpart for the back button, also left entirely to callers.
        /// </summary>
        public void SetBackButtonIsEnabled(bool isEnabled)
        {
            this.buttonBack.IsEnabled = isEnabled;
        }

        //外部公開メソッドここまで------------------

        #region コマンド キーバインド


        //Undoイベント
        private void Undo(object sender, RoutedEventArgs e)
        {
            // Undo and Redo act only while the painting tools are visible, even though the
            // can-execute state reflects only the canvas history.
            if (this.gridEditPainting.Visibility == Visibility.Visible)
            {
                this.inkCanvasImageArea.Undo();
            }
        }


        //Redoイベント
        private void Redo(object sender, RoutedEventArgs e)
        {
            if (this.gridEditPainting.Visibility == Visibility.Visible)
            {
                this.inkCanvasImageArea.Redo();
            }
        }

        //Commamd実行処理
        private static void OnExecutedCommands(object sender, ExecutedRoutedEventArgs e)
        {
            // The static handlers get the window as sender because the bindings sit in the
            // window's CommandBindings. The command decides between Undo and Redo.
            MainWindow mainWindow = (MainWindow)sender;

            if (e.Command == ApplicationCommands.Undo)
            {
                mainWindow.Undo(sender, e);
            }
            else if (e.Command == ApplicationCommands.Redo)
            {
                mainWindow.Redo(sender, e);
            }
        }

        //Command実行ステイト処理
        private static void OnCanExecutedCommands(object sender, CanExecuteRoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)sender;

            // Any other command routed here is reported as executable. Undo and Redo follow the
            // canvas's CanUndo and CanRedo.
            e.CanExecute = true;

            if (e.Command == ApplicationCommands.Undo)
            {
                e.CanExecute = mainWindow.inkCanvasImageArea.CanUndo;
            }
            else if (e.Command == ApplicationCommands.Redo)
            {
                e.CanExecute = mainWindow.inkCanvasImageArea.CanRedo;
            }
        }


        #endregion

        #region 補正・書く 画像加工処理メソッド

        //画像の編集処理（赤目補正・色補正(RGB)・色補正(HSV)）
        private void EditImageData(string strEditType)
        {
            //画像補正ができない場合は表示（読み込みに失敗した場合も含む）
            if (this.writeableBmp == null || (this.writeableBmp.Format.BitsPerPixel + 7) / 8 < 3)
            {
                System.Windows.MessageBox.Show(Properties.Resources.MessageBoxImageCorrectionErrorValue, Properties.Resources.MessageBoxImageCorrectionErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }



            // Each branch shows a wait cursor while the pixels change. On success it marks the
            // image corrected and enables reset.
            if (strEditType == Properties.Resources.EditImageRemoveRedEye)
            {
                //カーソルを待機状態にする
                Cursor cTempSoftCursor = this.Cursor;
                this.Cursor = Cursors.Wait;

                if (RemoveRedEye())
                {
                    this.isImageCorrected = true;
                    this.buttonResetCorrection.IsEnabled = true;
                }

                //カーソルを元に戻す。
                this.Cursor = cTempSoftCursor;

            }
            else if (strEditType == Properties.Resources.EditImageSetColorPhase)
            {
                //初期値0が3つはいった配列をChangeWindowに渡す
                double[] arrDeltaRGB = new double[3] { 0.0, 0.0, 0.0 };
                //Exifの方向情報取得
                short sOrientation = ExifInformation.GetOrientation(this.EditedFileData.Path);


                // The dialog gets the bitmap, its Exif orientation and the delta array by
                // reference. When it returns true, the three values left in the array are applied
                // to the whole image.
                ChangeRGBWindow crWindow = new ChangeRGBWindow(this.writeableBmp, sOrientation, ref arrDeltaRGB);

                crWindow.Owner = this;

                System.Nullable<bool> changeRGB = crWindow.ShowDialog();
                if (changeRGB == true && changeRGB.HasValue)
                {
                    //カーソルを待機状態にする
                    Cursor cTempSoftCursor = this.Cursor;
                    this.Cursor = Cursors.Wait;

                    if (ChangeRGB(arrDeltaRGB))
                    {
                        this.isImageCorrected = true;
                        this.buttonResetCorrection.IsEnabled = true;
                    }

                    //カーソルを元に戻す。
                    this.Cursor = cTempSoftCursor;
                }
            }
            else if (strEditType == Properties.Resources.EditImageChangeHSV)
            {
                //初期値0が3つはいった配列をChangeWindowに渡す
                double[] arrDeltaHSV = new double[3] { 0.0, 0.0, 0.0 };

                //Exifの方向情報取得
                short sOrientation = ExifInformation.GetOrientation(this.EditedFileData.Path);

                // Same as the RGB branch. The dialog's three deltas are added to the hue,
                // saturation and value of every pixel.
                ChangeHSVWindow chWindow = new ChangeHSVWindow(this.writeableBmp, sOrientation, ref arrDeltaHSV);

                chWindow.Owner = this;

                System.Nullable<bool> changeHSV = chWindow.ShowDialog();
                if (changeHSV == true && changeHSV.HasValue)
                {
                    //カーソルを待機状態にする
                    Cursor cTempSoftCursor = this.Cursor;
                    this.Cursor = Cursors.Wait;

                    if (ChangeHSV(arrDeltaHSV))
                    {
                        this.isImageCorrected = true;
                        this.buttonResetCorrection.IsEnabled = true;
                    }

                    //カーソルを元に戻す。
                    this.Cursor = cTempSoftCursor;
                }
            }
        }

        //画像編集処理（赤目補正）
        private bool RemoveRedEye()
        {
            // stride here is bytes per pixel, 4 for the Bgr32 bitmap.
            int stride = (this.writeableBmp.Format.BitsPerPixel + 7) / 8;

            //顔・目検出とその結果を取得
            FaceDetectClassify fdc = new FaceDetectClassify();
            EyeDetectResult[] results = fdc.DetectEyeFromBitmap(this.writeableBmp);

            // A null result and an empty one get different messages. Both leave the image
            // unchanged and report false.
            if (results == null)
            {
                System.Windows.MessageBox.Show(Properties.Resources.MessageBoxFindFaceErrorValue, Properties.Resources.MessageBoxFindFaceErrorTitle, MessageBoxButton.OK);
                return false;
            }
            if (results.Count() == 0)
            {
                System.Windows.MessageBox.Show(Properties.Resources.MessageBoxFindEyeErrorValue, Properties.Resources.MessageBoxFindEyeErrorTitle, MessageBoxButton.OK);
                return false;
            }

            // Each detected result gives two eye boxes. Each box is copied out, passed through
            // OffsetRedEye and written back in place.
            for (int fCount = 0; fCount < results.Count(); fCount++)
            {
                //左目
                int iLeftEyeWidth = (int)Math.Abs(results[fCount].LeftEyeHeadPosition.X - results[fCount].LeftEyeCornerPosition.X);
                // An eye box is as wide as the horizontal distance between the head and corner
                // points and half as tall. Its top sits half a box-height above the higher of the
                // two points. Example: points at y 300 and 310 that are 40 apart give a 40×20 box
                // with top min(290, 300) = 290.
                int iLeftEyeHeight = iLeftEyeWidth / 2;
                int iMinLeftTop = Math.Min((int)(results[fCount].LeftEyeHeadPosition.Y - iLeftEyeHeight / 2), (int)(results[fCount].LeftEyeCornerPosition.Y - iLeftEyeHeight / 2));

                //右目
                int iRightEyeWidth = (int)Math.Abs(results[fCount].RightEyeHeadPosition.X - results[fCount].RightEyeCornerPosition.X);
                int iRightEyeHeight = iRightEyeWidth / 2;
                int iMinRightTop = Math.Min((int)(results[fCount].RightEyeHeadPosition.Y - iRightEyeHeight / 2), (int)(results[fCount].RightEyeCornerPosition.Y - iRightEyeHeight / 2));

                //対象領域を取得
                //　左目
                int iStride = iLeftEyeWidth * stride;
                Byte[] arrLeftEyePixelData = new Byte[iLeftEyeHeight * iStride];
                // The left box starts at the corner point's x. The row length passed to CopyPixels
                // and WritePixels is width × 4 bytes.
                Int32Rect rctLeftEye = new Int32Rect((int)results[fCount].LeftEyeCornerPosition.X, iMinLeftTop, iLeftEyeWidth, iLeftEyeHeight);
                this.writeableBmp.CopyPixels(rctLeftEye, arrLeftEyePixelData, iStride, 0);

                arrLeftEyePixelData = OffsetRedEye(arrLeftEyePixelData, iLeftEyeHeight, iLeftEyeWidth, iStride, stride);
                this.writeableBmp.WritePixels(rctLeftEye, arrLeftEyePixelData, iStride, 0);

                //　右目
                iStride = iRightEyeWidth * stride;
                Byte[] arrRightEyePixelData = new Byte[iRightEyeHeight * iStride];
                // The right box starts at the head point's x rather than the corner's.
                Int32Rect rctRightEye = new Int32Rect((int)results[fCount].RightEyeHeadPosition.X, iMinRightTop, iRightEyeWidth, iRightEyeHeight);
                this.writeableBmp.CopyPixels(rctRightEye, arrRightEyePixelData, iStride, 0);

                arrRightEyePixelData = OffsetRedEye(arrRightEyePixelData, iRightEyeHeight, iRightEyeWidth, iStride, stride);
                this.writeableBmp.WritePixels(rctRightEye, arrRightEyePixelData, iStride, 0);
            }

            return true;
        }

        // 画像編集処理（RGB補正）
        private bool ChangeRGB(double[] arrDeltaRGB)
        {
            // The whole image is copied out, adjusted and written back in one call.
            int stride = (this.writeableBmp.Format.BitsPerPixel + 7) / 8;
            int iStride = stride * writeableBmp.PixelWidth;
            Byte[] arrPixelData = new Byte[writeableBmp.PixelHeight * iStride];
            writeableBmp.CopyPixels(Int32Rect.Empty, arrPixelData, iStride, 0);

            // Stepping by 4 visits each pixel. j covers the pixel's first three bytes and leaves
            // the fourth alone.
            for (int i = 0; i < writeableBmp.PixelHeight * iStride; i += stride)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (arrDeltaRGB[j] >= 0)
                    {
                        // A positive delta moves a byte towards 255 and a negative one towards 0,
                        // in proportion to the room left. Example: 100 with +0.5 becomes 100 + 155
                        // × 0.5 = 177.5, truncated to 177, and 100 with -0.5 becomes 50. Deltas
                        // between -1 and 1 keep results within 0..255.
                        arrPixelData[i + j] = (Byte)(arrPixelData[i + j] + (255 - arrPixelData[i + j]) * arrDeltaRGB[j]);
                    }
                    else
                    {
                        arrPixelData[i + j] = (Byte)(arrPixelData[i + j] + arrPixelData[i + j] * arrDeltaRGB[j]);
                    }

                }
            }
            writeableBmp.WritePixels(new System.Windows.Int32Rect(0, 0, writeableBmp.PixelWidth, writeableBmp.PixelHeight), arrPixelData, iStride, 0, 0);

            return true;
        }

        //画像編集処理（色調補正）
        private bool ChangeHSV(double[] arrDeltaHSV)
        {
            int stride = (this.writeableBmp.Format.BitsPerPixel + 7) / 8;
            int iStride = stride * writeableBmp.PixelWidth;
            Byte[] arrPixelData = new Byte[iStride * writeableBmp.PixelHeight];
            writeableBmp.CopyPixels(Int32Rect.Empty, arrPixelData, iStride, 0);

            // Bytes 2, 1 and 0 of each pixel are read as red, green and blue. The result is
            // written back in the same order.
            for (int i = 0; i < arrPixelData.Length; i += stride)
            {
                //HSV 計算式はRGBConverter参照
                RGBConverter rgb = new RGBConverter();
                double[] arrHSV = rgb.ConvertToHSV(Convert.ToInt32(arrPixelData[i + 2]), Convert.ToInt32(arrPixelData[i + 1]), Convert.ToInt32(arrPixelData[i]));

                //HSVに変更をかける
                double[] arrReplaceToHSV = new double[3];
                // The deltas are added, hue is wrapped into 0..360, and saturation and value are
                // clamped to 0..1. Example: hue 350 plus 20 gives 370, wrapped to 10, and value
                // 0.9 plus 0.2 is clamped to 1.
                arrReplaceToHSV[0] = arrHSV[0] + arrDeltaHSV[0];
                arrReplaceToHSV[1] = arrHSV[1] + arrDeltaHSV[1];
                arrReplaceToHSV[2] = arrHSV[2] + arrDeltaHSV[2];

                //Hue(色相)は0～360の範囲に収まるよう循環させる
                while (arrReplaceToHSV[0] < 0)
                {
                    arrReplaceToHSV[0] += 360;
                }
                while (arrReplaceToHSV[0] >= 360)
                {
                    arrReplaceToHSV[0] -= 360;
                }

                //Saturation,Valueは範囲を超えているときは、最大値・最小値に張り付ける
                for (int j = 1; j < 3; j++)
                {
                    if (arrReplaceToHSV[j] > 1)
                    {
                        arrReplaceToHSV[j] = 1;
                    }
                    if (arrReplaceToHSV[j] < 0)
                    {
                        arrReplaceToHSV[j] = 0;
                    }
                }
                // A hue of -1 marks a grey, which has no hue to saturate, so it stays grey.
                if (arrHSV[0] < 0)
                {
                    arrReplaceToHSV[1] = 0;
                }

                //変更後のRGBを作る
                int[] arrReplaceToRGB = rgb.ConvertFromHSV(arrReplaceToHSV[0], arrReplaceToHSV[1], arrReplaceToHSV[2]);

                //新しいRGB情報をセットする
                arrPixelData[i + 2] = Convert.ToByte(arrReplaceToRGB[0]);
                arrPixelData[i + 1] = Convert.ToByte(arrReplaceToRGB[1]);
                arrPixelData[i] = Convert.ToByte(arrReplaceToRGB[2]);
            }

            // The row length of width × 4 bytes matches the copy made above.
            writeableBmp.WritePixels(new System.Windows.Int32Rect(0, 0, writeableBmp.PixelWidth, writeableBmp.PixelHeight), arrPixelData, writeableBmp.PixelWidth * stride, 0);

            return true;
        }

        //赤目補正用関数
        private Byte[] OffsetRedEye(Byte[] arrPixelData, double dHeight, double dWidth, int stride, int bytePerPixel)
        {
            // dHeight and dWidth are the box size in pixels, and stride is the row length in
            // bytes. A pixel's blue byte is at stride × row + bytePerPixel × column, with green
            // and red after it.
            for (int iVertical = 0; iVertical < dHeight; iVertical++)
            {
                for (int iHorizontal = 0; iHorizontal < dWidth; iHorizontal++)
                {
                    //(HSV)H:色相　S:彩度 V:明度　を使い赤目補正を行う。
                    RGBConverter rgb = new RGBConverter();
                    double[] arrHSV = rgb.ConvertToHSV(Convert.ToInt32(arrPixelData[stride * iVertical + bytePerPixel * iHorizontal + 2]), Convert.ToInt32(arrPixelData[stride * iVertical + bytePerPixel * iHorizontal + 1]), Convert.ToInt32(arrPixelData[stride * iVertical + bytePerPixel * iHorizontal]));
                    // A pixel counts as red-eye when its hue is below 10 with saturation over 0.3
                    // and value over 0.5, or when its hue is above 230 with both over 0.2. Other
                    // pixels are left alone.
                    if ((arrHSV[0] < 10.0 && arrHSV[1] > 0.3 && arrHSV[2] > 0.5) || (arrHSV[0] > 230.0 && arrHSV[1] > 0.2 && arrHSV[2] > 0.2))
                    {
                        // Matching pixels lose 0.1 saturation and 0.05 value, clamped to 0..1, and
                        // keep their hue. Example: hue 5, saturation 0.8, value 0.9 becomes
                        // saturation 0.7, value 0.85.
                        arrHSV[1] = arrHSV[1] - 0.1;
                        arrHSV[2] = arrHSV[2] - 0.05;

                        if (arrHSV[1] < 0)
                        {
                            arrHSV[1] = 0;
                        }
                        else if (arrHSV[1] > 1)
                        {
                            arrHSV[1] = 1;
                        }
                        if (arrHSV[2] < 0)
                        {
                            arrHSV[2] = 0;
                        }
                        else if (arrHSV[2] > 1)
                        {
                            arrHSV[2] = 1;
                        }

                        //元のピクセルデータにHSVをRGBに戻したやつを入れ込む。
                        int[] arrNewRGB = rgb.ConvertFromHSV(arrHSV[0], arrHSV[1], arrHSV[2]);
                        // ConvertFromHSV returns red, green and blue, which are written back into
                        // bytes 2, 1 and 0.
                        arrPixelData[stride * iVertical + bytePerPixel * iHorizontal] = Convert.ToByte(arrNewRGB[2]);
                        arrPixelData[stride * iVertical + bytePerPixel * iHorizontal + 1] = Convert.ToByte(arrNewRGB[1]);
                        arrPixelData[stride * iVertical + bytePerPixel * iHorizontal + 2] = Convert.ToByte(arrNewRGB[0]);
                    }
                }
            }

            return arrPixelData;
        }

        #endregion

        #region 画像表示用ウィンドウとの通知イベント

        //データ.FileDataを別のページで開くイベントハンドラの定義場所
        //ファイルデータ変更イベント
        public event FileDataChangeEventHandler handlerFileDataChange;
        //ファイルデータ変更が実行されたとき。
        protected virtual void OnNotifyFileDataChange(FileDataChangeEventArgs e)
        {
            // Raised with a path and a Relation of Left, Right or Own. With no subscriber nothing
            // happens, so navigation and showing a saved file depend on whoever handles this
            // event.
            if (handlerFileDataChange != null)
            {
                //イベントルーチンへ引数付で通知を行う。
                handlerFileDataChange(this, e);
            }
        }
        //ファイルデータ変更の引数設定
        private void NotifyFileDataChange(string fileName, Relation relation)
        {
            FileDataChangeEventArgs nextFile = new FileDataChangeEventArgs(fileName, relation);
            OnNotifyFileDataChange(nextFile);
        }


        //アプリケーション起動イベントハンドラの定義場所
        //アプリケーション起動イベント
        public event LaunchOtherProcessEventHandler handlerLaunchOtherProcess;
        //アプリケーション起動が実行されたとき。
        protected virtual void OnNotifyLaunchOtherProcess(LaunchOtherProcessEventArgs e)
        {
            // Raised with a path and the Processes value for slideshow, sharing, CD, mail or
            // print. The actual launching is left to subscribers.
            if (handlerLaunchOtherProcess != null)
            {
                //イベントルーチンへ引数付で通知を行う。
                handlerLaunchOtherProcess(this, e);
            }
        }

        //アプリケーション起動イベントの引数設定
        private void NotifyLaunchOtherProcess(string fileName, Processes process)
        {
            LaunchOtherProcessEventArgs eventArg = new LaunchOtherProcessEventArgs(fileName, process);
            OnNotifyLaunchOtherProcess(eventArg);
        }
        #endregion

    }
}
