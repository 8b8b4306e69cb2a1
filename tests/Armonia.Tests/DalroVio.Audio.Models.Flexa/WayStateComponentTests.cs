using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities.RoutingLayout.Enums;
using DalroVio.Audio.Models.Flexa.Components;
using DalroVio.Entities.Components.Base;
using Xunit;

namespace Armonia.Tests.ModelsFlexa
{
    public class WayStateComponentTests
    {
        private sealed class Way : BlockBase
        {
            public Way() : base("way", null) { }
        }

        // A way's state is shown through two flags: Visible and Off each raise their own, Hidden neither.
        [Fact]
        public void WayStateFlagsFollowTheEditedState()
        {
            var sent = new List<WayState>();
            var state = new WayStateComponent(new Way(), new StateDetails<WayState>(WayState.Visible), sent.Add, "State");
            Assert.True(state.IsVisible);
            Assert.False(state.IsOff);

            state.EditableState = WayState.Off;
            Assert.True(state.IsOff);
            Assert.False(state.IsVisible);

            state.EditableState = WayState.Hidden;
            Assert.False(state.IsOff);
            Assert.False(state.IsVisible);
        }
    }
}
