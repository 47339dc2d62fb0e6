using System;
using System.Runtime.InteropServices;

namespace MyPhotoEditor
{
    /// <summary>
    /// Win32 API の宣言
    /// </summary>
    static class Win32API
    {
        // ウィンドウメッセージ
        public const int WM_SYSCOMMAND = 0x0112;

        // システムコマンド・メニュー
        public const int SC_CLOSE = 0xF060;
        public const uint MF_BYCOMMAND = 0x00000000;
        public const uint MF_GRAYED = 0x00000001;

        [DllImport("user32.dll")]
        public static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        public static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        // OSのバージョン情報
        public const uint PRODUCT_STARTER = 0x0000000B;

        // A class, so it is passed by reference and read back after the call.
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public class OSVERSIONINFO
        {
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern bool GetVersionEx([In, Out] OSVERSIONINFO lpVersionInfo);

        [DllImport("kernel32.dll")]
        public static extern bool GetProductInfo(int dwOSMajorVersion, int dwOSMinorVersion, int dwSpMajorVersion, int dwSpMinorVersion, out uint pdwReturnedProductType);

        // ファイル操作
        public const int ERROR_CANCELLED = 1223;

        public enum FOFunc : uint
        {
            FO_DELETE = 0x0003
        }

        [Flags]
        public enum FOFlags : ushort
        {
            FOF_ALLOWUNDO = 0x0040
        }

        // shellapi.h packs this struct to 1 byte in a 32-bit process, which the exe is built
        // as (PlatformTarget x86).
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        public struct SHFILEOPSTRUCT
        {
            public IntPtr hwnd;
            public FOFunc wFunc;
            public string pFrom;
            public string pTo;
            public FOFlags fFlags;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern int SHFileOperation(ref SHFILEOPSTRUCT lpFileOp);

        // 壁紙・デスクトップの色
        public const int SPI_SETDESKWALLPAPER = 0x0014;
        public const int SPIF_UPDATEINIFILE = 0x01;
        public const int SPIF_SENDCHANGE = 0x02;

        [DllImport("user32.dll")]
        public static extern bool SetSysColors(int cElements, int[] lpaElements, int[] lpaRgbValues);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern bool SystemParametersInfo(int uiAction, int uiParam, string pvParam, int fWinIni);
    }
}
