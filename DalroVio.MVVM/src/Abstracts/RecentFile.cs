using System;

using DalroVio.MVVM.Interfaces;

namespace DalroVio.MVVM.Abstracts {
    /// <summary>
    /// One entry of the recent files list: a project file or a folder, with the time it was last opened.
    /// </summary>
    public class RecentFile : IRecentFile {
        public string Path { get; private set; }
        public DateTime LastOpenedDateTime { get; private set; }
        public bool IsDirectory { get; private set; }

        // The parameter names match the property names, so a JSON reader builds the entry through this constructor.
        public RecentFile(string path, DateTime lastOpenedDateTime, bool isDirectory) {
            this.Path = path;
            this.LastOpenedDateTime = lastOpenedDateTime;
            this.IsDirectory = isDirectory;
        }
    }
}
