using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace DalroVio.Compressing.SevenZip;

/// <summary>
/// Loads an assembly by its simple name: first through the application's dependencies (a project
/// or package reference), then from the file of that name in the application base directory.
/// </summary>
internal static class AssemblyLoader
{
    public static Assembly Load(string assemblyName)
    {
        try
        {
            return Assembly.Load(new AssemblyName(assemblyName));
        }
        catch (FileNotFoundException)
        {
            var path = Path.Combine(AppContext.BaseDirectory, assemblyName + ".dll");
            if (!File.Exists(path))
            {
                throw;
            }

            return AssemblyLoadContext.Default.LoadFromAssemblyPath(path);
        }
    }
}
