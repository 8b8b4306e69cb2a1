using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Atlantis.Fake32;
using Atlantis.VirtualDesktop;
using Avalonia;
using Avalonia.Platform;
using Standard;
using static Atlantis.Fake32.User32;

namespace CynoNor.Xpf.WinApiShim;

/// <summary>
/// The emulated entry points over windows, monitors and threads, and the hand-over of the whole
/// table of entry points to the native shim.
/// </summary>
internal static partial class EmulatedApi
{
    private const uint MONITOR_DEFAULTTONULL = 0;
    private const uint MONITOR_DEFAULTTOPRIMARY = 1;
    private const uint MONITORINFOF_PRIMARY = 1;
    /// <summary>Size of MONITORINFOEXW, which adds the device name to MONITORINFO.</summary>
    private const int MONITORINFOEXW_SIZE = 104;

    /// <summary>Delegates handed to native code as table slots; kept here so they are never collected.</summary>
    private static readonly List<Delegate> s_tableDelegates = new();

    /// <summary>
    /// Fills the table of entry points and gives it to the native shim, once.
    /// </summary>
    public static unsafe void Init()
    {
        if (s_Initialized)
        {
            return;
        }

        XpfApiShimSetFunctionTable(CreateFunctionTable());
        s_Initialized = true;
    }

    /// <summary>
    /// Builds the table in native memory that lives as long as the process. Each slot pX points at
    /// the proxy Proxy_X of the table, or, where there is none, at a marshalled delegate over the
    /// emulated X of this class.
    /// </summary>
    internal static unsafe NativeApiCallbackTable* CreateFunctionTable()
    {
        var table = (NativeApiCallbackTable*)NativeMemory.AllocZeroed((nuint)sizeof(NativeApiCallbackTable));
        foreach (var slot in typeof(NativeApiCallbackTable).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            var name = slot.Name.Substring(1);
            var proxy = typeof(NativeApiCallbackTable).GetMethod("Proxy_" + name, BindingFlags.NonPublic | BindingFlags.Static);
            IntPtr entry;
            if (proxy is not null)
            {
                entry = proxy.MethodHandle.GetFunctionPointer();
            }
            else
            {
                // Overloads of a name (LoadLibrary has a string helper) are told apart by the slot's signature.
                var slotParameters = slot.FieldType.GetFunctionPointerParameterTypes();
                var method = typeof(EmulatedApi).GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == slotParameters.Length
                        && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(slotParameters))
                    ?? throw new MissingMethodException(nameof(EmulatedApi), name);
                var types = method.GetParameters().Select(p => p.ParameterType).Append(method.ReturnType).ToArray();
                var callback = method.CreateDelegate(Expression.GetDelegateType(types));
                s_tableDelegates.Add(callback);
                entry = Marshal.GetFunctionPointerForDelegate(callback);
            }

            *(IntPtr*)((byte*)table + Marshal.OffsetOf<NativeApiCallbackTable>(slot.Name)) = entry;
        }

