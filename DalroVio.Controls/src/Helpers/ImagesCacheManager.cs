/*
 * Caches image content in two layers. Raw bytes are written once to a temp file keyed by an MD5
 * hash of the content, and bitmaps are loaded once per path on the UI thread. A path returned by
 * GetImageFilePath can be passed to GetBitmapImage to get a frozen BitmapImage. One process-wide
 * instance, created on first access, holds both caches.
 */
#region Namespace imports

using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Windows.Media.Imaging;
using Caliburn.Micro;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using DalroVio.IO;
using File = System.IO.File;
using DalroVio.Collections.ObjectModel;

#endregion

namespace DalroVio.Controls.Helpers
{
    public class ImagesCacheManager
    {
        #region Fields

        private static ImagesCacheManager m_instance;

        /// <summary>
        /// Maps the hex content hash to a temp file path; its own lock guards the check-then-write
        /// in GetImageFilePath.
        /// </summary>
        private readonly ThreadSafeDictionary<string, string> m_imageFilesCache;
        /// <summary>
        /// Plain dictionary keyed by the exact path string; it is only touched inside the UI-thread
        /// delegate of GetBitmapImage.
        /// </summary>
        private readonly Dictionary<string, BitmapImage> m_imageBitmapsCache;

        #endregion

        public static ImagesCacheManager Instance
        {
            get
            {
                return m_instance ?? (m_instance = new ImagesCacheManager());
            }
        }

        #region Constructors

        private ImagesCacheManager()
        {
            m_imageFilesCache = new ThreadSafeDictionary<string, string>();
            m_imageBitmapsCache = new Dictionary<string, BitmapImage>();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the path of a temp file containing the image content.
        /// Uses an internal cache to prevent writing the same file over and over again
        /// </summary>
        /// <param name="imageBytes">The image content</param>
        public string GetImageFilePath(byte[] imageBytes)
        {
            // Identical byte arrays give the same hash, so they share one temp file however often
            // they are passed in.
            string contentHash = MD5.Create().ComputeHash(imageBytes).ToHexString();

            string path;
            if (m_imageFilesCache.TryGetValue(contentHash, out path))
            {
                return path;
            }

            using (var token = m_imageFilesCache.Lock.CreateWriteToken())
            {
                token.Acquire();
                // Checked again under the write lock because another thread may have stored this
                // hash between the lock-free lookup and acquiring the lock. Without this check the
                // same content would be written to a second file.
                if (m_imageFilesCache.TryGetValue(contentHash, out path))
                {
                    return path;
                }
                var fileName = TempManager.GetUniqueTempFileName(".tmp");
                File.WriteAllBytes(fileName, imageBytes);
                path = fileName;
                m_imageFilesCache.Add(contentHash, path);
            }


            return path;
        }

        /// <summary>
        /// Gets the bitmap for the given path.
        /// Uses an internal cache to prevent loading the same bitmap over and over again
        /// </summary>
        public BitmapImage GetBitmapImage(string path)
        {
            BitmapImage bitmap = null;
            Execute.OnUIThread(
                () =>
                {
                    if (m_imageBitmapsCache.TryGetValue(path, out bitmap))
                    {
                        return;
                    }
                    bitmap = new BitmapImage(new Uri(path));
                    // Freezing makes the bitmap read-only and usable from threads other than the
                    // UI thread that created it.
                    if (bitmap.CanFreeze)
                    {
                        bitmap.Freeze();
                    }

                    m_imageBitmapsCache.Add(path, bitmap);
                });

            return bitmap;
        }
        #endregion
    }
}
