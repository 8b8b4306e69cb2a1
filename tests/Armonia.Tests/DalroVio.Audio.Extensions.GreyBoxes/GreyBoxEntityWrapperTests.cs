using System.Linq;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.GreyBoxes;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Events.Manager;
using Xunit;

namespace Armonia.Tests.GreyBoxes
{
    // A row of the grey-box tool offers its amplifier (and the free ones) and holds one leg choice
    // for each channel of the amplifier's first module, in channel order (what FillAmplifierWithGreyBox takes).
    [Collection("Caliburn IoC")]
    public class GreyBoxEntityWrapperTests
    {
        [Fact]
        public void Row_OffersTheFreeAmplifiers_AndHoldsOneLegSlotPerChannelOfTheChosenOne()
        {
            var previous = IoC.GetInstance;
            IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : null;
            try
            {
                var first = (KAmplifier)new K2Model().CreateEntity();
                var second = (KAmplifier)new K2Model().CreateEntity();
                var free = new SimpleObservableCollection<IEntity> { first, second };

                var row = new GreyBoxEntityWrapper(free);
                Assert.Equal(new IEntity[] { first, second }, row.OthersAmplifiers);
                Assert.Same(first, row.Entity);
                Assert.Equal(first.Modules[0].Channels, row.ChannelsPresets.Select(p => p.Channel));
                Assert.All(row.ChannelsPresets, p => Assert.Null(p.Leg));

                row.ChannelsPresets[0].Leg = new Leg();
                row.Entity = second;
                Assert.Equal(second.Modules[0].Channels, row.ChannelsPresets.Select(p => p.Channel));
                Assert.All(row.ChannelsPresets, p => Assert.Null(p.Leg));

                var single = new GreyBoxEntityWrapper(first);
                Assert.Equal(new IEntity[] { first }, single.OthersAmplifiers);
                Assert.Same(first, single.Entity);

                single.Entity = null;
                Assert.Empty(single.ChannelsPresets);
            }
            finally { IoC.GetInstance = previous; }
        }
    }
}
