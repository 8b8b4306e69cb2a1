using Caliburn.Micro;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Plugins;
using Xunit;

namespace Armonia.Tests.Dsp4Model
{
    // Presets: the model's default.pam is looked up per model unique id in each presets directory.
    [Collection("Caliburn IoC")]
    public class PresetHelperTests : IDisposable, IProvidePresetsDirectory
    {
        private readonly string m_Root = Directory.CreateTempSubdirectory("t094pam").FullName;

        public PresetHelperTests()
        {
            AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
            IoC.GetInstance = (type, key) => type == typeof(IProvidePresetsDirectory) ? this : null;
        }

        public IEnumerable<string> PresetsDirectories => new[] { Path.Combine(m_Root, "a"), Path.Combine(m_Root, "b") };

        public void Dispose() => Directory.Delete(m_Root, true);

        private void Put(string dir, string model, string file, string name) =>
            AudioSystemStatusEntity.Export(new AudioSystemStatusEntity { Id = name, Name = name, ModelId = model },
                Path.Combine(Directory.CreateDirectory(Path.Combine(m_Root, dir, model)).FullName, file));

        [Fact]
        public void DefaultPresetComesFromFirstDirectoryHoldingOne()
        {
            Put("a", "DSP4", "other.pam", "x");
            Put("b", "DSP4", "default.pam", "def-b");
            Put("b", "OTHER", "default.pam", "wrong-model");
            Assert.Equal("def-b", PresetHelper.LoadDefaultPamPreset("DSP4").Name);
            Assert.Null(PresetHelper.LoadDefaultPamPreset("NONE"));
        }
    }
}
