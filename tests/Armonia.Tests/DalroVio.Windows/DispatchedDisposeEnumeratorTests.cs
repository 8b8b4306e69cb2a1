using System.Threading;
using System.Threading.Tasks;
using DalroVio.Collections.Threading;
using DalroVio.Windows.Collections.ObjectModel;
using Xunit;

namespace Armonia.Tests.WindowsInfrastructure
{
    public class DispatchedDisposeEnumeratorTests
    {
        [Fact]
        public void EnumeratesSnapshotAndHoldsNoLockSoWritersAndOtherThreadsProceed()
        {
            var list = new ThreadSafeList<int> { 1, 2 };
            var e = new DispatchedDisposeEnumerator<int>(list);
            Assert.True(e.MoveNext());

            // A writer on another thread is not blocked by the open enumerator.
            Assert.True(Task.Run(() => list.Add(3)).Wait(2000));
            Assert.False(list.Lock.IsReadLockHeld);

            Assert.Equal(1, e.Current);
            Assert.True(e.MoveNext());
            Assert.Equal(2, e.Current);
            Assert.False(e.MoveNext());
            Task.Run(() => e.Dispose()).Wait();
            Assert.False(e.MoveNext());
        }
    }
}
