using Xunit;
using IODirectory = DalroVio.IO.Directory;

namespace Armonia.Tests.CoreLibrary
{
    public class DirectoryHelperTests
    {
        static string NewFolder(params string[] files)
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            foreach (var f in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, f)));
                File.WriteAllText(Path.Combine(dir, f), f);
            }
            return dir;
        }

        [Fact]
        public void EnumerateFiles_ReturnsEachFileMatchingAnyWildcardOnce()
        {
            var dir = NewFolder("a.pam", "b.status", "c.txt", "sub/d.pam");
            var names = IODirectory.EnumerateFiles(dir, new[] { "*.pam", "*.status", "a.*" }).Select(Path.GetFileName).OrderBy(n => n);
            Assert.Equal(new[] { "a.pam", "b.status" }, names);
        }

        [Fact]
        public void TryCopy_CopiesSubfolders_AndRefusesExistingFilesUnlessOverwrite()
        {
            var src = NewFolder("a.log", "sub/b.log");
            var dst = NewFolder("a.log");
            Assert.False(IODirectory.TryCopy(src, dst));
            Assert.True(IODirectory.TryCopy(src, dst, true, true));
            Assert.Equal("sub/b.log", File.ReadAllText(Path.Combine(dst, "sub", "b.log")));
            var flat = NewFolder();
            Assert.True(IODirectory.TryCopy(src, flat, false, false));
            Assert.False(Directory.Exists(Path.Combine(flat, "sub")));
            Assert.False(IODirectory.TryCopy(Path.Combine(src, "missing"), NewFolder()));
        }
    }
}
