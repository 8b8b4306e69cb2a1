using DalroVio.Audio.Projects.Extensions;
using DalroVio.Audio.Projects.Status;
using DalroVio.FastSerialization;
using DalroVio.Serialization;
using DalroVio.WebSDK.CloudProjects.Enums;
using Xunit;

namespace Armonia.Tests.AudioProjects;

public class AudioSystemInfoStatusTests
{
    // The project-info block of a .paw3 status file, written and read as AudioSystemV3Helper does.
#pragma warning disable CS0618
    [Fact]
    public void InfoBlockRoundTripsThroughTheStatusFileSerializer()
    {
        // .NET 10 runs BinaryFormatter (the served compat package) only with this switch on; the program needs it too.
        AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
        var info = new AudioSystemInfoStatus { SystemName = "Hall", ProjectId = "p1", ProjectVersionId = "v1", IsInstallationMode = true, IsCloudProject = true };
        using var stream = new MemoryStream();
        Serializer<AudioSystemInfoStatus>.SaveBinary(info, stream, VersionAgnosticSerializationBinder.Default);
        stream.Position = 0;

        var read = Serializer<AudioSystemInfoStatus>.LoadBinary(stream);

        Assert.Equal(("Hall", "p1", "v1", true, true, AudioSystemInfoStatus.CURRENT_VERSION),
            (read.SystemName, read.ProjectId, read.ProjectVersionId, read.IsInstallationMode, read.IsCloudProject, read.Version));
    }
#pragma warning restore CS0618

    [Fact]
    public void VersionOneBlockHasNoVersionIdAndIsNotCloud()
    {
        var writer = new SerializationWriter();
        writer.Write((byte)1);
        writer.Write("p1");
        writer.Write("Old");
        writer.Write(true);
        writer.Write("trailing data of another block");

        var info = new AudioSystemInfoStatus();
        info.DeserializeOwnedData(new SerializationReader(writer.ToArray()), null);

        Assert.Equal(("p1", "Old", true, (string)null, false, (byte)1),
            (info.ProjectId, info.SystemName, info.IsInstallationMode, info.ProjectVersionId, info.IsCloudProject, info.Version));
    }

    // A block read from an older file is written back in the current layout, so the data after it stays aligned.
    [Fact]
    public void VersionOneBlockIsWrittenBackInTheCurrentLayout()
    {
        var old = new SerializationWriter();
        old.Write((byte)1);
        old.Write("p1");
        old.Write("Old");
        old.Write(true);
        var info = new AudioSystemInfoStatus();
        info.DeserializeOwnedData(new SerializationReader(old.ToArray()), null);

        var writer = new SerializationWriter();
        info.SerializeOwnedData(writer, null);
        writer.Write("next block");
        var reader = new SerializationReader(writer.ToArray());
        var read = new AudioSystemInfoStatus();
        read.DeserializeOwnedData(reader, null);

        Assert.Equal(("p1", "Old", true, "next block"), (read.ProjectId, read.SystemName, read.IsInstallationMode, reader.ReadString()));
    }

    [Theory]
    [InlineData(ProjectVersionFileFormat.Paw3, ".paw3")]
    [InlineData(ProjectVersionFileFormat.Paw4, ".paw4")]
    public void FileFormatGivesTheCloudFileExtension(ProjectVersionFileFormat format, string extension)
    {
        Assert.Equal(extension, format.ToFileExtension());
    }

    [Fact]
    public void UnknownFileFormatIsRefused()
    {
        Assert.Throws<Exception>(() => ((ProjectVersionFileFormat)99).ToFileExtension());
    }
}
