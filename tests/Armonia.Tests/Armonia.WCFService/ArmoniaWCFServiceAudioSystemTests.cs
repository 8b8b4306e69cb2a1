using Armonia.WCFService;
using Armonia.WCFService.Common;
using Caliburn.Micro;
using DalroVio.Audio.Common.WCFService.Common;
using DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration;
using DalroVio.Audio.Common.WCFService.DataContracts.Schema;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Events.Manager;
using Xunit;

namespace Armonia.Tests.WCFService
{
    // The service's requests answered by the audio system's handlers, wired as WCFServicePlugin.OnActivate wires them.
    [Collection("Caliburn IoC")]
    public class ArmoniaWCFServiceAudioSystemTests
    {
        private static readonly DSPTypeInfo s_Type = new DSPTypeInfo { UniqueTypeName = "wcf.dsp" };
        private static readonly DSPSchema s_Schema = new DSPSchema { Label = "wcf" };

        private sealed class Family : DeviceFamily { public Family() : base("0c6f1d2e-5b7a-4a43-8f0e-3d9a1c2b4e55") { } }

        private sealed class Model : BaseEntityModel, ISupportWCFSystemSchema
        {
            private static readonly Family s_Family = new();
            public override string Name => "Dsp";
            public override string ShortName => "D";
            public override string Description => "Dsp";
            public override string Category => "Test";
            public override string Manufacturer => "Test";
            public override string UniqueId => "test.wcf.dsp";
            public override IDeviceFamily DeviceFamily => s_Family;
            public DSPTypeInfo DSPType => s_Type;
            public DSPSchema DSPSchema => s_Schema;
            protected override IEntity InternalCreateEntity(Guid? id) => new Dsp(this, id);
        }

        private sealed class Dsp : NotRemoteableEntity, ISupportWCFSystemSettings
        {
            public DSP Data;
            public Dsp(IEntityModel model, Guid? id) : base(model, id) { }
            public void WrapSpeakerDataIntoMe(DSP sourceSpeaker) => Data = sourceSpeaker;
            public DSP WrapMeIntoSpeakerData() => Data;
        }

        private static LogicalProcessingGroup[] Groups(long uid) =>
            new[] { new LogicalProcessingGroup { DSPs = new[] { new DSP { UniqueId = uid, DSPType = new DSPTypeInfo { UniqueTypeName = "wcf.dsp" }, Inputs = new InputChannel[0] } } } };

        [Fact]
        public void RequestsAreAnsweredByTheAudioSystem()
        {
            var oldGet = IoC.GetInstance;
            IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : null;
            try
            {
                using var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
                system.ModelManager.Add(new Model());
                var service = new ArmoniaWCFService();
                service.SetProcessingConfigurationInvoked += system.WCFSetSystemArchitecture;
                service.UpdateProcessingConfigurationInvoked += system.WCFUpdateSystemArchitecture;
                service.GetSupportedDeviceTypesInvoked += system.WCFGetSupportedModel;
                service.GetDeviceTypeSchemaInvoked += system.WCFGetModelFeatures;
                service.GetProcessingConfigurationInvoked += system.WCFGetSystemArchitecture;

                service.GetSupportedDeviceTypes(out var types);
                Assert.Same(s_Type, Assert.Single(types));
                service.GetDeviceTypeSchema(new DSPTypeInfo { UniqueTypeName = "wcf.dsp" }, out var schema);
                Assert.Same(s_Schema, schema);

                // Update touches only the DSPs an entity holds: an unknown one fails and creates nothing.
                Assert.Equal(ErrorCode.GeneralFailure, service.UpdateProcessingConfiguration(Groups(7))[0].Code);
                Assert.Empty(system.Entities);

                // Set creates the entity of the DSP's type and hands it the DSP; Get reads it back.
                var set = Groups(7);
                Assert.Equal(ErrorCode.Success, service.SetProcessingConfiguration(set)[0].Code);
                var dsp = Assert.IsType<Dsp>(Assert.Single(system.Entities));
                Assert.Same(set[0].DSPs[0], dsp.Data);
                Assert.Equal(ErrorCode.Success, service.UpdateProcessingConfiguration(Groups(7))[0].Code);
                service.GetProcessingConfiguration(out var groups);
                Assert.Equal(7, Assert.Single(Assert.Single(groups).DSPs).UniqueId);
            }
            finally
            {
                IoC.GetInstance = oldGet;
            }
        }
    }
}
