/*
 * Caches one frozen BitmapImage per path string, so repeated requests return the same image
 * object. Lookup, creation and insertion all run inside Execute.OnUIThread, so this class touches
 * the dictionary only on the UI thread; the result is read from the captured local after that call
 * returns.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Caliburn.Micro;

namespace DalroVio.Controls.Helpers
{
    public class BitmapCacheManager
    {
        private static BitmapCacheManager m_instance;

        /// <summary>
        /// Gets associated instance of <see cref="BitmapCacheManager"/>.
        /// </summary>
        public static BitmapCacheManager Instance => m_instance ?? (m_instance = new BitmapCacheManager());

        private readonly Dictionary<string, BitmapImage> m_imageBitmapsCache;

        private BitmapCacheManager()
        {
            m_imageBitmapsCache = new Dictionary<string, BitmapImage>();
        }

        /// <summary>
        /// Gets cached <see cref="BitmapImage"/> for path.
        /// </summary>
        public BitmapImage GetBitmapImage(string path)
        {
            BitmapImage bitmap = null;

            Execute.OnUIThread(() =>
            {
                if (m_imageBitmapsCache.TryGetValue(path, out bitmap))
                {
                    return;
                }

                // If the path isn't a valid URI, the constructor throws before anything is cached.
                // Keys are compared as exact strings, so two spellings of one file get separate
                // entries.
                bitmap = new BitmapImage(new System.Uri(path));
                if (bitmap.CanFreeze)
                {
                    bitmap.Freeze();
                }

                m_imageBitmapsCache.Add(path, bitmap);
            });

            return bitmap;
        }
    }
}
