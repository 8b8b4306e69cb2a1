using System;
using System.Runtime.InteropServices;

namespace DalroVio.Interop;

/// <summary>
/// A native library loaded by name (resolved as the runtime resolves DllImport names); it stays
/// loaded for the process. <see cref="Handle" /> is zero when the library could not be loaded.
/// </summary>
public sealed class UnmanagedDll
{
    public UnmanagedDll(string libraryName)
    {
        if (string.IsNullOrEmpty(libraryName)) throw new ArgumentException("The name cannot be null or empty", nameof(libraryName));

        NativeLibrary.TryLoad(libraryName, typeof(UnmanagedDll).Assembly, null, out var handle);
        Handle = handle;
    }

    public IntPtr Handle { get; }
}
