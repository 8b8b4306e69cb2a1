/*
 * Emulates a set of Win32 user32, kernel32, shell32, DWM and IMM entry points in managed code,
 * mapping window handles onto the virtual windows and popups of the Avalonia-based desktop and
 * answering most other calls with fixed values. Window calls resolve a handle with
 * F32WindowHandle.FromHandle, act on the resolved window (activation, state, position, style bits,
 * drag and resize), and turn windows back into handles with FromVirtualWindow. State shared
 * between calls lives in static fields: the find-file table links FindFirstFile, FindNextFile and
 * FindClose, and the HdcPrimaryScreen value returned by GetDC is the one GetDeviceCaps recognizes.
 * Input calls read pointer state from MouseHelper and XpfHost, and SendMessage turns caption and
 * button messages into emulated drags, clicks and pointer events.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Atlantis;
using Atlantis.Fake32;
using Atlantis.Fake32.Kernel32;
using Atlantis.Input;
using Atlantis.VirtualDesktop;
using Avalonia;
using Avalonia.Input;
using Avalonia.Logging;
using Avalonia.Platform;
using Avalonia.Styling;
using Avalonia.Threading;
using PresentationCore.Atlantis;
using Standard;
using static Atlantis.Fake32.User32;

namespace CynoNor.Xpf.WinApiShim;

internal static partial class EmulatedApi
{
    private static bool s_Initialized;
    private const int FORMAT_MESSAGE_ALLOCATE_BUFFER = 0x00000100;
    private const int FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200;
    private const int FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;
    private const int FILE_ATTRIBUTE_NORMAL = 0x00000080;
    private const int E_INVALIDARG = unchecked((int)0x80070057);
    private const int SPI_GETSCREENREADER = 0x0046;
    private const int SPI_GETHIGHCONTRAST = 0x0042;
    public static AtlantisLog.Logger? Log = AtlantisLog.TryGet(LogEventLevel.Debug);
    /// <summary>
    /// Maps each find handle id to the files its search has not yet returned; FindNextFile pops
    /// from the stack and FindClose removes the entry.
    /// </summary>
    private static readonly Dictionary<int, Stack<string>> s_findFilesResults = new();
    /// <summary>
    /// Counter behind find handle ids; it is pre-incremented, so the first handle is 1 and ids are
    /// not reused within the process.
    /// </summary>
    private static int s_lastFindHandleId;
    /// <summary>
    /// Device-context value handed out by GetDC for a zero window handle; GetDeviceCaps compares
    /// against it to answer with primary-screen values.
    /// </summary>
    private static IntPtr HdcPrimaryScreen = new IntPtr(1);

    [DllImport("CynoNor.Xpf.WinApiShim.Native")]
    private static extern unsafe void XpfApiShimSetFunctionTable(NativeApiCallbackTable* table);

    /// <summary>
    /// The real user32 cursor query, used by GetCursorPos only when running on Windows.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "GetCursorPos")]
    private static extern unsafe int Win32GetCursorPos(POINT* point);
    
    /// <summary>
    /// Counts chars up to the first null char and builds a string from that span, so the pointer
    /// must be non-null and null-terminated; "ab\0" gives length 2.
    /// </summary>
    private static unsafe string? LPCWSTRToString(char* ptr)
    {
        int ch = 0;
        for (; ptr[ch] != 0; ch++){}
        return new string(new ReadOnlySpan<char>(ptr, ch));
    }

    [XpfSupportedPInvoke]
    public static unsafe int DwmIsCompositionEnabled(int* enabled)
    {
        *enabled = 0;
        // Always reports composition as disabled and returns zero, the success HRESULT.
        return 0;
    }
    
    /// <summary>
    /// Only a top-level Avalonia Window is affected; other handles return success without any
    /// change.
    /// </summary>
    public static unsafe int DwmExtendFrameIntoClientArea(IntPtr hWnd, MARGINS* pMarInset)
    {
        var win = hWnd.TopLevelFromHwnd() as Avalonia.Controls.Window;
    
        if (win is null)
            return 0;
    
        // A top margin of 3 or less, which includes negative margins, removes the system chrome
        // and extends the client area over the decorations with a zero title bar height; larger
        // margins leave the window as it is.
        if (pMarInset->cyTopHeight <= 3)
        {
            win.ExtendClientAreaChromeHints = Avalonia.Platform.ExtendClientAreaChromeHints.NoChrome;
            win.ExtendClientAreaToDecorationsHint = true;
            win.ExtendClientAreaTitleBarHeightHint = 0;
        }
            
        return 0;
    }

    public static unsafe uint DwmGetWindowAttribute(
        IntPtr hwnd, int attribute, uint* pvAttribute, uint cbAttribute)
    {
        return 0;
    }
    
    public static unsafe uint DwmSetWindowAttribute(
        IntPtr hwnd, int attribute, uint* pvAttribute, uint cbAttribute)
    {
        return 0;
    }

    public static int ImmSetConversionStatus(IntPtr hIMC, int conversion, int sentence)
    {
        // The library call's bool result is turned into the Win32 BOOL convention, 1 for true and
        // 0 for false, as in the other Imm wrappers here.
        return Imm32Lib.ImmSetConversionStatus(hIMC, conversion, sentence) ? 1 : 0;
    }

    public static IntPtr ImmCreateContext()
    {
        return Imm32Lib.ImmCreateContext();
    }

    public static int ImmDestroyContext(IntPtr hIMC)
    {
        return Imm32Lib.ImmDestroyContext(hIMC) ? 1 : 0;
    }

    public static IntPtr ImmGetContext(IntPtr hWnd)
    {
        return Imm32Lib.ImmGetContext(hWnd);
    }

    public static int ImmReleaseContext(IntPtr hWnd, IntPtr hIMC)
    {
        return Imm32Lib.ImmReleaseContext(hWnd, hIMC) ? 1 : 0;
    }

    public static IntPtr ImmAssociateContext(IntPtr hWnd, IntPtr hIMC)
    {
        return Imm32Lib.ImmAssociateContext(hWnd, hIMC);
    }

    /// <summary>
    /// The int flag is treated as a BOOL: any non-zero value opens the IME.
    /// </summary>
    public static int ImmSetOpenStatus(IntPtr hIMC, int open)
    {
        return Imm32Lib.ImmSetOpenStatus(hIMC, open != 0) ? 1 : 0;
    }

    public static int ImmGetOpenStatus(IntPtr hIMC)
    {
        return Imm32Lib.ImmGetOpenStatus(hIMC) ? 1 : 0;
    }

    public static int ImmNotifyIME(IntPtr hIMC, int dwAction, int dwIndex, int dwValue)
    {
        return Imm32Lib.ImmNotifyIME(hIMC, dwAction, dwIndex, dwValue) ? 1 : 0;
    }

    public static int ImmGetProperty(IntPtr hkl, int flags)
    {
        return Imm32Lib.ImmGetProperty(hkl, flags);
    }

    public static unsafe int ImmGetCompositionStringW(IntPtr hIMC, int dwIndex, void* lpBuf, int dwBufLen)
    {
        return Imm32Lib.ImmGetCompositionStringW(hIMC, dwIndex, lpBuf, dwBufLen);
    }

    /// <summary>
    /// The non-W variant forwards to the wide-char implementation, so the buffer receives UTF-16
    /// data either way.
    /// </summary>
    public static unsafe int ImmGetCompositionString(IntPtr hIMC, int dwIndex, void* lpBuf, int dwBufLen)
    {
        return Imm32Lib.ImmGetCompositionStringW(hIMC, dwIndex, lpBuf, dwBufLen);
    }

    public static unsafe int ImmSetCompositionFontW(IntPtr hIMC, void* lf)
    {
        return Imm32Lib.ImmSetCompositionFontW(hIMC, lf);
    }

    /// <summary>
    /// Like ImmGetCompositionString, the non-W variant forwards to the wide-char version.
    /// </summary>
    public static unsafe int ImmSetCompositionFont(IntPtr hIMC, void* lf)
    {
        return Imm32Lib.ImmSetCompositionFontW(hIMC, lf);
    }

    public static unsafe int ImmConfigureIMEW(IntPtr hkl, IntPtr hwnd, int dwData, void* registerWord)
    {
        return Imm32Lib.ImmConfigureIMEW(hkl, hwnd, dwData, registerWord);
    }

    public static unsafe int ImmSetCompositionWindow(IntPtr hIMC, void* compform)
    {
        return Imm32Lib.ImmSetCompositionWindow(hIMC, compform);
    }

    public static unsafe int ImmSetCandidateWindow(IntPtr hIMC, void* candform)
    {
        return Imm32Lib.ImmSetCandidateWindow(hIMC, candform);
    }

    public static IntPtr ImmGetDefaultIMEWnd(IntPtr hwnd)
    {
        return Imm32Lib.ImmGetDefaultIMEWnd(hwnd);
    }

    public static unsafe int TF_CreateThreadMgr(void* threadMgr)
    {
        // We don't support TSF yet.
        return 0;
    }

    public static unsafe IntPtr LoadLibrary(char* lpLib)
    {
        return LoadLibraryW(lpLib);
    }

    /// <summary>
    /// Decodes the ANSI name and goes through the same string-based mapping as the wide variants.
    /// </summary>
    public static unsafe IntPtr LoadLibraryA(byte* lpLib)
    {
        return LoadLibrary(Marshal.PtrToStringAnsi(new IntPtr(lpLib)));
    }

    public static unsafe IntPtr LoadLibraryW(char* lpLib)
    {
        return LoadLibrary(LPCWSTRToString(lpLib));
    }

    public static unsafe IntPtr LoadLibraryEx(char* lpLib, IntPtr hFile, int flags)
    {
        return LoadLibraryExW(lpLib, hFile, flags);
    }

    /// <summary>
    /// hFile and flags are ignored; only the library name decides the result.
    /// </summary>
    public static unsafe IntPtr LoadLibraryExA(byte* lpLib, IntPtr hFile, int flags)
    {
        return LoadLibrary(Marshal.PtrToStringAnsi(new IntPtr(lpLib)));
    }

    public static unsafe IntPtr LoadLibraryExW(char* lpLib, IntPtr hFile, int flags)
    {
        return LoadLibrary(LPCWSTRToString(lpLib));
    }

    /// <summary>
    /// Strips ".dll" and maps shell32, kernel32 and user32 to the shim module resolved by
    /// WinApiShimSetup; any other name is logged and yields a zero handle. Matching is
    /// case-sensitive, so "user32.dll" maps while "User32.dll" does not.
    /// </summary>
    private static IntPtr LoadLibrary(string? lib)
    {
        lib = lib?.Replace(".dll", "");
        if (lib is "shell32" or "kernel32" or "user32")
            return WinApiShimSetup.ResolveWinApiShim();
        AtlantisLog.TryGet(LogEventLevel.Warning)
            ?.WriteLine($"Unmapped LoadLibrary call: {lib}");
        return default;
    }

    /// <summary>
    /// Only the current process's main module, requested with a zero handle, is supported; any
    /// other module yields -1.
    /// </summary>
    public static unsafe int GetModuleFileName(IntPtr module, char* lpFilename, int nSize)
    {
        if (module == IntPtr.Zero)
        {
            var fileName = Process.GetCurrentProcess().MainModule!.FileName;
            // The name is truncated to nSize chars and a terminating null is written only when it
            // fits. The return value is the number of chars copied.
            if (fileName.Length > nSize)
            {
                fileName = fileName.Substring(0, nSize);
            }
            fixed (char* ptr = fileName)
            {
                // Copies chars without a terminator; the terminator is written separately below
                // only when there is room.
                Buffer.MemoryCopy(ptr, lpFilename, fileName.Length * sizeof(char), fileName.Length * sizeof(char));
            }
            if (fileName.Length < nSize)
            {
                lpFilename[fileName.Length] = '\0';
            }
            return fileName.Length;
        }

        return -1;
    }

    public static unsafe IntPtr GetModuleHandle(char* lpModuleName)
    {
        // The plain name returns a zero handle, while the W variant below returns a non-zero
        // value.
        return IntPtr.Zero;
    }

    public static unsafe IntPtr GetModuleHandleW(char* lpModuleName)
    {
        // We don't want to return Zero here since can cause NRE in dependent code.
        return new IntPtr(1);
    }

    public static unsafe IntPtr CreateFileMapping(
        IntPtr hFile,
        IntPtr lpFileMappingAttributes,
        uint flProtect,
        uint dwMaximumSizeHigh,
        uint dwMaximumSizeLow,
        char* lpName)
    {
        return Kernel32Lib.CreateFileMapping(hFile, lpFileMappingAttributes, flProtect, dwMaximumSizeHigh, dwMaximumSizeLow, lpName);
    }

    public static IntPtr MapViewOfFile(
        IntPtr hFileMappingObject,
        uint dwDesiredAccess,
        uint dwFileOffsetHigh,
        uint dwFileOffsetLow,
        IntPtr dwNumberOfBytesToMap)
    {
        return Kernel32Lib.MapViewOfFile(hFileMappingObject, dwDesiredAccess, dwFileOffsetHigh, dwFileOffsetLow, dwNumberOfBytesToMap);
    }

    public static int UnmapViewOfFile(IntPtr lpBaseAddress)
    {
        return Kernel32Lib.UnmapViewOfFile(lpBaseAddress);
    }

    public static int CloseHandle(IntPtr hObject)
    {
        return Kernel32Lib.CloseHandle(hObject);
    }

    public static int GetCurrentThreadId()
    {
        // Returns the managed thread id of the caller, not an operating-system thread id.
        return Environment.CurrentManagedThreadId;
    }

    public static unsafe uint FormatMessageW(
        int dwFlags,
        IntPtr lpSource,
        int dwMessageId,
        int dwLanguageId,
        IntPtr* lpBuffer,
        int nSize,
        IntPtr arguments)
    {
        // Only the exact flag combination allocate-buffer, ignore-inserts and from-system is
        // handled; any other combination, or a null output pointer, returns 0 chars.
        if (lpBuffer != default && dwFlags == (FORMAT_MESSAGE_ALLOCATE_BUFFER | FORMAT_MESSAGE_IGNORE_INSERTS | FORMAT_MESSAGE_FROM_SYSTEM))
        {
            var msg = $"Error {dwMessageId}, check https://learn.microsoft.com/en-us/windows/win32/debug/system-error-codes--0-499-";
            *lpBuffer = Marshal.StringToHGlobalUni(msg);
            return (uint)msg.Length;
        }

        return 0;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal unsafe partial struct WIN32_FIND_DATAW
    {
        /// <summary>
        /// Field order and sizes follow the Win32 WIN32_FIND_DATAW layout, so the struct can be
        /// written through the raw pointer the caller passes.
        /// </summary>
        public uint dwFileAttributes;
        public FILETIME ftCreationTime;
        public FILETIME ftLastAccessTime;
        public FILETIME ftLastWriteTime;
        public uint nFileSizeHigh;
        public uint nFileSizeLow;
        public uint dwReserved0;
        public uint dwReserved1;

        /// <summary>
        /// Fixed buffer of 260 UTF-16 chars holding the file name.
        /// </summary>
        public fixed char _cFileName[260];

        internal fixed char _cAlternateFileName[14];
    }

    internal unsafe partial struct WIN32_FIND_DATAA
    {
        /// <summary>
        /// ANSI counterpart with single-byte name buffers, used when the default char size is 1.
        /// </summary>
        public uint dwFileAttributes;
        public FILETIME ftCreationTime;
        public FILETIME ftLastAccessTime;
        public FILETIME ftLastWriteTime;
        public uint nFileSizeHigh;
        public uint nFileSizeLow;
        public uint dwReserved0;
        public uint dwReserved1;

        public fixed byte _cFileName[260];

        internal fixed byte _cAlternateFileName[14];
    }

    /// <summary>
    /// Two 32-bit halves of a 64-bit file time, low part first as in the Win32 layout.
    /// </summary>
    public struct FILETIME
    {
        public uint dwLowDateTime;
        public uint dwHighDateTime;

        /// <summary>
        /// Splits a 64-bit value into halves; for example 0x0000000500000007 gives dwLowDateTime 7
        /// and dwHighDateTime 5.
        /// </summary>
        public static FILETIME FromLong(long time)
        {
            return new FILETIME {
                dwLowDateTime = (uint)(time & 0xFFFFFFFFL),
                dwHighDateTime = (uint)(time >> 32),
            };
        }
    }

    public static unsafe IntPtr FindFirstFile(char* lpFilename, IntPtr findData)
    {
        // The pattern is split into a directory and a file-name filter; a bare pattern such as
        // "*.txt" has an empty directory, which fails the existence check and returns -1.
        var filter = Marshal.PtrToStringAuto(new IntPtr(lpFilename));
        if (string.IsNullOrEmpty(filter))
            return IntPtr.Zero;
        
        var dir = Path.GetDirectoryName(filter);
        var search = Path.GetFileName(filter);
        string[]? fileNames;
        // A missing directory or no matches returns -1 (INVALID_HANDLE_VALUE), while a null or
        // empty pattern above returns zero instead.
        if (!Directory.Exists(dir) || (fileNames = Directory.GetFiles(dir, search)) is not { Length: > 0 })
            return new IntPtr(-1);

        
        // The stack pops the last array element first, so files are returned in reverse of the
        // order Directory.GetFiles produced.
        var stack = new Stack<string>(fileNames);
        if (!stack.TryPop(out var firstFile) || !File.Exists(firstFile))
            return new IntPtr(-1);

        var fileInfo = new FileInfo(firstFile);
        // The find data is written with the wide or ANSI layout depending on the runtime's default
        // char size.
        if (Marshal.SystemDefaultCharSize == 2)
            WIN32_FIND_DATAW.SetValue((WIN32_FIND_DATAW*)(void*)findData, fileInfo);
        else
            WIN32_FIND_DATAA.SetValue((WIN32_FIND_DATAA*)(void*)findData, fileInfo);

        // The handle returned to the caller is just the table key, not a real OS handle.
        var findHandleId = ++s_lastFindHandleId;
        s_findFilesResults.Add(findHandleId, stack);

        return new IntPtr(findHandleId);
    }

    public static unsafe int FindNextFile(IntPtr findHandle, IntPtr findData)
    {
        int findHandleId = findHandle.ToInt32();
        // Fails with 0 for non-positive or unknown handles, when no files remain, or when the next
        // file no longer exists; in that last case the popped name is lost and the search ends.
        if (findHandleId <= 0 || !s_findFilesResults.TryGetValue(findHandleId, out var stack) || !stack.TryPop(out var nextFile) || !File.Exists(nextFile))
            return 0;

        var fileInfo = new FileInfo(nextFile);
        if (Marshal.SystemDefaultCharSize == 2)
            WIN32_FIND_DATAW.SetValue((WIN32_FIND_DATAW*)(void*)findData, fileInfo);
        else
            WIN32_FIND_DATAA.SetValue((WIN32_FIND_DATAA*)(void*)findData, fileInfo);
        return 1;
    }

    /// <summary>
    /// Removes the search's remaining results; unknown or non-positive handles return 0.
    /// </summary>
    public static int FindClose(IntPtr findHandle)
    {
        var findHandleId = findHandle.ToInt32();
        if (findHandleId <= 0 || !s_findFilesResults.TryGetValue(findHandleId, out _))
            return 0;
        s_findFilesResults.Remove(findHandleId);
        return 1;
    }

    public static unsafe int GetProductInfo(
        int dwOSMajorVersion,
        int dwOSMinorVersion,
        int dwSpMajorVersion,
        int dwSpMinorVersion,
        int* pdwReturnedProductType)
    {
        *pdwReturnedProductType = 2;
        // The product type is written whatever the version; success depends only on a major
        // version of 6 or above.
        return dwOSMajorVersion >= 6 ? 1 : 0;
    }

    /// <summary>
    /// Reports version 6.0 and clears the service-pack string by writing a null first char; the
    /// return value 0 is the success status.
    /// </summary>
    internal static unsafe int RtlGetVersion(RTL_OSVERSIONINFOW* lpVersionInformation)
    {
        lpVersionInformation->DwMajorVersion = 6;
        lpVersionInformation->DwMinorVersion = 0;
        lpVersionInformation->SzCSDVersion[0] = default;
        return default;
    }

    public static unsafe void RtlMoveMemory(IntPtr destination, IntPtr source, uint length)
    {
        // Copies exactly length bytes from source to destination; both pointers must cover that
        // many bytes.
        Buffer.MemoryCopy(source.ToPointer(), destination.ToPointer(), length, length);
    }

    [XpfSupportedPInvoke]
    public static unsafe int GetProcessDpiAwareness(IntPtr hWnd, int* value)
    {
        *value = 2; // MONITOR_DPI_AWARENESS.MDA_PER_MONITOR_AWARE
        return 0;
    }

    [XpfSupportedPInvoke]
    public static unsafe int GetDpiForMonitor(IntPtr hMonitor, int dpiType, uint* dpiX, uint* dpiY)
    {
        // A zero monitor handle is rejected with E_INVALIDARG before either output pointer is
        // written.
        if (hMonitor == IntPtr.Zero)
        {
            return E_INVALIDARG;
        }
        
        Screen? screen;
        // Other DPI types are only logged; the effective DPI is computed for them as well.
        if (dpiType != 0)
        {
            AtlantisLog.TryGet(LogEventLevel.Warning)?.WriteLine($"GetDpiForMonitor: Only supported MONITOR_DPI_TYPE is MDT_EFFECTIVE_DPI ({0}), actual value is {dpiType}.");
        }

        screen = F32MonitorHandle.FromHandle(hMonitor)?.Screen;
        if (screen is not null)
        {
            // Scaling is converted to DPI by multiplying by 96; for example a scaling of 1.25
            // gives 120 for both axes.
            var value = (uint)(screen.Scaling * 96.0);
            *dpiX = value;
            *dpiY = value;
        }
        else
        {
            *dpiX = 96;
            *dpiY = 96;
            // An unknown monitor handle still succeeds, with 96 DPI written to both outputs.
            AtlantisLog.TryGet(LogEventLevel.Warning)?.WriteLine($"GetDpiForMonitor: HMonitor {hMonitor} wasn't found. Default DPI (96) will be returned.");
        }
        
        return 0;
    }

    public static unsafe int ExtractIconEx(
        void* lpszFile,
        int nIconIndex,
        void* phiconLarge,
        void* phiconSmall,
        int nIcons)
    {
        // Reports that no icons were extracted; the W variant forwards here.
        return 0;
    }

    public static unsafe int ExtractIconExW(
        void* lpszFile,
        int nIconIndex,
        void* phiconLarge,
        void* phiconSmall,
        int nIcons)
    {
        return ExtractIconEx(lpszFile, nIconIndex, phiconLarge, phiconSmall, nIcons);
    }

    public static unsafe IntPtr SHGetFileInfo(
        void* pszPath,
        uint dwFileAttributes,
        SHFILEINFOA* psfi,
        uint cbFileInfo,
        uint uFlags)
    {
        // We don't want to return Zero here since can cause NRE in dependent code.
        return new IntPtr(1);
    }

    public static unsafe IntPtr SHGetFileInfoW(
        void* pszPath,
        uint dwFileAttributes,
        SHFILEINFOW* psfi,
        uint cbFileInfo,
        uint uFlags)
    {
        // We don't want to return Zero here since can cause NRE in dependent code.
        return new IntPtr(1);
    }

    /// <summary>
    /// Platform settings shared by the double-click time and double-click size queries.
    /// </summary>
    private static IPlatformSettings PlatformSettings => DesktopEnvironment.GlobalPlatformSettings;

    public static int GetSysColor(int nIndex)
    {
        return 0;
    }

    public static int MessageBeep(int uType)
    {
        // We can't return false here because some code (like dependent emulation of IMM32)
        // is trying to use this API to do interop with native code.
        return 1;
    }

    /// <summary>
    /// Only a zero window handle gets a device context, the HdcPrimaryScreen value; every other
    /// window gets zero.
    /// </summary>
    public static IntPtr GetDC(IntPtr hWnd)
    {
        if (hWnd == IntPtr.Zero)
        {
            return HdcPrimaryScreen;
        }

        return IntPtr.Zero;
    }

    public static int ReleaseDC(IntPtr hWnd, IntPtr hDC)
    {
        // Nothing is released, and 0 is returned for every context.
        return 0;
    }

    public static unsafe int SetWindowDisplayAffinity(IntPtr hWnd, int* dwAffinity)
    {
        return 1;
    }

    /// <summary>
    /// Focuses the window identified by the handle and returns the handle of the window that had
    /// keyboard focus before the call.
    /// </summary>
    [XpfSupportedPInvoke]
    public static IntPtr SetFocus(IntPtr hWnd)
    {
        var window = F32WindowHandle.FromHandle(hWnd)?.Window;
        if (window is null)
            return IntPtr.Zero;
        var dsk = DesktopEnvironment.Current;
        // The previously focused window must be read before Activate and Focus change it, or the
        // returned handle would be the new window.
        var oldActive = dsk.Windows.FirstOrDefault(w => w.IsKeyboardFocusWithin);
        window.Activate();
        window.AsControl().Focus();
        if (oldActive is not null)
        {
            return F32WindowHandle.FromVirtualWindow(oldActive).Handle;
        }

        // When no window had focus, the target's own handle is returned in place of zero.
        return hWnd;
    }

    [XpfSupportedPInvoke]
    public static IntPtr SetActiveWindow(IntPtr hWnd)
    {
        var window = F32WindowHandle.FromHandle(hWnd)?.Window;
        if (window is null)
            return IntPtr.Zero;
        var dsk = DesktopEnvironment.Current;
        // As in SetFocus, the old active window is captured before activation so it can be
        // returned.
        var oldActive = dsk.GetActiveWindow();
        window.Activate();
        if (oldActive is not null)
        {
            return F32WindowHandle.FromVirtualWindow(oldActive).Handle;
        }

        return hWnd;
    }
    
    [XpfSupportedPInvoke]
    public static int BringWindowToTop(IntPtr hWnd)
    {
        var window = F32WindowHandle.FromHandle(hWnd)?.Window;
        if (window is null)
            return 0;

        window.Activate();
        return 1;
    }

    /// <summary>
    /// Two actions are answered: the screen-reader query stores FALSE and succeeds, and the
    /// high-contrast query succeeds without writing to pvParam; every other action returns 0.
    /// </summary>
    public static unsafe int SystemParametersInfo(uint uiAction, uint uiParam, void* pvParam, uint fWinIni)
    {
        // MSDN: Windows XP with SP1: If a screen reviewer utility is running, 
        // TRUE is stored in the BOOL value pointed to by pvParam. Otherwise, FALSE is stored.
        if (uiAction == SPI_GETSCREENREADER)
        {
            *((int*)pvParam) = 0;
            return 1;
        }

        if (uiAction == SPI_GETHIGHCONTRAST)
        {
            return 1;
        }

        return 0;
    }

    public static unsafe int SystemParametersInfoW(uint uiAction, uint uiParam, void* pvParam, uint fWinIni)
    {
        return SystemParametersInfo(uiAction, uiParam, pvParam, fWinIni);
    }

    public static IntPtr GetCapture()
    {
        return IntPtr.Zero;
    }

    public static uint GetDoubleClickTime()
    {
        // Reads the platform's mouse double-tap time; only the Milliseconds component of the
        // TimeSpan is returned.
        return (uint)PlatformSettings.GetDoubleTapTime(PointerType.Mouse).Milliseconds;
    }

    public static unsafe int SetWindowPlacement(IntPtr hWnd, IntPtr lpwndpl)
    {
        if (lpwndpl == IntPtr.Zero)
        {
            return 0;
        }

        // The first int of the structure is its length field; a value larger than the managed
        // WINDOWPLACEMENT size is rejected before the structure is marshalled.
        if (Unsafe.Read<int>((void*)lpwndpl) > Unsafe.SizeOf<WINDOWPLACEMENT>())
        {
            Debug.WriteLine($"invalid WINDOWPLACEMENT structure size recieved in {nameof(SetWindowPlacement)}.");
            return 0;
        }

        var wpTemp = Marshal.PtrToStructure<WINDOWPLACEMENT>(lpwndpl);
        var window = F32WindowHandle.FromHandle(hWnd)?.Window as IVirtualWindow;
        if (window is null)
        {
            Debug.WriteLine($"window not found in {nameof(SetWindowPlacement)}.");
            return 0;
        }

        // Maps the ShowCmd value to window state changes; commands that show the window also set
        // the state first, so a hidden window appears already minimized or maximized.
        switch (wpTemp.ShowCmd)
        {
            case ShowWindowOptions.HIDE:
                window.Hide();
                break;
            case ShowWindowOptions.NORMAL:
                window.WindowState = Avalonia.Controls.WindowState.Normal;
                break;
            case ShowWindowOptions.SHOWMINIMIZED:
                window.WindowState = Avalonia.Controls.WindowState.Minimized;
                showWindow(window);
                break;
            case ShowWindowOptions.MAXIMIZE:
                window.WindowState = Avalonia.Controls.WindowState.Maximized;
                showWindow(window);
                break;
            case ShowWindowOptions.SHOWNOACTIVATE:
                showWindow(window);
                break;
            case ShowWindowOptions.SHOW:
                showWindow(window);
                break;
            case ShowWindowOptions.MINIMIZE:
                window.WindowState = Avalonia.Controls.WindowState.Minimized;
                break;
            case ShowWindowOptions.SHOWMINNOACTIVE:
                window.WindowState = Avalonia.Controls.WindowState.Minimized;
                showWindow(window);
                break;
            case ShowWindowOptions.SHOWNA:
                showWindow(window);
                break;
            case ShowWindowOptions.RESTORE:
                window.WindowState = Avalonia.Controls.WindowState.Normal;
                break;
            case ShowWindowOptions.SHOWDEFAULT:
                showWindow(window);
                break;
            case ShowWindowOptions.FORCEMINIMIZE:
                window.WindowState = Avalonia.Controls.WindowState.Minimized;
                break;
            default:
                // A ShowCmd outside the listed values throws rather than returning 0.
                throw new ArgumentOutOfRangeException();
        }
        
        return 1;

        // Calls Show only for a hidden window, so showing an already visible window does nothing.
        void showWindow(IVirtualWindow window)
        {
            if (!window.IsVisible)
                window.Show();
        }
    }

    [XpfSupportedPInvoke]
    public static unsafe int GetWindowRect(IntPtr hWnd, RECT* lpRect)
    {
        var window = F32WindowHandle.FromHandle(hWnd)?.Window;
        // A window that cannot be found and a window whose rectangle equals default both end in
        // failure with 0.
        var rect = window?.GetWindowRect() ?? default;
        if (rect == default)
        {
            return 0;
        }

        *lpRect = new RECT
        {
            Top = rect.Y,
            Left = rect.X,
            Right = rect.Right,
            Bottom = rect.Bottom
        };
        
        return 1;
    }

    /// <summary>
    /// Applies the parts of the request not masked out by flags, in order: move, size, activation,
    /// z-order, then show or hide; the call fails with 0 only when the handle does not resolve.
    /// </summary>
    public static int SetWindowPos(
        IntPtr hWnd,
        IntPtr hWndInsertAfter,
        int x,
        int y,
        int cx,
        int cy,
        int uFlags)
    {
        var window = F32WindowHandle.FromHandle(hWnd)?.Window as IVirtualWindow;
        if (window is null)
        {
            return 0;
        }

        var flags = (SetWindowPosFlags)uFlags;

        if (!flags.HasFlag(SetWindowPosFlags.SWP_NOMOVE))
        {
            // Position is set in device pixels directly from x and y.
            window.Position = new PixelPoint(x, y);
        }

        if (!flags.HasFlag(SetWindowPosFlags.SWP_NOSIZE))
        {
            // Width and height are converted from pixels to scaled units; for example cx 300 at
            // scaling 1.5 gives a width of 200.
            var scaling = window.DesktopScaling;
            window.Width = (int)(cx / scaling);
            window.Height = (int)(cy / scaling);
        }

        if (!flags.HasFlag(SetWindowPosFlags.SWP_NOACTIVATE))
        {
            window.Activate();
        }
        
        if (!flags.HasFlag(SetWindowPosFlags.SWP_NOZORDER))
        {
            // -1 and -2 are HWND_TOPMOST and HWND_NOTOPMOST, mapped onto the Topmost property.
            if (hWndInsertAfter == new IntPtr(-1))
            {
                window.Topmost = true;
            }
            else if (hWndInsertAfter == new IntPtr(-2))
            {
                window.Topmost = false;
            }
            else if (hWndInsertAfter == IntPtr.Zero)
            {
                // Zero is HWND_TOP: the window's control is moved to the end of its parent panel's
                // children, so it is drawn over its siblings.
                var ctrl = window.AsControl();
                if (ctrl?.VisualParent is Avalonia.Controls.Panel panel)
                {
                    var index = panel.Children.IndexOf(ctrl);
                    panel.Children.Move(index, panel.Children.Count - 1);
                }
            }
        }

        // When both show and hide flags are set, show wins because it is checked first.
        if (flags.HasFlag(SetWindowPosFlags.SWP_SHOWWINDOW))
        {
            window.Show();
        }
        else if (flags.HasFlag(SetWindowPosFlags.SWP_HIDEWINDOW))
        {
            window.Hide();
        }
        
        return 1;
    }

    public static int IsWindowEnabled(IntPtr hWnd)
    {
        var element = hWnd.TopLevelFromHwnd();
        // Uses the top-level element lookup, not the virtual-window lookup, and reports 0 for
        // unknown handles.
        return element is not null && element.IsEnabled ? 1 : 0;
    }

    [XpfSupportedPInvoke]
    public static int IsWindowVisible(IntPtr hWnd)
    {
        var window = F32WindowHandle.FromHandle(hWnd)?.Window;
        return window?.IsVisible == true ? 1 : 0;
    }

    public static int SetWindowRgn(IntPtr hWnd, IntPtr hRgn, int bRedraw)
    {
        return 1;
    }

    /// <summary>
    /// For the primary-screen context, the pixel-density indexes return 96 times the primary
    /// screen's scaling and bit depth returns 32; for example scaling 2.0 gives 192.
    /// </summary>
    public static int GetDeviceCaps(IntPtr hdc, int nIndex)
    {
        if (hdc == HdcPrimaryScreen)
        {
            switch ((DeviceCap)nIndex)
            {
                case DeviceCap.LOGPIXELSX:
                case DeviceCap.LOGPIXELSY:
                    return (int)(96.0 * DesktopEnvironment.GlobalScreens.GetPrimaryOrFirst().Scaling);

                case DeviceCap.BITSPIXEL:
                    return 32;
            }
        }

        // LOGPIXELSX, LOGPIXELSY
        if (nIndex == 88 || nIndex == 90)
        {
            // Contexts other than the primary screen fall back to 96 DPI, and any other index
            // returns 0.
            return 96;
        }

        return 0;
    }
    
    public static int GetWindowLong(IntPtr hWnd, int nIndex)
    {
        // Truncates the pointer-sized value to 32 bits.
        return GetWindowLongPtr(hWnd, nIndex).ToInt32();
    }
 
    public static IntPtr GetWindowLongPtrW(IntPtr hWnd, int nIndex)
    {
        return GetWindowLongPtr(hWnd, nIndex);
    }
 
    public static IntPtr BeginDeferWindowPos(int nNumWindows)
    {
        // Deferred positioning is not emulated: Begin returns zero and End reports success.
        return IntPtr.Zero;
    }

    public static int EndDeferWindowPos(IntPtr hWinPosInfo)
    {
        return 1;
    }

    /// <summary>
    /// Builds style values from the resolved window's current state rather than from stored values,
    /// so the result always reflects properties such as Topmost and IsVisible.
    /// </summary>
    public static IntPtr GetWindowLongPtr(IntPtr hWnd, int nIndex)
    {
        var window = F32WindowHandle.FromHandle(hWnd)?.Window;
        var popup = window as IVirtualPopup;
        if (window is null)
            return IntPtr.Zero;

        switch ((WindowLongFlags)nIndex)
        {
            case WindowLongFlags.GWL_EXSTYLE:
                // Popups report WS_EX_TOOLWINDOW and windows start with no extended style;
                // WS_EX_TOPMOST is then added from Topmost.
                var exStyle = (popup is null
                    ? default
                    : WindowStyles.WS_EX_TOOLWINDOW);

                if (window.Topmost)
                    exStyle |= WindowStyles.WS_EX_TOPMOST;

                return (IntPtr)(uint)exStyle;

            case WindowLongFlags.GWL_STYLE:
                // Windows report WS_OVERLAPPEDWINDOW and popups WS_POPUP with clipping flags; an
                // owner adds WS_CHILD and visibility adds WS_VISIBLE.
                var style = popup is null
                    ? WindowStyles.WS_OVERLAPPEDWINDOW
                    : WindowStyles.WS_POPUP | WindowStyles.WS_CLIPSIBLINGS | WindowStyles.WS_CLIPCHILDREN;

                if (window.Owner is not null)
                {
                    style |= WindowStyles.WS_CHILD;
                }
                if (window.IsVisible)
                {
                    style |= WindowStyles.WS_VISIBLE;
                }

                return (IntPtr)(uint)style;

            // The parent slot returns the owner's handle, or zero when there is no owner.
            case WindowLongFlags.GWLP_HWNDPARENT:
                var owner = window.Owner;
                if (owner is null)
                    return IntPtr.Zero;
                return F32WindowHandle.FromVirtualWindow(owner).Handle;
        }
 
        // Unsupported indexes are logged and return zero.
        AtlantisLog.TryGet(LogEventLevel.Warning)
            ?.WriteLine("Unsupported GetWindowLongPtr(nIndex)");
        return IntPtr.Zero;
    }

    public static int SetWindowLong(IntPtr hWnd, int nIndex, int newVal)
    {
        var retVal = SetWindowLongPtr(hWnd, nIndex, (IntPtr)newVal);
        return retVal.ToInt32();
    }

    public static IntPtr SetWindowLongPtrW(IntPtr hWnd, int nIndex, IntPtr newVal)
    {
        return SetWindowLongPtr(hWnd, nIndex, newVal);
    }

    public static IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr newVal)
    {
        var window = F32WindowHandle.FromHandle(hWnd)?.Window;
        if (window is null)
            return IntPtr.Zero;

        // The old value is read before any property changes so the caller gets the pre-change
        // style, matching the Win32 return contract.
        var oldVal = GetWindowLongPtr(hWnd, nIndex);

        switch ((WindowLongFlags)nIndex)
        {
            case WindowLongFlags.GWL_EXSTYLE:
                {
                    var exStyle = (WindowStyles)(uint)newVal;
                    // Of the extended style bits, only WS_EX_TOPMOST is applied; all others in the
                    // new value are ignored.
                    window.Topmost = exStyle.HasFlag(WindowStyles.WS_EX_TOPMOST);
                    return oldVal;
                }

            case WindowLongFlags.GWL_STYLE:
                {
                    var style = (WindowStyles)(uint)newVal;
                    // Of the style bits, only WS_VISIBLE is applied, showing or hiding the window.
                    window.IsVisible = style.HasFlag(WindowStyles.WS_VISIBLE);
                    return oldVal;
                }
        }
 
        AtlantisLog.TryGet(LogEventLevel.Warning)
            ?.WriteLine("Unsupported SetWindowLongPtr(nIndex)");
        return IntPtr.Zero;
    }

    public static IntPtr GetSystemMenu(IntPtr hWnd, int bRevert)
    {
        return IntPtr.Zero;
    }

    /// <summary>
    /// Only handles that resolve to an IVirtualWindow count as windows, so popup handles return 0.
    /// </summary>
    [XpfSupportedPInvoke]
    public static int IsWindow(IntPtr hWnd)
    {
        if (hWnd == IntPtr.Zero)
            return 0;

        var window = F32WindowHandle.FromHandle(hWnd)?.Window;
        return window is IVirtualWindow ? 1 : 0;
    }

    /// <summary>
    /// Walks the child's Owner chain looking for the parent; the walk starts at the child itself,
    /// so passing the same handle twice returns 1.
    /// </summary>
    [XpfSupportedPInvoke]
    public static int IsChild(IntPtr hWndParent, IntPtr hWndChild)
    {
        var parent = F32WindowHandle.FromHandle(hWndParent)?.Window;
        var child = F32WindowHandle.FromHandle(hWndChild)?.Window;
        if (parent is null || child is null)
            return 0;
        while (child is not null)
        {
            if (child == parent)
                return 1;
            child = child.Owner;
        }

        return 0;
    }

    public static unsafe int LoadStringW(IntPtr hInstance, uint uID, void* lpBuffer, int cchBufferMax) 
    {
        // An empty string is written when a buffer is given, and 0 chars are reported.
        if (lpBuffer != default)
        {
            *((short*)lpBuffer) = 0;
        }
        
        return 0;
    }

    public static unsafe int LoadString(IntPtr hInstance, uint uID, void* lpBuffer, int cchBufferMax)
    {
        return LoadStringW(hInstance, uID, lpBuffer, cchBufferMax);
    }

    /// <summary>
    /// Releases mouse capture through the HwndSource of the active window, ignoring which window
    /// took the capture; with no active window it returns 0.
    /// </summary>
    public static int ReleaseCapture()
    {
        var window = DesktopEnvironment.Current.GetActiveWindow();
        if (window is not null)
        {
            HwndSource.FromHwnd(F32WindowHandle.FromVirtualWindow(window).Handle).MouseInputProvider.ReleaseMouseCapture();
            return 1;
        }
        
        return 0;
    }

    /// <summary>
    /// Starts a managed move or resize drag for a window; it requires a non-zero handle, a virtual
    /// window and a pressed primary mouse button.
    /// </summary>
    private static void EmulateHandleDragResize(IntPtr hWnd, int side)
    {
        const int HTCAPTION = 2;

        if (hWnd == IntPtr.Zero)
            return;
        
        var window = F32WindowHandle.FromHandle(hWnd)?.Window as IVirtualWindow;
        if (window is null)
            return;

        if (!MouseHelper.IsPrimaryButtonPressed)
            return;

        // The move-start notification is sent before the source and pointer event are checked, so
        // it goes out even when the drag is then abandoned.
        XpfHost.SendMoveStart(hWnd);

        var source = HwndSource.FromHwnd(hWnd);
        // The current pointer event is preferred; the last recorded one is used when no event is
        // being processed.
        var synthesizedPointerEvent = XpfHost.CurrentPointerEventArgs ?? XpfHost.LastPointerEventArgs;

        if (source is null || synthesizedPointerEvent is null)
            return;

        // The caption hit-test value starts a move; any other side value is handed to the resize
        // drag as the edge to resize.
        if (side == HTCAPTION)
        {
            new ManagedWindowDragHelper(window, source, synthesizedPointerEvent).MoveDrag();
        }
        else
        {
            XpfHost.BeginResizeDrag(side, window, synthesizedPointerEvent);
        }
    }

    public static int OffsetRect(IntPtr lprc, int x, int y)
    {
        return 1;
    }

    public static IntPtr SetWindowsHookEx(int idHook, IntPtr lpfn, IntPtr hMod, uint dwThreadId)
    {
        return IntPtr.Zero;
    }

    /// <summary>
    /// Reports success only when the tracked handle resolves to a window; no tracking is set up.
    /// </summary>
    public static unsafe int TrackMouseEvent(TRACKMOUSEEVENT* lpEventTrack)
    {
        var window = F32WindowHandle.FromHandle(lpEventTrack->hwndTrack)?.Window;
        if (window is null)
            return 0;
        
        return 1;
    }

    /// <summary>
    /// Carries the caller's unmanaged callback and its lParam through the child walk in
    /// EnumChildWindows.
    /// </summary>
    private struct EnumChildWindowsContext
    {
        public unsafe delegate* unmanaged[Stdcall]<IntPtr, IntPtr, int> callback;
        public IntPtr lParam;
    }

    public static IntPtr SendMessageW(IntPtr hWnd, int uMsg, IntPtr wParam, IntPtr lParam)
    {
        return SendMessage(hWnd, uMsg, wParam, lParam);
    }
    
    /// <summary>
    /// Handles three messages by emulation and returns zero for every message, whether handled or
    /// not.
    /// </summary>
    public static IntPtr SendMessage(IntPtr hWnd, int uMsg, IntPtr wParam, IntPtr lParam)
    {
        const int WM_NCLBUTTONDOWN = 0x00A1;
        const int WM_LBUTTONDOWN = 0x0201;
        const int WM_LBUTTONUP = 0x0202;
        const int WM_SYSCOMMAND = 0x0112;

        switch (uMsg)
        {
            case WM_NCLBUTTONDOWN:
                var source = HwndSource.FromHwnd(hWnd);

                if (source is not null)
                {
                    // When mouse capture sits inside the same host as this window's root visual,
                    // the non-client press is ignored and no drag starts.
                    var captured = (Mouse.Captured as System.Windows.Media.Visual).GetXpfHost();
                    if (source.RootVisual.GetXpfHost()?.Equals(captured) ?? false)
                        return IntPtr.Zero;
                }

                // For non-client button messages wParam carries the hit-test value, which selects
                // move or resize edge.
                EmulateHandleDragResize(hWnd, wParam.ToInt32());
                break;

            case WM_LBUTTONDOWN:
                var hwndSource = HwndSource.FromHwnd(hWnd);

                if (hwndSource is not null)
                {
                    // A button-down is emulated as a full click: press then release, each falling
                    // back to a raw pointer event when the source does not handle the message.
                    if (!hwndSource.EmulateMessage(uMsg, wParam, lParam, out _))
                        hwndSource.EmulatePointerEvent(lParam, PointerUpdateKind.LeftButtonPressed);

                    if (!hwndSource.EmulateMessage(WM_LBUTTONUP, wParam, lParam, out _))
                        hwndSource.EmulatePointerEvent(lParam, PointerUpdateKind.LeftButtonReleased);

                    return IntPtr.Zero;
                }

                break;

            case WM_SYSCOMMAND:
                // Any system command starts a move drag, whatever wParam says, provided a pointer
                // event is currently being processed.
                var moveMessageWin = F32WindowHandle.FromHandle(hWnd)?.Window as IVirtualWindow;
                if (moveMessageWin is not null)
                {
                    var moveMessageSource = HwndSource.FromHwnd(hWnd);
                    if (moveMessageSource is not null)
                    {
                        var synthesizedPointerEvent = XpfHost.CurrentPointerEventArgs;
                        if (synthesizedPointerEvent is not null)
                        {
                            new ManagedWindowDragHelper(moveMessageWin, moveMessageSource, synthesizedPointerEvent).MoveDrag();
                        }
                    }
                }
                break;
        }

        return IntPtr.Zero;
    }
    
    public static int PostMessageW(IntPtr hWnd, int uMsg, IntPtr wParam, IntPtr lParam)
    {
        return PostMessage(hWnd, uMsg, wParam, lParam);
    }
    
    /// <summary>
    /// System commands for maximize, minimize, restore and close are applied at once and return 1;
    /// other system commands, or any of these without a window, return 0, while every other message
    /// returns 1 and does nothing.
    /// </summary>
    public static int PostMessage(IntPtr hWnd, int uMsg, IntPtr wParam, IntPtr lParam)
    {
        var window = F32WindowHandle.FromHandle(hWnd)?.Window as IVirtualWindow;
        const int WM_SYSCOMMAND = 0x0112;
        if (uMsg == WM_SYSCOMMAND)
        {
            switch ((SysCommands)wParam.ToInt32())
            {
                case SysCommands.SC_MAXIMIZE:
                    if (window is not null)
                    {
                        window.WindowState = Avalonia.Controls.WindowState.Maximized;
                        return 1;
                    }
                    break;
                case SysCommands.SC_MINIMIZE:
                    if (window is not null)
                    {
                        window.WindowState = Avalonia.Controls.WindowState.Minimized;
                        return 1;
                    }
                    break;
                case SysCommands.SC_RESTORE:
                    if (window is not null)
                    {
                        window.WindowState = Avalonia.Controls.WindowState.Normal;
                        return 1;
                    }
                    break;
                case SysCommands.SC_CLOSE:
                    if (window is not null)
                    {
                        window.Close();
                        return 1;
                    }
                    break;
            }

            return 0;
        }
        
        return 1;
    }

    /// <summary>
    /// Class registration is not emulated; this variant reports failure with 0 while
    /// RegisterClassExW reports 1.
    /// </summary>
    public static unsafe short RegisterClass(void* wc)
    {
        return 0;
    }

    public static unsafe IntPtr CreateWindowEx(
        uint dwExStyle,
        void* lpClassName,
        void* lpWindowName,
        uint dwStyle,
        int x,
        int y,
        int nWidth,
        int nHeight,
        IntPtr hWndParent,
        IntPtr hMenu,
        IntPtr hInstance,
        IntPtr lpParam)
    {
        // The ANSI variant reads the class name as single-byte text; window name, menu, instance
        // and lpParam are ignored.
        return CreateWindow(
            Marshal.PtrToStringAnsi(new IntPtr(lpClassName)),
            x,
            y,
            nWidth,
            nHeight,
            hWndParent,
            dwExStyle,
            dwStyle);
    }

    public static unsafe IntPtr CreateWindowExW(
        uint dwExStyle,
        void* lpClassName,
        void* lpWindowName,
        uint dwStyle,
        int x,
        int y,
        int nWidth,
        int nHeight,
        IntPtr hWndParent,
        IntPtr hMenu,
        IntPtr hInstance,
        IntPtr lpParam)
    {
        return CreateWindow(
            Marshal.PtrToStringUni(new IntPtr(lpClassName)),
            x,
            y,
            nWidth,
            nHeight,
            hWndParent,
            dwExStyle,
            dwStyle);
    }

    private static IntPtr CreateWindow(
        string? className,
        int x,
        int y,
        int nWidth,
        int nHeight,
        IntPtr hWndParent,
        uint dwExStyle,
        uint dwStyle)
    {
        // Only class names beginning with "MessageWindowClass+" create a window; any other class,
        // or a null name, returns zero.
        if (!new[] { "MessageWindowClass+" }.Any(e => className?.StartsWith(e) ?? false))
        {
            return IntPtr.Zero;
        }

        var parent = F32WindowHandle.FromHandle(hWndParent)?.Window as IVirtualWindow;
        // The window is created on the current desktop with the given pixel position and size, the
        // raw style values and the resolved parent, which is null when the parent handle does not
        // resolve.
        var window = DesktopEnvironment.Current.CreateWindow(
            new PixelPoint(x, y),
            new PixelSize(nWidth, nHeight),
            dwStyle,
            dwExStyle,
            parent);
        
        return F32WindowHandle.FromVirtualWindow(window).Handle;
    }

    [XpfSupportedPInvoke]
    public static int DestroyWindow(IntPtr hwnd)
    {
        // Virtual windows are closed while popups are only hidden; other handles return 0.
        if (F32WindowHandle.FromHandle(hwnd)?.Window is IVirtualWindow { } window)
        {
            window.Close();
            return 1;
        }
        
        if (F32WindowHandle.FromHandle(hwnd)?.Window is IVirtualPopup { } popup)
        {
            popup.Hide();
            return 1;
        }

        return 0;
    }
    
    public static int GetSystemMetrics(int index)
    {
        switch (index)
        {
            case SystemMetric.SM_CXDOUBLECLK:
                var size = PlatformSettings.GetDoubleTapSize(PointerType.Mouse);
                // The double-click width is truncated to an int.
                return (int)size.Width;
            case SystemMetric.SM_CYCAPTION:
                // These values come from WPF SystemParameters and are truncated to ints.
                return (int)SystemParameters.CaptionHeight;
            case SystemMetric.SM_CXSIZEFRAME:
                return (int)SystemParameters.WindowResizeBorderThickness.Left;
            case SystemMetric.SM_CYSIZEFRAME:
                return (int)SystemParameters.WindowResizeBorderThickness.Top;
            default:
                // Unsupported indexes are logged and return 0.
                AtlantisLog.TryGet(LogEventLevel.Warning)
                    ?.WriteLine("Unsupported GetSystemMetrics index " + index);
                return 0;
        }
    }

    [XpfSupportedPInvoke]
    public static IntPtr GetActiveWindow()
    {
        var window = DesktopEnvironment.Current.GetActiveWindow();
        if (window is null)
            return default;
        
        return F32WindowHandle.FromVirtualWindow(window).Handle;
    }

    [XpfSupportedPInvoke]
    public static int SetForegroundWindow(IntPtr hWnd)
    {
        var window = F32WindowHandle.FromHandle(hWnd)?.Window;
        if (window is not null)
        {
            window.Activate();
            return 1;
        }
        
        return 0;
    }

    [XpfSupportedPInvoke]
    public static IntPtr GetTopWindow(IntPtr hWnd)
    {
        // A zero handle returns the last visible owned window of the active window, or the active
        // window itself; a given handle returns its last owned window regardless of visibility.
        if (hWnd == IntPtr.Zero)
        {
            var activeWindow = DesktopEnvironment.Current.GetActiveWindow();
            var lastOwnedWindow = activeWindow?.OwnedWindows.LastOrDefault(x => x.IsVisible);
            // If we don't have any visible owned windows (dropdowns, context menus), then we return the active window
            var firstSubWindow = lastOwnedWindow ?? activeWindow; 
            if (firstSubWindow is not null)
            {
                return F32WindowHandle.FromVirtualWindow(firstSubWindow).Handle;
            }
        }
        else
        {
            var parent = F32WindowHandle.FromHandle(hWnd)?.Window as IVirtualWindow;
            if (parent is not null && parent.OwnedWindows.Count > 0)
            {
                return F32WindowHandle.FromVirtualWindow(parent.OwnedWindows[^1]).Handle;
            }
        }

        return IntPtr.Zero;
    }

    [XpfSupportedPInvoke]
    public static unsafe int GetCursorPos(POINT* lpPoint)
    {
        if (lpPoint == null)
        {
            return 0;
        }

        // On Windows the real cursor position is read; elsewhere the last position seen by
        // MouseHelper is used.
        if (OperatingSystem.IsWindows())
        {
            return Win32GetCursorPos(lpPoint);
        }
        
        var lastPosition = MouseHelper.LastPosition;
        lpPoint->x = lastPosition.X;
        lpPoint->y = lastPosition.Y;
        return 1;
    }

    [XpfSupportedPInvoke]
    public static int SetCursorPos(int x, int y)
    {
        return MouseUtils.SetCursorPos(x, y);
    }

    public static IntPtr GetWindow(IntPtr hWnd, uint uCmd)
    {
        const uint GW_HWNDFIRST = 0;

        // Only the first-window command is supported, and it returns the same handle; every other
        // command returns zero.
        if (uCmd != GW_HWNDFIRST)
            return IntPtr.Zero;

        return hWnd;
    }

    public static int EnableMenuItem(IntPtr hMenu, int uIDEnableItem, int uEnable)
    {
        return -1;
    }

    [XpfSupportedPInvoke]
    public static unsafe IntPtr MonitorFromPoint(long point, uint dwFlags)
    {
        // The 64-bit argument holds a POINT by value: the first int in memory is x and the second
        // y, so on a little-endian machine (20L << 32) | 10 gives left 10 and top 20.
        var left = *(int*)&point;
        var top = *((int*)&point + 1);

        // The point becomes a 1x1 rectangle in unmanaged memory so that the monitor is chosen by
        // the rectangle lookup; the memory is freed even when that call throws.
        var rect = new RECT { Top = top, Left = left, Bottom = top + 1, Right = left + 1 };
        var pRect = Marshal.AllocHGlobal(Marshal.SizeOf<RECT>());

        try
        {
            Marshal.StructureToPtr(rect, pRect, false);
            return MonitorFromRect(pRect, dwFlags);
        }
        finally
        {
            Marshal.FreeHGlobal(pRect);
        }
    }
    
    [XpfSupportedPInvoke]
    public static int GetDpiForWindow(IntPtr hWnd)
    {
        if (hWnd == IntPtr.Zero)
        {
            // Emulates NULL hWnd:
            // If the function fails, the return value is 0
            return 0;
        }
        
        var scaling = F32WindowHandle.FromHandle(hWnd)?.Window?.DesktopScaling;
         if (scaling is not null)
        {
            // Scaling is converted to DPI by multiplying by 96; for example scaling 1.5 gives 144.
            return (int)((double)scaling * 96.0);
        }

         // An unknown handle is logged and still gets 96.
         AtlantisLog.TryGet(LogEventLevel.Warning)?.WriteLine($"GetDpiForWindow: HWnd {hWnd} wasn't found. Default DPI (96) will be returned.");
         return 96;
    }
 
    [XpfSupportedPInvoke]
    public static int GetMessagePos()
    {
        var lastPosition = MouseHelper.LastPosition;
        // Packs x into the low 16 bits and y into the high 16 bits; for example x = -5 and y = 3
        // give 0x0003FFFB.
        var x = (short)lastPosition.X;
        var y = (short)lastPosition.Y;
        return (y << 16) | (ushort)x;
    }

    [XpfSupportedPInvoke]
    public static short GetKeyState(int vKey)
    {
        // Virtual key 1 is the left mouse button; -1 sets the high bit that marks the key as down,
        // and every other key reads as up.
        if (vKey == 1)
            return (short)(MouseHelper.IsPrimaryButtonPressed ? -1 : 0);
        return 0;
    }

    public static unsafe short RegisterClassExW(WNDCLASSEX* lpwcx)
    {
        return 1;
    }
    
    [XpfSupportedPInvoke]
    public static unsafe int EnumChildWindows(IntPtr hWnd, IntPtr callbackPtr, IntPtr lParam)
    {
        // The context is built before the handle check, and a handle that does not resolve to a
        // virtual window returns 0.
        var context = new EnumChildWindowsContext
        {
            lParam = lParam,
            callback = (delegate* unmanaged[Stdcall]<IntPtr, IntPtr, int>)(void*)callbackPtr
        };

        if (F32WindowHandle.FromHandle(hWnd)?.Window is not IVirtualWindow parent)
            return 0;

        parent.AsControl().QueryVisibleChildren(callback, ref context);
        
        return 1;

        // Called once per visible child; it passes the child's handle and the caller's lParam to
        // the unmanaged callback, and the callback's result is not used.
        static void callback(Avalonia.Visual child, ref EnumChildWindowsContext context)
        {
            context.callback(F32WindowHandle.FromVisual(child).Handle, context.lParam);
        }
    }

    [XpfSupportedPInvoke]
    public static IntPtr GetFocus()
    {
        var window = DesktopEnvironment.Current.GetActiveWindow();
        // Only the active window can hold focus here, and only when keyboard focus is inside it.
        if (window is null || !window.IsKeyboardFocusWithin)
            return IntPtr.Zero;
        
        return F32WindowHandle.FromVirtualWindow(window).Handle;
    }

    public static IntPtr GetDesktopWindow()
    {
        return IntPtr.Zero;
    }
 
    [XpfSupportedPInvoke]
    public static unsafe IntPtr WindowFromPoint(long p)
    {
        // The point is unpacked the same way as in MonitorFromPoint, x from the first int and y
        // from the second.
        var x = *(int*)&p;
        var y = *((int*)&p + 1);

        var hwndSource = XpfAvaloniaWindowWrapper.WindowFromPoint(x, y);
        if (hwndSource == null)
            return IntPtr.Zero;

        return hwndSource.Handle;
    }

    public static uint GetCaretBlinkTime()
    {
        // A fixed blink interval of 530 milliseconds.
        return 530;
    }

    [XpfSupportedPInvoke]
    public static unsafe int GetWindowInfo(IntPtr hwnd, WINDOWINFO* pwi)
    {
        var window = F32WindowHandle.FromHandle(hwnd)?.Window;
        if (window is null)
            return 0;
        
        // The client origin is the screen position of the client's (0,0) point, so the client
        // rectangle can be offset from the window rectangle by the frame.
        var origin = window.PointToScreen(default);
        var clientSize = PixelSize.FromSize(window.ClientSize, window.DesktopScaling);
        // Sizes are converted to pixels with DesktopScaling; popups have no frame size and use
        // their client size for both rectangles.
        var frameSize = PixelSize.FromSize(((window as IVirtualWindow)?.FrameSize ?? window.ClientSize), window.DesktopScaling);

        pwi->rcWindow = new RECT(new PixelRect(window.Position, frameSize));
        pwi->rcClient = new RECT(new PixelRect(origin, clientSize));
        // Status 1 marks an active window and 0 any other.
        pwi->dwWindowStatus = window.IsActive ? (uint)1 : 0;
        return 1;
    }

    public static IntPtr DefWindowProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
    {
        return DefWindowProcW(hWnd, msg, wParam, lParam);
    }

    public static IntPtr DefWindowProcW(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
    {
        const int WM_NCACTIVATE = 0x0086;

        var window = F32WindowHandle.FromHandle(hWnd)?.Window as IVirtualWindow;

        // WM_NCACTIVATE on a window without full system decorations returns 1 so the activation
        // change proceeds; every other message returns zero.
        if (window is not null && msg == WM_NCACTIVATE
            && window.SystemDecorations != Avalonia.Controls.SystemDecorations.Full)
        {
            return new IntPtr(1);
        }

        return IntPtr.Zero;
    }

    public static unsafe int GetClientRect(IntPtr hWnd, RECT* lpRect)
    {
        var window = F32WindowHandle.FromHandle(hWnd)?.Window;
        if (window is null)
        {
            return 0;
        }

        // Virtual windows report their frame size rather than their client size; for example a
        // frame of 400x300 at scaling 1.5 gives a rectangle of 600x450 at origin (0,0).
        var clientSize = PixelSize.FromSize((window is IVirtualWindow ? ((IVirtualWindow)window).FrameSize : window.ClientSize), window.DesktopScaling);
        var rect = new PixelRect(default, clientSize);
        *lpRect = new RECT
        {
            Top = rect.Y,
            Left = rect.X,
            Right = rect.Right,
            Bottom = rect.Bottom
        };
        
        return 1;
    }
    
    public static int AddClipboardFormatListener(IntPtr hwnd)
    {
        return 1;
    }

    public static int GetMessageTime()
    {
        // Uses the timestamp of the pointer event being processed, or the tick count when there is
        // none, truncated to an int.
        return (int)(XpfHost.CurrentPointerEventArgs?.Timestamp ?? (ulong)Environment.TickCount);
    }

    public static int CreateCaret(IntPtr hWnd, IntPtr hBitmap, int width, int height)
    {
        return Atlantis.Fake32.User32Lib.CreateCaret(hWnd, hBitmap, width, height);
    }

    public static int ShowCaret(IntPtr hWnd)
    {
        return Atlantis.Fake32.User32Lib.ShowCaret(hWnd);
    }

    public static int HideCaret(IntPtr hWnd)
    {
        return Atlantis.Fake32.User32Lib.HideCaret(hWnd);
    }

    public static int DestroyCaret()
    {
        return Atlantis.Fake32.User32Lib.DestroyCaret();
    }

    public static unsafe IntPtr FindWindow(void* lpClassName, void* lpWindowName)
    {
        return IntPtr.Zero;
    }

    public static int SetCaretPos(int x, int y)
    {
        return Atlantis.Fake32.User32Lib.SetCaretPos(x, y);
    }

    public static unsafe uint TrackPopupMenuEx(IntPtr hmenu, uint fuFlags, int x, int y, IntPtr hwnd, IntPtr lptpm)
    {
        return 0;
    }

    public static unsafe uint AdjustWindowRectEx(RECT* lpRect, uint dwStyle, uint bMenu, uint dwExStyle)
    {
        // Only logs the request; the rectangle is left unchanged.
        Debug.WriteLine($"call AdjustWindowRectEx {dwStyle}, {bMenu}, {dwExStyle}, {lpRect->Left}, {lpRect->Right}, {lpRect->Top}, {lpRect->Bottom}");

        return (uint)(lpRect is null ? 0 : 1);
    }

    public static unsafe int RedrawWindow(IntPtr hWnd, RECT* lprcUpdate, IntPtr hrgnUpdate, uint flags)
    {
        // The whole visual is invalidated and the update rectangle and region are ignored.
        var visual = F32WindowHandle.FromHandle(hWnd)?.Visual;
        if (visual is null)
            return 0;

        visual.InvalidateVisual();
        // Render-priority jobs are run at once so the redraw happens before the call returns,
        // unlike InvalidateRect, which only marks the visual.
        Avalonia.Threading.Dispatcher.UIThread.RunJobs(DispatcherPriority.Render);
        return 1;
    }

    public static unsafe int InvalidateRect(IntPtr hWnd, RECT* lpRect, int bErase)
    {
        var visual = F32WindowHandle.FromHandle(hWnd)?.Visual;
        if (visual is null)
            return 0;

        visual.InvalidateVisual();
        return 1;
    }

    public static int UnhookWindowsHookEx(IntPtr hWnd)
    {
        return 1;
    }

    public static unsafe int ScreenToClient(IntPtr hWnd, POINT* lpPoint)
    {
        var window = F32WindowHandle.FromHandle(hWnd)?.Window;
        if (window is null)
            return 0;

        // The point is copied first because the conversion reads x and y before the same memory is
        // overwritten.
        var _ = *lpPoint;
        
        var p = window.PointToClient(new PixelPoint(_.x, _.y));
        var scaling = window.DesktopScaling;
        (*lpPoint).x = (int)(p.X * scaling);
        (*lpPoint).y = (int)(p.Y * scaling);
        return 1;
    }

    public static unsafe int SetWindowThemeAttribute(IntPtr hWnd, uint wtype, WTA_OPTIONS* attributes, uint size)
    {
        WTA_OPTIONS options = *attributes;
        // The result is false only when bit 0 is set in both dwFlags and dwMask; for example flags
        // 1 and mask 1 give 1, so the window extends its client area with no chrome and a border
        // only.
        var shouldExtendIntoTitlebar = (options.dwFlags & options.dwMask & 1) == 0;

        if (hWnd.TopLevelFromHwnd() is Avalonia.Controls.Window window)
        {
            // When the bit is clear in either value, the window keeps preferred system chrome and
            // full decorations.
            window.ExtendClientAreaToDecorationsHint = !shouldExtendIntoTitlebar;
            window.ExtendClientAreaChromeHints = 
                shouldExtendIntoTitlebar ? 
                Avalonia.Platform.ExtendClientAreaChromeHints.PreferSystemChrome : 
                Avalonia.Platform.ExtendClientAreaChromeHints.NoChrome;
            window.SystemDecorations = 
                shouldExtendIntoTitlebar ? 
                Avalonia.Controls.SystemDecorations.Full : 
                Avalonia.Controls.SystemDecorations.BorderOnly;
        }

        return 0;
    }
    
    public static int IsThemeActive()
    {
        return 0;
    }

    public static IntPtr CreateRectRgn(int x1, int y1, int x2, int y2)
    {
        // Region calls return the non-zero value 1 so callers treat the region as created.
        return new(1);
    }

    public static int DeleteObject(IntPtr obj)
    {
        return 1;
    }

    public static IntPtr CreateCompatibleDC(IntPtr hdc)
    {
        return default;
    }

    public static int DeleteDC(IntPtr hdc)
    {
        return 1;
    }

    public static IntPtr CreateRoundRectRgn(int x1, int y1, int x2, int y2, int cx, int cy)
    {
        // We don't want to return Zero here since this can lead to incorrect behavior(render glitches for example). 
        return new IntPtr(1);
    }

    public static unsafe IntPtr CreateRectRgnIndirect(RECT* lprc)
    {
        // We don't want to return Zero here since this can lead to incorrect behavior (render glitches for example).
        return new IntPtr(1);
    }

    public static int GetMapMode(IntPtr hdc)
    {
        return 1; // Logical Resolution
    }

    public static int SetMapMode(IntPtr hdc, int fnMapMode)
    {
        return 1; // Logical Resolution
    }

    public static unsafe int SetWindowExtEx(IntPtr hdc, int x, int y, SIZE* lpsz)
    {
        return 1;
    }

    public static unsafe int SetViewportExtEx(IntPtr hdc, int x, int y, SIZE* lpsz)
    {
        return 1;
    }

    /// <summary>
    /// The stock object index itself is returned as the handle.
    /// </summary>
    public static IntPtr GetStockObject(int i)
    {
        return (IntPtr)i;
    }

}
