using System.Collections.Specialized;
using System.Text;
using DalroVio.Collections;
using DalroVio.Collections.ObjectModel;
using DalroVio.Encryption;
using DalroVio.Mathematics;
using Xunit;

namespace Armonia.Tests.CoreLibrary
{
    public class CoreAdditionsTests
    {
        [Theory]
        [InlineData(-6.0206, 0.5)]
        [InlineData(20.0, 10.0)]
        public void DbToLinear_IsAnAmplitudeRatio_AndLinearToDbReversesIt(double db, double linear)
        {
            Assert.Equal(linear, ConversionHelper.DbToLinear(db), 4);
            Assert.Equal(db, ConversionHelper.LinearToDB(linear), 4);
        }

        [Fact]
        public void DbuConversions_Use0775VoltsRms()
        {
            Assert.Equal(0.0, ConversionHelper.LinearVToDbu(0.775), 9);
            Assert.Equal(5.224, ConversionHelper.DbToDbuPeak(0.0), 3);
            Assert.Equal(10.0, ConversionHelper.PowerToDb(10.0), 9);
        }

        [Fact]
        public void CryptoHelper_StreamRoundTrip_NeedsTheSameKey()
        {
            var encrypted = new MemoryStream();
            using (var encrypter = CryptoHelper.GetEncrypter(encrypted, "key"))
                encrypter.Write(Encoding.UTF8.GetBytes("speaker preset"));

            encrypted.Position = 0;
            using (var decrypter = CryptoHelper.GetDecrypter(encrypted, "key"))
                Assert.Equal("speaker preset", new StreamReader(decrypter).ReadToEnd());

            encrypted.Position = 0;
            string withOtherKey = null;   // a wrong key mostly breaks the padding, and never gives the text back
            try { withOtherKey = new StreamReader(CryptoHelper.GetDecrypter(encrypted, "other")).ReadToEnd(); }
            catch (System.Security.Cryptography.CryptographicException) { }
            Assert.NotEqual("speaker preset", withOtherKey);
        }

        [Fact]
        public void TimeAwarePrioritizedQueue_ServesByPriority_UntilALowItemStarves()
        {
            var queue = new TimeAwarePrioritizedQueue<string>(3, TimeSpan.FromMilliseconds(50), StarvationResolutionStrategy.BubbleToHighestPriority);
            queue.Enqueue(2, "old low");
            Thread.Sleep(80);
            queue.Enqueue(0, "high");
            queue.Enqueue(9, "new low");

            Assert.Equal(new[] { "high", "old low", "new low" }, queue.ToArray());
            Assert.Equal("old low", queue.Dequeue());
            Assert.Equal("high", queue.Dequeue());
            Assert.Equal(1, queue.Count);
        }

        [Fact]
        public void ObservableDictionary_ReportsPairs_AndItsValuesViewFollows()
        {
            var dictionary = new ObservableDictionary<int, string>();
            var changes = new List<NotifyCollectionChangedEventArgs>();
            dictionary.CollectionChanged += (_, e) => changes.Add(e);

            dictionary.Add(1, "a");
            dictionary[1] = "b";
            Assert.True(dictionary.Remove(1));
            Assert.False(dictionary.Remove(1));

            Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Replace, NotifyCollectionChangedAction.Remove }, changes.Select(e => e.Action));
            Assert.Equal(new KeyValuePair<int, string>(1, "b"), changes[2].OldItems[0]);

            dictionary.IsNotifying = false;
            dictionary.Add(2, "c");
            Assert.Equal(3, changes.Count);
            Assert.Equal(new[] { "c" }, dictionary.Values);
        }
    }
}
