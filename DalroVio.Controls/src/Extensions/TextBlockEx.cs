/*
 * Gives TextBlock an attached InlinesList property so a list of Runs can be bound and shown as its
 * Inlines. Each time a new non-null list is assigned, the callback clears the existing inlines and
 * adds the list's Runs in order. Adding to or removing from the same list object later is not
 * seen, because only assigning the property raises the callback.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DalroVio.Controls.Extensions;

public class TextBlockEx
{
    public static readonly DependencyProperty InlinesListProperty = DependencyProperty.RegisterAttached(name: "InlinesList",
                                                                                                         propertyType: typeof(List<Run>), 
                                                                                                         ownerType: typeof(TextBlockEx),
                                                                                                         new FrameworkPropertyMetadata(null, OnInlinesListChanged));

    [AttachedPropertyBrowsableForType(typeof(TextBlock))]
    public static List<Run> GetInlinesList(TextBlock obj)
    {
        return (List<Run>)obj.GetValue(InlinesListProperty);
    }

    public static void SetInlinesList(TextBlock obj, List<Run> list)
    {
        obj.SetValue(InlinesListProperty, list);
    }

    private static void OnInlinesListChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs e)
    {
        TextBlock textBlock = (TextBlock)dobj;
        // A cleared or null value casts to null and is skipped below, which leaves the current
        // inlines in place.
        List<Run> list = (List<Run>)e.NewValue;

        if (textBlock != null && list != null)
        {
            if (textBlock.Inlines.Count != 0)
            {
                textBlock.Inlines.Clear();
            }

            // Previous inlines were cleared above, so the TextBlock shows exactly the list's Runs.
            textBlock.Inlines.AddRange(list);
        }
    }
}
