/*
 * Adds text filtering to a CollectionViewSource through attached properties. While
 * AutomaticFilterByText is true, FilterByText_Filter handles the source's Filter event. For each
 * item it resolves every name in LiveFilteringProperties as a property path, where "[i]" fans out
 * over a collection. It then compares the values with FilterText using the chosen FilterMode, case
 * setting and ResultMode. BindableLiveFilterProperties copies a bindable string list into
 * LiveFilteringProperties and keeps it in step with change notifications, and changing the text or
 * any filter setting refreshes the view so the filter runs again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Extensions;
using DalroVio.Diagnostics.Logging;
using DalroVio.Events;

namespace DalroVio.Controls.AttachedProperties.Generic
{
    public static class CollectionViewSourceHelper
    {
        /// <summary>
        /// Marks a path segment whose value is a collection: the path before it must resolve to an
        /// ICollection, and the rest of the path is applied to each element.
        /// </summary>
        private const string INDEXED_PROPERTY_SIGN = "[i]";

        /// <summary>
        /// Trimmed from both ends of the path after the marker, so "Orders[i].Name" leaves "Name"
        /// for each element.
        /// </summary>
        private const char PROPERTY_SEPARATOR = '.';

        /// <summary>
        /// Keeps the CollectionChanged handler subscribed for each source so it can be removed when
        /// the bound list is replaced; the weak keys do not keep a source alive.
        /// </summary>
        private static readonly ConditionalWeakTable<CollectionViewSource, NotifyCollectionChangedEventHandler> LiveFilterHandlers = new();

        /// <summary>
        /// The names in this list become the source's LiveFilteringProperties, which are exactly
        /// the property paths the text filter searches.
        /// </summary>
        public static readonly DependencyProperty BindableLiveFilterPropertiesProperty = DependencyProperty.RegisterAttached("BindableLiveFilterProperties", typeof(IEnumerable<string>), typeof(CollectionViewSourceHelper), new PropertyMetadata(null, OnBindableLiveFilterPropertiesChanged));

        /// <summary>
        /// Defaults to AnyPropertyMatching, where one matching path is enough to keep an item.
        /// </summary>
        public static readonly DependencyProperty FilterResultModeProperty = DependencyProperty.RegisterAttached("FilterResultMode", typeof(ResultMode), typeof(CollectionViewSourceHelper), new PropertyMetadata(ResultMode.AnyPropertyMatching, OnFilterResultModeChanged));

        /// <summary>
        /// Null or empty text keeps every item.
        /// </summary>
        public static readonly DependencyProperty FilterTextProperty = DependencyProperty.RegisterAttached("FilterText", typeof(string), typeof(CollectionViewSourceHelper), new PropertyMetadata(null, OnFilterTextChanged));

        /// <summary>
        /// Only while this is true is the text filter attached, so the text, mode, case and result
        /// settings only have an effect while it is true.
        /// </summary>
        public static readonly DependencyProperty AutomaticFilterByTextProperty = DependencyProperty.RegisterAttached("AutomaticFilterByText", typeof(bool), typeof(CollectionViewSourceHelper), new PropertyMetadata(false, OnFilterByTextChanged));

        /// <summary>
        /// Defaults to false, which compares with OrdinalIgnoreCase; true uses Ordinal.
        /// </summary>
        public static readonly DependencyProperty IsAutoFilterCaseSensitiveProperty = DependencyProperty.RegisterAttached("IsAutoFilterCaseSensitive", typeof(bool), typeof(CollectionViewSourceHelper), new PropertyMetadata(false, OnIsAutoFilterCaseSensitiveChanged));

        public static readonly DependencyProperty AutoFilterModeProperty = DependencyProperty.RegisterAttached("AutoFilterMode", typeof(FilterMode), typeof(CollectionViewSourceHelper), new PropertyMetadata(FilterMode.Contains, OnAutoFilterModeChanged));

        /// <summary>
        /// Gets the auto filter mode for a given <c>CollectionViewSource</c>.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(CollectionViewSource))]
        public static FilterMode GetAutoFilterMode(CollectionViewSource element)
        {
            return (FilterMode)element.GetValue(AutoFilterModeProperty);
        }

        /// <summary>
        /// Gets the value that determines auto filtering by text for a given <c>CollectionViewSource</c>.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(CollectionViewSource))]
        public static bool GetAutomaticFilterByText(CollectionViewSource element)
        {
            return (bool)element.GetValue(AutomaticFilterByTextProperty);
        }

        [AttachedPropertyBrowsableForType(typeof(CollectionViewSource))]
        public static IEnumerable<string> GetBindableLiveFilterProperties(CollectionViewSource element)
        {
            return (IEnumerable<string>)element.GetValue(BindableLiveFilterPropertiesProperty);
        }

        /// <summary>
        /// Gets the filter result mode for a given <c>CollectionViewSource</c>.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(CollectionViewSource))]
        public static ResultMode GetFilterResultMode(CollectionViewSource element)
        {
            return (ResultMode)element.GetValue(FilterResultModeProperty);
        }
        
        /// <summary>
        /// Gets the filter text for a given <c>CollectionViewSource</c>.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(CollectionViewSource))]
        public static string GetFilterText(CollectionViewSource element)
        {
            return (string)element.GetValue(FilterTextProperty);
        }

        /// <summary>
        /// Gets the value that determines whether auto filtering is case sensitive for a given <c>CollectionViewSource</c>.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(CollectionViewSource))]
        public static bool GetIsAutoFilterCaseSensitive(CollectionViewSource element)
        {
            return (bool)element.GetValue(IsAutoFilterCaseSensitiveProperty);
        }

        /// <summary>
        /// Runs once per item whenever the view filters. It only ever sets e.Accepted to false, so
        /// any return that leaves e.Accepted unchanged keeps the item. All settings are read from
        /// the sender on each call, so a Refresh after a setting changes applies the new values.
        /// </summary>
        private static void FilterByText_Filter(object sender, FilterEventArgs e)
        {
            var source = sender as CollectionViewSource;
            if (source is null)
            {
                return;
            }

            var text = GetFilterText(source);
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            var mode = GetAutoFilterMode(source);
            var caseSensitivity = GetIsAutoFilterCaseSensitive(source);
            var resultMode = GetFilterResultMode(source);
            // With case sensitivity off, the text "par" matches the value "Paris" under Contains;
            // with it on, it does not.
            var comparisonType = caseSensitivity ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

            // Value first, filter text second, so StartsWith means the property value starts with
            // the text.
            Func<string, string, bool> isMatch;
            switch (mode)
            {
                case FilterMode.Contains:
                    isMatch = (s1, s2) => s1.Contains(s2, comparisonType);
                    break;
                case FilterMode.StartsWith:
                    isMatch = (s1, s2) => s1.StartsWith(s2, comparisonType);
                    break;
                case FilterMode.EndsWith:
                    isMatch = (s1, s2) => s1.EndsWith(s2, comparisonType);
                    break;
                case FilterMode.Equals:
                    isMatch = (s1, s2) => s1.Equals(s2, comparisonType);
                    break;
                // An undefined FilterMode value leaves the item accepted.
                default:
                    return;
            }

            // In Any mode the first matching path keeps the item; in All mode the first failing
            // path rejects it. Example: paths Name and City, text "par", item with Name "Paris"
            // and City "Lyon": Any keeps it at Name, All rejects it at City.
            foreach (var propertyName in source.LiveFilteringProperties)
            {
                if (isPropertyMatching(e.Item, propertyName))
                {
                    if (resultMode == ResultMode.AnyPropertyMatching)
                    {
                        return;
                    }
                }
                else if (resultMode == ResultMode.AllPropertiesMatching)
                {
                    e.Accepted = false;
                    return;
                }
            }

            // In All mode, reaching here means no path failed, which includes having no paths at
            // all, so the item stays. In Any mode it means no path matched, so with an empty path
            // list every item is rejected.
            if (resultMode == ResultMode.AllPropertiesMatching)
            {
                return;
            }

            e.Accepted = false;

            // Resolves one path on an item and tests it with isMatch. It calls itself for the part
            // after "[i]", so nested collections are handled one marker at a time. Null items and
            // paths that fail to resolve count as no match.
            bool isPropertyMatching(object item, string property)
            {
                if(item == null)
                {
                    return false;
                }

                //Check if property has [i] sign representing collection as a result
                int indexOfCollectionSign = property.IndexOf(INDEXED_PROPERTY_SIGN, StringComparison.OrdinalIgnoreCase);
                if (indexOfCollectionSign < 0)
                {
                    // Without a marker, the whole path must resolve to a string. Any exception
                    // while resolving is logged as a warning and the path counts as not matching,
                    // so one bad path does not stop the filter.
                    try
                    {
                        var valueFromPath = item.GetPropertyValueFromPath<string>(property);

                        //Path was valid, but value is still null
                        if (valueFromPath == null)
                        {
                            return false;
                        }

                        return isMatch(valueFromPath, text);
                    }
                    catch (Exception ex)
                    {
                        LogManager.WriteWarning(ex.GetLogMessage());

                        return false;
                    }
                }

                //Call path to collection
                string? propertyToCollection = property.Substring(0, indexOfCollectionSign);
                ICollection? collection;
                try
                {
                    collection = item.GetPropertyValueFromPath<ICollection>(propertyToCollection);
                }
                catch (Exception ex)
                {
                    LogManager.WriteWarning(ex.GetLogMessage());

                    return false;
                }

                // A null or empty collection never matches, in either result mode.
                if (collection is null || collection.Count == 0)
                {
                    return false;
                }

                //Get rest of the path that follows [i]
                string propertyAfterCollection = property[(indexOfCollectionSign + INDEXED_PROPERTY_SIGN.Length)..].Trim(PROPERTY_SEPARATOR);

                //Cycle through collection items and find matching collection items
                foreach (var collectionItem in collection)
                {
                    bool isMatchingResult;
                    // A null element becomes an empty string, which never matches the non-empty
                    // filter text in any mode.
                    if (string.IsNullOrEmpty(propertyAfterCollection))
                    {
                        //[i] - meaning if collection item would be string, we can directly use it for filter
                        string collectionItemAsString = collectionItem?.ToString() ?? string.Empty;
                        isMatchingResult = isMatch(collectionItemAsString, text);
                    }
                    else
                    {
                        //call rest of the path to get value of property
                        isMatchingResult = isPropertyMatching(collectionItem, propertyAfterCollection);
                    }

                    //If matching result is positive with ResultMode.AnyPropertyMatching
                    if (isMatchingResult)
                    {
                        // ResultMode also applies to the elements of the collection: Any needs one
                        // element to match, and All needs every element to match.
                        if (resultMode == ResultMode.AnyPropertyMatching)
                        {
                            return true;
                        }

                        //Otherwise continue to next collection item while with ResultMode.AllPropertiesMatching
                        continue;
                    }

                    //If matching result is negative, return false
                    if (resultMode == ResultMode.AllPropertiesMatching)
                    {
                        return false;
                    }
                }

                // Reached in All mode only when every element matched, and in Any mode only when
                // none did.
                if (resultMode == ResultMode.AllPropertiesMatching)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// This and the other setting callbacks below refresh the view so the filter runs again
        /// with the new value; before a view exists there is nothing to refresh.
        /// </summary>
        private static void OnAutoFilterModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not CollectionViewSource source)
            {
                return;
            }

            source.View?.Refresh();
        }

        /// <summary>
        /// Replaces the bound list. It unsubscribes from the old list, clears
        /// LiveFilteringProperties even when the new value is null, copies in the new names, and
        /// subscribes if the new list raises change notifications. The handler captures this
        /// source, so later edits to the list are mirrored into this source only.
        /// </summary>
        private static void OnBindableLiveFilterPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not CollectionViewSource source)
            {
                return;
            }

            // Only the handler stored for this source is removed; an old value that does not raise
            // notifications was never subscribed.
            if (e.OldValue is INotifyCollectionChanged oldCollection && LiveFilterHandlers.TryGetValue(source, out var oldHandler))
            {
                oldCollection.CollectionChanged -= oldHandler;
            }

            // Clear old contents.

            source.LiveFilteringProperties.Clear();

            if (e.NewValue is INotifyCollectionChanged newCollection)
            {
                NotifyCollectionChangedEventHandler handler = collectionChanged;
                // AddOrUpdate replaces any earlier entry, so the table always holds the handler
                // that is currently subscribed.
                LiveFilterHandlers.AddOrUpdate(source, handler);
                newCollection.CollectionChanged += handler;
            }

            // A null new value stops here, leaving no paths.
            if (e.NewValue is not IEnumerable<string> values)
            {
                return;
            }

            foreach (var value in values)
            {
                source.LiveFilteringProperties.Add(value);
            }

            // Mirrors list edits into LiveFilteringProperties and skips items that are not
            // strings. Add and Remove notifications without item lists are ignored, and so is
            // Move, because it does not change which names are present. Reset rebuilds from the
            // list that raised the event, and any other action throws.
            void collectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add when e.NewItems is not null:
                        foreach (var item in e.NewItems.OfType<string>())
                        {
                            source.LiveFilteringProperties.Add(item);
                        }

                        break;
                    case NotifyCollectionChangedAction.Add:
                        break;
                    case NotifyCollectionChangedAction.Remove when e.OldItems is not null:
                        foreach (var item in e.OldItems.OfType<string>())
                        {
                            // Each removed name drops one occurrence, so duplicate names stay in
                            // step with the list.
                            source.LiveFilteringProperties.Remove(item);
                        }

                        break;
                    case NotifyCollectionChangedAction.Remove:
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        if (e.OldItems is not null)
                        {
                            foreach (var item in e.OldItems.OfType<string>())
                            {
                                source.LiveFilteringProperties.Remove(item);
                            }
                        }

                        if (e.NewItems is not null)
                        {
                            foreach (var item in e.NewItems.OfType<string>())
                            {
                                source.LiveFilteringProperties.Add(item);
                            }
                        }

                        break;
                    case NotifyCollectionChangedAction.Reset:
                        source.LiveFilteringProperties.Clear();

                        if (sender is IEnumerable<string> items)
                        {
                            foreach (var item in items)
                            {
                                source.LiveFilteringProperties.Add(item);
                            }
                        }

                        break;
                    case NotifyCollectionChangedAction.Move:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        private static void OnFilterByTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not CollectionViewSource source)
            {
                return;
            }

            // Removing before adding leaves exactly one subscription, even if the handler is
            // already attached.
            if ((bool)e.NewValue)
            {
                source.Filter -= FilterByText_Filter;
                source.Filter += FilterByText_Filter;
            }
            else
            {
                source.Filter -= FilterByText_Filter;
            }
        }

        private static void OnFilterResultModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not CollectionViewSource source)
            {
                return;
            }

            source.View?.Refresh();
        }

        private static void OnFilterTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not CollectionViewSource source)
            {
                return;
            }

            source.View?.Refresh();
        }

        private static void OnIsAutoFilterCaseSensitiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not CollectionViewSource source)
            {
                return;
            }

            source.View?.Refresh();
        }

        /// <summary>
        /// Sets the automatic filter mode for a given <c>CollectionViewSource</c>.
        /// </summary>
        public static void SetAutoFilterMode(CollectionViewSource element, FilterMode value)
        {
            element.SetValue(AutoFilterModeProperty, value);
        }

        /// <summary>
        /// Sets the value determining whether the filtering should be done automatically.
        /// </summary>
        public static void SetAutomaticFilterByText(CollectionViewSource element, bool value)
        {
            element.SetValue(AutomaticFilterByTextProperty, value);
        }

        /// <summary>
        /// Setting a new list runs OnBindableLiveFilterPropertiesChanged, which moves the change
        /// subscription from the old list to the new one.
        /// </summary>
        public static void SetBindableLiveFilterProperties(CollectionViewSource element, IEnumerable<string> value)
        {
            element.SetValue(BindableLiveFilterPropertiesProperty, value);
        }

        public static void SetFilterResultMode(CollectionViewSource element, ResultMode value)
        {
            element.SetValue(FilterResultModeProperty, value);
        }

        /// <summary>
        /// Sets the filter text to a given <c>CollectionViewSource</c>.
        /// </summary>
        public static void SetFilterText(CollectionViewSource element, string value)
        {
            element.SetValue(FilterTextProperty, value);
        }

        /// <summary>
        /// Sets the value whether the filtering by text is case sensitive.
        /// </summary>
        public static void SetIsAutoFilterCaseSensitive(CollectionViewSource element, bool value)
        {
            element.SetValue(IsAutoFilterCaseSensitiveProperty, value);
        }



        #region Additional

        

        /// <summary>
        /// Chooses the string comparison between a property value and the filter text; the value is
        /// always the first operand.
        /// </summary>
        public enum FilterMode
        {
            Contains,

            StartsWith,

            EndsWith,

            Equals,
        }

        /// <summary>
        /// Decides whether one or all paths must match, and likewise one or all elements of a
        /// collection reached through "[i]".
        /// </summary>
        public enum ResultMode
        {
            AnyPropertyMatching,

            AllPropertiesMatching,
        }

        #endregion
    }
}
