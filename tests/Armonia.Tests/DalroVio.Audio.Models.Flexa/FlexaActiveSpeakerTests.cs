using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Armonia.Tests.AudioCommonWindows;
using Armonia.Tests.Equalizers;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Graphics.Enums;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.ModelsFlexa
{
    [Collection("Caliburn IoC")]
    public class FlexaActiveSpeakerTests : IDisposable
    {
        // A Flexa built into a speaker: its model is an active-speaker model.
        private sealed class ActiveModel : FlexaBasedModel, IActiveSpeakerModel
        {
            public ActiveModel() : base("T4-4") { }
            public override string Name => "A4";
            public override string ShortName => "A4";
            public override string Description => "A4";
            public override string Category => "Speakers";
            public Orientation Orientation => Orientation.Vertical;
        }

        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);

        public FlexaActiveSpeakerTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(AoipPatchableTests.CultureHost), typeof(EqualizerFilterTests.Curves)) });

        public void Dispose() => ProviderField.SetValue(null, m_previousProvider);

        // Active speaker: an active-speaker Flexa model creates the active-speaker entity, whose preset
        // name, application and revision stand for every driver's brand, application and family; a driver edited on its
        // own is put back to the speaker-level value.
        [Fact]
        public void ActiveSpeakerModelCreatesTheActiveSpeaker_PresetNamesMirrorIntoEveryDriver()
        {
            var flexa = Assert.IsType<FlexaActiveSpeaker>(new ActiveModel().CreateEntity(Guid.NewGuid()));

            flexa.ActiveSpeakerPresetName.EditableState = "Hall";
            flexa.ActiveSpeakerApplication.EditableState = "Live";
            flexa.ActiveSpeakerRevision.EditableState = "3";
            Assert.All(flexa.Speakers, s => Assert.Equal(("Hall", "Live", "3"), (s.BrandName.EditableState, s.ApplicationName.EditableState, s.FamilyName.EditableState)));
            Assert.Equal("Live", Assert.Single(flexa.PresetsComponents).Description);

            flexa.Speakers[2].BrandName.EditableState = "Other";
            Assert.Equal("Hall", flexa.Speakers[2].BrandName.EditableState);
        }
    }
}
