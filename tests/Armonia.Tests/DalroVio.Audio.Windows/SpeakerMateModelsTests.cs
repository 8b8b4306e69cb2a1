using Caliburn.Micro;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Audio.Windows;
using DalroVio.Events;
using DalroVio.Events.Manager;
using Xunit;

namespace Armonia.Tests.AudioWindows
{
    // The audio system's SpeakerMate models: the Flexa plug-in registers the SpeakerMate model, and a mate read back
    // from a project finds its model by the id stored with it ("SPKM" for mates stored without one).
    [Collection("Caliburn IoC")]
    public class SpeakerMateModelsTests
    {
        [Fact]
        public void RegisteredModel_IsFoundByStoredId_AndFirstRegistrationIsKept()
        {
            var previous = IoC.GetInstance;
            IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : null;
            try
            {
                using var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
                var model = new SpeakerMateModel();

                Assert.True(system.SpeakerMateModelManager.TryAdd(model));
                Assert.False(system.SpeakerMateModelManager.TryAdd(new SpeakerMateModel()));

                Assert.True(system.SpeakerMateModelManager.TryGet("SPKM", out var found));
                Assert.Same(model, found);
                Assert.False(system.SpeakerMateModelManager.TryGet("SPKM2", out var unknown));
                Assert.Null(unknown);
                Assert.False(system.SpeakerMateModelManager.TryGet(null, out _));
            }
            finally
            {
                IoC.GetInstance = previous;
            }
        }
    }
}
