using System.Reflection;
using Armonia.UI.ViewModels.TemplateRecent;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Audio.Projects.Status;
using Xunit;

namespace Armonia.Tests.UIViewModels
{
    [Collection("Caliburn IoC")]
    public class TemplateRecentTests
    {
        public class Recorder : DispatchProxy
        {
            public static List<object[]> Calls = new();
            protected override object Invoke(MethodInfo m, object[] args)
            {
                if (m.Name == nameof(IAudioSystemManagementService.LoadAudioSystemStatus)) Calls.Add(args);
                return m.ReturnType.IsValueType && m.ReturnType != typeof(void) ? Activator.CreateInstance(m.ReturnType) : null;
            }
        }

        // Start screen: opening a recent project loads it through the audio-system service,
        // either resetting the system or merging into it without a prompt.
        [Fact]
        public void RecentProject_OpenLoadsThroughService()
        {
            var svc = DispatchProxy.Create<IAudioSystemManagementService, Recorder>();
            var old = Caliburn.Micro.IoC.GetInstance;
            Caliburn.Micro.IoC.GetInstance = (t, k) => svc;
            try
            {
                Recorder.Calls.Clear();
                var paw = new BasePaw(Path.Combine(Path.GetTempPath(), "missing_017.txt"), DateTime.Now);
                Assert.Null(paw.ProjectInfo); // unknown extension: no project info
                paw.Open(true);
                paw.Open(false);
                Assert.Equal(paw.FilePath, Recorder.Calls[0][0]);
                Assert.Null(Recorder.Calls[0][1]);
                var opts = (LoadAudioSystemOptions)Recorder.Calls[1][1];
                Assert.True(opts.SkipConfirmation);
                Assert.False(opts.ResetActualSystem);
            }
            finally { Caliburn.Micro.IoC.GetInstance = old; }
        }
    }
}
