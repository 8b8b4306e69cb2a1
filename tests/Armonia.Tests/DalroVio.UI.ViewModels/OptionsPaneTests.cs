using System;
using Caliburn.Micro;
using DalroVio.UI.Options;
using DalroVio.UI.ViewModels.Options;
using Xunit;

namespace Armonia.Tests.DalroVioUIViewModels
{
    public class OptionsPaneTests
    {
        [Fact]
        public void OptionsPane_ConductsItsGroups_AndSurvivesDeactivation()
        {
            var pane = new OptionsPane();
            var general = new OptionItemGroup();
            var network = new OptionItemGroup();
            pane.Groups.Add(general);
            pane.Groups.Add(network);
            Assert.Same(pane, general.Parent);

            pane.ActivateItem(general);
            ((IActivate)pane).Activate();
            Assert.True(general.IsActive);

            pane.ActivateItem(network);
            Assert.False(general.IsActive);
            Assert.True(network.IsActive);

            // The pane is persistent: the shell may deactivate it between openings.
            Assert.True(((DalroVio.MVVM.Windows.Interfaces.ISurvivable)pane).CanSurviveDeactivation);
            Assert.Null(pane.GetNextMoveWizardPane());
            Assert.Null(pane.GetBackMoveWizardPane());
        }

        [Fact]
        public void OptionParts_RefuseParentsOfAnotherKind_AndValueNotifiesOnChangeOnly()
        {
            Assert.Throws<InvalidOperationException>(() => ((IChild)new OptionItemGroup()).Parent = new OptionItemGroup());
            Assert.Throws<InvalidOperationException>(() => ((IChild)new OptionItem()).Parent = new OptionsPane());

            var group = new OptionItemGroup();
            var item = new ValueOptionItem<int>();
            item.Parent = group;
            Assert.Same(group, ((IChild<IOptionItemGroup>)item).Parent);

            var changes = 0;
            item.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(item.Value)) changes++; };
            item.Value = 5;
            item.Value = 5;
            Assert.Equal(1, changes);
        }
    }
}
