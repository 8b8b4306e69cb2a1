using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Entities;
using Xunit;

namespace Armonia.Tests.ModelsFlexa
{
    // A Dante info reply from the amplifier updates the Dante module of the entity; what the reply
    // leaves out keeps the last known value.
    public class FlexaDanteInfoTests
    {
        private sealed class Model : BaseEntityModel
        {
            public override string Name => "test";
            public override string ShortName => "test";
            public override string Description => "test";
            public override string Category => "test";
            public override string Manufacturer => "test";
            public override string UniqueId => "test";
            protected override IEntity InternalCreateEntity(Guid? id) => new NotRemoteableEntity(this, id);
        }

        [Fact]
        public void ReplyUpdatesWhatItCarriesAndKeepsTheRest()
        {
            var dante = new DanteConfiguration("Dante", new NotRemoteableEntity(new Model(), Guid.NewGuid()));

            var first = new GetDanteInfoOperation { Name = "Amp-1", Latency = 1000, PtpDomain = 3, CurrentPort = 2 };
            first.AvailableSampleRates.AddRange(new[] { 44100, 48000 });
            Assert.True(dante.GetDanteInfoOperationHandler(first, DanteParams.All));

            Assert.Equal("Amp-1", dante.Name.RemoteState);
            Assert.Equal(1000, dante.Latency.RemoteState);
            Assert.True(dante.CanChangePtpDomain);
            Assert.Equal(new List<int> { 44100, 48000 }, dante.AvailableSampleRates.RemoteState);
            Assert.Equal(2, dante.NetworkConfiguration.CurrentPortConfiguration.RemoteState);

            // A reply to a latency request only: the name (empty in the reply) and the sample
            // rates stay as they were.
            dante.GetDanteInfoOperationHandler(new GetDanteInfoOperation { Latency = 2000 }, DanteParams.LatencyCurrent);

            Assert.Equal("Amp-1", dante.Name.RemoteState);
            Assert.Equal(2000, dante.Latency.RemoteState);
            Assert.Equal(new List<int> { 44100, 48000 }, dante.AvailableSampleRates.RemoteState);
        }
    }
}
