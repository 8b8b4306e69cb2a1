// Stand-in for the Avalonia XPF runtime ("Atlantis"), which no registry serves: file mappings of kernel32 over memory-mapped files.
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;

namespace Atlantis.Fake32.Kernel32
{
    public static unsafe class Kernel32Lib
    {
        private static readonly object s_gate = new();
        private static readonly Dictionary<IntPtr, MemoryMappedFile> s_mappings = new();
        private static readonly Dictionary<IntPtr, MemoryMappedViewAccessor> s_views = new();
        private static long s_lastHandle = 0x40000;

        /// <summary>
        /// Creates a mapping backed by memory; only mappings without a file (INVALID_HANDLE_VALUE) exist here.
        /// </summary>
        public static IntPtr CreateFileMapping(IntPtr hFile, IntPtr lpFileMappingAttributes, uint flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, char* lpName)
        {
            var size = ((long)dwMaximumSizeHigh << 32) | dwMaximumSizeLow;
            if (hFile != new IntPtr(-1) || size <= 0)
            {
                return IntPtr.Zero;
            }

            lock (s_gate)
            {
                var handle = new IntPtr(Interlocked.Add(ref s_lastHandle, 4));
                s_mappings[handle] = MemoryMappedFile.CreateNew(null, size);
                return handle;
            }
        }

        public static IntPtr MapViewOfFile(IntPtr hFileMappingObject, uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, IntPtr dwNumberOfBytesToMap)
        {
            lock (s_gate)
            {
                if (!s_mappings.TryGetValue(hFileMappingObject, out var mapping))
                {
                    return IntPtr.Zero;
                }

                var offset = ((long)dwFileOffsetHigh << 32) | dwFileOffsetLow;
                var view = mapping.CreateViewAccessor(offset, dwNumberOfBytesToMap);
                byte* pointer = null;
                view.SafeMemoryMappedViewHandle.AcquirePointer(ref pointer);
                var address = new IntPtr(pointer + view.PointerOffset);
                s_views[address] = view;
                return address;
            }
        }

        public static int UnmapViewOfFile(IntPtr lpBaseAddress)
        {
            lock (s_gate)
            {
                if (!s_views.Remove(lpBaseAddress, out var view))
                {
                    return 0;
                }

                view.SafeMemoryMappedViewHandle.ReleasePointer();
                view.Dispose();
                return 1;
            }
        }

        public static int CloseHandle(IntPtr hObject)
        {
            lock (s_gate)
            {
                if (!s_mappings.Remove(hObject, out var mapping))
                {
                    return 0;
                }

                mapping.Dispose();
                return 1;
            }
        }
    }
}
