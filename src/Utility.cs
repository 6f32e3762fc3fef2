/*
 * Small helpers: string-to-value conversions that fall back to false or zero, parsing and ordering
 * of V-prefixed three-part version strings, graying a window's system-menu close command, and
 * posting WM_CLOSE to standard dialog windows on the process's threads. The conversion and version
 * helpers touch no state. The other two act on native windows through user32.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Interop;

namespace Service
{
    public static class Utility
    {
        /// <summary>
        /// Only the exact string "1" gives true; "true", "01" and " 1" all give false.
        /// </summary>
        public static bool StrToBool(String str)
        {
            if (!str.Equals("1"))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Unparsable or out-of-range text gives 0, so "0" and "abc" cannot be told apart; parsing
        /// uses the current culture.
        /// </summary>
        public static int StrToInt(String str)
        {
            int val = 0;
            if (!Int32.TryParse(str, out val))
            {
                return 0;
            }
            else
            {
                return val;
            }
        }

        /// <summary>
        /// Falls back to 0 on failure; TryParse uses the current culture, so the decimal separator
        /// follows the user's locale.
        /// </summary>
        public static double StrToDouble(String str)
        {
            double val = 0.0f;
            if (!Double.TryParse(str, out val))
            {
                return 0.0f;
            }
            else
            {
                return val;
            }
        }

        /// <summary>
        /// Parses text such as "V1.2.3-beta" into Major 1, Minor 2 and Bugfix 3, ignoring anything
        /// after the third number. On any failure, version is reset to its default and false is
        /// returned.
        /// </summary>
        public static Boolean TryGetVersion(String basever, out CommonConstants.ModelParams.Version version)
        {
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("^V([0-9]+)\\.([0-9]+)\\.([0-9]+).*$");
            System.Text.RegularExpressions.Match match = reg.Match(basever);
            if (match.Success)
            {
                // The pattern admits any number of digits, so a part above UInt32.MaxValue, such
                // as 4294967296, fails here.
                if (!UInt32.TryParse(match.Groups[1].Value, out version.Major)) {
                    version = new CommonConstants.ModelParams.Version();
                    return false;
                }
                if (!UInt32.TryParse(match.Groups[2].Value, out version.Minor)) {
                    version = new CommonConstants.ModelParams.Version();
                    return false;
                }
                if (!UInt32.TryParse(match.Groups[3].Value, out version.Bugfix)) {
                    version = new CommonConstants.ModelParams.Version();
                    return false;
                }
                return true;
            }
            version = new CommonConstants.ModelParams.Version();
            return false;
        }

        /// <summary>
        /// Compares Major, then Minor, then Bugfix: 1.3.0 against 1.2.9 is true, 1.2.3 against
        /// 1.2.3 is true, and 1.2.2 against 1.2.3 is false.
        /// </summary>
        public static Boolean IsNewerOrSameVersion(CommonConstants.ModelParams.Version subject, CommonConstants.ModelParams.Version reference) {
            if (subject.Major > reference.Major) {
                return true;
            } else if (subject.Major == reference.Major) {
                if (subject.Minor > reference.Minor) {
                    return true;
                } else if (subject.Minor == reference.Minor) {
                    if (subject.Bugfix >= reference.Bugfix) {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Enables or grays the Close item of a window's system menu, which also governs the title-bar
    /// close button.
    /// </summary>
    class CloseButtonActivator
    {
        //定数定義
        private const UInt32 SC_CLOSE = 0xF060;
        private const UInt32 MF_BYCOMMAND = 0x00000000;
        private const UInt32 MF_GRAYED = 0x00000001;
        private const UInt32 MF_ENABLED = 0x00000000;

        //クローズボタンの無効化に必要なメソッド宣言
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        public static void setActivation(Window window, Boolean activation)
        {
            if (window == null)
            {
                return;
            }

            //ウインドウのハンドルを取得
            var handle = new WindowInteropHelper(window).Handle;

            // The handle from WindowInteropHelper is zero until the window's native source exists;
            // passing false asks for the window's own menu instead of resetting it.
            var hMenu = GetSystemMenu(handle, false);
            //メニューの取得に失敗したら終了
            if (hMenu == IntPtr.Zero)
            {
                return;
            }

            //メニューの活性/非活性を切り替える
            EnableMenuItem(hMenu, SC_CLOSE, MF_BYCOMMAND | (activation ? MF_ENABLED : MF_GRAYED));
        }
    }

    /// <summary>
    /// Finds dialogs by their window class and closes them by posting WM_CLOSE, thread by thread.
    /// </summary>
    class DialogCloser
    {
        private const UInt32 WM_CLOSE = 0x0010;
        // Window class of the Win32 dialogs: message boxes and the file and folder dialogs
        private const string DIALOG_CLASS_NAME = "#32770";

        private delegate bool EnumThreadWndProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumThreadWindows(uint dwThreadId, EnumThreadWndProc lpfn, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, UInt32 msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Closes every dialog still open on the threads of this process.
        /// </summary>
        public static void Execute()
        {
            // Called for each top-level window of a thread; returning true keeps the enumeration
            // going.
            EnumThreadWndProc closeDialog = (hWnd, lParam) =>
            {
                StringBuilder className = new StringBuilder(256);
                GetClassName(hWnd, className, className.Capacity);
                if (className.ToString() == DIALOG_CLASS_NAME)
                {
                    // PostMessage only queues the close and returns at once, so dialogs may still
                    // be open when Execute returns.
                    PostMessage(hWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                }
                return true;
            };

            // A thread with no windows simply produces no callbacks.
            foreach (ProcessThread thread in Process.GetCurrentProcess().Threads)
            {
                EnumThreadWindows((uint)thread.Id, closeDialog, IntPtr.Zero);
            }
        }
    }
}
