/*
 * Exposes a single shared UnmanagedDll instance bound to the library name kdspdll.
 */
using DalroVio.Interop;

namespace DalroVio.Audio.Common.Filters
{
    internal static class KdspDll
    {
        #region Fields

        public static readonly UnmanagedDll Instance = new UnmanagedDll("kdspdll");

        #endregion
    }
}
