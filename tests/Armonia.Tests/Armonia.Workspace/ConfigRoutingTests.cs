using Armonia.Workspace.States.Config;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using System.Reflection;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Entities.Enums;
using Xunit;

namespace Armonia.Tests.Workspace;

public class ConfigRoutingTests
{
    // a speaker that keeps the three routing sources it is given
    public class Speaker : DispatchProxy
    {
        private readonly Dictionary<string, object> m_values = new();
        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            var name = targetMethod.Name;
            if (name.StartsWith("set_")) { m_values[name.Substring(4)] = args[0]; return null; }
            if (name.StartsWith("get_") && m_values.TryGetValue(name.Substring(4), out var value)) return value;
            return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType) : null;
        }
    }

    private static ISpeaker NewSpeaker(SpeakerMonoSourceEnum mono, SpeakerStereoSourceEnum stereo, int multiCh)
    {
        var s = DispatchProxy.Create<ISpeaker, Speaker>();
        s.MonoSource = mono;
        s.StereoSource = stereo;
        s.MultiChSource = multiCh;
        return s;
    }

    [Fact]
    public void MixedSpeakers_ShowMismatchPerMode_ThenOneChoiceIsWrittenToAll()
    {
        var state = new ConfigRouting(new Armonia.Workspace.ViewModels.Workspace());
        var routing = Assert.IsType<Routing>(state.RubberBand);
        Assert.True(routing.SelectionMismatch); // nothing selected
        var a = NewSpeaker(SpeakerMonoSourceEnum.On, SpeakerStereoSourceEnum.L, 3);
        var b = NewSpeaker(SpeakerMonoSourceEnum.On, SpeakerStereoSourceEnum.R, 3);

        state.SelectRange(new object[] { a, b, "not a speaker" });
        Assert.False(routing.SelectionMismatch);
        Assert.True(routing.MonoOn);
        Assert.False(routing.MonoMismatch);
        Assert.True(routing.StereoMismatch);
        Assert.False(routing.StereoL || routing.StereoR); // a mismatched mode shows no option
        Assert.Equal(3, routing.MultiChValue);

        routing.SetStereo(SpeakerStereoSourceEnum.Mix);
        Assert.Equal(SpeakerStereoSourceEnum.Mix, b.StereoSource);
        Assert.False(routing.StereoMismatch);
        Assert.True(routing.StereoMix);

        routing.MultiChValue = 5; // a user's write goes to every speaker
        Assert.Equal(5, a.MultiChSource);
        Assert.Equal(5, b.MultiChSource);

        routing.StereoOff = true; // the view cannot set an option outside a refresh
        Assert.False(routing.StereoOff);

        routing.ShowStereo();
        Assert.True(routing.IsStereoView);
        Assert.False(routing.IsMonoView);
        routing.Dispose();
    }

    [Fact]
    public void MixedMultiCh_PickingTheFirstSpeakersValue_WritesItToAll()
    {
        var state = new ConfigRouting(new Armonia.Workspace.ViewModels.Workspace());
        var routing = Assert.IsType<Routing>(state.RubberBand);
        var a = NewSpeaker(SpeakerMonoSourceEnum.On, SpeakerStereoSourceEnum.L, 3);
        var b = NewSpeaker(SpeakerMonoSourceEnum.On, SpeakerStereoSourceEnum.L, 5);
        state.SelectRange(new object[] { a, b });
        Assert.True(routing.MultiChMismatch);
        Assert.Equal(-1, routing.MultiChSelectedIndex);

        routing.MultiChValue = 3;
        Assert.Equal(3, b.MultiChSource);
        Assert.False(routing.MultiChMismatch);
        Assert.Equal(routing.MultiChSources.IndexOf(3), routing.MultiChSelectedIndex);
        routing.Dispose();
    }
}
