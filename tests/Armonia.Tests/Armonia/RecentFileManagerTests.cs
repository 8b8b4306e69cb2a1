using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Armonia.Model;
using Xunit;

namespace Armonia.Tests.MainApp
{
    public class RecentFileManagerTests : IDisposable
    {
        private readonly string m_dir = Directory.CreateTempSubdirectory("recent").FullName;

        public void Dispose() => Directory.Delete(m_dir, true);

        // A fresh manager on the store folder, as the program's Istance is set up at start.
        private RecentFileManager Open(params string[] exclude)
        {
            var m = (RecentFileManager)Activator.CreateInstance(typeof(RecentFileManager), true);
            m.SetExcludePaths(exclude.ToList());
            m.SetRecentStorePath(m_dir);
            return m;
        }

        private string File(string name)
        {
            var p = Path.Combine(m_dir, name);
            System.IO.File.WriteAllText(p, "x");
            return p;
        }

        [Fact]
        public void AddedProjectsAndFoldersAreKeptNewestFirstAndReloaded()
        {
            var a = File("a.pawx"); var b = File("b.paw4"); var folder = Directory.CreateDirectory(Path.Combine(m_dir, "f")).FullName;
            var m = Open();
            m.AddPath(a); m.AddPath(b); m.AddPath(folder);
            m.AddPath(File("c.txt"));        // not a project file
            m.AddPath(File("d.paw"));        // old format is not recorded
            m.AddPath(Path.Combine(m_dir, "missing.pawx"));
            m.AddPath(a);                    // reopened: moves to the top, once

            var expected = new[] { a, folder, b };
            Assert.Equal(expected, m.Paths.Select(p => p.Path).ToArray());

            var reloaded = Open().Paths.ToList();
            Assert.Equal(expected, reloaded.Select(p => p.Path).ToArray());
            Assert.Equal(new[] { false, true, false }, reloaded.Select(p => p.IsDirectory).ToArray());
        }

        [Fact]
        public void ExcludedAndDeletedEntriesAreDroppedAndRemoveRecentFilesKeepsFolders()
        {
            var keep = File("k.paw3"); var gone = File("g.pawx"); var ex = Directory.CreateDirectory(Path.Combine(m_dir, "auto")).FullName;
            var inEx = Path.Combine(ex, "x.pawx"); System.IO.File.WriteAllText(inEx, "x");
            var folder = Directory.CreateDirectory(Path.Combine(m_dir, "f")).FullName;
            var m = Open();
            m.AddPath(keep); m.AddPath(gone); m.AddPath(inEx); m.AddPath(folder);
            System.IO.File.Delete(gone);

            var reloaded = Open(ex);
            reloaded.AddPath(inEx);          // under an excluded folder: dropped on load, not recorded again
            Assert.Equal(new[] { folder, keep }, reloaded.Paths.Select(p => p.Path).ToArray());

            reloaded.RemoveRecentFiles();
            Assert.Equal(new[] { folder }, Open(ex).Paths.Select(p => p.Path).ToArray());
        }

        [Fact]
        public void AFolderAddedInThisSessionIsKeptByRemoveRecentFiles()
        {
            var file = File("a.pawx"); var folder = Directory.CreateDirectory(Path.Combine(m_dir, "f")).FullName;
            var m = Open();
            m.AddPath(file); m.AddPath(folder);

            m.RemoveRecentFiles();
            Assert.Equal(new[] { folder }, m.Paths.Select(p => p.Path).ToArray());
        }
    }
}
