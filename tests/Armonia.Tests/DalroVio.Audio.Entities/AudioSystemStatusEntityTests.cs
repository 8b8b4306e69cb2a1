using System.IO;
using DalroVio;
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Serialization;
using Xunit;

namespace Armonia.Tests.AudioEntities
{
    public class AudioSystemStatusEntityTests
    {
        private static AudioSystemStatusEntity Tree(int family)
        {
            var tree = new AudioSystemStatusEntity { Id = "7", Name = "Amp", ModelId = "M1", Status = new BlockStatus { Id = "root", UniqueId = "u1" } };
            tree.Status.Registry["DeviceFamilyId"] = family;
            tree.Status.Registry["gain"] = 3.5;
            tree.ChildrenStatus.Add(new BaseStatus { Id = "child" });
            tree.Groups.Add(new Pair<string, string>("7", "Group1"));
            return tree;
        }

        [Fact]
        public void PresetFileExportThenImportKeepsTheTreeAndChecksItsFamily()
        {
            AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
            var path = Path.GetTempFileName();
            AudioSystemStatusEntity.Export(Tree(12), path);

            Assert.True(AudioSystemStatusEntity.Import(path, 12, out AudioSystemStatusEntity read));
            Assert.Equal(("7", "Amp", "M1"), (read.Id, read.Name, read.ModelId));
            Assert.Equal("u1", Assert.IsType<BlockStatus>(read.Status).UniqueId);
            Assert.Equal("child", Assert.Single(read.ChildrenStatus).Id);
            Assert.Equal("Group1", Assert.Single(read.Groups).Second);
            Assert.Empty(read.SubZones);
            Assert.Throws<InvalidFileFormatException>(() => AudioSystemStatusEntity.Import(path, 30, out AudioSystemStatusEntity _));

            File.WriteAllText(path, "not a preset");
            Assert.False(AudioSystemStatusEntity.Import(path, null, out AudioSystemStatusEntity none));
            Assert.Null(none);
            File.Delete(path);
        }

        [Fact]
        public void ShallowCloneCanBeChangedWithoutTouchingTheSource()
        {
            var source = Tree(12);
            var clone = source.ShallowClone();
            clone.Id = "new";
            clone.Status.Registry.Remove("gain");
            clone.ChildrenStatus.Clear();
            clone.Groups.Clear();

            Assert.Equal("7", source.Id);
            Assert.Equal(3.5, source.Status.Registry["gain"]);
            Assert.Single(source.ChildrenStatus);
            Assert.Single(source.Groups);
            Assert.Equal("u1", Assert.IsType<BlockStatus>(clone.Status).UniqueId);
            Assert.Equal(12, clone.Status.Registry["DeviceFamilyId"]);
        }

        [Theory]
        [InlineData(12)]
        [InlineData(null)]
        public void ValidateWithFamilyAcceptsTheSameFamilyOrNoFamily(int? valid)
        {
            Tree(12).ValidateWithFamily(valid);
            new AudioSystemStatusEntity().ValidateWithFamily(5);
        }

        [Fact]
        public void ValidateWithFamilyRefusesAnotherFamilyWithBothIds()
        {
            var ex = Assert.Throws<InvalidFileFormatException>(() => Tree(12).ValidateWithFamily(30));
            Assert.Equal((12, 30), (ex.FileFamilyId, ex.ValidFamilyId));
        }
    }
}
