using Caliburn.Micro;
using DalroVio.UI.ViewModels.Menu;
using Xunit;

namespace Armonia.Tests.DalroVioUIViewModels
{
    public class MenuTests
    {
        [Fact]
        public void MenuTree_ParentsItems_AndRunsActions()
        {
            var menu = new Menu();
            var enabled = false;
            var runs = 0;
            var item = new ActionMenuItem(() => runs++, () => enabled);
            menu.Items.Add(item);

            Assert.Same(menu, ((IChild)item).Parent);
            Assert.False(item.CanExecute);
            enabled = true;
            item.ReEvaluateCanExecute();
            Assert.True(item.CanExecute);
            item.Execute();
            Assert.Equal(1, runs);

            menu.Items.Remove(item);
            Assert.Null(((IChild)item).Parent);
        }

        [Fact]
        public void MenuItem_RefusesParentThatIsNoMenu()
        {
            var item = new MenuItem();
            Assert.Throws<System.InvalidOperationException>(() => ((IChild)item).Parent = new object());
            var sub = new MenuItem();
            item.Items.Add(sub);
            Assert.Same(item, ((IChild)sub).Parent);
        }
    }
}
