using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.RoutingLayout;
using Xunit;

namespace Armonia.Tests.AudioWindows
{
    // The speaker-preset library (the service the speakers-library plug-in starts and exports as both library contracts).
    // A listed preset holds a SpeakerConfiguration, which builds a SpeakerImageInfo whose Orientation field loads
    // PresentationFramework: this host lists none, so the tests take the paths that create no speaker.
    public class SpeakerPresetLibraryTests : IDisposable
    {
        private readonly string m_Folder = Directory.CreateTempSubdirectory("spklib").FullName;

        public void Dispose() => Directory.Delete(m_Folder, true);

        // Removing through the untyped contract (a library key) deletes a preset of the user's library folder; a file
        // outside the libraries cannot be removed and stays. No default exists for ways the library lacks, and the untyped
        // AddStatus refuses what is no speaker configuration with an empty path, as the base says.
        [Fact]
        public void UserPresetIsRemovedByItsKey_OthersStay_AndUnmatchedRequestsAreRefused()
        {
            var library = SpeakerPresetLibraryService.Instance;
            library.LibraryFolder = Path.Combine(m_Folder, "user");
            library.Init();
            var preset = Path.Combine(library.LibraryFolder, "a.spk2");
            File.WriteAllText(preset, "FILE_VERSION;7;");
            var outside = Path.Combine(m_Folder, "b.spk2");
            File.WriteAllText(outside, "FILE_VERSION;7;");

            Assert.False(library.CanRemoveStatus(outside));
            library.RemoveStatus(outside);
            Assert.True(File.Exists(outside));
            Assert.True(library.CanRemoveStatus(preset));
            library.RemoveStatus(preset);
            Assert.False(File.Exists(preset));

            Assert.False(library.GetDefaultStatus(2, out SpeakerConfiguration _));
            Assert.False(library.AddStatus("not a preset", false, out string path));
            Assert.Equal(string.Empty, path);
        }
    }
}
