using System.Runtime.InteropServices;

namespace DalroVio.Wrapper.Audinate.Interop
{
    /// <summary>
    /// A loaded native library whose exports are handed out as managed delegates.
    /// </summary>
    internal sealed class UnmanagedLibrary
    {
        private readonly IntPtr m_handle;

        /// <summary>Gets the path or name the library was loaded from.</summary>
        public string Path { get; }

        internal UnmanagedLibrary(IntPtr handle, string path)
        {
            m_handle = handle;
            Path = path;
        }

        /// <summary>
        /// Resolves an export and wraps it in a delegate of type <typeparamref name="T"/>.
        /// Throws <see cref="EntryPointNotFoundException"/> when the library has no such export.
        /// </summary>
        public T GetUnmanagedFunction<T>(string functionName) where T : Delegate
        {
            return Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(m_handle, functionName));
        }
    }
}
