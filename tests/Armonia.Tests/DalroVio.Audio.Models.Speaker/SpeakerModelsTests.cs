using DalroVio.Audio.Models.Speaker;
using DalroVio.Audio.Models.Speaker.Model;
using DalroVio.Entities;
using DalroVio.Entities.Windows.Speakers;
using Xunit;

namespace Armonia.Tests.SpeakerModels;

public class SpeakerModelsTests
{
    // The ten passive speaker models SpeakersPlugin lists, added to the host's model manager as its
    // activation does (the plug-in's type cannot load here: it carries a WPF resource dictionary), each take their own
    // id and put a passive speaker of their own type in the project.
    [Fact]
    public void PluginModels_RegisterApart_AndEachCreatesAPassiveSpeakerOfItsType()
    {
        var manager = new EntityModelManager();
        var models = new BaseSpeakerModel[]
        {
            new LineArraySpeakerModel(), new DoubleSubSpeakerModel(), new SingleSubSpeakerModel(), new PointSourceSpeakerModel(),
            new WedgeSpeakerModel(), new MediumSubSpeakerModel(), new CardioStackSpeakerModel(), new ColumnSpeakerModel(),
            new CeilingSpeakerModel(), new MoverSpeakerModel(),
        };
        foreach (var model in models)
            Assert.True(manager.Add(model));

        Assert.Equal(10, models.Select(m => m.SpeakerModelType).Distinct().Count());
        foreach (var model in models)
        {
            Assert.True(manager.TryGetModel(model.UniqueId, out var registered));
            var speaker = Assert.IsType<SpeakerEntity>(registered.CreateEntity(null));
            Assert.Equal(model.SpeakerModelType, ((ISpeakerModel)speaker.Model).SpeakerModelType);
        }
    }
}
