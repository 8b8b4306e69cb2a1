using System.Reflection;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Interfaces;
using IFileTypeManager = DalroVio.IO.IFileTypeManager;
using Xunit;

namespace Armonia.Tests.FlexaViewModels
{
    // The view model takes the host's documents folder and file-type manager from the process-wide IoC.
    [Collection("Caliburn IoC")]
    public class HarmonicsViewModelTests : IDisposable
    {
        // Answers the interface members the view model calls through a delegate.
        public class Host : DispatchProxy
        {
            public Func<MethodInfo, object[], object> Answer;
            protected override object Invoke(MethodInfo m, object[] a) => Answer(m, a);
        }

        private readonly Func<Type, string, object> m_previous = Caliburn.Micro.IoC.GetInstance;
        private readonly string m_docs = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            Caliburn.Micro.IoC.GetInstance = m_previous;
            Directory.Delete(m_docs, true);
        }

        // Harmonics presets: the preset library lists the ".hrm" files of the harmonics preset folder
        // under the host's common documents (created when missing), each read through the "Harmonics" file type.
        [Fact]
        public void PresetLibraryListsTheHrmFilesOfThePresetFolder()
        {
            var imported = new List<string>();
            var info = DispatchProxy.Create<IApplicationInfo, Host>();
            ((Host)(object)info).Answer = (m, a) => m.Name == "get_CommonDocsDirectory" ? m_docs : null;
            var files = DispatchProxy.Create<IFileTypeManager, Host>();
            ((Host)(object)files).Answer = (m, a) => { imported.Add((string)a[0] + ":" + Path.GetFileName((string)a[1])); return true; };
            Caliburn.Micro.IoC.GetInstance = (t, k) => t == typeof(IApplicationInfo) ? info : t == typeof(IFileTypeManager) ? files : null;

            Assert.Empty(new HarmonicsViewModel().HarmPresetLibrary);
            var folder = Path.Combine(m_docs, "HarmonicsPresets");
            Assert.True(Directory.Exists(folder));

            File.WriteAllText(Path.Combine(folder, "Warm.hrm"), "");
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "");
            var vm = new HarmonicsViewModel();

            Assert.Equal(new[] { "Warm" }, vm.HarmPresetLibrary.Keys);
            Assert.Equal(new[] { "Harmonics:Warm.hrm" }, imported);
        }
    }
}
