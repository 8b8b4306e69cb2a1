using DalroVio.Diagnostics;
using DalroVio.Interfaces;
using System.IO;

namespace DalroVio.Extensions
{
    public static class IApplicationInfoExtensions
    {
        /// <summary>
        /// Gets the path of the related resource file in the on-disk location.
        /// </summary>
        public static string GetResourcePath(this IApplicationInfo info, string fileName)
        {
            // On macOS a bundled application keeps its resources in the bundle's Resources
            // directory instead of the base path.
            string dirPath =
                EnvironmentInfo.IsMacOs() && info.MacOSBundleInfo.IsBundled() ? info.MacOSBundleInfo.ResourcesDirectory : info.BasePath;

            return Path.Combine(dirPath, fileName);
        }
    }
}
