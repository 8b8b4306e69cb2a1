using Caliburn.Micro;
using DalroVio.MVVM.Windows;
using Xunit;

namespace Armonia.Tests.MvvmWindows
{
    public class ConductorTests
    {
        public class Dialog : Screen
        {
            public bool Refuse { get; set; }
            public override void CanClose(Action<bool> callback) => callback(!Refuse);
        }

        [Fact]
        public void SequentialConductor_ShowsQueuedItemsOneAfterTheOther()
        {
            var conductor = new LocalizableConductor<Dialog>.Collection.Sequential();
            var processed = new List<object>();
            ((IConductor)conductor).ActivationProcessed += (s, e) => processed.Add(e.Item);
            ((IActivate)conductor).Activate();
            Dialog first = new(), second = new(), third = new();

            conductor.ActivateItem(first);
            conductor.ActivateItem(second);
            conductor.ActivateItem(third);
            Assert.Same(first, conductor.ActiveItem);
            Assert.True(first.IsActive);
            Assert.False(second.IsActive);
            Assert.Equal(new object[] { first }, processed);
            Assert.Same(conductor, second.Parent);

            first.TryClose();
            Assert.Same(second, conductor.ActiveItem);
            Assert.True(second.IsActive);
            Assert.False(first.IsActive);
            Assert.Equal(new object[] { first, second }, processed);
            Assert.DoesNotContain(first, conductor.Items);
            Assert.Null(first.Parent);

            second.TryClose();
            Assert.Same(third, conductor.ActiveItem);
        }

        [Fact]
        public void SequentialConductor_KeepsAnItemThatRefusesToClose()
        {
            var conductor = new LocalizableConductor<Dialog>.Collection.Sequential();
            ((IActivate)conductor).Activate();
            var first = new Dialog { Refuse = true };
            var second = new Dialog();
            conductor.ActivateItem(first);
            conductor.ActivateItem(second);

            first.TryClose();

            Assert.Same(first, conductor.ActiveItem);
            Assert.True(first.IsActive);
            Assert.Equal(new[] { first, second }, conductor.Items);
        }

        [Fact]
        public void OneActiveConductor_RoutesParentChangesThroughSetParent()
        {
            var pane = new TrackedConductor();
            pane.Parent = "shell";
            pane.Parent = "shell";
            pane.Parent = null;
            Assert.Equal(new[] { "null->shell", "shell->null" }, pane.Changes);
        }

        public class TrackedConductor : LocalizableConductor<Dialog>.Collection.OneActive
        {
            public List<string> Changes { get; } = new();
            protected override void OnParentChanged(object oldValue, object newValue) =>
                Changes.Add($"{oldValue ?? "null"}->{newValue ?? "null"}");
        }
    }
}
