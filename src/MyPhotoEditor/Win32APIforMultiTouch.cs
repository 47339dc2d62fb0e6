using System;
using System.Runtime.InteropServices;

namespace MyPhotoEditor
{
    /// <summary>
    /// マルチタッチ（ジェスチャー）の Win32 API の宣言
    /// </summary>
    static class Win32APIforMultiTouch
    {
        // ジェスチャーメッセージ
        public const int WM_GESTURE = 0x0119;

        // ジェスチャーID
        public const int GID_ZOOM = 3;
        public const int GID_PAN = 4;
        public const int GID_ROTATE = 5;

        // すべてのジェスチャーを受け取る
        public const int GC_ALLGESTURES = 0x00000001;

        [StructLayout(LayoutKind.Sequential)]
        public struct POINTS
        {
            public short x;
            public short y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct GESTUREINFO
        {
            public int cbSize;
            public int dwFlags;
            public int dwID;
            public IntPtr hwndTarget;
            public POINTS ptsLocation;
            public int dwInstanceID;
            public int dwSequenceID;
            public ulong ullArguments;
            public int cbExtraArgs;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct GESTURECONFIG
        {
            public int dwID;
            public int dwWant;
            public int dwBlock;
        }

        [DllImport("user32.dll")]
        public static extern bool GetGestureInfo(IntPtr hGestureInfo, ref GESTUREINFO pGestureInfo);

        [DllImport("user32.dll")]
        public static extern bool CloseGestureInfoHandle(IntPtr hGestureInfo);

        [DllImport("user32.dll")]
        public static extern bool SetGestureConfig(IntPtr hwnd, int dwReserved, uint cIDs, GESTURECONFIG[] pGestureConfig, int cbSize);

        // 回転ジェスチャーの引数から角度（ラジアン）を求める（winuser.h のマクロと同じ計算）
        public static double GID_ROTATE_ANGLE_FROM_ARGUMENT(long arg)
        {
            return ((double)arg / 65535.0) * 4.0 * 3.14159265 - 2.0 * 3.14159265;
        }
    }
}
