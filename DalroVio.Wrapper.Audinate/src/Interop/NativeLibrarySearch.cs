namespace DalroVio.Wrapper.Audinate.Interop
{
    /// <summary>
    /// Places searched for a native library, tried in the order of the members.
    /// </summary>
    [Flags]
    internal enum NativeLibrarySearch
    {
        None = 0,
        /// <summary>The directory of the running application.</summary>
        ApplicationDirectory = 1,
        /// <summary>The directory of this wrapper assembly.</summary>
        AssemblyDirectory = 2,
        /// <summary>The operating system's own library search (system directories, PATH, LD_LIBRARY_PATH).</summary>
        SystemDirectories = 4,
    }
}
