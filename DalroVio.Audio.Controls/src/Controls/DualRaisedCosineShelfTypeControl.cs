/*
 * A WPF lookless control that stores a shelf-type selection and a fill brush as dependency
 * properties. Its template comes from a default style keyed to this type. Each value set on Type
 * is first coerced into a supported shelf type, and the change callback then mirrors it into
 * DataContext so template bindings can follow the current type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Controls;

public class DualRaisedCosineShelfTypeControl : Control
{
    public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(DualRaisedCosineShelfTypeControl), new FrameworkPropertyMetadata(Brushes.DarkSlateGray));

    public static readonly DependencyProperty TypeProperty = DependencyProperty.Register("Type", typeof(DualRaisedCosineShelfType), typeof(DualRaisedCosineShelfTypeControl), new FrameworkPropertyMetadata(DualRaisedCosineShelfType.None, onTypeChanged, onTypeCoerce));

    public DualRaisedCosineShelfType Type
    {
        get
        {
            return (DualRaisedCosineShelfType)base.GetValue(TypeProperty);
        }
        set
        {
            base.SetValue(TypeProperty, value);
        }
    }

    public Brush Fill
    {
        get
        {
            return (Brush)base.GetValue(FillProperty);
        }
        set
        {
            base.SetValue(FillProperty, value);
        }
    }

    static DualRaisedCosineShelfTypeControl()
    {
        // Without this override the control would use the base Control style, so a theme style
        // keyed to this type must exist to supply the template.
        FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DualRaisedCosineShelfTypeControl), new FrameworkPropertyMetadata(typeof(DualRaisedCosineShelfTypeControl)));
    }

    private static void onTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not DualRaisedCosineShelfTypeControl dualRaisedCosineShelfTypeControl)
        {
            return;
        }
        // The static callback only forwards the coerced new value to the instance handler.
        dualRaisedCosineShelfTypeControl.onTypeChanged((DualRaisedCosineShelfType)e.NewValue);
    }

    private void onTypeChanged(DualRaisedCosineShelfType newType)
    {
        // Skipping the assignment when DataContext already equals the type avoids a redundant
        // DataContextChanged and binding refresh. Any other DataContext, including an inherited
        // one, is replaced.
        if (!(base.DataContext is DualRaisedCosineShelfType) || (DualRaisedCosineShelfType)base.DataContext != newType)
        {
            base.DataContext = newType;
        }
    }

    private static object onTypeCoerce(DependencyObject d, object baseValue)
    {
        // A value that is not this enum, such as null, falls back to Low.
        if (!(baseValue is DualRaisedCosineShelfType))
        {
            return DualRaisedCosineShelfType.Low;
        }
        DualRaisedCosineShelfType dualRaisedCosineShelfType = (DualRaisedCosineShelfType)baseValue;
        switch (dualRaisedCosineShelfType)
        {
            case DualRaisedCosineShelfType.Low:
            case DualRaisedCosineShelfType.HighInverted:
            case DualRaisedCosineShelfType.High:
            case DualRaisedCosineShelfType.Band:
            case DualRaisedCosineShelfType.LowHigh:
            case DualRaisedCosineShelfType.LowHighInverted:
                break;
            // For example, setting None or an undefined numeric cast ends up stored as Low.
            default:
                dualRaisedCosineShelfType = DualRaisedCosineShelfType.Low;
                break;
        }
        return dualRaisedCosineShelfType;
    }
}
