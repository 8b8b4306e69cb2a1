using DalroVio.UI.Interface;
using DalroVio.UI.ViewModels.MessageBox;
using Xunit;

namespace Armonia.Tests.DalroVioUIViewModels
{
    public class SynchronizableItemTests
    {
        private sealed class Window : IDesyncWindow
        {
            public int Evaluations;
            public void EvaluateAllSelections() => Evaluations++;
        }

        [Fact]
        public void ReadAndWrite_StayOpposite_AndEachChoiceIsWeighedByTheWindow()
        {
            var window = new Window();
            var row = new SynchronizableItem(window, null);
            Assert.False(row.Choosed);

            row.Read = true;
            Assert.False(row.Write);
            Assert.True(row.Choosed);
            Assert.Equal(1, window.Evaluations);

            row.Write = true;
            Assert.False(row.Read);
            Assert.True(row.Choosed);
            Assert.True(window.Evaluations > 1);

            var evaluations = window.Evaluations;
            row.Write = true;
            Assert.Equal(evaluations, window.Evaluations);
        }
    }
}
