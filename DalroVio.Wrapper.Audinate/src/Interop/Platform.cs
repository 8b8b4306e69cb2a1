using System.Runtime.InteropServices;

namespace DalroVio.Wrapper.Audinate.Interop
{
    /// <summary>
    /// Loads native libraries by their plain name, adding the file name form of the running
    /// operating system.
    /// </summary>
    internal static class Platform
    {
        /// <summary>
        /// Loads the library from the first place of <paramref name="search"/> that holds it.
        /// Throws <see cref="DllNotFoundException"/> when none does.
        /// </summary>
        public static UnmanagedLibrary LoadUnmanagedLibrary(string name, NativeLibrarySearch search)
        {
            var fileNames = getFileNames(name);
            var directories = new List<string>();
            if (search.HasFlag(NativeLibrarySearch.ApplicationDirectory))
            {
                directories.Add(AppContext.BaseDirectory);
            }

            if (search.HasFlag(NativeLibrarySearch.AssemblyDirectory))
            {
                var location = typeof(Platform).Assembly.Location;
                if (!string.IsNullOrEmpty(location))
                {
                    directories.Add(Path.GetDirectoryName(location));
                }
            }

            foreach (var directory in directories)
            {
                foreach (var fileName in fileNames)
                {
                    var path = Path.Combine(directory, fileName);
                    if (File.Exists(path) && NativeLibrary.TryLoad(path, out var handle))
                    {
                        return new UnmanagedLibrary(handle, path);
                    }
                }
            }

            if (search.HasFlag(NativeLibrarySearch.SystemDirectories))
            {
                foreach (var fileName in fileNames)
                {
                    if (NativeLibrary.TryLoad(fileName, out var handle))
                    {
                        return new UnmanagedLibrary(handle, fileName);
                    }
                }
            }

            throw new DllNotFoundException($"Native library '{name}' could not be found ({search}).");
        }

        private static string[] getFileNames(string name)
        {
            if (OperatingSystem.IsWindows())
            {
                return new[] { name + ".dll" };
            }

            var extension = OperatingSystem.IsMacOS() ? ".dylib" : ".so";
            return new[] { "lib" + name + extension, name + extension };
        }
    }
}
