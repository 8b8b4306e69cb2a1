/*
 * Declares a table of unmanaged stdcall function-pointer fields named after Win32 functions. It
 * also holds private P/Invoke declarations into the native shim library under the same entry-point
 * names, and private UnmanagedCallersOnly proxies whose signatures match those field types. Each
 * proxy writes its name and arguments to EmulatedApi.Log when a log is set, then passes the
 * arguments unchanged to the EmulatedApi method of the same name and returns that result. If the
 * forwarded call throws, an exception filter writes the exception to the same log and rethrow
 * sends it on unchanged. The only shared state read here is EmulatedApi.Log, which is read afresh
 * on every call.
 */
using System.Runtime.InteropServices;

namespace CynoNor.Xpf.WinApiShim;

/// <summary>
/// The struct holds only function-pointer fields and static members, so it is an unmanaged,
/// blittable type. C# structs default to sequential layout, which puts the fields in declaration
/// order, one pointer size apart. On 64-bit, pGetDC sits at offset 0, pGetSysColor at 8 and
/// pSystemParametersInfo at 16. Inserting, removing or reordering a field therefore moves every
/// later offset for any code that reads the table by position. A default-initialized instance holds
/// null in every field, and the language does not check a function pointer for null before it is
/// called.
/// </summary>
internal struct NativeApiCallbackTable
{
	/// <summary>
	/// In every field type the last type argument is the return type, so this entry takes a window
	/// handle and returns a device-context handle, both pointer-sized nint. The Stdcall modifier
	/// fixes the calling convention on 32-bit x86. On x64 and ARM64 the platform has a single
	/// convention and the modifier has no effect.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, nint> pGetDC;
	/// <summary>
	/// In Win32 the int result is a COLORREF packed as 0x00BBGGRR. Pure red, for example, comes
	/// back as 0x000000FF, which is 255, and pure blue as 0x00FF0000, which is 16711680.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<int, int> pGetSysColor;
	/// <summary>
	/// The plain and W-suffixed entries have the same signature. pvParam is untyped because its
	/// meaning, and the size of the buffer it points to, depend on uiAction. The int result is a
	/// Win32 BOOL, where zero means failure.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<uint, uint, void*, uint, int> pSystemParametersInfo;
	public unsafe delegate* unmanaged[Stdcall]<uint, uint, void*, uint, int> pSystemParametersInfoW;
	/// <summary>
	/// In Win32 the uint result is the double-click interval in milliseconds. No argument is taken,
	/// so nothing about the caller affects the value.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<uint> pGetDoubleClickTime;
	/// <summary>
	/// The placement argument is a raw nint address rather than a typed pointer. No struct type
	/// ties it to a layout at this boundary, so whoever implements the entry reads or writes the
	/// block at that address by its own definition.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, nint, int> pGetWindowPlacement;
	public unsafe delegate* unmanaged[Stdcall]<nint, nint, int> pSetWindowPlacement;
	/// <summary>
	/// Unlike the placement entries, this one takes a typed RECT* out-pointer. In Win32 the four
	/// 32-bit edges are written through it, so a 10-by-20 window at the screen origin comes back as
	/// left 0, top 0, right 10, bottom 20.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, RECT*, int> pGetWindowRect;
	/// <summary>
	/// BOOL results travel as int: zero means false and any non-zero value means true, so a result
	/// should be tested against zero rather than compared with 1. Using int also keeps the
	/// signature blittable, which bool is not.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pIsWindowEnabled;
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pIsWindowVisible;
	/// <summary>
	/// The coordinates are left, top, right and bottom. In Win32 the right and bottom edges are
	/// excluded, so (0, 0, 10, 10) covers 10 by 10 pixels. The returned region handle is released
	/// through pDeleteObject.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<int, int, int, int, nint> pCreateRectRgn;
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pDeleteObject;
	/// <summary>
	/// In Win32 a successful SetWindowRgn hands ownership of hRgn to the system. A region created
	/// with pCreateRectRgn and then set here must therefore not also be passed to pDeleteObject.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, nint, int, int> pSetWindowRgn;
	public unsafe delegate* unmanaged[Stdcall]<nint, int, int> pGetDeviceCaps;
	public unsafe delegate* unmanaged[Stdcall]<nint, nint, int> pReleaseDC;
	/// <summary>
	/// The result is an NTSTATUS, where 0 means success. That is the opposite reading from the
	/// BOOL-returning entries, where 0 means failure.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<RTL_OSVERSIONINFOW*, int> pRtlGetVersion;
	/// <summary>
	/// The four version numbers go in by value, and the product type comes back through the int*
	/// out-pointer. The int result is a BOOL.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<int, int, int, int, int*, int> pGetProductInfo;
	/// <summary>
	/// The GetWindowLong and SetWindowLong pair carries 32-bit int values, while the LongPtr pairs
	/// carry nint. On 64-bit, a pointer stored through the int pair would keep only its low 32
	/// bits: 0x1_0000_0010, for example, would become 0x10.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, int, int> pGetWindowLong;
	public unsafe delegate* unmanaged[Stdcall]<nint, int, int, int> pSetWindowLong;
	/// <summary>
	/// The unsuffixed and W-suffixed LongPtr entries share one signature, and each is a separate
	/// field. Filling one does not fill the other.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, int, nint> pGetWindowLongPtr;
	public unsafe delegate* unmanaged[Stdcall]<nint, int, nint> pGetWindowLongPtrW;
	/// <summary>
	/// BeginDeferWindowPos and EndDeferWindowPos form a pair: the handle returned here is later
	/// handed to pEndDeferWindowPos. In Win32, nNumWindows is only an initial capacity for the
	/// batch.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<int, nint> pBeginDeferWindowPos;
	/// <summary>
	/// This entry takes the handle from pBeginDeferWindowPos and applies the batched moves. Its int
	/// result is a BOOL.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pEndDeferWindowPos;
	public unsafe delegate* unmanaged[Stdcall]<nint, int, nint, nint> pSetWindowLongPtr;
	public unsafe delegate* unmanaged[Stdcall]<nint, int, nint, nint> pSetWindowLongPtrW;
	public unsafe delegate* unmanaged[Stdcall]<nint, int, nint> pGetSystemMenu;
	/// <summary>
	/// The seven arguments are the window, its z-order neighbour, x, y, width, height and flags, in
	/// the Win32 order. Reordering the type arguments would silently swap meanings, because the
	/// position values are all int.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, nint, int, int, int, int, int, int> pSetWindowPos;
	public unsafe delegate* unmanaged[Stdcall]<nint, int*, int> pSetWindowDisplayAffinity;
	public unsafe delegate* unmanaged[Stdcall]<nint, nint> pSetFocus;
	public unsafe delegate* unmanaged[Stdcall]<nint, nint> pSetActiveWindow;
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pBringWindowToTop;
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pIsWindow;
	public unsafe delegate* unmanaged[Stdcall]<nint, nint, int> pIsChild;
	/// <summary>
	/// The unsuffixed and W entries take char*, a NUL-terminated UTF-16 string. The A entries take
	/// byte*, an 8-bit string in the process code page. The result is a module handle, and in Win32
	/// it is 0 on failure.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<char*, nint> pLoadLibrary;
	/// <summary>
	/// byte* marks the ANSI form. Passing UTF-16 text here would stop at the first zero byte, so
	/// "AB" in UTF-16 would be read as "A".
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<byte*, nint> pLoadLibraryA;
	public unsafe delegate* unmanaged[Stdcall]<char*, nint> pLoadLibraryW;
	/// <summary>
	/// The Ex forms add a file handle and an int flags word after the name, and they keep the same
	/// char* or byte* split as the plain forms above.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<char*, nint, int, nint> pLoadLibraryEx;
	public unsafe delegate* unmanaged[Stdcall]<byte*, nint, int, nint> pLoadLibraryExA;
	public unsafe delegate* unmanaged[Stdcall]<char*, nint, int, nint> pLoadLibraryExW;
	/// <summary>
	/// The buffer is void*. In Win32, a cchBufferMax of 0 makes the W form store a pointer to the
	/// read-only resource text instead of copying characters, so the same parameter can receive
	/// either characters or an address.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, uint, void*, int, int> pLoadString;
	public unsafe delegate* unmanaged[Stdcall]<nint, uint, void*, int, int> pLoadStringW;
	public unsafe delegate* unmanaged[Stdcall]<int> pReleaseCapture;
	/// <summary>
	/// SendMessage returns the pointer-sized LRESULT from the handler, so both forms return nint.
	/// The message number is typed int here, while pDefWindowProc types it uint.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, int, nint, nint, nint> pSendMessage;
	public unsafe delegate* unmanaged[Stdcall]<nint, int, nint, nint, nint> pSendMessageW;
	public unsafe delegate* unmanaged[Stdcall]<TRACKMOUSEEVENT*, int> pTrackMouseEvent;
	/// <summary>
	/// PostMessage only reports whether the message was queued, so it returns an int BOOL rather
	/// than a handler result.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, int, nint, nint, int> pPostMessage;
	public unsafe delegate* unmanaged[Stdcall]<nint, int, nint, nint, int> pPostMessageW;
	/// <summary>
	/// The enabled flag comes back through int*. The int result is an HRESULT, where 0 means
	/// success.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<int*, int> pDwmIsCompositionEnabled;
	public unsafe delegate* unmanaged[Stdcall]<nint, MARGINS*, int> pDwmExtendFrameIntoClientArea;
	/// <summary>
	/// The result is an ATOM held in a signed short. A class atom such as 0xC001 reads as -16383
	/// here. To pass it to pCreateWindowEx as a class name it must be widened through ushort,
	/// giving 0xC001. Widening the short directly would sign-extend it to 0xFFFF...C001.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<void*, short> pRegisterClass;
	/// <summary>
	/// The class and window names are void* because in Win32 the class name may be either a string
	/// pointer or a class atom in the low 16 bits. The twelve arguments follow the Win32 order,
	/// ending with parent, menu, instance and creation parameter.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<uint, void*, void*, uint, int, int, int, int, nint, nint, nint, nint, nint> pCreateWindowEx;
	public unsafe delegate* unmanaged[Stdcall]<uint, void*, void*, uint, int, int, int, int, nint, nint, nint, nint, nint> pCreateWindowExW;
	public unsafe delegate* unmanaged[Stdcall]<nint, nint> pCreateCompatibleDC;
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pDestroyWindow;
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pDeleteDC;
	public unsafe delegate* unmanaged[Stdcall]<nint> pGetActiveWindow;
	/// <summary>
	/// The int index picks which metric is returned. In Win32 an unknown index yields 0 rather than
	/// an error, so 0 cannot be read as failure.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<int, int> pGetSystemMetrics;
	public unsafe delegate* unmanaged[Stdcall]<nint, int*, int> pGetProcessDpiAwareness;
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pSetForegroundWindow;
	public unsafe delegate* unmanaged[Stdcall]<nint, nint> pGetTopWindow;
	public unsafe delegate* unmanaged[Stdcall]<nint, char*, int, int> pGetModuleFileName;
	/// <summary>
	/// In Win32, phiconLarge and phiconSmall each point to an array of nIcons handles, and either
	/// may be null. When both are null and nIconIndex is -1, the call returns the number of icons
	/// in the file.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<void*, int, void*, void*, int, int> pExtractIconEx;
	public unsafe delegate* unmanaged[Stdcall]<void*, int, void*, void*, int, int> pExtractIconExW;
	public unsafe delegate* unmanaged[Stdcall]<POINT*, int> pGetCursorPos;
	public unsafe delegate* unmanaged[Stdcall]<nint, uint, nint> pGetWindow;
	public unsafe delegate* unmanaged[Stdcall]<nint, int, int, int> pEnableMenuItem;
	/// <summary>
	/// A POINT passed by value is two 32-bit ints packed into one 64-bit long, with x in the low
	/// half on little-endian targets. The point (10, 20) arrives as 20 * 2^32 + 10 = 85899345930.
	/// The point (-1, 0) arrives as 4294967295, not as -1.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<long, uint, nint> pMonitorFromPoint;
	public unsafe delegate* unmanaged[Stdcall]<nint, uint, nint> pMonitorFromRect;
	public unsafe delegate* unmanaged[Stdcall]<nint, uint, nint> pMonitorFromWindow;
	/// <summary>
	/// lpmi is a raw address. In Win32 the cbSize field of the structure it points to must be set
	/// before the call, because that size decides how much is written.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, nint, int> pGetMonitorInfo;
	/// <summary>
	/// lpfnEnum is a native callback address carried as nint, and data is passed through to each
	/// callback invocation. In Win32, a non-zero result means the enumeration ran to completion.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, nint, nint, nint, int> pEnumDisplayMonitors;
	/// <summary>
	/// In Win32 the int result packs the cursor position as signed 16-bit halves, x in the low word
	/// and y in the high word. The position (100, 200) is returned as 200 * 65536 + 100 = 13107300.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<int> pGetMessagePos;
	public unsafe delegate* unmanaged[Stdcall]<nint> pGetCapture;
	/// <summary>
	/// In Win32 the short result has its high bit set while the key is down, and its low bit holds
	/// the toggle state. A result of -127, which is 0xFF81, means the key is both down and toggled.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<int, short> pGetKeyState;
	/// <summary>
	/// These DWM entries return an HRESULT typed as uint. Success is 0, and a failure has its top
	/// bit set, so it appears as 0x80000000 or above rather than as a negative number.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, int, uint*, uint, uint> pDwmGetWindowAttribute;
	public unsafe delegate* unmanaged[Stdcall]<nint, int, uint*, uint, uint> pDwmSetWindowAttribute;
	/// <summary>
	/// The attribute block is passed as a typed WTA_OPTIONS* together with its size in bytes. In
	/// Win32, a size that does not match the structure makes the call fail.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, uint, WTA_OPTIONS*, uint, int> pSetWindowThemeAttribute;
	/// <summary>
	/// lpfn is the native hook procedure address as nint, hMod is the module that contains it, and
	/// dwThreadId selects the thread. The returned hook handle is later given to
	/// pUnhookWindowsHookEx.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<int, nint, nint, uint, nint> pSetWindowsHookEx;
	public unsafe delegate* unmanaged[Stdcall]<char*, nint> pGetModuleHandle;
	public unsafe delegate* unmanaged[Stdcall]<char*, nint> pGetModuleHandleW;
	public unsafe delegate* unmanaged[Stdcall]<nint, int, int, int> pOffsetRect;
	/// <summary>
	/// Both DPI values come back through uint out-pointers, and the int result is an HRESULT. In
	/// Win32, 96 DPI is 100% scaling, so 144 corresponds to 150%.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, int, uint*, uint*, int> pGetDpiForMonitor;
	/// <summary>
	/// Returns the DPI directly as int, with no out-pointer. A window on a 150% monitor reports
	/// 144.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pGetDpiForWindow;
	/// <summary>
	/// cx and cy are the width and height of the ellipse that rounds each corner. With cx = cy = 0
	/// the corners are square, as with pCreateRectRgn.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<int, int, int, int, int, int, nint> pCreateRoundRectRgn;
	public unsafe delegate* unmanaged[Stdcall]<RECT*, nint> pCreateRectRgnIndirect;
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pGetMapMode;
	public unsafe delegate* unmanaged[Stdcall]<nint, int, int> pSetMapMode;
	/// <summary>
	/// In Win32 the SIZE* receives the previous extent and may be null. Both extents only take
	/// effect after pSetMapMode has selected a scalable mapping mode.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, int, int, SIZE*, int> pSetWindowExtEx;
	public unsafe delegate* unmanaged[Stdcall]<nint, int, int, SIZE*, int> pSetViewportExtEx;
	/// <summary>
	/// In Win32 the maximum size is split into high and low 32-bit halves. 5 GiB, which is
	/// 0x140000000, is passed as high 1 and low 0x40000000. lpName is a UTF-16 name, or null for an
	/// unnamed mapping.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, nint, uint, uint, uint, char*, nint> pCreateFileMapping;
	/// <summary>
	/// The file offset is split into high and low halves in the same way as in pCreateFileMapping,
	/// while the byte count is one nint. In Win32 a count of 0 maps from the offset to the end of
	/// the mapping.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, uint, uint, uint, nint, nint> pMapViewOfFile;
	/// <summary>
	/// This entry has no return value. In Win32 it copies length bytes from source to destination
	/// and permits the two ranges to overlap.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, nint, uint, void> pRtlMoveMemory;
	/// <summary>
	/// In Win32 the view from pMapViewOfFile is released here first, and the mapping handle is then
	/// closed through pCloseHandle. The view stays valid until it is unmapped, even after the
	/// handle is closed.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pUnmapViewOfFile;
	/// <summary>
	/// The int result is a BOOL. In Win32 a handle must not be closed twice, because its value may
	/// already belong to a newer object.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pCloseHandle;
	public unsafe delegate* unmanaged[Stdcall]<int, nint> pGetStockObject;
	/// <summary>
	/// The class is described by a typed WNDCLASSEX*. In Win32 its cbSize must be set to the
	/// structure size. Like pRegisterClass, the ATOM result is a signed short.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<WNDCLASSEX*, short> pRegisterClassExW;
	public unsafe delegate* unmanaged[Stdcall]<int> pIsThemeActive;
	public unsafe delegate* unmanaged[Stdcall]<int> pGetCurrentThreadId;
	/// <summary>
	/// lpfn is a native callback and lParam is passed through to it unchanged. In Win32 the
	/// callback returns zero to stop the enumeration early.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<int, nint, nint, int> pEnumThreadWindows;
	public unsafe delegate* unmanaged[Stdcall]<nint> pGetFocus;
	public unsafe delegate* unmanaged[Stdcall]<nint> pGetDesktopWindow;
	public unsafe delegate* unmanaged[Stdcall]<long, nint> pWindowFromPoint;
	public unsafe delegate* unmanaged[Stdcall]<uint> pGetCaretBlinkTime;
	/// <summary>
	/// In Win32 the cbSize member of the WINDOWINFO must be set before the call. The structure is
	/// filled in place.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, WINDOWINFO*, int> pGetWindowInfo;
	/// <summary>
	/// The message number is uint here, while pSendMessage uses int. Values up to 0x7FFFFFFF mean
	/// the same in both, so the difference only shows for larger numbers.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, uint, nint, nint, nint> pDefWindowProc;
	public unsafe delegate* unmanaged[Stdcall]<nint, uint, nint, nint, nint> pDefWindowProcW;
	/// <summary>
	/// The conversion and sentence modes come back through two int* out-pointers, and
	/// pImmSetConversionStatus writes them back by value.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, int*, int*, int> pImmGetConversionStatus;
	public unsafe delegate* unmanaged[Stdcall]<nint, int, int, int> pImmSetConversionStatus;
	/// <summary>
	/// In Win32, a context made here is freed with pImmDestroyContext. A context obtained from
	/// pImmGetContext is instead returned with pImmReleaseContext. The two pairs must not be mixed.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint> pImmCreateContext;
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pImmDestroyContext;
	/// <summary>
	/// The handle returned here is paired with pImmReleaseContext for the same window. In Win32 it
	/// is 0 when the window has no input context.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, nint> pImmGetContext;
	public unsafe delegate* unmanaged[Stdcall]<nint, nint, int> pImmReleaseContext;
	public unsafe delegate* unmanaged[Stdcall]<nint, nint, nint> pImmAssociateContext;
	public unsafe delegate* unmanaged[Stdcall]<nint, int, int> pImmSetOpenStatus;
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pImmGetOpenStatus;
	public unsafe delegate* unmanaged[Stdcall]<nint, int, int, int, int> pImmNotifyIME;
	public unsafe delegate* unmanaged[Stdcall]<nint, int, int> pImmGetProperty;
	/// <summary>
	/// In Win32 the result counts bytes, not characters. A five-character composition read through
	/// the W form reports 10, and a dwBufLen of 0 asks for that size without copying anything.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, int, void*, int, int> pImmGetCompositionStringW;
	public unsafe delegate* unmanaged[Stdcall]<nint, int, void*, int, int> pImmGetCompositionString;
	/// <summary>
	/// lf points to a LOGFONT, whose W form has UTF-16 face names and whose plain form has 8-bit
	/// names. Both are passed as void*.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, void*, int> pImmSetCompositionFontW;
	public unsafe delegate* unmanaged[Stdcall]<nint, void*, int> pImmSetCompositionFont;
	public unsafe delegate* unmanaged[Stdcall]<nint, nint, int, void*, int> pImmConfigureIMEW;
	public unsafe delegate* unmanaged[Stdcall]<nint, void*, int> pImmSetCompositionWindow;
	public unsafe delegate* unmanaged[Stdcall]<nint, void*, int> pImmSetCandidateWindow;
	public unsafe delegate* unmanaged[Stdcall]<nint, nint> pImmGetDefaultIMEWnd;
	/// <summary>
	/// In Win32 each thread has one caret, and it is invisible when created. pShowCaret must follow
	/// pCreateCaret before the caret appears.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, nint, int, int, int> pCreateCaret;
	/// <summary>
	/// In Win32, hiding and showing the caret is counted. Two calls to pHideCaret need two calls to
	/// pShowCaret before the caret is visible again.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pShowCaret;
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pHideCaret;
	public unsafe delegate* unmanaged[Stdcall]<int> pDestroyCaret;
	/// <summary>
	/// The position is in client coordinates of the window that owns the caret, and it applies to
	/// the single caret created by pCreateCaret.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<int, int, int> pSetCaretPos;
	/// <summary>
	/// lpBuffer is nint* because, when the allocate-buffer flag is set, the callee stores the
	/// address of a buffer it allocated through it rather than writing text. The uint result is the
	/// number of characters written.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<int, nint, int, int, nint*, int, nint, uint> pFormatMessageW;
	/// <summary>
	/// Both names are void* so that either may be null. In Win32 a null window name matches any
	/// title.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<void*, void*, nint> pFindWindow;
	public unsafe delegate* unmanaged[Stdcall]<nint, nint, nint, int> pEnumChildWindows;
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pAddClipboardFormatListener;
	/// <summary>
	/// FindFirstFile returns the search handle and fills the record at findData. In Win32 it
	/// signals failure with INVALID_HANDLE_VALUE, which is -1, rather than with 0. pFindNextFile
	/// continues the search, and pFindClose ends it.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<char*, nint, nint> pFindFirstFile;
	/// <summary>
	/// The int result is a BOOL, and it is 0 once no more entries match. The same findData buffer
	/// is overwritten on each call.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, nint, int> pFindNextFile;
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pFindClose;
	/// <summary>
	/// threadMgr is the address where the created interface pointer is stored. The int result is an
	/// HRESULT.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<void*, int> pTF_CreateThreadMgr;
	public unsafe delegate* unmanaged[Stdcall]<int> pGetMessageTime;
	public unsafe delegate* unmanaged[Stdcall]<nint, RECT*, int> pGetClientRect;
	/// <summary>
	/// In Win32, with the return-command flag set, the uint result is the chosen menu command id,
	/// or 0 when the menu is dismissed. Without that flag it is a BOOL.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, uint, int, int, nint, nint, uint> pTrackPopupMenuEx;
	/// <summary>
	/// The RECT is adjusted in place from client size to window size. In Win32 a 100-by-100 client
	/// area with a border grows outward by the frame on every side.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<RECT*, uint, uint, uint, uint> pAdjustWindowRectEx;
	/// <summary>
	/// Passing a null RECT* together with a null region redraws the whole client area in Win32.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, RECT*, nint, uint, int> pRedrawWindow;
	/// <summary>
	/// A null RECT* invalidates the whole client area in Win32. A non-zero bErase asks for the
	/// background to be erased when the window is repainted.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, RECT*, int, int> pInvalidateRect;
	public unsafe delegate* unmanaged[Stdcall]<nint, int> pUnhookWindowsHookEx;
	/// <summary>
	/// The A and W forms differ only in the typed result buffer, SHFILEINFOA* or SHFILEINFOW*. The
	/// nint result is either a success flag or an image-list handle, depending on uFlags.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<void*, uint, SHFILEINFOA*, uint, uint, nint> pSHGetFileInfo;
	public unsafe delegate* unmanaged[Stdcall]<void*, uint, SHFILEINFOW*, uint, uint, nint> pSHGetFileInfoW;
	/// <summary>
	/// The point is converted in place. If the client origin is at screen (100, 50), the point
	/// (130, 70) becomes (30, 20).
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<nint, POINT*, int> pScreenToClient;
	public unsafe delegate* unmanaged[Stdcall]<int, int, int> pSetCursorPos;
	/// <summary>
	/// type is int. The Win32 simple-beep value 0xFFFFFFFF arrives as -1.
	/// </summary>
	public unsafe delegate* unmanaged[Stdcall]<int, int> pMessageBeep;

