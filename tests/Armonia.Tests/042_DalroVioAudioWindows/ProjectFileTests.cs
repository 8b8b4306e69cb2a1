using System.Text;
using DalroVio.Audio.Windows.Status;
using DalroVio.Audio.Windows.Status.AudioSystem;
using DalroVio.PrivateSecurity;
using DalroVio.PrivateSecurity.Serialization;
using DalroVio.Versioning;
using Xunit;

namespace Armonia.Tests.AudioWindows;

// The .paw project files as the program saves and loads them: V4 (encrypted container, since 2025)
// and V3 (file versions up to 6), on files these tests make.
public class ProjectFileTests
{
    // The V3 info block goes through the program's binary serializer, which the app switch allows.
    static ProjectFileTests() => AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);

    static readonly SoftwareInfoStatus Software = new("Armonia", new Version(3, 2, 1), VersionType.Release);

    static string Temp(byte[] content)
    {
        var path = Path.GetTempFileName();
        File.WriteAllBytes(path, content);
        return path;
    }

    [Fact]
    public void V4ProjectSavedLoadsBackWithItsInfoAndContent()
    {
        string target = Temp(Array.Empty<byte>());
        var saved = new AudioSystemInfoStatus { SystemName = "Hall", ProjectId = "p1", ProjectVersionId = "v1", IsInstallationMode = true };
        Assert.True(AudioSystemV4Helper.CreateAudioSystemStatus(Temp(new byte[] { 1, 2, 3 }), target, saved, Software));

        Assert.True(AudioSystemV4Helper.ExtractAudioSystemStatus(target, out var temp, out var last, out var info, out var software));
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(temp));
        Assert.Equal(("Hall", "p1", "v1", true, false, true), (info.SystemName, info.ProjectId, info.ProjectVersionId, info.IsInstallationMode, info.IsCloudProject, last));
        Assert.Equal(new Version(3, 2, 1), software.Version);
        Assert.True(AudioSystemV4Helper.UpdatePawVersionId(target, Guid.Empty));
        Assert.True(AudioSystemV4Helper.ExtractAudioSystemInfoStatus(target, out info));
        Assert.Equal((Guid.Empty.ToString("N"), "Hall"), (info.ProjectVersionId, info.SystemName));
    }

    // The V4 info block starts with its major version: a newer major (or none) is refused.
    [Theory]
    [InlineData(2)]
    [InlineData(0)]
    public void V4ProjectOfAnotherMajorVersionIsRefused(int major)
    {
        string target = Temp(Array.Empty<byte>());
        var info = new MemoryStream();
        using (var bw = new BinaryWriter(info, Encoding.UTF8, true)) { bw.Write(major); bw.Write(0); }
        Assert.True(EncryptedFile.Serialize(target, Software, "Garsalin s.r.l. Armonia Status File - 2025", info.ToArray(), new byte[] { 9 }));

        Assert.False(AudioSystemV4Helper.ExtractAudioSystemStatus(target, out _, out _, out _, out _));
    }

    [Fact]
    public void V3ProjectSavedLoadsBackAsLastVersion()
    {
        string target = Temp(Array.Empty<byte>());
        var saved = new AudioSystemInfoStatus { SystemName = "Hall", ProjectId = "p3", ProjectVersionId = "v3" };
        Assert.True(AudioSystemV3Helper.CreateAudioSystemStatus(Temp(new byte[] { 4, 5, 6 }), target, saved));

        Assert.True(AudioSystemV3Helper.ExtractAudioSystemInfoStatus(target, out var info));
        Assert.Equal(("Hall", "p3", "v3"), (info.SystemName, info.ProjectId, info.ProjectVersionId));
        Assert.True(AudioSystemV3Helper.ExtractAudioSystemStatus(target, out var temp, out var last, out _));
        Assert.True(last);
        Assert.Equal(new byte[] { 4, 5, 6 }, File.ReadAllBytes(temp));
    }

    // A version 3 file (before the info block) loads its content, is not the last version, and has
    // no project info to read: the file name stands for the system name.
    [Fact]
    public void V3ProjectOfFileVersion3LoadsWithoutInfoBlock()
    {
        Assert.True(Cypher.Encrypt(Temp(new byte[] { 7, 8 }), out byte[] enc));
        string target = Path.Combine(Path.GetTempPath(), "Old" + Guid.NewGuid().ToString("N") + ".paw");
        using (var bw = new BinaryWriter(File.Create(target)))
        {
            bw.Write("Garsalin s.r.l. System Status File - 2019"); bw.Write(3);
            var v = Encoding.ASCII.GetBytes("1.2.3.4"); bw.Write(v.Length); bw.Write(v);
            bw.Write(enc.Length); bw.Write(enc);
        }

        Assert.False(AudioSystemV3Helper.ExtractAudioSystemInfoStatus(target, out var info));
        Assert.Equal(Path.GetFileNameWithoutExtension(target), info.SystemName);
        Assert.True(AudioSystemV3Helper.ExtractAudioSystemStatus(target, out var temp, out var last, out _));
        Assert.False(last);
        Assert.Equal(new byte[] { 7, 8 }, File.ReadAllBytes(temp));
    }

    [Fact]
    public void OtherFileIsRefusedByBothFormats()
    {
        var path = Temp(Encoding.UTF8.GetBytes("not a project file"));
        Assert.False(AudioSystemV4Helper.ExtractAudioSystemStatus(path, out _, out _, out _, out _));
        Assert.False(AudioSystemV3Helper.ExtractAudioSystemStatus(path, out _, out _, out _));
        Assert.False(AudioSystemV3Helper.ExtractAudioSystemInfoStatus(path, out _));
    }
}
