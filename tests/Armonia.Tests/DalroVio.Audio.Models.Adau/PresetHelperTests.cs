using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using DalroVio.Audio.Models.Adau;
using DalroVio.Entities;
using DalroVio.Plugins;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.ModelsAdau
{
    [Collection("Caliburn IoC")]
    public class PresetHelperTests
    {
        [Export(typeof(IProvidePresetsDirectory))]
        public class Dirs : IProvidePresetsDirectory
        {
            public static string[] Paths;
            public System.Collections.Generic.IEnumerable<string> PresetsDirectories => Paths;
        }

        private static string MakeDir(params string[] files)
        {
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "MSeries"));
            foreach (var f in files)
                File.WriteAllBytes(Path.Combine(root, "MSeries", f), new byte[] { 1, 2, (byte)f.Length });
            Dirs.Paths = new[] { root, Path.Combine(root, "missing") };
            new PIoCServiceProvider(new[] { new TypeCatalog(typeof(Dirs)) });
            return root;
        }

        // The presets job: the family sub-folder's .preset files matching the filter become preset
        // memory entries numbered by match, holding the file bytes.
        [Fact]
        public void LoadsMatchingPresetFiles()
        {
            MakeDir("M20D_a.preset", "M14D.preset", "M20D_b.preset", "M20D.txt");
            var presets = PresetHelper.LoadDefaultPresets("MSeries", "M20D");
            Array.Sort(presets, (a, b) => string.CompareOrdinal(a.Name, b.Name));
            Assert.Equal(new[] { "M20D_a", "M20D_b" }, Array.ConvertAll(presets, p => p.Name));
            Assert.All(presets, p => Assert.Equal(MemoryTypeEnum.PRESET, p.MemoryType));
            Assert.Equal(new byte[] { 1, 2, 13 }, presets[0].Data);
        }

        // No .preset file in any presets directory is an error; files that the filter drops are not.
        [Fact]
        public void NoPresetFileThrowsButUnmatchedFilterGivesNone()
        {
            MakeDir("M20D.txt");
            Assert.Throws<SystemException>(() => PresetHelper.LoadDefaultPresets("MSeries"));
            MakeDir("M14D.preset");
            Assert.Empty(PresetHelper.LoadDefaultPresets("MSeries", "M50Q"));
        }
    }
}
