using System.Runtime.InteropServices;
using Atlantis.VirtualDesktop;
using Avalonia;
using Avalonia.Platform;
using CynoNor.Xpf.WinApiShim;
using Xunit;

namespace Armonia.Tests.WinApiShim;

public unsafe class EmulatedApiTests
{
    [Fact]
    public void FunctionTable_HasAnEntryForEverySlot()
    {
        var table = (IntPtr*)EmulatedApi.CreateFunctionTable();
        var slots = sizeof(NativeApiCallbackTable) / IntPtr.Size;
        Assert.All(Enumerable.Range(0, slots), i => Assert.NotEqual(IntPtr.Zero, table[i]));
    }

    [Fact]
    public void FindFiles_WalksEveryMatchAndFillsFindData()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(dir, "a.txt"), "12345");
        File.WriteAllText(Path.Combine(dir, "b.txt"), "1");
        File.WriteAllText(Path.Combine(dir, "c.log"), "");
        // The program reads names in the platform's default character size, as the native side passes them.
        var data = stackalloc byte[sizeof(EmulatedApi.WIN32_FIND_DATAW)];
        string name() => Marshal.SystemDefaultCharSize == 2
            ? new string(((EmulatedApi.WIN32_FIND_DATAW*)data)->_cFileName)
            : Marshal.PtrToStringAnsi((IntPtr)((EmulatedApi.WIN32_FIND_DATAA*)data)->_cFileName);
        var names = new List<string>();
        var filter = Marshal.StringToHGlobalAuto(Path.Combine(dir, "*.txt"));

        var handle = EmulatedApi.FindFirstFile((char*)filter, (IntPtr)data);
        do
        {
            names.Add(name());
            Assert.Equal(names[^1] == "a.txt" ? 5u : 1u, ((EmulatedApi.WIN32_FIND_DATAA*)data)->nFileSizeLow);
        }
        while (EmulatedApi.FindNextFile(handle, (IntPtr)data) == 1);
        Assert.Equal(1, EmulatedApi.FindClose(handle));
        Assert.Equal(0, EmulatedApi.FindClose(handle));
        Marshal.FreeHGlobal(filter);

        Assert.Equal(new[] { "a.txt", "b.txt" }, names.OrderBy(n => n));
        Directory.Delete(dir, true);
    }

    [Theory]
    [InlineData(1900, 100, 2000, 200, 0u, 1)]  // mostly on the right screen
    [InlineData(5000, 0, 5010, 10, 0u, -1)]    // off every screen, MONITOR_DEFAULTTONULL
    [InlineData(5000, 0, 5010, 10, 1u, 0)]     // off every screen, MONITOR_DEFAULTTOPRIMARY
    [InlineData(5000, 0, 5010, 10, 2u, 1)]     // off every screen, MONITOR_DEFAULTTONEAREST
    public void MonitorFromRect_PicksLargestOverlapOrTheDefault(int left, int top, int right, int bottom, uint flags, int expected)
    {
        var screens = new[]
        {
            new Screen(1.0, new PixelRect(0, 0, 1920, 1080), new PixelRect(0, 0, 1920, 1040), true),
            new Screen(1.5, new PixelRect(1920, 0, 2560, 1440), new PixelRect(1920, 0, 2560, 1400), false),
        };
        DesktopEnvironment.GlobalScreens.Set(screens);
        var rect = new RECT { Left = left, Top = top, Right = right, Bottom = bottom };

        var monitor = EmulatedApi.MonitorFromRect((IntPtr)(&rect), flags);

        if (expected < 0)
        {
            Assert.Equal(IntPtr.Zero, monitor);
            return;
        }

        var info = stackalloc byte[40];
        *(int*)info = 40;
        Assert.Equal(1, EmulatedApi.GetMonitorInfo(monitor, (IntPtr)info));
        Assert.Equal((screens[expected].Bounds.X, expected == 0 ? 1u : 0u), (((RECT*)(info + 4))->Left, *(uint*)(info + 36)));
    }
}
