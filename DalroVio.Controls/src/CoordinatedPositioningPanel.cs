/*
 * Places each child at a logical coordinate on the panel. The child's attached Position goes first
 * through ScaleHelper.Transform with the panel's horizontal and vertical scale providers, then
 * through CoordinateTransform. The result is then shifted by the child's own desired size
 * according to its two relative alignments. Measuring gives every child unlimited space, so
 * DesiredSize is its natural size, and arranging uses that size unchanged. A change to a child's
 * attached properties, or to the panel's transform or scale providers, invalidates only
 * arrangement, because none of them changes a measured size.
 */
using DalroVio.Windows;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DalroVio.Controls;

#region Public Classes

/// <summary>
/// Public class panel used to align children in Canvas with coordinates transformation.
/// </summary>
public class CoordinatedPositioningPanel : Panel
{
    #region Public Fields

    /// <summary>
    /// Position is stored on each child and defaults to (0,0), which is also run through the scale
    /// providers and the transform before use.
    /// </summary>
    public static readonly DependencyProperty PositionProperty = DependencyProperty.RegisterAttached("Position", typeof(Point), typeof(CoordinatedPositioningPanel), new FrameworkPropertyMetadata(new Point(), OnPositionPropertyChanged));
    /// <summary>
    /// Horizontal and vertical alignment both default to Center, so a child with no alignment set
    /// is centred on its transformed point.
    /// </summary>
    public static readonly DependencyProperty HorizontalRelativeAlignmentProperty = DependencyProperty.RegisterAttached("HorizontalRelativeAlignment", typeof(HorizontalRelativeAlignment), typeof(CoordinatedPositioningPanel), new FrameworkPropertyMetadata(HorizontalRelativeAlignment.Center,OnHorizontalRelativeAlignmentPropertyChanged));
    public static readonly DependencyProperty VerticalRelativeAlignmentProperty = DependencyProperty.RegisterAttached("VerticalRelativeAlignment", typeof(VerticalRelativeAlignment), typeof(CoordinatedPositioningPanel), new FrameworkPropertyMetadata(VerticalRelativeAlignment.Center,OnVerticalRelativeAlignmentPropertyChanged));
    /// <summary>
    /// The default is the identity transform, and the coerce callback turns null back into
    /// identity, so ArrangeOverride can call Transform without checking for null.
    /// </summary>
    public static readonly DependencyProperty CoordinateTransformProperty = DependencyProperty.Register("CoordinateTransform", typeof(GeneralTransform), typeof(CoordinatedPositioningPanel), new UIPropertyMetadata(Transform.Identity, OnCoordinateTransformPropertyChanged, OnCoordinateTransformPropertyCoerced));
    /// <summary>
    /// Both scale providers start as ScaleProvider.Default, and assigned values pass through
    /// ScaleHelper.DefaultCoerceCallback.
    /// </summary>
    public static readonly DependencyProperty HorizontalScaleProviderProperty = DependencyProperty.Register("HorizontalScaleProvider", typeof(ScaleProvider), typeof(CoordinatedPositioningPanel), new UIPropertyMetadata(ScaleProvider.Default, OnHorizontalScaleProviderPropertyChanged, ScaleHelper.DefaultCoerceCallback));
    public static readonly DependencyProperty VerticalScaleProviderProperty = DependencyProperty.Register("VerticalScaleProvider", typeof(ScaleProvider), typeof(CoordinatedPositioningPanel), new UIPropertyMetadata(ScaleProvider.Default, OnVerticalScaleProviderPropertyChanged, ScaleHelper.DefaultCoerceCallback));
    #endregion

    #region Public Properties
    public GeneralTransform CoordinateTransform
    {
        get
        {
            return (GeneralTransform)GetValue(CoordinateTransformProperty);
        }
        set
        {
            SetValue(CoordinateTransformProperty, value);
        }
    }
    public ScaleProvider HorizontalScaleProvider
    {
        get
        {
            return (ScaleProvider)GetValue(HorizontalScaleProviderProperty);
        }
        set
        {
            SetValue(HorizontalScaleProviderProperty, value);
        }
    }
    public ScaleProvider VerticalScaleProvider
    {
        get
        {
            return (ScaleProvider)GetValue(VerticalScaleProviderProperty);
        }
        set
        {
            SetValue(VerticalScaleProviderProperty, value);
        }
    }
    #endregion

