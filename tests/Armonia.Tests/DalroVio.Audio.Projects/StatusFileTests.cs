using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.Reflection;
using Armonia.Tests.WebSDK;
using DalroVio.Audio.Projects.Status;
using DalroVio.Audio.Projects.Status.AudioSystem;
using DalroVio.ComponentModel;
using DalroVio.Globalization;
using DalroVio.Globalization.Interfaces;
using DalroVio.PrivateSecurity.Serialization;
using DalroVio.Utilities;
using DalroVio.Versioning;
using DalroVio.WebSDK.CloudProjects;
using Xunit;

namespace Armonia.Tests.AudioProjects;

[Collection("Caliburn IoC")]
public class StatusFileTests
{
    // The cloud tree's folder names are localised in the culture of the program's culture host.
    [Export(typeof(ICultureHost))]
    public class CultureHost : ICultureHost
    {
        public event EventHandler<ValueChangedEventArgs<CultureInfo>> CultureChanged { add { } remove { } }
        public CultureInfo Culture { get; set; } = CultureInfo.InvariantCulture;
        public MeasureSystem MeasureSystem { get; set; }
        public ReadOnlyCollection<MeasureSystem> AvailableMeasureSystems => new(new List<MeasureSystem>());
        public CultureInfo DefaultCulture => CultureInfo.InvariantCulture;
    }

    public StatusFileTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(CultureHost)) });

    static readonly SoftwareInfoStatus Software = new("Armonia", new Version(3, 2, 1), VersionType.Release);

    static string Save(AudioSystemInfoStatus info, byte[] content)
    {
        string source = Path.GetTempFileName(), target = Path.GetTempFileName();
        File.WriteAllBytes(source, content);
        Assert.True(AudioSystemV4Helper.CreateAudioSystemStatus(source, target, info, Software));
        File.Delete(source);
        return target;
    }

    [Fact]
    public void SavedStatusFileLoadsBackWithItsInfoAndContent()
    {
        var path = Save(new AudioSystemInfoStatus { SystemName = "Hall", ProjectId = "p1", ProjectVersionId = "v1", IsInstallationMode = true }, new byte[] { 1, 2, 3 });

        Assert.True(AudioSystemV4Helper.ExtractAudioSystemStatus(path, out var temp, out var last, out var info, out var software));

        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(temp));
        Assert.Equal(("Hall", "p1", "v1", true, false, true), (info.SystemName, info.ProjectId, info.ProjectVersionId, info.IsInstallationMode, info.IsCloudProject, last));
        Assert.Equal(("Armonia", new Version(3, 2, 1), VersionType.Release), (software.Name, software.Version, software.VersionType));
        Assert.True(AudioSystemV4Helper.UpdatePawVersionId(path, Guid.Empty));
        Assert.True(AudioSystemV4Helper.ExtractAudioSystemInfoStatus(path, out info));
        Assert.Equal(Guid.Empty.ToString("N"), info.ProjectVersionId);
    }

    [Theory]
    [InlineData(10)]   // cut inside the encrypted block
    [InlineData(-1)]   // a byte of the encrypted block changed
    public void CorruptStatusFileIsRefused(int cut)
    {
        var path = Save(new AudioSystemInfoStatus { SystemName = "Hall", ProjectId = "p1", ProjectVersionId = "v1" }, new byte[100]);
        var bytes = File.ReadAllBytes(path);
        if (cut > 0) bytes = bytes[..^cut]; else bytes[^20] ^= 0xFF;
        File.WriteAllBytes(path, bytes);

        Assert.False(AudioSystemV4Helper.ExtractAudioSystemStatus(path, out _, out _, out _, out _));
    }

    [Fact]
    public void OtherFileIsRefused()
    {
        var path = Path.GetTempFileName();
        File.WriteAllText(path, "not a status file");
        Assert.False(AudioSystemV4Helper.ExtractAudioSystemInfoStatus(path, out _));
    }

    // A cloud project opens only when the cloud answers with an accepted share whose role may open it.
    [Theory]
    [InlineData(3, true, true)]    // Reader
    [InlineData(-1, true, true)]   // Admin
    [InlineData(3, false, false)]  // invitation not accepted
    public void CloudStatusFileOpensOnlyWithAnAcceptedShare(int role, bool accepted, bool opens)
    {
        var id = Guid.NewGuid();
        using var peer = new LocalPeer(_ => (200, $$"""{"UserId":"{{Guid.NewGuid()}}","Role":{{role}},"Accepted":{{(accepted ? "true" : "false")}}}"""));
        CloudProjectsClient.Istance.CurrentApi = (CloudProjectsClient.Api)Activator.CreateInstance(typeof(CloudProjectsClient.Api),
            BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { peer.Url + "api/cloudprojects/" }, null);
        var path = Save(new AudioSystemInfoStatus { SystemName = "Hall", ProjectId = id.ToString("N"), ProjectVersionId = "v1", IsCloudProject = true }, new byte[] { 7 });

        Assert.Equal(opens, AudioSystemV4Helper.ExtractAudioSystemStatus(path, out _, out _, out _, out _));
        Assert.Equal($"/api/cloudprojects/share/project/{id}/mine", peer.Requests.Single().PathAndQuery);
    }
}
