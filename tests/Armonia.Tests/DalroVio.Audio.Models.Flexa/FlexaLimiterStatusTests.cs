using System;
using System.IO;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using Xunit;

namespace Armonia.Tests.ModelsFlexa
{
    // A limiter status copied from another amplifier is checked against the model it is pasted on
    // before any of it is applied.
    public class FlexaLimiterStatusTests
    {
        private class Model : BaseEntityModel
        {
            public override string Name => "test";
            public override string ShortName => "test";
            public override string Description => "test";
            public override string Category => "test";
            public override string Manufacturer => "test";
            public override string UniqueId => "test";
            protected override IEntity InternalCreateEntity(Guid? id) => new NotRemoteableEntity(this, id);
        }

        private sealed class CurrentLimitingModel : Model, ISupportCurrentLimiter
        {
        }

        // The output way the limiter sits in gives the ranges of the limiter's base components.
        private sealed class Way : BlockBase
        {
            public Way(IEntityModel model) : base("way", model == null ? null : new NotRemoteableEntity(model, Guid.NewGuid())) { }

            protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum id) =>
                typeof(T) == typeof(double) ? (IStateDetails<T>)(object)new NumericalChangeableStateDetails(0, -100, 100, 0.1, 1, UnitMeasure.Decibel)
                : typeof(T) == typeof(bool) ? (IStateDetails<T>)(object)new BooleanStateDetails(false)
                : base.GetStateDetailsInternal<T>(id);
        }

        private static BaseStatus Status(string key, object value)
        {
            var status = new BaseStatus();
            status.Registry[key] = value;
            return status;
        }

        [Fact]
        public void EnabledCurrentLimiterIsRefusedOnAModelWithoutIt()
        {
            var limiter = new FlexaCurrentLimiter("CurrentLimiter", new Way(new Model()));

            Assert.Equal(BaseStatusData.Incompatible, limiter.CheckBaseStatusData(Status("Enable", true)));
            Assert.Throws<InvalidDataException>(() => limiter.SetStatus(Status("Enable", true)));
            Assert.Equal(BaseStatusData.Supported, limiter.CheckBaseStatusData(Status("Enable", false)));

            var supported = new FlexaCurrentLimiter("CurrentLimiter", new Way(new CurrentLimitingModel()));
            Assert.Equal(BaseStatusData.Supported, supported.CheckBaseStatusData(Status("Enable", true)));

            // A limiter outside any entity cannot tell, and refuses.
            Assert.Equal(BaseStatusData.Incompatible, new FlexaCurrentLimiter("CurrentLimiter", new Way(null)).CheckBaseStatusData(Status("Enable", false)));
        }
    }
}
