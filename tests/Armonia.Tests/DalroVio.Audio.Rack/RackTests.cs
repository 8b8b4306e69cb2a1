using System.Reflection;
using System.Runtime.CompilerServices;
using DalroVio.Audio.Models.QuattroCanaliNonDSP;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Models;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Models.Duecanali;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Models.Quattrocanali;
using DalroVio.Audio.Rack;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Extensions;
using Xunit;

namespace Armonia.Tests.AudioRack
{
    // Not run here, for WPF: RackPlugin (its static constructor loads a resource dictionary), BaseRackViewModel
    // (it holds a WPF Size) and BaseRack's constructor, which also builds BindableEntities, a mirror that 081 drains
    // through WPF's Application. So the rack is the plug-in's BaseRack made without that constructor, given the two
    // collections it makes; the rest is BaseRack's own code, and the view's rows are made as BaseRackViewModel makes them.
    public class RackTests
    {
        private static QuattroCanaliNonDSP Amplifier(BaseNcanaliNoDspModel model) => (QuattroCanaliNonDSP)model.CreateEntity(null);

        private static BaseRack Rack()
        {
            var rack = (BaseRack)RuntimeHelpers.GetUninitializedObject(typeof(BaseRack));
            GC.SuppressFinalize(rack);
            typeof(BaseRack).GetField("m_entities", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(rack, new ThreadSafeObservableCollection<IRackableEntity>());
            typeof(BaseRack).GetField("m_entitiesToRestore", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(rack, new Dictionary<Guid, int>());
            return rack;
        }

        // BaseRackViewModel.OnBaseRackEntityAdded: one row per racked amplifier, inserted in rack-position order.
        private static List<EntityCommonWrapper> RackView(BaseRack rack)
        {
            var rows = new List<EntityCommonWrapper>();
            rack.EntityAdded += (_, e) => rows.AddSorted(Activator.CreateInstance(typeof(EntityCommonWrapper),
                BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { e.Entity }, null), EntityCommonWrapper.EntityCommonWrapperRackPositionComparer.Instance);
            return rows;
        }

        // Amplifiers put at positions 5 and 1, and one added with no position (after the highest), are held in
        // position order; the rack view shows each amplifier, in that order, as its own module with its channels.
        [Fact]
        public void Rack_HoldsAmplifiersInPositionOrder_AndShowsTheirModulesAndChannels()
        {
            var rack = Rack();
            var rows = RackView(rack);
            var quattro = Amplifier(new QuattrocanaliNoDsp2404());
            var due = Amplifier(new DuecanaliNoDsp1604());
            var last = Amplifier(new QuattrocanaliNoDsp1204());

            Assert.True(rack.AddEntity(quattro, 5));
            Assert.True(rack.AddEntity(due, 1));
            Assert.True(rack.AddEntity(last));

            Assert.Equal(new IEntity[] { due, quattro, last }, rack.Entities);
            Assert.Equal(new[] { 1, 5, 6 }, new[] { due.RackPosition, quattro.RackPosition, last.RackPosition });
            try
            {
                Assert.Equal(new RemoteableEntity[] { due, quattro, last }, rows.Select(r => r.Entity));
                var modules = rows.Select(r => Assert.Single(r.Modules)).ToList();
                Assert.Equal(new object[] { due, quattro, last }, modules.Select(m => m.Module));
                Assert.Equal(new[] { 2, 4, 4 }, modules.Select(m => m.Channels.Count));
                Assert.Equal(new[] { 1, 2, 3, 4 }, modules[1].Channels.Select(c => c.UserGlobalIndex));
            }
            finally
            {
                rows.ForEach(r => r.Dispose());
            }

            rack.Reset();
            Assert.Empty(rack.Entities);
            Assert.All(new[] { due, quattro, last }, a => Assert.True(a.RackPosition == -1 && !a.IsRacked && a.LinkedRack == null));
        }

        // The rack refuses an amplifier racked elsewhere and a 25th amplifier, and removing an amplifier it does not
        // hold leaves that amplifier in its own rack.
        [Fact]
        public void Rack_RefusesARackedAmplifier_AndAFullRack()
        {
            var rack = Rack();
            var other = Rack();
            var amplifiers = Enumerable.Range(0, BaseRack.MAX_RACK_ITEMS + 1).Select(_ => Amplifier(new DuecanaliNoDsp0804())).ToList();

            Assert.True(other.AddEntity(amplifiers[0]));
            Assert.False(rack.AddEntity(amplifiers[0]));
            Assert.False(rack.RemoveEntity((IEntity)amplifiers[0]));
            Assert.Same(other, amplifiers[0].LinkedRack);

            Assert.All(amplifiers.Skip(1), a => Assert.True(rack.AddEntity(a)));
            other.Reset();
            Assert.False(rack.AddEntity(amplifiers[0]));
            Assert.Equal(BaseRack.MAX_RACK_ITEMS, rack.Entities.Count());
        }
    }
}