    #region Public Methods
    [AttachedPropertyBrowsableForType(typeof(UIElement))]
    [AttachedPropertyBrowsableForChildren]
    public static Point GetPosition(UIElement element)
    {
        return (Point)element.GetValue(PositionProperty);
    }
    public static void SetPosition(UIElement element, Point value)
    {
        element.SetValue(PositionProperty, value);
    }
    [AttachedPropertyBrowsableForType(typeof(UIElement))]
    [AttachedPropertyBrowsableForChildren]
    public static HorizontalRelativeAlignment GetHorizontalRelativeAlignment(UIElement element)
    {
        return (HorizontalRelativeAlignment)element.GetValue(HorizontalRelativeAlignmentProperty);
    }
    public static void SetHorizontalRelativeAlignment(UIElement element, HorizontalRelativeAlignment value)
    {
        element.SetValue(HorizontalRelativeAlignmentProperty, value);
    }
    [AttachedPropertyBrowsableForType(typeof(UIElement))]
    [AttachedPropertyBrowsableForChildren]
    public static VerticalRelativeAlignment GetVerticalRelativeAlignment(UIElement element)
    {
        return (VerticalRelativeAlignment)element.GetValue(VerticalRelativeAlignmentProperty);
    }
    public static void SetVerticalRelativeAlignment(UIElement element, VerticalRelativeAlignment value)
    {
        element.SetValue(VerticalRelativeAlignmentProperty, value);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// The three attached-property callbacks follow the same pattern: they ignore objects that are
    /// not UIElements, look for an enclosing CoordinatedPositioningPanel, and ask only that panel
    /// to re-arrange.
    /// </summary>
    private static void OnPositionPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var element = obj as UIElement;
        if (element is not null)
        {
            // If the element is not hosted in this panel type, no panel is found and the change
            // has no layout effect.
            var panel = DalroVio.Windows.VisualTreeHelper.FindParent<CoordinatedPositioningPanel>(element);
            if (panel is not null)
            {
                panel.InvalidateArrange();
            }
        }
    }
    private static void OnHorizontalRelativeAlignmentPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var element = obj as UIElement;
        if (element is not null)
        {
            var panel = DalroVio.Windows.VisualTreeHelper.FindParent<CoordinatedPositioningPanel>(element);
            if (panel is not null)
            {
                panel.InvalidateArrange();
            }
        }
    }
    private static void OnVerticalRelativeAlignmentPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var element = obj as UIElement;
        if (element is not null)
        {
            var panel = DalroVio.Windows.VisualTreeHelper.FindParent<CoordinatedPositioningPanel>(element);
            if (panel is not null)
            {
                panel.InvalidateArrange();
            }
        }
    }
    #region Coordinate Transform
    private static void OnCoordinateTransformPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        ((CoordinatedPositioningPanel)obj).InvalidateArrange();
    }
    /// <summary>
    /// Replacing null with Transform.Identity keeps the rule that CoordinateTransform is never null
    /// when it is read.
    /// </summary>
    private static object OnCoordinateTransformPropertyCoerced(DependencyObject obj, object value)
    {
        if (value is null)
        {
            return Transform.Identity;
        }
        return value;
    }
    #endregion
    #region Scale Provider
    private static void OnHorizontalScaleProviderPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        ((CoordinatedPositioningPanel)obj).InvalidateArrange();
    }
    private static void OnVerticalScaleProviderPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        ((CoordinatedPositioningPanel)obj).InvalidateArrange();
    }
    #endregion

    /// <summary>
    /// The order matters: scaling happens first, in logical units, and the general transform then
    /// maps the scaled point into panel space.
    /// </summary>
    protected override Size ArrangeOverride(Size arrangeSize)
    {
        foreach (UIElement child in InternalChildren)
        {
            Point scaledPoint = ScaleHelper.Transform(GetPosition(child), HorizontalScaleProvider, VerticalScaleProvider);
            Point transformedPoint = CoordinateTransform.Transform(scaledPoint);
            // The child keeps its DesiredSize from MeasureOverride, so the panel never stretches
            // or clips it to arrangeSize.
            child.Arrange(new Rect(GetFinalPosition(child, transformedPoint), child.DesiredSize));
        }
        // Returning the offered size means the panel takes up all the space it is given, whatever
        // its children's positions.
        return arrangeSize;
    }
    /// <summary>
    /// Turns the transformed anchor point into the child's top-left corner. Example: anchor
    /// (100,50) with a 40x20 child gives (80,40) for Center/Center, (60,30) for Right/Bottom and
    /// (100,50) for Left/Top.
    /// </summary>
    private Point GetFinalPosition(UIElement element, Point position)
    {
        var finalPosition = new Point();
        HorizontalRelativeAlignment horizontalRelativeAlignment = GetHorizontalRelativeAlignment(element);
        VerticalRelativeAlignment verticalRelativeAlignment = GetVerticalRelativeAlignment(element);
        // Any value other than Left or Right falls through to centring.
        if (horizontalRelativeAlignment == HorizontalRelativeAlignment.Left)
        {
            finalPosition.X = position.X;
        }
        else if (horizontalRelativeAlignment == HorizontalRelativeAlignment.Right)
        {
            finalPosition.X = position.X - element.DesiredSize.Width;
        }
        else
        {
            finalPosition.X = position.X - (element.DesiredSize.Width / 2);
        }
        // Any value other than Top or Bottom falls through to centring.
        if (verticalRelativeAlignment == VerticalRelativeAlignment.Top)
        {
            finalPosition.Y = position.Y;
        }
        else if (verticalRelativeAlignment == VerticalRelativeAlignment.Bottom)
        {
            finalPosition.Y = position.Y - element.DesiredSize.Height;
        }
        else
        {
            finalPosition.Y = position.Y - (element.DesiredSize.Height / 2);
        }
        return finalPosition;
    }
    protected override Size MeasureOverride(Size availableSize)
    {
        // Infinite space lets each child report its natural size, since positions are not limited
        // by the panel's bounds.
        var infiniteSize = new Size(double.PositiveInfinity, double.PositiveInfinity);
        foreach (UIElement child in InternalChildren)
        {
            child.Measure(infiniteSize);
        }
        // The base FrameworkElement implementation returns a zero size, so the panel itself asks
        // its parent for no space.
        return base.MeasureOverride(availableSize);
    }
    #endregion
}
#endregion
