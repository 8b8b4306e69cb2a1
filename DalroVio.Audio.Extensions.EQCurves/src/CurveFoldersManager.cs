/*
 * Keeps one shared, in-memory record of each folder's display state (InheritName and
 * IsFolderOpened), keyed by the folder's full path, and syncs it with the plugin configuration's
 * "FoldersCache" field. Callers reach the single instance through Istance and should call
 * SetPluginConfiguration before adding folders, because that call replaces the cache with what the
 * configuration holds. AddFolderToCache and RemoveFolderFromCache then change the cache.
 * SaveFoldersCache writes a snapshot back into the configuration fields, and does nothing while no
 * configuration is set.
 */
using DalroVio.Audio.Extensions.EQCurves.Model;
using DalroVio.Collections;
using DalroVio.Plugins;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Extensions.EQCurves
{
    public class CurveFoldersManager
    {
        private static readonly object m_istanceLocker = new object();
        private static CurveFoldersManager m_istance;
        private PluginConfiguration m_configuration;
        /// <summary>
        /// Keys are FolderInfo.FullName compared with the default case-sensitive string comparer,
        /// so paths that differ only in letter case get separate entries.
        /// </summary>
        private Dictionary<string, FolderListItem> m_foldersParametersCache;

        private CurveFoldersManager()
        {
            this.m_foldersParametersCache = new Dictionary<string, FolderListItem>();
        }

        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the instance exists, and
        /// the inner test stops two threads that both passed the outer test from each creating one.
        /// </summary>
        public static CurveFoldersManager Istance
        {
            get
            {
                if (m_istance == null)
                {
                    lock (m_istanceLocker)
                    {
                        if (m_istance == null)
                        {
                            m_istance = new CurveFoldersManager();
                        }
                    }
                }

                return m_istance;
            }
        }

        public void SetPluginConfiguration(PluginConfiguration configuration)
        {
            // Only the first non-null configuration is kept; later calls are ignored, while a null
            // argument leaves the way open for a later call.
            if (this.m_configuration != null)
            {
                return;
            }
            this.m_configuration = configuration;
            // Any folders added before this point are dropped, since the cache is replaced with
            // what the configuration holds.
            this.m_foldersParametersCache = this.readFoldersCache();
        }

        public void AddFolderToCache(FolderListItem folder, bool updateFolderFromCache = false)
        {
            if (this.m_foldersParametersCache.ContainsKey(folder.FolderInfo.FullName))
            {
                FolderListItem cachedItem;
                // With the flag, an incoming folder whose IsFolderOpened is false takes true from
                // a cached entry that has it open, then replaces that entry; without the flag, the
                // incoming values overwrite the cached ones.
                if (updateFolderFromCache)
                {
                    cachedItem = this.m_foldersParametersCache[folder.FolderInfo.FullName];
                    folder.InheritName = cachedItem.InheritName;
                    folder.IsFolderOpened = cachedItem.IsFolderOpened;
                }
                this. m_foldersParametersCache[folder.FolderInfo.FullName] = folder;
                return;
            }
            this.m_foldersParametersCache.Add(folder.FolderInfo.FullName, folder);
        }

        public void RemoveFolderFromCache(FolderListItem folder)
        {
            this.m_foldersParametersCache.Remove(folder.FolderInfo.FullName);
        }

        private Dictionary<string, FolderListItem> readFoldersCache()
        {
            Dictionary<string, FolderListItem> cachedDictionary = new Dictionary<string, FolderListItem>();

            // A missing field or a value of another type yields an empty cache rather than an
            // error.
            if (this.m_configuration == null || !this.m_configuration.Fields.ContainsKey("FoldersCache"))
            {
                return cachedDictionary;
            }

            var rawCache = this.m_configuration.Fields["FoldersCache"] as XmlSerializableDictionary<string, XmlSerializableDictionary<string, string>>;

            if (rawCache == null)
            {
                return cachedDictionary;
            }

            foreach (KeyValuePair<string, XmlSerializableDictionary<string, string>> item in rawCache)
            {
                cachedDictionary.Add(item.Key, new FolderListItem(item.Value));
            }

            return cachedDictionary;
        }

        public void SaveFoldersCache()
        {
            if (this.m_configuration == null)
            {
                return;
            }

            // A fresh dictionary is built on each save, so folders removed since loading are no
            // longer stored.
            XmlSerializableDictionary<string, XmlSerializableDictionary<string, string>> rawCache = new XmlSerializableDictionary<string, XmlSerializableDictionary<string, string>>();

            foreach (KeyValuePair<string, FolderListItem> item in m_foldersParametersCache)
            {
                rawCache.Add(item.Key, new XmlSerializableDictionary<string, string>(item.Value.ToDictionary()));
            }

            if (this.m_configuration.Fields.ContainsKey("FoldersCache"))
            {
                this.m_configuration.Fields["FoldersCache"] = rawCache;
            }
            else
            {
                this.m_configuration.Fields.Add("FoldersCache", rawCache);
            }
        }
    }
}
