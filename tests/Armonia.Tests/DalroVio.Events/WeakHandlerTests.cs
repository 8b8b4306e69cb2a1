using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using DalroVio;
using Xunit;

namespace Armonia.Tests.Events
{
    public class WeakHandlerTests
    {
        sealed class Listener
        {
            public readonly List<string> Seen = new();
            public static void OnProperty(Listener l, object sender, PropertyChangedEventArgs e) => l.Seen.Add(e.PropertyName);
            public static void OnCollection(Listener l, object sender, NotifyCollectionChangedEventArgs e) => l.Seen.Add(e.Action.ToString());
        }

        [Fact]
        public void PropertyAndCollectionChangesReachTheListenerUntilDeregistered()
        {
            var level = new Level();
            var items = new ObservableCollection<int>();
            var listener = new Listener();

            var propertyToken = WeakPropertyChangedEventHandler.Register(level, listener, Listener.OnProperty, false);
            var collectionToken = WeakNotifyCollectionChangedEventHandler.Register(items, listener, Listener.OnCollection, false);
            level.Value = 10;
            items.Add(1);
            propertyToken.Deregister();
            collectionToken.Deregister();
            level.Value = 20;
            items.Clear();

            Assert.Equal(new[] { "Value", "Add" }, listener.Seen);
        }

        [Fact]
        public void ASourceThatDoesNotNotifyForwardsNothing()
        {
            var listener = new Listener();
            WeakPropertyChangedEventHandler.Register(new object(), listener, Listener.OnProperty, false).Deregister();
            Assert.Empty(listener.Seen);
        }
    }
}
