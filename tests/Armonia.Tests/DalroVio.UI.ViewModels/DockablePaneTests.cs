using System.Collections.Generic;
using DalroVio.MVVM.Enums;
using DalroVio.UI.ViewModels.Shell;
using Xunit;

namespace Armonia.Tests.DalroVioUIViewModels
{
    public class DockablePaneTests
    {
        [Fact]
        public void DockablePanes_KeepTheirModeWithinTheirRules()
        {
            var pane = new DockableShellPane(rules: DockingRules.Tabbed | DockingRules.Floating);
            Assert.Equal(DockingMode.Tabbed, pane.Mode);

            var changes = new List<DockingMode>();
            pane.ModeChanged += (s, e) => changes.Add(e.NewValue);
            // Docked is not allowed: it becomes Tabbed, the mode the pane already has.
            pane.Mode = DockingMode.Docked;
            Assert.Empty(changes);
            pane.Mode = DockingMode.Floating;
            Assert.Equal(new[] { DockingMode.Floating }, changes);

            // The default rules allow every mode: a pane starts docked.
            Assert.Equal(DockingMode.Docked, new DockableShellConductorPane<object>().Mode);
        }
    }
}
