using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Newtonsoft.Json;

using DalroVio.MVVM.Interfaces;
using DalroVio.Collections.Threading;
using DalroVio.MVVM.Abstracts;
using DalroVio.Extensions;

namespace Armonia.Model
{
    /// <summary>
    /// Implements crud and basic functionalities related to the store and the retriving of the recent files.\n
    /// </summary>
    public class RecentFileManager : IRecentFileManager
    {
        private const int  MAX_HISTORY = 150;
        private const string HISTORY_FILE_NAME = "recents";

        protected internal class RecentFilesWrapper {
            public RecentFile[] RecentFiles { get; set; }
        }

        private static RecentFileManager m_istance;
        public static RecentFileManager Istance {
            get {
                // Lazy creation without a lock; two first calls on different threads can build
                // separate instances.
                return m_istance ?? (m_istance = new RecentFileManager());
            }
        }

        /// <summary>
        /// Gets last recent projects.
        /// </summary>
        /// <value>
        /// The path of the last configuration stored.
        /// </value>
        public ThreadSafeReadOnlyList<IRecentFile> Paths { get; private set;}

        private readonly ThreadSafeList<IRecentFile> m_lastProjects;
        private string m_recentPath;
        private List<string> m_excludePaths;

        private RecentFileManager()
        {
            m_lastProjects = new ThreadSafeList<IRecentFile>();
            this.Paths = m_lastProjects.AsReadOnly();
        }

        /// <summary>
        /// Sets the folder of the recent store and loads the stored files.
        /// </summary>
        public void SetRecentStorePath(string basePAth) {
            // The store is a file named "recents" inside the given folder, and setting it reloads
            // immediately.
            m_recentPath = Path.Combine(basePAth, HISTORY_FILE_NAME);
            this.load();
        }

        public void SetExcludePaths(List<string> excludePaths) {
            m_excludePaths = excludePaths;
        }

        /// <summary>
        /// Gets all the recent store available files.
        /// </summary>
        private void load() {
            // Any read or parse error leaves whatever entries were added so far and the file is
            // not rewritten.
            try {
                // With no history file yet, an empty one is written so later loads find valid
                // JSON.
                if (!File.Exists(m_recentPath)) { this.store(); return; }

                var wrapper = JsonConvert.DeserializeObject<RecentFilesWrapper>(File.ReadAllText(m_recentPath));
                if(wrapper == null) { return; }

                foreach (var rf in wrapper.RecentFiles) {
                    // Let's check if the file still exists.
                    var path = rf.Path;
                    // A file survives only if it exists and is not under an excluded prefix; any
                    // other path, including an excluded one, is kept as a directory entry when a
                    // folder exists there. m_excludePaths must be set before SetRecentStorePath,
                    // or this throws and the catch leaves the list empty.
                    if (File.Exists(path) && !m_excludePaths.Any(p => path.StartsWith(p)))
                        m_lastProjects.Add(new RecentFile(path, rf.LastOpenedDateTime, false));
                    else if(Directory.Exists(path)) 
                        m_lastProjects.Add(new RecentFile(path, rf.LastOpenedDateTime, true));
                }
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Writes the file.
        /// </summary>
        private void store() {
            // Only the first MAX_HISTORY entries are written, so with 160 in memory the 10 oldest
            // are dropped on the next load.
            var wrapper = new RecentFilesWrapper() {
                    RecentFiles = m_lastProjects.Take(MAX_HISTORY).ToArray<RecentFile>()
                };

            File.WriteAllText(m_recentPath, JsonConvert.SerializeObject(wrapper));
        }

        /// <summary>
        /// Adds a path within the list.
        /// If exists, it is set at the begining of the list.
        /// Also is stored to the recent file.
        /// </summary>
        public void AddPath(string path) {
            //checks if file is a candidate for the history of recents
            if (string.IsNullOrWhiteSpace(path) || m_excludePaths.Any(path.StartsWith))
                return;
            if(File.Exists(path)) {
                var fi = new FileInfo(path);
                // Only these project extensions are recorded; directories skip this check.
                if(!fi.Extension.EqualsAny(StringComparison.OrdinalIgnoreCase, ".pawx", ".paw3", ".paw4"))
                    return;
            }
            else if(!Directory.Exists(path)) { return; }

            // Removal, insertion and the write happen under one lock, so a concurrent caller
            // cannot save a half-updated list.
            using (var token = m_lastProjects.Lock.CreateUpgradeableReadToken()) {
                token.Acquire();

                // ToList materialises the matches before removal, so the list is not changed while
                // being enumerated. Matching ignores case, so "C:\A.pawx" replaces "c:\a.pawx".
                m_lastProjects.RemoveRange(m_lastProjects
                    .Where(item => path.Equals(item.Path, StringComparison.InvariantCultureIgnoreCase))
                    .ToList());

                // The reopened path goes to index 0, keeping the list ordered newest first.
                m_lastProjects.Insert(0, new RecentFile(path, System.DateTime.Now, Directory.Exists(path)));

                this.store();
            }
        }

        /// <summary>
        /// Removes a path within the list.
        /// Also is stored to the recent file.
        /// </summary>
        public void RemovePath(string path) {
            using (var token = m_lastProjects.Lock.CreateUpgradeableReadToken()) {
                token.Acquire();

                m_lastProjects.RemoveRange(m_lastProjects
                    .Where(item => path.Equals(item.Path, StringComparison.InvariantCultureIgnoreCase))
                    .ToList());

                this.store();
            }
        }

        /// <summary>
        /// Removes the recent files, keeping the directories.
        /// </summary>
        public void RemoveRecentFiles() {
            using (var token = m_lastProjects.Lock.CreateUpgradeableReadToken()){
                token.Acquire();

                // Directory entries are kept; every file entry is dropped and the file rewritten.
                m_lastProjects.RemoveRange(m_lastProjects
                    .Where(item => !item.IsDirectory)
                    .ToList());

                this.store();
            }
        }
    }
}
