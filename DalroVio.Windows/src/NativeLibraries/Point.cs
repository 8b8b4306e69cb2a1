using System.Runtime.InteropServices;

namespace DalroVio.Windows.NativeLibraries
{
    /// <summary>
    /// The native POINT structure: a position or a size in device pixels.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Point
    {
        public int X;
        public int Y;

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