	/// <summary>
	/// Each private extern binds to the native shim library by file name and to the export named in
	/// EntryPoint, not to the Dummy_ method name. The runtime resolves the library and export on
	/// the first call, so an absent export surfaces as EntryPointNotFoundException only when that
	/// method runs. No CallingConvention is given, so the platform default applies, which is
	/// stdcall on 32-bit Windows. Every parameter and return type is blittable, so no marshalling
	/// step runs.
	/// </summary>
	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetDC")]
	private static extern nint Dummy_GetDC(nint hWnd);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetSysColor")]
	private static extern int Dummy_GetSysColor(int nIndex);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SystemParametersInfo")]
	private static extern unsafe int Dummy_SystemParametersInfo(uint uiAction, uint uiParam, void* pvParam, uint fWinIni);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SystemParametersInfoW")]
	private static extern unsafe int Dummy_SystemParametersInfoW(uint uiAction, uint uiParam, void* pvParam, uint fWinIni);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetDoubleClickTime")]
	private static extern uint Dummy_GetDoubleClickTime();

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetWindowPlacement")]
	private static extern int Dummy_GetWindowPlacement(nint hWnd, nint lpwndpl);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SetWindowPlacement")]
	private static extern int Dummy_SetWindowPlacement(nint hWnd, nint lpwndpl);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetWindowRect")]
	private static extern unsafe int Dummy_GetWindowRect(nint hWnd, RECT* lpRect);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "IsWindowEnabled")]
	private static extern int Dummy_IsWindowEnabled(nint hWnd);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "IsWindowVisible")]
	private static extern int Dummy_IsWindowVisible(nint hWnd);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "CreateRectRgn")]
	private static extern nint Dummy_CreateRectRgn(int x1, int y1, int x2, int y2);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "DeleteObject")]
	private static extern int Dummy_DeleteObject(nint obj);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SetWindowRgn")]
	private static extern int Dummy_SetWindowRgn(nint hWnd, nint hRgn, int bRedraw);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetDeviceCaps")]
	private static extern int Dummy_GetDeviceCaps(nint hdc, int nIndex);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ReleaseDC")]
	private static extern int Dummy_ReleaseDC(nint hWnd, nint hDC);

	/// <summary>
	/// The RTL_OSVERSIONINFOW* is passed as a raw pointer. In Win32 the structure's size field must
	/// be set before the call, and the NTSTATUS result is 0 on success.
	/// </summary>
	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "RtlGetVersion")]
	private static extern unsafe int Dummy_RtlGetVersion(RTL_OSVERSIONINFOW* lpVersionInformation);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetProductInfo")]
	private static extern unsafe int Dummy_GetProductInfo(int dwOSMajorVersion, int dwOSMinorVersion, int dwSpMajorVersion, int dwSpMinorVersion, int* pdwReturnedProductType);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetWindowLong")]
	private static extern int Dummy_GetWindowLong(nint hWnd, int nIndex);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SetWindowLong")]
	private static extern int Dummy_SetWindowLong(nint hWnd, int nIndex, int newVal);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetWindowLongPtr")]
	private static extern nint Dummy_GetWindowLongPtr(nint hWnd, int nIndex);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetWindowLongPtrW")]
	private static extern nint Dummy_GetWindowLongPtrW(nint hWnd, int nIndex);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "BeginDeferWindowPos")]
	private static extern nint Dummy_BeginDeferWindowPos(int nNumWindows);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "EndDeferWindowPos")]
	private static extern int Dummy_EndDeferWindowPos(nint hWinPosInfo);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SetWindowLongPtr")]
	private static extern nint Dummy_SetWindowLongPtr(nint hWnd, int nIndex, nint newVal);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SetWindowLongPtrW")]
	private static extern nint Dummy_SetWindowLongPtrW(nint hWnd, int nIndex, nint newVal);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetSystemMenu")]
	private static extern nint Dummy_GetSystemMenu(nint hWnd, int bRevert);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SetWindowPos")]
	private static extern int Dummy_SetWindowPos(nint hWnd, nint hWndInsertAfter, int x, int y, int cx, int cy, int uFlags);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SetWindowDisplayAffinity")]
	private static extern unsafe int Dummy_SetWindowDisplayAffinity(nint hWnd, int* dwAffinity);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SetFocus")]
	private static extern nint Dummy_SetFocus(nint hWnd);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SetActiveWindow")]
	private static extern nint Dummy_SetActiveWindow(nint hWnd);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "BringWindowToTop")]
	private static extern int Dummy_BringWindowToTop(nint hWnd);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "IsWindow")]
	private static extern int Dummy_IsWindow(nint hWnd);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "IsChild")]
	private static extern int Dummy_IsChild(nint hWndParent, nint hwnd);

	/// <summary>
	/// char* is passed unmarshalled. The string must already be NUL-terminated UTF-16 in memory
	/// that stays fixed for the duration of the call.
	/// </summary>
	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "LoadLibrary")]
	private static extern unsafe nint Dummy_LoadLibrary(char* lpLib);

	/// <summary>
	/// byte* carries an 8-bit string with no conversion, matching the pLoadLibraryA field type.
	/// </summary>
	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "LoadLibraryA")]
	private static extern unsafe nint Dummy_LoadLibraryA(byte* lpLib);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "LoadLibraryW")]
	private static extern unsafe nint Dummy_LoadLibraryW(char* lpLib);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "LoadLibraryEx")]
	private static extern unsafe nint Dummy_LoadLibraryEx(char* lpLib, nint hFile, int flags);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "LoadLibraryExA")]
	private static extern unsafe nint Dummy_LoadLibraryExA(byte* lpLib, nint hFile, int flags);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "LoadLibraryExW")]
	private static extern unsafe nint Dummy_LoadLibraryExW(char* lpLib, nint hFile, int flags);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "LoadString")]
	private static extern unsafe int Dummy_LoadString(nint hInstance, uint uID, void* lpBuffer, int cchBufferMax);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "LoadStringW")]
	private static extern unsafe int Dummy_LoadStringW(nint hInstance, uint uID, void* lpBuffer, int cchBufferMax);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ReleaseCapture")]
	private static extern int Dummy_ReleaseCapture();

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SendMessage")]
	private static extern nint Dummy_SendMessage(nint hWnd, int uMsg, nint wParam, nint lParam);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SendMessageW")]
	private static extern nint Dummy_SendMessageW(nint hWnd, int uMsg, nint wParam, nint lParam);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "TrackMouseEvent")]
	private static extern unsafe int Dummy_TrackMouseEvent(TRACKMOUSEEVENT* lpEventTrack);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "PostMessage")]
	private static extern int Dummy_PostMessage(nint hWnd, int uMsg, nint wParam, nint lParam);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "PostMessageW")]
	private static extern int Dummy_PostMessageW(nint hWnd, int uMsg, nint wParam, nint lParam);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "DwmIsCompositionEnabled")]
	private static extern unsafe int Dummy_DwmIsCompositionEnabled(int* enabled);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "DwmExtendFrameIntoClientArea")]
	private static extern unsafe int Dummy_DwmExtendFrameIntoClientArea(nint hWnd, MARGINS* pMarInset);

	/// <summary>
	/// The signed short result matches the pRegisterClass field. An atom such as 0xC001 appears
	/// here as -16383.
	/// </summary>
	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "RegisterClass")]
	private static extern unsafe short Dummy_RegisterClass(void* wc);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "CreateWindowEx")]
	private static extern unsafe nint Dummy_CreateWindowEx(uint dwExStyle, void* lpClassName, void* lpWindowName, uint dwStyle, int x, int y, int nWidth, int nHeight, nint hWndParent, nint hMenu, nint hInstance, nint lpParam);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "CreateWindowExW")]
	private static extern unsafe nint Dummy_CreateWindowExW(uint dwExStyle, void* lpClassName, void* lpWindowName, uint dwStyle, int x, int y, int nWidth, int nHeight, nint hWndParent, nint hMenu, nint hInstance, nint lpParam);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "CreateCompatibleDC")]
	private static extern nint Dummy_CreateCompatibleDC(nint hdc);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "DestroyWindow")]
	private static extern int Dummy_DestroyWindow(nint hwnd);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "DeleteDC")]
	private static extern int Dummy_DeleteDC(nint hdc);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetActiveWindow")]
	private static extern nint Dummy_GetActiveWindow();

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetSystemMetrics")]
	private static extern int Dummy_GetSystemMetrics(int index);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetProcessDpiAwareness")]
	private static extern unsafe int Dummy_GetProcessDpiAwareness(nint hWnd, int* value);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SetForegroundWindow")]
	private static extern int Dummy_SetForegroundWindow(nint hWnd);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetTopWindow")]
	private static extern nint Dummy_GetTopWindow(nint hWnd);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetModuleFileName")]
	private static extern unsafe int Dummy_GetModuleFileName(nint module, char* lpFilename, int nSize);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ExtractIconEx")]
	private static extern unsafe int Dummy_ExtractIconEx(void* lpszFile, int nIconIndex, void* phiconLarge, void* phiconSmall, int nIcons);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ExtractIconExW")]
	private static extern unsafe int Dummy_ExtractIconExW(void* lpszFile, int nIconIndex, void* phiconLarge, void* phiconSmall, int nIcons);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetCursorPos")]
	private static extern unsafe int Dummy_GetCursorPos(POINT* lpPoint);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetWindow")]
	private static extern nint Dummy_GetWindow(nint hWnd, uint uCmd);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "EnableMenuItem")]
	private static extern int Dummy_EnableMenuItem(nint hMenu, int uIDEnableItem, int uEnable);

	/// <summary>
	/// The long holds a POINT by value, with x in the low 32 bits. That makes the signature match
	/// pMonitorFromPoint without defining a struct type.
	/// </summary>
	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "MonitorFromPoint")]
	private static extern nint Dummy_MonitorFromPoint(long point, uint dwFlags);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "MonitorFromRect")]
	private static extern nint Dummy_MonitorFromRect(nint lprc, uint dwFlags);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "MonitorFromWindow")]
	private static extern nint Dummy_MonitorFromWindow(nint handle, uint flags);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetMonitorInfo")]
	private static extern int Dummy_GetMonitorInfo(nint hMonitor, nint lpmi);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "EnumDisplayMonitors")]
	private static extern int Dummy_EnumDisplayMonitors(nint hdc, nint lprcClip, nint lpfnEnum, nint data);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetMessagePos")]
	private static extern int Dummy_GetMessagePos();

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetCapture")]
	private static extern nint Dummy_GetCapture();

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetKeyState")]
	private static extern short Dummy_GetKeyState(int vKey);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "DwmGetWindowAttribute")]
	private static extern unsafe uint Dummy_DwmGetWindowAttribute(nint hwnd, int attribute, uint* pvAttribute, uint cbAttribute);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "DwmSetWindowAttribute")]
	private static extern unsafe uint Dummy_DwmSetWindowAttribute(nint hwnd, int attribute, uint* pvAttribute, uint cbAttribute);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SetWindowThemeAttribute")]
	private static extern unsafe int Dummy_SetWindowThemeAttribute(nint hWnd, uint wtype, WTA_OPTIONS* attributes, uint size);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SetWindowsHookEx")]
	private static extern nint Dummy_SetWindowsHookEx(int idHook, nint lpfn, nint hMod, uint dwThreadId);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetModuleHandle")]
	private static extern unsafe nint Dummy_GetModuleHandle(char* lpModuleName);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetModuleHandleW")]
	private static extern unsafe nint Dummy_GetModuleHandleW(char* lpModuleName);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "OffsetRect")]
	private static extern int Dummy_OffsetRect(nint lprc, int x, int y);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetDpiForMonitor")]
	private static extern unsafe int Dummy_GetDpiForMonitor(nint hMonitor, int dpiType, uint* dpiX, uint* dpiY);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetDpiForWindow")]
	private static extern int Dummy_GetDpiForWindow(nint hWnd);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "CreateRoundRectRgn")]
	private static extern nint Dummy_CreateRoundRectRgn(int x1, int y1, int x2, int y2, int cx, int cy);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "CreateRectRgnIndirect")]
	private static extern unsafe nint Dummy_CreateRectRgnIndirect(RECT* lprc);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetMapMode")]
	private static extern int Dummy_GetMapMode(nint hdc);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SetMapMode")]
	private static extern int Dummy_SetMapMode(nint hdc, int fnMapMode);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SetWindowExtEx")]
	private static extern unsafe int Dummy_SetWindowExtEx(nint hdc, int x, int y, SIZE* lpsz);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SetViewportExtEx")]
	private static extern unsafe int Dummy_SetViewportExtEx(nint hdc, int x, int y, SIZE* lpsz);

	/// <summary>
	/// lpName is a UTF-16 string pointer, and a null pointer creates an unnamed mapping in Win32.
	/// The size halves follow the high and low split described for pCreateFileMapping.
	/// </summary>
	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "CreateFileMapping")]
	private static extern unsafe nint Dummy_CreateFileMapping(nint hFile, nint lpFileMappingAttributes, uint flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, char* lpName);

	/// <summary>
	/// The byte count is a single nint, so on 64-bit it can exceed 4 GiB, unlike the split offset
	/// halves.
	/// </summary>
	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "MapViewOfFile")]
	private static extern nint Dummy_MapViewOfFile(nint hFileMappingObject, uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, nint dwNumberOfBytesToMap);

	/// <summary>
	/// This is the only declaration with a void return, matching the pRtlMoveMemory field and
	/// Proxy_RtlMoveMemory.
	/// </summary>
	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "RtlMoveMemory")]
	private static extern void Dummy_RtlMoveMemory(nint destination, nint source, uint length);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "UnmapViewOfFile")]
	private static extern int Dummy_UnmapViewOfFile(nint lpBaseAddress);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "CloseHandle")]
	private static extern int Dummy_CloseHandle(nint hObject);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetStockObject")]
	private static extern nint Dummy_GetStockObject(int i);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "RegisterClassExW")]
	private static extern unsafe short Dummy_RegisterClassExW(WNDCLASSEX* lpwcx);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "IsThemeActive")]
	private static extern int Dummy_IsThemeActive();

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetCurrentThreadId")]
	private static extern int Dummy_GetCurrentThreadId();

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "EnumThreadWindows")]
	private static extern int Dummy_EnumThreadWindows(int dwThreadId, nint lpfn, nint lParam);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetFocus")]
	private static extern nint Dummy_GetFocus();

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetDesktopWindow")]
	private static extern nint Dummy_GetDesktopWindow();

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "WindowFromPoint")]
	private static extern nint Dummy_WindowFromPoint(long p);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetCaretBlinkTime")]
	private static extern uint Dummy_GetCaretBlinkTime();

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetWindowInfo")]
	private static extern unsafe int Dummy_GetWindowInfo(nint hwnd, WINDOWINFO* pwi);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "DefWindowProc")]
	private static extern nint Dummy_DefWindowProc(nint hWnd, uint msg, nint wParam, nint lParam);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "DefWindowProcW")]
	private static extern nint Dummy_DefWindowProcW(nint hWnd, uint msg, nint wParam, nint lParam);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmGetConversionStatus")]
	private static extern unsafe int Dummy_ImmGetConversionStatus(nint hIMC, int* conversion, int* sentence);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmSetConversionStatus")]
	private static extern int Dummy_ImmSetConversionStatus(nint hIMC, int conversion, int sentence);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmCreateContext")]
	private static extern nint Dummy_ImmCreateContext();

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmDestroyContext")]
	private static extern int Dummy_ImmDestroyContext(nint hIMC);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmGetContext")]
	private static extern nint Dummy_ImmGetContext(nint hWnd);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmReleaseContext")]
	private static extern int Dummy_ImmReleaseContext(nint hWnd, nint hIMC);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmAssociateContext")]
	private static extern nint Dummy_ImmAssociateContext(nint hWnd, nint hIMC);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmSetOpenStatus")]
	private static extern int Dummy_ImmSetOpenStatus(nint hIMC, int open);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmGetOpenStatus")]
	private static extern int Dummy_ImmGetOpenStatus(nint hIMC);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmNotifyIME")]
	private static extern int Dummy_ImmNotifyIME(nint hIMC, int dwAction, int dwIndex, int dwValue);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmGetProperty")]
	private static extern int Dummy_ImmGetProperty(nint hkl, int flags);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmGetCompositionStringW")]
	private static extern unsafe int Dummy_ImmGetCompositionStringW(nint hIMC, int dwIndex, void* lpBuf, int dwBufLen);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmGetCompositionString")]
	private static extern unsafe int Dummy_ImmGetCompositionString(nint hIMC, int dwIndex, void* lpBuf, int dwBufLen);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmSetCompositionFontW")]
	private static extern unsafe int Dummy_ImmSetCompositionFontW(nint hIMC, void* lf);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmSetCompositionFont")]
	private static extern unsafe int Dummy_ImmSetCompositionFont(nint hIMC, void* lf);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmConfigureIMEW")]
	private static extern unsafe int Dummy_ImmConfigureIMEW(nint hkl, nint hwnd, int dwData, void* registerWord);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmSetCompositionWindow")]
	private static extern unsafe int Dummy_ImmSetCompositionWindow(nint hIMC, void* compform);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmSetCandidateWindow")]
	private static extern unsafe int Dummy_ImmSetCandidateWindow(nint hIMC, void* candform);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ImmGetDefaultIMEWnd")]
	private static extern nint Dummy_ImmGetDefaultIMEWnd(nint hwnd);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "CreateCaret")]
	private static extern int Dummy_CreateCaret(nint hWnd, nint hBitmap, int width, int height);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ShowCaret")]
	private static extern int Dummy_ShowCaret(nint hWnd);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "HideCaret")]
	private static extern int Dummy_HideCaret(nint hWnd);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "DestroyCaret")]
	private static extern int Dummy_DestroyCaret();

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SetCaretPos")]
	private static extern int Dummy_SetCaretPos(int x, int y);

	/// <summary>
	/// lpBuffer is nint*, so an allocated-buffer address can be written back. The uint result
	/// counts characters, and in Win32 it is 0 on failure.
	/// </summary>
	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "FormatMessageW")]
	private static extern unsafe uint Dummy_FormatMessageW(int dwFlags, nint lpSource, int dwMessageId, int dwLanguageId, nint* lpBuffer, int nSize, nint Arguments);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "FindWindow")]
	private static extern unsafe nint Dummy_FindWindow(void* lpClassName, void* lpWindowName);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "EnumChildWindows")]
	private static extern int Dummy_EnumChildWindows(nint window, nint callback, nint lParam);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "AddClipboardFormatListener")]
	private static extern int Dummy_AddClipboardFormatListener(nint hwnd);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "FindFirstFile")]
	private static extern unsafe nint Dummy_FindFirstFile(char* lpFilename, nint findData);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "FindNextFile")]
	private static extern int Dummy_FindNextFile(nint findHandle, nint findData);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "FindClose")]
	private static extern int Dummy_FindClose(nint findHandle);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "TF_CreateThreadMgr")]
	private static extern unsafe int Dummy_TF_CreateThreadMgr(void* threadMgr);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetMessageTime")]
	private static extern int Dummy_GetMessageTime();

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "GetClientRect")]
	private static extern unsafe int Dummy_GetClientRect(nint hWnd, RECT* lpRect);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "TrackPopupMenuEx")]
	private static extern uint Dummy_TrackPopupMenuEx(nint hmenu, uint fuFlags, int x, int y, nint hwnd, nint lptpm);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "AdjustWindowRectEx")]
	private static extern unsafe uint Dummy_AdjustWindowRectEx(RECT* lpRect, uint dwStyle, uint bMenu, uint dwExStyle);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "RedrawWindow")]
	private static extern unsafe int Dummy_RedrawWindow(nint hWnd, RECT* lprcUpdate, nint hrgnUpdate, uint flags);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "InvalidateRect")]
	private static extern unsafe int Dummy_InvalidateRect(nint hWnd, RECT* lpRect, int bErase);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "UnhookWindowsHookEx")]
	private static extern int Dummy_UnhookWindowsHookEx(nint hWnd);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SHGetFileInfo")]
	private static extern unsafe nint Dummy_SHGetFileInfo(void* pszPath, uint dwFileAttributes, SHFILEINFOA* psfi, uint cbFileInfo, uint uFlags);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SHGetFileInfoW")]
	private static extern unsafe nint Dummy_SHGetFileInfoW(void* pszPath, uint dwFileAttributes, SHFILEINFOW* psfi, uint cbFileInfo, uint uFlags);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "ScreenToClient")]
	private static extern unsafe int Dummy_ScreenToClient(nint hWnd, POINT* lpPoint);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "SetCursorPos")]
	private static extern int Dummy_SetCursorPos(int x, int y);

	[DllImport("CynoNor.Xpf.WinApiShim.Native", EntryPoint = "MessageBeep")]
	private static extern int Dummy_MessageBeep(int type);

	/// <summary>
	/// UnmanagedCallersOnly with CallConvStdcall lets native code call this method through
	/// &amp;Proxy_GetDC, whose type is exactly that of the pGetDC field. Managed code cannot call
	/// the method directly. Every proxy below has the same three steps: an optional log line, the
	/// forwarded call, and a filtered catch that logs and rethrows.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_GetDC(nint hWnd)
	{
		// Log is read into a local once. If another thread sets it to null between the test and
		// the write, WriteLine still uses the writer that was seen. The string is built only when
		// a log is set. The nint prints in decimal, so a handle of 0x1A2B is logged as
		// GetDC(6699).
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetDC(" + hWnd + ")");
		// The try covers only the forwarded call. An exception thrown while the log line above is
		// being written is not caught or logged here.
		try
		{
			// The argument reaches EmulatedApi unchanged and its result is returned as is. The
			// proxy adds no validation, translation or caching.
			return EmulatedApi.GetDC(hWnd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			// The filter reads Log again. When no log is set, the filter is false, this block is
			// skipped, and the exception leaves the method as if there were no try. Filters run
			// before inner finally blocks unwind, so the line is written while EmulatedApi's state
			// is still as it was at the throw. Concatenating the exception uses its ToString,
			// which includes the type, message and stack trace.
			errorLog.WriteLine("APISHIM::GetDC exception:" + ex);
			// throw; rethrows the same object and keeps its original stack trace. An exception
			// leaving an UnmanagedCallersOnly method is not turned into a return value for the
			// native caller; the runtime ends the process, so the line above is the record of the
			// failure.
			throw;
		}
	}

	/// <summary>
	/// Only the requested index is logged, for example GetSysColor(5). The COLORREF that
	/// EmulatedApi returns does not appear in the log.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_GetSysColor(int nIndex)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetSysColor(" + nIndex + ")");
		try
		{
			return EmulatedApi.GetSysColor(nIndex);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetSysColor exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// With no arguments, the log line is the fixed text GetDoubleClickTime(). The uint millisecond
	/// value comes straight from EmulatedApi.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static uint Proxy_GetDoubleClickTime()
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetDoubleClickTime()");
		try
		{
			return EmulatedApi.GetDoubleClickTime();
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetDoubleClickTime exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// lpwndpl is logged as a decimal address only. The block it points to is neither read nor
	/// logged here, and EmulatedApi receives the same raw address to fill.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_GetWindowPlacement(nint hWnd, nint lpwndpl)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetWindowPlacement(" + hWnd + ", " + lpwndpl + ")");
		try
		{
			return EmulatedApi.GetWindowPlacement(hWnd, lpwndpl);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetWindowPlacement exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The placement address is passed through without being read, so EmulatedApi alone decides how
	/// much of the block it uses.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_SetWindowPlacement(nint hWnd, nint lpwndpl)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::SetWindowPlacement(" + hWnd + ", " + lpwndpl + ")");
		try
		{
			return EmulatedApi.SetWindowPlacement(hWnd, lpwndpl);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::SetWindowPlacement exception:" + ex);
			throw;
		}
	}	

	/// <summary>
	/// The BOOL comes back as int and is returned without being normalized. Any non-zero value
	/// EmulatedApi chooses reaches the native caller as it is.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_IsWindowEnabled(nint hWnd)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::IsWindowEnabled(" + hWnd + ")");
		try
		{
			return EmulatedApi.IsWindowEnabled(hWnd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::IsWindowEnabled exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_IsWindowVisible(nint hWnd)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::IsWindowVisible(" + hWnd + ")");
		try
		{
			return EmulatedApi.IsWindowVisible(hWnd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::IsWindowVisible exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The four coordinates are logged in the order left, top, right, bottom, for example
	/// CreateRectRgn(0, 0, 10, 10). The returned region handle is expected back later through
	/// Proxy_DeleteObject or Proxy_SetWindowRgn.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_CreateRectRgn(int x1, int y1, int x2, int y2)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::CreateRectRgn(" + x1 + ", " + y1 + ", " + x2 + ", " + y2 + ")");
		try
		{
			return EmulatedApi.CreateRectRgn(x1, y1, x2, y2);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::CreateRectRgn exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The handle is logged in decimal and forwarded. Whether it names a region, a DC object or
	/// something unknown is left to EmulatedApi.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_DeleteObject(nint obj)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::DeleteObject(" + obj + ")");
		try
		{
			return EmulatedApi.DeleteObject(obj);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::DeleteObject exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// bRedraw is logged as the raw int, so a caller passing 1 and another passing -1 appear
	/// differently, although both mean true in Win32.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_SetWindowRgn(nint hWnd, nint hRgn, int bRedraw)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::SetWindowRgn(" + hWnd + ", " + hRgn + ", " + bRedraw + ")");
		try
		{
			return EmulatedApi.SetWindowRgn(hWnd, hRgn, bRedraw);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::SetWindowRgn exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_GetDeviceCaps(nint hdc, int nIndex)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetDeviceCaps(" + hdc + ", " + nIndex + ")");
		try
		{
			return EmulatedApi.GetDeviceCaps(hdc, nIndex);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetDeviceCaps exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// This is the counterpart of Proxy_GetDC. Matching the two handles in the log lines shows
	/// whether each acquired DC was released.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_ReleaseDC(nint hWnd, nint hDC)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::ReleaseDC(" + hWnd + ", " + hDC + ")");
		try
		{
			return EmulatedApi.ReleaseDC(hWnd, hDC);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::ReleaseDC exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// Negative indices appear with their sign. The Win32 style index GWL_STYLE, which is -16, is
	/// logged as GetWindowLong(hWnd, -16).
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_GetWindowLong(nint hWnd, int nIndex)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetWindowLong(" + hWnd + ", " + nIndex + ")");
		try
		{
			return EmulatedApi.GetWindowLong(hWnd, nIndex);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetWindowLong exception:" + ex);
			throw;
		}
	}
	
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_SetWindowLong(nint hWnd, int nIndex, int newVal)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::SetWindowLong(" + hWnd + ", " + nIndex + ", " + newVal + ")");
		try
		{
			return EmulatedApi.SetWindowLong(hWnd, nIndex, newVal);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::SetWindowLong exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// On 64-bit the nint result can carry a full pointer, unlike the int of Proxy_GetWindowLong.
	/// The index is logged the same way as in the 32-bit form.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_GetWindowLongPtr(nint hWnd, int nIndex)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetWindowLongPtr(" + hWnd + ", " + nIndex + ")");
		try
		{
			return EmulatedApi.GetWindowLongPtr(hWnd, nIndex);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetWindowLongPtr exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_GetWindowLongPtrW(nint hWnd, int nIndex)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetWindowLongPtrW(" + hWnd + ", " + nIndex + ")");
		try
		{
			return EmulatedApi.GetWindowLongPtrW(hWnd, nIndex);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetWindowLongPtrW exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The capacity is logged as requested. The returned handle is what Proxy_EndDeferWindowPos
	/// should later receive.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_BeginDeferWindowPos(int nNumWindows)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::BeginDeferWindowPos(" + nNumWindows + ")");
		try
		{
			return EmulatedApi.BeginDeferWindowPos(nNumWindows);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::BeginDeferWindowPos exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// Logging this handle next to the value returned from Proxy_BeginDeferWindowPos shows which
	/// batch is being applied.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_EndDeferWindowPos(nint hWinPosInfo)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::EndDeferWindowPos(" + hWinPosInfo + ")");
		try
		{
			return EmulatedApi.EndDeferWindowPos(hWinPosInfo);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::EndDeferWindowPos exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// newVal is logged as a decimal nint, so a callback address stored with this call appears as a
	/// large decimal number.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_SetWindowLongPtr(nint hWnd, int nIndex, nint newVal)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::SetWindowLongPtr(" + hWnd + ", " + nIndex + ", " + newVal + ")");
		try
		{
			return EmulatedApi.SetWindowLongPtr(hWnd, nIndex, newVal);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::SetWindowLongPtr exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_SetWindowLongPtrW(nint hWnd, int nIndex, nint newVal)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::SetWindowLongPtrW(" + hWnd + ", " + nIndex + ", " + newVal + ")");
		try
		{
			return EmulatedApi.SetWindowLongPtrW(hWnd, nIndex, newVal);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::SetWindowLongPtrW exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_GetSystemMenu(nint hWnd, int bRevert)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetSystemMenu(" + hWnd + ", " + bRevert + ")");
		try
		{
			return EmulatedApi.GetSystemMenu(hWnd, bRevert);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetSystemMenu exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The seven arguments are logged in declaration order. The flags are printed in decimal, so
	/// the Win32 combination SWP_NOSIZE | SWP_NOMOVE, which is 1 | 2, shows as 3.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_SetWindowPos(nint hWnd, nint hWndInsertAfter, int x, int y, int cx, int cy, int uFlags)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::SetWindowPos(" + hWnd + ", " + hWndInsertAfter + ", " + x + ", " + y + ", " + cx + ", " + cy + ", " + uFlags + ")");
		try
		{
			return EmulatedApi.SetWindowPos(hWnd, hWndInsertAfter, x, y, cx, cy, uFlags);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::SetWindowPos exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_SetFocus(nint hWnd)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::SetFocus(" + hWnd + ")");
		try
		{
			return EmulatedApi.SetFocus(hWnd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::SetFocus exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_SetActiveWindow(nint hWnd)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::SetActiveWindow(" + hWnd + ")");
		try
		{
			return EmulatedApi.SetActiveWindow(hWnd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::SetActiveWindow exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_BringWindowToTop(nint hWnd)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::BringWindowToTop(" + hWnd + ")");
		try
		{
			return EmulatedApi.BringWindowToTop(hWnd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::BringWindowToTop exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// A BOOL check with one handle. The log shows which handles native code tests for validity,
	/// and the result is returned unchanged.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_IsWindow(nint hWnd)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::IsWindow(" + hWnd + ")");
		try
		{
			return EmulatedApi.IsWindow(hWnd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::IsWindow exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_IsChild(nint hWndParent, nint hwnd)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::IsChild(" + hWndParent + ", " + hwnd + ")");
		try
		{
			return EmulatedApi.IsChild(hWndParent, hwnd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::IsChild exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_ReleaseCapture()
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::ReleaseCapture()");
		try
		{
			return EmulatedApi.ReleaseCapture();
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::ReleaseCapture exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The result of EmulatedApi.SendMessage is returned before this proxy ends, so the native
	/// caller waits for it. uMsg is logged in decimal: WM_CLOSE, which is 0x0010, appears as 16.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_SendMessage(nint hWnd, int uMsg, nint wParam, nint lParam)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::SendMessage(" + hWnd + ", " + uMsg + ", " + wParam + ", " + lParam + ")");
		try
		{
			return EmulatedApi.SendMessage(hWnd, uMsg, wParam, lParam);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::SendMessage exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_SendMessageW(nint hWnd, int uMsg, nint wParam, nint lParam)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::SendMessageW(" + hWnd + ", " + uMsg + ", " + wParam + ", " + lParam + ")");
		try
		{
			return EmulatedApi.SendMessageW(hWnd, uMsg, wParam, lParam);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::SendMessageW exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The int BOOL only says whether EmulatedApi accepted the message. Any later handling happens
	/// outside this call.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_PostMessage(nint hWnd, int uMsg, nint wParam, nint lParam)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::PostMessage(" + hWnd + ", " + uMsg + ", " + wParam + ", " + lParam + ")");
		try
		{
			return EmulatedApi.PostMessage(hWnd, uMsg, wParam, lParam);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::PostMessage exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_PostMessageW(nint hWnd, int uMsg, nint wParam, nint lParam)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::PostMessageW(" + hWnd + ", " + uMsg + ", " + wParam + ", " + lParam + ")");
		try
		{
			return EmulatedApi.PostMessageW(hWnd, uMsg, wParam, lParam);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::PostMessageW exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The hdc argument is the DC that the new one is made compatible with. The returned handle is
	/// expected back through Proxy_DeleteDC.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_CreateCompatibleDC(nint hdc)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::CreateCompatibleDC(" + hdc + ")");
		try
		{
			return EmulatedApi.CreateCompatibleDC(hdc);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::CreateCompatibleDC exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_DestroyWindow(nint hwnd)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::DestroyWindow(" + hwnd + ")");
		try
		{
			return EmulatedApi.DestroyWindow(hwnd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::DestroyWindow exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_DeleteDC(nint hdc)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::DeleteDC(" + hdc + ")");
		try
		{
			return EmulatedApi.DeleteDC(hdc);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::DeleteDC exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_GetActiveWindow()
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetActiveWindow()");
		try
		{
			return EmulatedApi.GetActiveWindow();
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetActiveWindow exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The metric index is logged as is. Because Win32 returns 0 for an unknown index, a logged
	/// index together with a 0 result does not by itself show an error.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_GetSystemMetrics(int index)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetSystemMetrics(" + index + ")");
		try
		{
			return EmulatedApi.GetSystemMetrics(index);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetSystemMetrics exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_SetForegroundWindow(nint hWnd)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::SetForegroundWindow(" + hWnd + ")");
		try
		{
			return EmulatedApi.SetForegroundWindow(hWnd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::SetForegroundWindow exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_GetTopWindow(nint hWnd)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetTopWindow(" + hWnd + ")");
		try
		{
			return EmulatedApi.GetTopWindow(hWnd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetTopWindow exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// uCmd is a uint relation code, logged in decimal alongside the window handle.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_GetWindow(nint hWnd, uint uCmd)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetWindow(" + hWnd + ", " + uCmd + ")");
		try
		{
			return EmulatedApi.GetWindow(hWnd, uCmd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetWindow exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// uEnable is a bit set. The Win32 grayed flag, which is 1, combined with MF_BYCOMMAND, which
	/// is 0, logs as 1.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_EnableMenuItem(nint hMenu, int uIDEnableItem, int uEnable)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::EnableMenuItem(" + hMenu + ", " + uIDEnableItem + ", " + uEnable + ")");
		try
		{
			return EmulatedApi.EnableMenuItem(hMenu, uIDEnableItem, uEnable);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::EnableMenuItem exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The point arrives already packed, so the log shows the long rather than x and y. A point at
	/// (10, 20) is logged as MonitorFromPoint(85899345930, flags).
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_MonitorFromPoint(long point, uint dwFlags)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::MonitorFromPoint(" + point + ", " + dwFlags + ")");
		try
		{
			return EmulatedApi.MonitorFromPoint(point, dwFlags);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::MonitorFromPoint exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// lprc is logged as an address, not as the rectangle's edges. The edges would need a separate
	/// read of the memory it points to.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_MonitorFromRect(nint lprc, uint dwFlags)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::MonitorFromRect(" + lprc + ", " + dwFlags + ")");
		try
		{
			return EmulatedApi.MonitorFromRect(lprc, dwFlags);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::MonitorFromRect exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_MonitorFromWindow(nint handle, uint flags)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::MonitorFromWindow(" + handle + ", " + flags + ")");
		try
		{
			return EmulatedApi.MonitorFromWindow(handle, flags);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::MonitorFromWindow exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// As with the placement proxies, the structure address is forwarded without reading its cbSize
	/// here.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_GetMonitorInfo(nint hMonitor, nint lpmi)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetMonitorInfo(" + hMonitor + ", " + lpmi + ")");
		try
		{
			return EmulatedApi.GetMonitorInfo(hMonitor, lpmi);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetMonitorInfo exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// lpfnEnum is a native callback address. Any callbacks happen inside
	/// EmulatedApi.EnumDisplayMonitors, before this proxy returns.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_EnumDisplayMonitors(nint hdc, nint lprcClip, nint lpfnEnum, nint data)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::EnumDisplayMonitors(" + hdc + ", " + lprcClip + ", " + lpfnEnum + ", " + data + ")");
		try
		{
			return EmulatedApi.EnumDisplayMonitors(hdc, lprcClip, lpfnEnum, data);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::EnumDisplayMonitors exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The packed int comes back unchanged from EmulatedApi. Native callers decode x from the low
	/// 16 bits and y from the high 16 bits, so (100, 200) must come back as 13107300.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_GetMessagePos()
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetMessagePos()");
		try
		{
			return EmulatedApi.GetMessagePos();
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetMessagePos exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_GetCapture()
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetCapture()");
		try
		{
			return EmulatedApi.GetCapture();
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetCapture exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The short is passed through as is. Native callers test the sign for the down state and the
	/// low bit for the toggle, so EmulatedApi must set those bits in the Win32 form.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static short Proxy_GetKeyState(int vKey)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetKeyState(" + vKey + ")");
		try
		{
			return EmulatedApi.GetKeyState(vKey);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetKeyState exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The hook procedure address and module handle are logged in decimal. The returned handle is
	/// what Proxy_UnhookWindowsHookEx later receives.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_SetWindowsHookEx(int idHook, nint lpfn, nint hMod, uint dwThreadId)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::SetWindowsHookEx(" + idHook + ", " + lpfn + ", " + hMod + ", " + dwThreadId + ")");
		try
		{
			return EmulatedApi.SetWindowsHookEx(idHook, lpfn, hMod, dwThreadId);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::SetWindowsHookEx exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// lprc is a raw address. The rectangle is moved in place by x and y inside EmulatedApi, and
	/// the new edges are not logged.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_OffsetRect(nint lprc, int x, int y)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::OffsetRect(" + lprc + ", " + x + ", " + y + ")");
		try
		{
			return EmulatedApi.OffsetRect(lprc, x, y);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::OffsetRect exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// One window handle goes in and an int DPI comes back. A window on a 150% display would be
	/// expected to return 144.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_GetDpiForWindow(nint hWnd)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetDpiForWindow(" + hWnd + ")");
		try
		{
			return EmulatedApi.GetDpiForWindow(hWnd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetDpiForWindow exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The corner sizes cx and cy are logged after the four edges, in the same order as the
	/// parameters.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_CreateRoundRectRgn(int x1, int y1, int x2, int y2, int cx, int cy)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::CreateRoundRectRgn(" + x1 + ", " + y1 + ", " + x2 + ", " + y2 + ", " + cx + ", " + cy + ")");
		try
		{
			return EmulatedApi.CreateRoundRectRgn(x1, y1, x2, y2, cx, cy);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::CreateRoundRectRgn exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_GetMapMode(nint hdc)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetMapMode(" + hdc + ")");
		try
		{
			return EmulatedApi.GetMapMode(hdc);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetMapMode exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_SetMapMode(nint hdc, int fnMapMode)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::SetMapMode(" + hdc + ", " + fnMapMode + ")");
		try
		{
			return EmulatedApi.SetMapMode(hdc, fnMapMode);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::SetMapMode exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The offset halves are logged separately. An offset of 0x1_0000_0000 appears as high 1, low
	/// 0.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_MapViewOfFile(nint hFileMappingObject, uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, nint dwNumberOfBytesToMap)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::MapViewOfFile(" + hFileMappingObject + ", " + dwDesiredAccess + ", " + dwFileOffsetHigh + ", " + dwFileOffsetLow + ", " + dwNumberOfBytesToMap + ")");
		try
		{
			return EmulatedApi.MapViewOfFile(hFileMappingObject, dwDesiredAccess, dwFileOffsetHigh, dwFileOffsetLow, dwNumberOfBytesToMap);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::MapViewOfFile exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// This is the only proxy with no result. The arguments are logged before the copy starts, so
	/// they are recorded even if the copy throws.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static void Proxy_RtlMoveMemory(nint destination, nint source, uint length)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::RtlMoveMemory(" + destination + ", " + source + ", " + length + ")");
		try
		{
			// The call sits alone, with no return, because both EmulatedApi.RtlMoveMemory and the
			// pRtlMoveMemory field type return void.
			EmulatedApi.RtlMoveMemory(destination, source, length);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::RtlMoveMemory exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_UnmapViewOfFile(nint lpBaseAddress)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::UnmapViewOfFile(" + lpBaseAddress + ")");
		try
		{
			return EmulatedApi.UnmapViewOfFile(lpBaseAddress);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::UnmapViewOfFile exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The handle is logged before closing, so a handle that is closed twice shows up as two
	/// identical lines.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_CloseHandle(nint hObject)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::CloseHandle(" + hObject + ")");
		try
		{
			return EmulatedApi.CloseHandle(hObject);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::CloseHandle exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The stock object index is logged in decimal. Stock objects are not created by the caller, so
	/// they are not expected back through Proxy_DeleteObject.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_GetStockObject(int i)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetStockObject(" + i + ")");
		try
		{
			return EmulatedApi.GetStockObject(i);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetStockObject exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_IsThemeActive()
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::IsThemeActive()");
		try
		{
			return EmulatedApi.IsThemeActive();
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::IsThemeActive exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_GetCurrentThreadId()
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetCurrentThreadId()");
		try
		{
			return EmulatedApi.GetCurrentThreadId();
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetCurrentThreadId exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The thread id and the native callback address are logged. Callbacks to lpfn, with lParam
	/// passed through, happen inside EmulatedApi.EnumThreadWindows.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_EnumThreadWindows(int dwThreadId, nint lpfn, nint lParam)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::EnumThreadWindows(" + dwThreadId + ", " + lpfn + ", " + lParam + ")");
		try
		{
			return EmulatedApi.EnumThreadWindows(dwThreadId, lpfn, lParam);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::EnumThreadWindows exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_GetFocus()
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetFocus()");
		try
		{
			return EmulatedApi.GetFocus();
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetFocus exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_GetDesktopWindow()
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetDesktopWindow()");
		try
		{
			return EmulatedApi.GetDesktopWindow();
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetDesktopWindow exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// Like Proxy_MonitorFromPoint, this logs the packed long. The point (-1, 0) appears as
	/// 4294967295.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_WindowFromPoint(long p)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::WindowFromPoint(" + p + ")");
		try
		{
			return EmulatedApi.WindowFromPoint(p);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::WindowFromPoint exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static uint Proxy_GetCaretBlinkTime()
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetCaretBlinkTime()");
		try
		{
			return EmulatedApi.GetCaretBlinkTime();
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetCaretBlinkTime exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// msg is uint here and int in Proxy_SendMessage. Both print the same decimal for message
	/// numbers below 0x80000000.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_DefWindowProc(nint hWnd, uint msg, nint wParam, nint lParam)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::DefWindowProc(" + hWnd + ", " + msg + ", " + wParam + ", " + lParam + ")");
		try
		{
			return EmulatedApi.DefWindowProc(hWnd, msg, wParam, lParam);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::DefWindowProc exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_DefWindowProcW(nint hWnd, uint msg, nint wParam, nint lParam)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::DefWindowProcW(" + hWnd + ", " + msg + ", " + wParam + ", " + lParam + ")");
		try
		{
			return EmulatedApi.DefWindowProcW(hWnd, msg, wParam, lParam);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::DefWindowProcW exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_ImmSetConversionStatus(nint hIMC, int conversion, int sentence)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::ImmSetConversionStatus(" + hIMC + ", " + conversion + ", " + sentence + ")");
		try
		{
			return EmulatedApi.ImmSetConversionStatus(hIMC, conversion, sentence);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::ImmSetConversionStatus exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// Takes no arguments. The new context handle is returned unchanged and should later reach
	/// Proxy_ImmDestroyContext.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_ImmCreateContext()
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::ImmCreateContext()");
		try
		{
			return EmulatedApi.ImmCreateContext();
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::ImmCreateContext exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_ImmDestroyContext(nint hIMC)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::ImmDestroyContext(" + hIMC + ")");
		try
		{
			return EmulatedApi.ImmDestroyContext(hIMC);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::ImmDestroyContext exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_ImmGetContext(nint hWnd)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::ImmGetContext(" + hWnd + ")");
		try
		{
			return EmulatedApi.ImmGetContext(hWnd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::ImmGetContext exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// Logging both handles lets each release be matched to the window from Proxy_ImmGetContext.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_ImmReleaseContext(nint hWnd, nint hIMC)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::ImmReleaseContext(" + hWnd + ", " + hIMC + ")");
		try
		{
			return EmulatedApi.ImmReleaseContext(hWnd, hIMC);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::ImmReleaseContext exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_ImmAssociateContext(nint hWnd, nint hIMC)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::ImmAssociateContext(" + hWnd + ", " + hIMC + ")");
		try
		{
			return EmulatedApi.ImmAssociateContext(hWnd, hIMC);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::ImmAssociateContext exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// open is logged as the raw int, so non-zero values other than 1 appear as they were passed.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_ImmSetOpenStatus(nint hIMC, int open)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::ImmSetOpenStatus(" + hIMC + ", " + open + ")");
		try
		{
			return EmulatedApi.ImmSetOpenStatus(hIMC, open);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::ImmSetOpenStatus exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_ImmGetOpenStatus(nint hIMC)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::ImmGetOpenStatus(" + hIMC + ")");
		try
		{
			return EmulatedApi.ImmGetOpenStatus(hIMC);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::ImmGetOpenStatus exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The action, index and value are logged as decimal ints in parameter order.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_ImmNotifyIME(nint hIMC, int dwAction, int dwIndex, int dwValue)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::ImmNotifyIME(" + hIMC + ", " + dwAction + ", " + dwIndex + ", " + dwValue + ")");
		try
		{
			return EmulatedApi.ImmNotifyIME(hIMC, dwAction, dwIndex, dwValue);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::ImmNotifyIME exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_ImmGetProperty(nint hkl, int flags)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::ImmGetProperty(" + hkl + ", " + flags + ")");
		try
		{
			return EmulatedApi.ImmGetProperty(hkl, flags);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::ImmGetProperty exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static nint Proxy_ImmGetDefaultIMEWnd(nint hwnd)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::ImmGetDefaultIMEWnd(" + hwnd + ")");
		try
		{
			return EmulatedApi.ImmGetDefaultIMEWnd(hwnd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::ImmGetDefaultIMEWnd exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// A null hBitmap logs as 0. In Win32 that selects a solid caret of the given width and height.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_CreateCaret(nint hWnd, nint hBitmap, int width, int height)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::CreateCaret(" + hWnd + ", " + hBitmap + ", " + width + ", " + height + ")");
		try
		{
			return EmulatedApi.CreateCaret(hWnd, hBitmap, width, height);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::CreateCaret exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// Each call is logged, so the balance of Proxy_ShowCaret and Proxy_HideCaret lines shows the
	/// counted visibility state.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_ShowCaret(nint hWnd)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::ShowCaret(" + hWnd + ")");
		try
		{
			return EmulatedApi.ShowCaret(hWnd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::ShowCaret exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_HideCaret(nint hWnd)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::HideCaret(" + hWnd + ")");
		try
		{
			return EmulatedApi.HideCaret(hWnd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::HideCaret exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// Takes no window, because in Win32 the caret belongs to the calling thread.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_DestroyCaret()
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::DestroyCaret()");
		try
		{
			return EmulatedApi.DestroyCaret();
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::DestroyCaret exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_SetCaretPos(int x, int y)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::SetCaretPos(" + x + ", " + y + ")");
		try
		{
			return EmulatedApi.SetCaretPos(x, y);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::SetCaretPos exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The callback and lParam are logged as decimal addresses. Callbacks to the native function
	/// happen inside EmulatedApi.EnumChildWindows.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_EnumChildWindows(nint window, nint callback, nint lParam)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::EnumChildWindows(" + window + ", " + callback + ", " + lParam + ")");
		try
		{
			return EmulatedApi.EnumChildWindows(window, callback, lParam);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::EnumChildWindows exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_AddClipboardFormatListener(nint hwnd)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::AddClipboardFormatListener(" + hwnd + ")");
		try
		{
			return EmulatedApi.AddClipboardFormatListener(hwnd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::AddClipboardFormatListener exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// findData is a raw address that EmulatedApi overwrites with the next entry. A 0 result ends
	/// the sequence before Proxy_FindClose.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_FindNextFile(nint findHandle, nint findData)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::FindNextFile(" + findHandle + ", " + findData + ")");
		try
		{
			return EmulatedApi.FindNextFile(findHandle, findData);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::FindNextFile exception:" + ex);
			throw;
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_FindClose(nint findHandle)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::FindClose(" + findHandle + ")");
		try
		{
			return EmulatedApi.FindClose(findHandle);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::FindClose exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The int is milliseconds since system start. As an int it turns negative after 2^31 ms, about
	/// 24.8 days, so differences should be taken rather than comparing raw values.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_GetMessageTime()
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::GetMessageTime()");
		try
		{
			return EmulatedApi.GetMessageTime();
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::GetMessageTime exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The uint result is passed through unchanged. With the Win32 return-command flag, a value of
	/// 0 means no item was chosen.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static uint Proxy_TrackPopupMenuEx(nint hmenu, uint fuFlags, int x, int y, nint hwnd, nint lptpm)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::TrackPopupMenuEx(" + hmenu + ", " + fuFlags + ", " + x + ", " + y + ", " + hwnd + ", " + lptpm + ")");
		try
		{
			return EmulatedApi.TrackPopupMenuEx(hmenu, fuFlags, x, y, hwnd, lptpm);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::TrackPopupMenuEx exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// This pairs with Proxy_SetWindowsHookEx: in Win32, the handle returned there is what arrives
	/// here as hWnd.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_UnhookWindowsHookEx(nint hWnd)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::UnhookWindowsHookEx(" + hWnd + ")");
		try
		{
			return EmulatedApi.UnhookWindowsHookEx(hWnd);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::UnhookWindowsHookEx exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The coordinates are screen positions logged as given. Negative values are allowed on a
	/// display set to the left of or above the primary one.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_SetCursorPos(int x, int y)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::SetCursorPos(" + x + ", " + y + ")");
		try
		{
			return EmulatedApi.SetCursorPos(x, y);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::SetCursorPos exception:" + ex);
			throw;
		}
	}

	/// <summary>
	/// The Win32 simple-beep value 0xFFFFFFFF arrives in the int as -1 and is logged as
	/// MessageBeep(-1).
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
	private static int Proxy_MessageBeep(int type)
	{
		if (EmulatedApi.Log is { } log)
			log.WriteLine("APISHIM::MessageBeep(" + type + ")");
		try
		{
			return EmulatedApi.MessageBeep(type);
		}
		catch (Exception ex) when (EmulatedApi.Log is { } errorLog)
		{
			errorLog.WriteLine("APISHIM::MessageBeep exception:" + ex);
			// As in every proxy, the rethrow keeps the original exception. Nothing reaches the
			// native caller as a return value, so the logged line is the only trace when a log is
			// set.
			throw;
		}
	}	
}
