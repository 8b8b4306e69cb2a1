/*
 * Adds an attached Visibility property to RowDefinition, which has none of its own. Setting it to
 * anything other than Visible sets the row's Height to zero. Setting it back to Visible leaves
 * Height as it is.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Extensions;

namespace DalroVio.Controls.Extensions;

public static class RowDefintionEx
{
    /// <summary>
    /// The default is Visible, so the callback runs only once a different value is assigned.
    /// </summary>
    public static readonly DependencyProperty VisibilityProperty = DependencyProperty.RegisterAttached(name: "Visibility",
                                                                                                        propertyType: typeof(Visibility), 
                                                                                                        ownerType: typeof(RowDefintionEx), 
                                                                                                        new FrameworkPropertyMetadata(Visibility.Visible, OnVisibilityChanged));

    [AttachedPropertyBrowsableForType(typeof(RowDefinition))]
    public static Visibility GetVisibility(RowDefinition obj)
    {
        return (Visibility)obj.GetValue(VisibilityProperty);
    }

    public static void SetVisibility(RowDefinition obj, Visibility value)
    {
        obj.SetValue(VisibilityProperty, value);
    }

    private static void OnVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        RowDefinition row = (RowDefinition)d;

        // Hidden and Collapsed are treated the same way, and both take the row to zero height.
        if ((Visibility)e.NewValue != Visibility.Visible)
        {
            row.Height = new GridLength(0);
        }
    }
}
