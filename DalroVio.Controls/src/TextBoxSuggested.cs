/*
 * Keeps the inherited Suggestions collection in step with whatever collection is bound to
 * SuggestionsSource. When the property changes, any previous collection-changed subscription is
 * deregistered, a new one is registered if the new source raises change notifications, and
 * Suggestions is rebuilt from the source. Later Add and Remove notifications are applied item by
 * item, while Replace, Move and Reset rebuild the whole list.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using DalroVio.Events;

namespace DalroVio.Controls;

/// <summary>
/// An implementation of the <see cref="T:System.Windows.Controls.TextBox" /> with suggestion support.
/// </summary>
public class TextBoxSuggested : BaseTextBoxSuggested
{
    /// <summary>
    /// Token for the current source's collection-changed subscription; it stays null when the
    /// source does not implement INotifyCollectionChanged.
    /// </summary>
    private WeakEventHandlerToken? m_weakOnSuggestionsSourceCollectionChanged;

    /// <summary>
    /// The  <see cref="P:DalroVio.Controls.TextBoxSuggested.SuggestionsSource" />  dependency property.
    /// </summary>
    public static readonly DependencyProperty SuggestionsSourceProperty = DependencyProperty.Register("SuggestionsSource", typeof(IEnumerable), typeof(TextBoxSuggested),
        new PropertyMetadata(null, new PropertyChangedCallback(OnSuggestionsSourceChanged)));

    /// <summary>
    /// Gets or sets the <see cref="T:System.Collections.IEnumerable" /> to be used as suggestions in
    /// this textbox.
    /// </summary>
    public IEnumerable SuggestionsSource
    {
        get { return (IEnumerable)GetValue(SuggestionsSourceProperty); }
        set { SetValue(SuggestionsSourceProperty, value); }
    }

    /// <summary>
    /// Called when the <see cref="P:DalroVio.Controls.TextBoxSuggested.SuggestionsSource" /> collection instance has changed.
    /// </summary>
    protected void OnSuggestionsSourceCollectionChanged(object? sender, NotifyCollectionChangedEventArgs eventArgs)
    {
        switch (eventArgs.Action)
        {
            case NotifyCollectionChangedAction.Add:
                if (eventArgs.NewItems != null)
                {
                    foreach (var newItem in eventArgs.NewItems)
                    {
                        Suggestions.Add(newItem);
                    }
                }

                break;
            case NotifyCollectionChangedAction.Remove:
                if (eventArgs.OldItems != null)
                {
                    foreach (var oldItem in eventArgs.OldItems)
                    {
                        Suggestions.Remove(oldItem);
                    }
                }

                break;
            // Replace, Move and Reset are not patched in place; Suggestions is refilled from
            // SuggestionsSource, so its order follows the source. Notifying is switched off around
            // Clear and AddRange, and a single Refresh follows.
            case NotifyCollectionChangedAction.Replace:
            case NotifyCollectionChangedAction.Move:
            case NotifyCollectionChangedAction.Reset:
                Suggestions.IsNotifying = false;
                Suggestions.Clear();
                Suggestions.AddRange(SuggestionsSource.OfType<object>());
                Suggestions.IsNotifying = true;
                Suggestions.Refresh();
                break;
            default:
                // Any action outside the five handled values throws.
                throw new ArgumentOutOfRangeException();
        }
    }

    private static void OnSuggestionsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((TextBoxSuggested)d).OnSuggestionsSourceChanged((IEnumerable)e.OldValue, (IEnumerable)e.NewValue);
    }

    /// <summary>
    /// Called when the <see cref="P:DalroVio.Controls.TextBoxSuggested.SuggestionsSource" /> dependency property has changed.
    /// </summary>
    protected virtual void OnSuggestionsSourceChanged(IEnumerable? oldValue, IEnumerable? newValue)
    {
        // The old subscription is dropped first so that edits to a collection that is no longer
        // the source stop changing Suggestions.
        if (m_weakOnSuggestionsSourceCollectionChanged != null)
        {
            m_weakOnSuggestionsSourceCollectionChanged.Deregister();
            m_weakOnSuggestionsSourceCollectionChanged = null;
        }

        if (newValue is INotifyCollectionChanged notifyCollectionChanged)
        {
            // The static lambda captures nothing; the textbox arrives as tb, so the registration
            // itself holds no closure over this control.
            m_weakOnSuggestionsSourceCollectionChanged = WeakNotifyCollectionChangedEventHandler.Register(notifyCollectionChanged, this,
                static (tb, sender, eventArgs) => tb.OnSuggestionsSourceCollectionChanged(sender, eventArgs), true);
        }

        // A null source only empties Suggestions, without the paused rebuild and Refresh used
        // below.
        if (newValue == null)
        {
            Suggestions.Clear();
            return;
        }

        Suggestions.IsNotifying = false;
        Suggestions.Clear();
        // OfType<object> turns the non-generic source into objects and also drops null items, so a
        // source of {"a", null, "b"} yields two suggestions.
        Suggestions.AddRange(newValue.OfType<object>());
        Suggestions.IsNotifying = true;
        Suggestions.Refresh();
    }
}
