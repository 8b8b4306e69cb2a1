using Armonia.Tests.Entities;
using Armonia.UI.ViewModels.MessageBox;
using Xunit;

namespace Armonia.Tests.UIViewModels
{
    public class DesynchWindowTests
    {
        // Desync window: one row per entity; Apply only once every row has a choice;
        // the window refuses to close before Apply.
        [Fact]
        public void DesynchWindow_ApplyNeedsEveryRowChosen_CloseRefusedBeforeApply()
        {
            var a = new TestAmp(new TestModel());
            var w = new DesynchWindow(new DesynchEntityWrapper(a, DesyncAction.None));
            w.AddItem(new DesynchEntityWrapper(a, DesyncAction.Send));
            w.AddItem(new DesynchEntityWrapper(new TestAmp(new TestModel()), DesyncAction.None));
            Assert.Equal(2, w.DesyncItems.Count);
            Assert.False(w.CanDoApply);

            w.ReadAllCommand.Execute(true);
            Assert.True(w.AllReadSelected && w.CanDoApply);
            w.DesyncItems[1].DoSend = true;
            Assert.False(w.AllReadSelected);
            Assert.True(w.CanDoApply);

            w.ClearCommand.Execute(null);
            Assert.False(w.CanDoApply);
            bool? closed = null;
            w.CanClose(c => closed = c);
            Assert.False(closed);
        }
    }
}
