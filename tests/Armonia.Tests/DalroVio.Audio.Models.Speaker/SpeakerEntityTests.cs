using Caliburn.Micro;
using DalroVio.Audio.Models.Speaker;
using DalroVio.Audio.Models.Speaker.Model;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Events.Manager;
using Xunit;

namespace Armonia.Tests.SpeakerModels;

[Collection("Caliburn IoC")]
public class SpeakerEntityTests
{
    // A speaker added to the audio system by its model, as the finder's
    // AddSpeakerEntities adds it, is the system's ISpeaker (the speakers the SpeakerMate chain reads), and takes a
    // SpeakerMate once. (A preset cannot be made here: SpeakerConfiguration carries a WPF type.)
    [Fact]
    public void SpeakerAddedByItsModel_IsTheSystemsSpeaker_AndTakesAMateOnce()
    {
        var getInstance = IoC.GetInstance;
        IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : null;
        try
        {
            using var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            var model = new LineArraySpeakerModel();
            system.ModelManager.Add(model);
            Assert.True(system.AddEntity(model.UniqueId, null, out var entity, StatusOperation.None, null, e => e is ISpeaker));

            var speaker = Assert.IsType<SpeakerEntity>(Assert.Single(system.Entities.OfType<ISpeaker>()));
            Assert.Same(entity, speaker);
            Assert.False(speaker.IsAssigned);

            var mate = System.Reflection.DispatchProxy.Create<DalroVio.Audio.Entities.SpeakerMates.ISpeakerMate, NullProxy>();
            speaker.AssignSpeakerMate(mate);
            speaker.AssignSpeakerMate(mate);
            Assert.Same(mate, Assert.Single(speaker.SpeakerMates));
            speaker.UnassignSpeakerMate(mate);
            Assert.Empty(speaker.SpeakerMates);
        }
        finally
        {
            IoC.GetInstance = getInstance;
        }
    }

    public class NullProxy : System.Reflection.DispatchProxy
    {
        protected override object Invoke(System.Reflection.MethodInfo method, object[] args) => null;
    }
}
