using System.ComponentModel;

namespace DalroVio.Collections;

/// <summary>
/// Indicate commonly recognized literals used for property change notifications occurring within a collection.
/// </summary>
public static class CollectionConstants
{
    /// <summary>
    /// Property name string representing the indexer "Item[]" of a collection.
    /// </summary>
    public const string INDEXER_ARGS = "Item[]";

    /// <summary>
    /// Property name string representing the count "Count" of a collection.
    /// </summary>
    public const string COUNT = "Count";

    /// <summary>
    /// Property notification event args representing the indexer "Item[]" of a collection. Default compatibility for WPF bindings. 
    /// </summary>
    public static readonly PropertyChangedEventArgs IndexerArgs = new(INDEXER_ARGS);

    /// <summary>
    /// Property notification event args representing the count "Count" of a collection. Default compatibility for WPF bindings.
    /// </summary>
    public static readonly PropertyChangedEventArgs CountArgs = new(COUNT);
}
