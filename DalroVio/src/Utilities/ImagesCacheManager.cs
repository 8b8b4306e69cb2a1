/*
 * Turns image bytes into the path of a temporary file holding them, writing each distinct content
 * only once per instance. Entries are keyed by the hex MD5 of the bytes. A lookup first checks the
 * cache without the write lock, then takes the lock and checks again, so two threads with equal
 * bytes end up sharing one file instead of both writing.
 */
using System.IO;
using System.Security.Cryptography;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using DalroVio.IO;

namespace DalroVio.Utilities {
    public class ImagesCacheManager {
        private static ImagesCacheManager? m_instance;
        public static  ImagesCacheManager  Instance =>
            m_instance ??= new ImagesCacheManager();

        private readonly ThreadSafeDictionary<string, string> m_imageFilesCache;
        private ImagesCacheManager() {
            m_imageFilesCache = new ThreadSafeDictionary<string, string>();
        }

        public string GetImageFilePath(byte[] imageBytes) {
            var imageHashCode = MD5.Create().ComputeHash(imageBytes).ToHexString();

            if (m_imageFilesCache.TryGetValue(imageHashCode, out var imageFilePath)) {
                return imageFilePath;
            }

            using var _ = m_imageFilesCache.Lock.CreateWriteToken();

            _.Acquire();

            if (m_imageFilesCache.TryGetValue(imageHashCode, out imageFilePath)) {
                return imageFilePath;
            }

            var tempFilePath = TempManager.GetUniqueTempFileName(".tmp");

            System.IO.File.WriteAllBytes(tempFilePath, imageBytes);

            imageFilePath = tempFilePath;

            m_imageFilesCache.Add(imageHashCode, imageFilePath);

            return imageFilePath;
        }
    }
}
