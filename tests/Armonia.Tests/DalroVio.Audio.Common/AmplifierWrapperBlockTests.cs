using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using Xunit;

namespace Armonia.Tests.AudioCommon
{
    public class AmplifierWrapperBlockTests
    {
        private enum Other { Missing }

        // A device model with an enum-keyed register: locking, the channel count and text defaults for the rest.
        private sealed class Model : BaseEntityModel.ComponentAware, IProvideStateDetails
        {
            public override string Name => "amp";
            public override string ShortName => "amp";
            public override string Description => "amp";
            public override string Category => "amp";
            public override string Manufacturer => "amp";
            public override string UniqueId => "amp";
            protected override IEntity InternalCreateEntity(Guid? id) => new NotRemoteableEntity(this, id);
            protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) { details = null; return false; }
            protected override bool TryExtractStateDetails(Enum id, out IStateDetails details)
            {
                details = id is Other ? null
                    : id.ToString() == "Locking" ? new EnumerableStateDetails<LockingType>(LockingType.Unlocked, LockingType.Unlocked, LockingType.Locked)
                    : id.ToString() == "NumberOfChannels" ? new StateDetails<int>(4) : new StateDetails<string>(id.ToString());
                return details != null;
            }
        }

        // The wrapper block builds its name, serial and channel components from the device model's register.
        [Fact]
        public void ComponentsTakeTheirDetailsFromTheModelRegister()
        {
            var block = new AmplifierWrapperProcessingBlock("amp", new NotRemoteableEntity(new Model(), Guid.NewGuid()));
            block.Initialize();

            Assert.Equal(4, block.NumberOfChannels.RemoteState);
            Assert.Equal("SerialNumber", block.SerialNumber.RemoteState);
            Assert.Throws<KeyNotFoundException>(() => block.GetStateDetails<int>(Other.Missing));
        }
    }
}
