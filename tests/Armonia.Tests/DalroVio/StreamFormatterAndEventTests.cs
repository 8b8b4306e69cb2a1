using DalroVio;
using DalroVio.Extensions;
using DalroVio.Globalization;
using Xunit;

namespace Armonia.Tests.CoreLibrary
{
    public class StreamFormatterAndEventTests
    {
        private sealed class OneByteAtATimeStream : MemoryStream
        {
            public OneByteAtATimeStream(byte[] data) : base(data) { }
            public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 1));
        }

        private sealed class TestEventManager : DalroVio.WeakEventManager
        {
            public TestEventManager() : base(false) { }
            public void Raise(object source) => DeliverEvent(source, EventArgs.Empty);
            protected override void StartListening(object source) { }
            protected override void StopListening(object source) { }
        }

        private sealed class SelfRemovingListener : DalroVio.IWeakEventListener
        {
            public TestEventManager Manager;
            public int Calls;

            public bool ReceiveWeakEvent(Type managerType, object sender, object e)
            {
                Calls++;
                Manager.RemoveListener(sender, this);
                return true;
            }
        }

        [Fact]
        public void ToArray_ReadsAShortReadingStreamWhole_AndLeavesItsPosition()
        {
            Stream stream = new OneByteAtATimeStream(new byte[] { 1, 2, 3, 4 });

            Assert.Equal(new byte[] { 1, 2, 3, 4 }, stream.ToArray());
            Assert.Equal(0, stream.Position);
        }

        [Fact]
        public void TimeSpanFormatter_PutsThePositiveSignFirst_AndFormatsAnItemWithoutFormat()
        {
            Assert.Equal("-", string.Format(TimeSpanFormatter.Default, "{0:[k:+;-]}", TimeSpan.FromMinutes(-5)));
            Assert.Equal("+05", string.Format(TimeSpanFormatter.Default, "{0:[k:+;-][m:00]}", TimeSpan.FromMinutes(5)));
            Assert.Equal("01.02:03:04.000", string.Format(TimeSpanFormatter.Default, "{0}", new TimeSpan(1, 2, 3, 4)));
        }

        [Fact]
        public void WeakEventListener_MayUnsubscribeWhileHandlingAnEvent()
        {
            var manager = new TestEventManager();
            var source = new object();
            var listener = new SelfRemovingListener { Manager = manager };
            manager.AddListener(source, listener);

            manager.Raise(source);
            manager.Raise(source);

            Assert.Equal(1, listener.Calls);
        }

        [Fact]
        public void SquaredMillimeters_ConvertToAMillionthOfASquareMeter()
        {
            Assert.Equal(1e-6, UnitMeasure.SquaredMillimiter.ConvertToSI(1), 12);
            Assert.Equal(1d, UnitMeasure.SquaredMillimiter.ConvertFromSI(1e-6), 9);
        }
    }
}
