/*
 * Exposes another observable list read-only and re-raises its change events with this wrapper as
 * the sender. The protected constructor subscribes to the source's CollectionChanged and
 * PropertyChanged. Both forwarders pass through OnCollectionChanged and OnPropertyChanged, which
 * drop events while IsNotifying is false. Dispose removes the subscriptions, and after
 * deserialization OnDeserialized resubscribes and turns notification back on.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
using DalroVio.Extensions;

namespace DalroVio.Collections.ObjectModel;

[Serializable]
public class SimpleReadOnlyObservableCollection<T> : SimpleReadOnlyCollection<T>,
    IDisposable,
    IObservableList<T>,
    IReadOnlyObservableList<T>
{
    private readonly INotifyCollectionChanged m_collectionChanged;
    private readonly INotifyPropertyChanged m_propertyChanged;

    [field: NonSerialized]
    public virtual event NotifyCollectionChangedEventHandler? CollectionChanged;
    [field: NonSerialized]
    public virtual event PropertyChangedEventHandler? PropertyChanged;

    public bool IsNotifying { get => m_isNotifying; set => m_isNotifying = value; }

    public bool ShouldDisposeObservedList { get; set; }

    /// <summary>
    /// Shared by all users of Empty for a given T. It wraps a private empty ObservableCollection
    /// that no other code can reach to modify.
    /// </summary>
    public static readonly SimpleReadOnlyObservableCollection<T> Empty = new(new ObservableCollection<T>());

    /// <summary>
    /// Each public constructor passes the same object as the wrapped list and as both event
    /// sources.
    /// </summary>
    public SimpleReadOnlyObservableCollection(ObservableCollection<T> collection) : this(collection,
        collection, collection)
    {
    }

    public SimpleReadOnlyObservableCollection(IObservableList<T> collection) : this(collection,
        collection, collection)
    {
    }

    [NonSerialized]
    private bool m_isNotifying = true;

    protected SimpleReadOnlyObservableCollection(IList<T> collection, INotifyCollectionChanged collectionChanged,
        INotifyPropertyChanged propertyChanged) : base(collection)
    {
        m_collectionChanged = collectionChanged;
        // The source's events now hold a delegate to this wrapper, so the wrapper stays reachable
        // as long as the source is, until Dispose unsubscribes.
        collectionChanged.CollectionChanged += handleCollectionChanged;

        m_propertyChanged = propertyChanged;
        propertyChanged.PropertyChanged += handlePropertyChanged;
    }

    private void handleCollectionChanged(object? sender,
        NotifyCollectionChangedEventArgs e)
    {
        OnCollectionChanged(e);
    }

    private void handlePropertyChanged(object? sender,
        PropertyChangedEventArgs e)
    {
        OnPropertyChanged(e);
    }

    [OnDeserialized]
    private void OnDeserialized(StreamingContext c)
    {
        // Not serialized, so it is reset here; the source references were serialized with the
        // object and need fresh subscriptions.
        m_isNotifying = true;
        if (m_collectionChanged != null)
        {
            // Removing before adding leaves exactly one subscription even if the handler is
            // already attached, because removing an absent handler does nothing.
            m_collectionChanged.CollectionChanged -= handleCollectionChanged;
            m_collectionChanged.CollectionChanged += handleCollectionChanged;
        }
        if (m_propertyChanged != null)
        {
            m_propertyChanged.PropertyChanged -= handlePropertyChanged;
            m_propertyChanged.PropertyChanged += handlePropertyChanged;
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The wrapped list is disposed only when ShouldDisposeObservedList was set; it
            // defaults to false.
            if (ShouldDisposeObservedList)
            {
                Items.TryDisposeIfPossible();
            }
            if (m_collectionChanged != null)
                m_collectionChanged.CollectionChanged -= handleCollectionChanged;
            if (m_propertyChanged != null)
                m_propertyChanged.PropertyChanged -= handlePropertyChanged;
        }
    }

    protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
        if (!IsNotifying)
        {
            return;
        }

        var handler = CollectionChanged;
        if (handler != null)
        {
            handler(this, e);
        }
    }

    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        if (!IsNotifying)
        {
            return;
        }

        PropertyChangedEventHandler? handler = PropertyChanged;
        if (handler != null)
        {
            handler(this, e);
        }
    }

    /// <summary>
    /// Passes false, so finalization touches neither the wrapped list nor the source's events.
    /// </summary>
    ~SimpleReadOnlyObservableCollection()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Raises Count, the indexer, then Reset from this wrapper, without any change in the source.
    /// All three are skipped while IsNotifying is false.
    /// </summary>
    public virtual void Refresh()
    {
        OnPropertyChanged(CollectionConstants.CountArgs);
        OnPropertyChanged(CollectionConstants.IndexerArgs);

        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
}
