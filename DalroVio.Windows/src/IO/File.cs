using System;
using System.Windows;

namespace DalroVio.Windows.IO
{
    /// <summary>
    /// File operations on the application's own resources.
    /// </summary>
    public static class File
    {
        /// <summary>
        /// Writes the resource at <paramref name="resourceUri"/> (a pack URI, or one relative to the
        /// application) to <paramref name="destinationPath"/>, replacing any file there.
        /// </summary>
        public static void CopyResource(string resourceUri, string destinationPath)
        {
            var resource = Application.GetResourceStream(new Uri(resourceUri, UriKind.RelativeOrAbsolute))
                ?? throw new System.IO.FileNotFoundException("Resource not found.", resourceUri);
            using (var source = resource.Stream)
            using (var destination = System.IO.File.Create(destinationPath))
            {
                source.CopyTo(destination);
            }
        }
    }
}
