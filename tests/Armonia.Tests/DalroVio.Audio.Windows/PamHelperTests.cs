using System.Collections.Generic;
using System.IO;
using Caliburn.Micro;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows.Helpers;
using DalroVio.Plugins;
using Xunit;

namespace Armonia.Tests.AudioWindows
{
    // Default .pam amp presets: each presets directory holds one sub-folder per model unique id.
    [Collection("Caliburn IoC")]
    public class PamHelperTests : IDisposable, IProvidePresetsDirectory
    {
        private readonly string m_Root = Directory.CreateTempSubdirectory("t042pam").FullName;
        private readonly string m_Model = "M" + Guid.NewGuid().ToString("N");

        public PamHelperTests() => AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);

        public IEnumerable<string> PresetsDirectories => new[] { Path.Combine(m_Root, "a"), Path.Combine(m_Root, "b"), Path.Combine(m_Root, "none") };

        public void Dispose() => Directory.Delete(m_Root, true);

        private void Put(string dir, string file, string name)
        {
            var folder = Directory.CreateDirectory(Path.Combine(m_Root, dir, m_Model)).FullName;
            if (name == null)
                File.WriteAllText(Path.Combine(folder, file), "not a preset");
            else
                AudioSystemStatusEntity.Export(new AudioSystemStatusEntity { Id = name, Name = name, ModelId = m_Model }, Path.Combine(folder, file));
        }

        private T Run<T>(Func<string, T> load)
        {
            IoC.GetInstance = (type, key) => type == typeof(IProvidePresetsDirectory) ? this : null;
            return load(m_Model);
        }

        // A default.pam that can't be read falls through to the next directory's one.
        [Fact]
        public void DefaultPresetSkipsUnreadableFile()
        {
            Put("a", "default.pam", null);
            Put("b", "default.pam", "def-b");
            Assert.Equal("def-b", Run(PamHelper.LoadDefaultPamPreset).Name);
        }

        [Fact]
        public void NoDefaultPresetGivesNull()
        {
            Put("a", "other.pam", "x");
            Assert.Null(Run(PamHelper.LoadDefaultPamPreset));
        }

        // Alternatives: every other .pam by file name, the default and unreadable ones left out,
        // and a name met in two directories kept from the first.
        [Fact]
        public void AlternativePresetsByNameFirstDirectoryWins()
        {
            Put("a", "default.pam", "def");
            Put("a", "live.pam", "live-a");
            Put("a", "bad.pam", null);
            Put("b", "live.pam", "live-b");
            Put("b", "night.pam", "night-b");
            var presets = Run(PamHelper.LoadAlternativeDefaultPamPresets);
            Assert.Equal(new[] { "live", "night" }, presets.Keys.OrderBy(k => k));
            Assert.Equal("live-a", presets["live"].Name);
            Assert.Equal("night-b", presets["night"].Name);
        }
    }
}