        return table;
    }

    public static unsafe int ImmGetConversionStatus(IntPtr hIMC, int* conversion, int* sentence)
    {
        return Imm32Lib.ImmGetConversionStatus(hIMC, conversion, sentence) ? 1 : 0;
    }

    public static unsafe int GetWindowPlacement(IntPtr hWnd, IntPtr lpwndpl)
    {
        if (lpwndpl == IntPtr.Zero || Unsafe.Read<int>((void*)lpwndpl) > Unsafe.SizeOf<WINDOWPLACEMENT>())
        {
            return 0;
        }

        if (F32WindowHandle.FromHandle(hWnd)?.Window is not IVirtualWindow window)
        {
            return 0;
        }

        var bounds = window.GetWindowRect();
        var placement = new WINDOWPLACEMENT
        {
            length = Unsafe.SizeOf<WINDOWPLACEMENT>(),
            ShowCmd = !window.IsVisible ? ShowWindowOptions.HIDE : window.WindowState switch
            {
                Avalonia.Controls.WindowState.Minimized => ShowWindowOptions.SHOWMINIMIZED,
                Avalonia.Controls.WindowState.Maximized => ShowWindowOptions.MAXIMIZE,
                _ => ShowWindowOptions.NORMAL,
            },
            rcNormalPositionLeft = bounds.X,
            rcNormalPositionTop = bounds.Y,
            rcNormalPositionRight = bounds.Right,
            rcNormalPositionBottom = bounds.Bottom,
        };
        Marshal.StructureToPtr(placement, lpwndpl, false);
        return 1;
    }

    /// <summary>
    /// The monitor sharing the largest area with the rectangle; with none, the primary or the nearest
    /// one as dwFlags asks, or no monitor for MONITOR_DEFAULTTONULL.
    /// </summary>
    public static unsafe IntPtr MonitorFromRect(IntPtr lprc, uint dwFlags)
    {
        var rect = *(RECT*)lprc;
        var area = new PixelRect(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top);
        var screens = DesktopEnvironment.GlobalScreens.All;
        var screen = screens
            .Select(s => (screen: s, overlap: s.Bounds.Intersect(area)))
            .Where(x => x.overlap.Width > 0 && x.overlap.Height > 0)
            .OrderByDescending(x => (long)x.overlap.Width * x.overlap.Height)
            .Select(x => x.screen)
            .FirstOrDefault();
        screen ??= dwFlags switch
        {
            MONITOR_DEFAULTTONULL => null,
            MONITOR_DEFAULTTOPRIMARY => DesktopEnvironment.GlobalScreens.GetPrimaryOrFirst(),
            _ => screens.OrderBy(s => distance(s.Bounds, area.Center)).FirstOrDefault(),
        };

        return screen is null ? IntPtr.Zero : F32MonitorHandle.FromScreen(screen).Handle;
    }

    private static double distance(PixelRect bounds, PixelPoint point)
    {
        var dx = Math.Max(Math.Max(bounds.X - point.X, 0), point.X - bounds.Right);
        var dy = Math.Max(Math.Max(bounds.Y - point.Y, 0), point.Y - bounds.Bottom);
        return Math.Sqrt((double)dx * dx + (double)dy * dy);
    }

    public static unsafe IntPtr MonitorFromWindow(IntPtr handle, uint flags)
    {
        var window = F32WindowHandle.FromHandle(handle)?.Window;
        if (window is null)
        {
            var primary = DesktopEnvironment.GlobalScreens.GetPrimaryOrFirst();
            return flags == MONITOR_DEFAULTTONULL || primary is null ? IntPtr.Zero : F32MonitorHandle.FromScreen(primary).Handle;
        }

        var rect = new RECT(window.GetWindowRect());
        return MonitorFromRect((IntPtr)(&rect), flags);
    }

    public static unsafe int GetMonitorInfo(IntPtr hMonitor, IntPtr lpmi)
    {
        var screen = F32MonitorHandle.FromHandle(hMonitor)?.Screen;
        if (screen is null || lpmi == IntPtr.Zero)
        {
            return 0;
        }

        // MONITORINFO: cbSize, rcMonitor, rcWork, dwFlags; MONITORINFOEXW adds szDevice[32].
        var info = (byte*)lpmi;
        var size = *(int*)info;
        *(RECT*)(info + 4) = new RECT(screen.Bounds);
        *(RECT*)(info + 20) = new RECT(screen.WorkingArea);
        *(uint*)(info + 36) = screen.IsPrimary ? MONITORINFOF_PRIMARY : 0;
        if (size >= MONITORINFOEXW_SIZE)
        {
            var index = DesktopEnvironment.GlobalScreens.All.ToList().IndexOf(screen) + 1;
            var device = $"\\\\.\\DISPLAY{index}\0";
            fixed (char* source = device)
            {
                Buffer.MemoryCopy(source, info + 40, 64, device.Length * sizeof(char));
            }
        }

        return 1;
    }

    /// <summary>
    /// Calls lpfnEnum for each monitor meeting the clip rectangle (all of them without one) until it
    /// returns 0.
    /// </summary>
    public static unsafe int EnumDisplayMonitors(IntPtr hdc, IntPtr lprcClip, IntPtr lpfnEnum, IntPtr data)
    {
        var callback = (delegate* unmanaged[Stdcall]<IntPtr, IntPtr, RECT*, IntPtr, int>)lpfnEnum;
        foreach (var screen in DesktopEnvironment.GlobalScreens.All)
        {
            var bounds = screen.Bounds;
            if (lprcClip != IntPtr.Zero)
            {
                var clip = *(RECT*)lprcClip;
                bounds = bounds.Intersect(new PixelRect(clip.Left, clip.Top, clip.Right - clip.Left, clip.Bottom - clip.Top));
                if (bounds.Width <= 0 || bounds.Height <= 0)
                {
                    continue;
                }
            }

            var rect = new RECT(bounds);
            if (callback(F32MonitorHandle.FromScreen(screen).Handle, hdc, &rect, data) == 0)
            {
                break;
            }
        }

        return 1;
    }

    /// <summary>
    /// Calls lpfn for each window of the desktop until it returns 0; every window belongs to the UI
    /// thread, so the thread id is not compared.
    /// </summary>
    public static unsafe int EnumThreadWindows(int dwThreadId, IntPtr lpfn, IntPtr lParam)
    {
        var callback = (delegate* unmanaged[Stdcall]<IntPtr, IntPtr, int>)lpfn;
        foreach (var window in DesktopEnvironment.Current.Windows.ToList())
        {
            if (callback(F32WindowHandle.FromVirtualWindow(window).Handle, lParam) == 0)
            {
                break;
            }
        }

        return 1;
    }

    internal unsafe partial struct WIN32_FIND_DATAW
    {
        /// <summary>Fills the find data from the file; the name is cut to 259 chars and terminated.</summary>
        public static void SetValue(WIN32_FIND_DATAW* data, FileInfo fileInfo)
        {
            *data = default;
            setCommon(&data->dwFileAttributes, fileInfo);
            var name = fileInfo.Name.AsSpan(0, Math.Min(fileInfo.Name.Length, 259));
            name.CopyTo(new Span<char>(data->_cFileName, 260));
        }
    }

    internal unsafe partial struct WIN32_FIND_DATAA
    {
        /// <summary>Fills the find data from the file; the ANSI name is cut to 259 bytes and terminated.</summary>
        public static void SetValue(WIN32_FIND_DATAA* data, FileInfo fileInfo)
        {
            *data = default;
            setCommon(&data->dwFileAttributes, fileInfo);
            var name = Encoding.Default.GetBytes(fileInfo.Name);
            name.AsSpan(0, Math.Min(name.Length, 259)).CopyTo(new Span<byte>(data->_cFileName, 260));
        }
    }

    /// <summary>
    /// Writes the fields both find-data layouts share, which start at dwFileAttributes: attributes,
    /// creation, access and write times, and the size split in high and low words.
    /// </summary>
    private static unsafe void setCommon(uint* fields, FileInfo fileInfo)
    {
        fields[0] = (uint)fileInfo.Attributes;
        var times = (FILETIME*)(fields + 1);
        times[0] = FILETIME.FromLong(fileInfo.CreationTimeUtc.ToFileTimeUtc());
        times[1] = FILETIME.FromLong(fileInfo.LastAccessTimeUtc.ToFileTimeUtc());
        times[2] = FILETIME.FromLong(fileInfo.LastWriteTimeUtc.ToFileTimeUtc());
        var sizes = (uint*)(times + 3);
        sizes[0] = (uint)(fileInfo.Length >> 32);
        sizes[1] = (uint)(fileInfo.Length & 0xFFFFFFFFL);
    }
}
