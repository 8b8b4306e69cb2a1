/*
 * Dialog-style control built on TextBox that exposes a title, an image, and the captions, colours
 * and margins of a confirm button and a cancel button as dependency properties for its default
 * style to lay out. The public Confirm and Cancel methods turn calls into the bubbling routed
 * events ConfirmPressed and CancelPressed, raised from the popup itself, so handlers on the popup
 * or on any ancestor receive them. The class never raises these events on its own; whatever the
 * template or the caller wires to Confirm and Cancel decides when they fire. Every property is
 * registered as two-way by default.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DalroVio.Controls;

/// <summary>
/// Inheriting TextBox keeps Text and the text editing behaviour available to the template alongside
/// the popup properties.
/// </summary>
public class InnerPopup : TextBox
{
    /// <summary>
    /// Null by default; BindsTwoWayByDefault means a binding written without a Mode pushes edits
    /// back to its source.
    /// </summary>
    public static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register(nameof(Title),
                                    typeof(string),
                                    typeof(InnerPopup),
                                    new FrameworkPropertyMetadata(null,
                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// Null by default, so there is no picture until a brush is set or bound.
    /// </summary>
    public static readonly DependencyProperty ImageProperty =
        DependencyProperty.Register(nameof(Image),
                                    typeof(Brush),
                                    typeof(InnerPopup),
                                    new FrameworkPropertyMetadata(null,
                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// The caption defaults to the literal Confirm until the property is set or bound.
    /// </summary>
    public static readonly DependencyProperty ConfirmButtonTextProperty =
        DependencyProperty.Register(nameof(ConfirmButtonText),
                                    typeof(string),
                                    typeof(InnerPopup),
                                    new FrameworkPropertyMetadata("Confirm",
                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// The default is a single empty VisualBrush, created once when the property is registered and
    /// shared as the default by every InnerPopup that does not set its own brush; with no Visual it
    /// paints nothing.
    /// </summary>
    public static readonly DependencyProperty ConfirmButtonBackgroundColorProperty =
        DependencyProperty.Register(nameof(ConfirmButtonBackgroundColor),
                                    typeof(Brush),
                                    typeof(InnerPopup),
                                    new FrameworkPropertyMetadata(new VisualBrush(),
                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// Same shared empty VisualBrush default as the confirm background.
    /// </summary>
    public static readonly DependencyProperty ConfirmButtonBorderBrushProperty =
        DependencyProperty.Register(nameof(ConfirmButtonBorderBrush),
                                    typeof(Brush),
                                    typeof(InnerPopup),
                                    new FrameworkPropertyMetadata(new VisualBrush(),
                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// Same shared empty VisualBrush default as the other button brushes.
    /// </summary>
    public static readonly DependencyProperty CancelButtonBorderBrushProperty =
        DependencyProperty.Register(nameof(CancelButtonBorderBrush),
                                    typeof(Brush),
                                    typeof(InnerPopup),
                                    new FrameworkPropertyMetadata(new VisualBrush(),
                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// The caption defaults to the literal Cancel.
    /// </summary>
    public static readonly DependencyProperty CancelButtonTextProperty =
        DependencyProperty.Register(nameof(CancelButtonText),
                                    typeof(string),
                                    typeof(InnerPopup),
                                    new FrameworkPropertyMetadata("Cancel",
                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// Same shared empty VisualBrush default as the confirm background.
    /// </summary>
    public static readonly DependencyProperty CancelButtonBackgroundColorProperty =
        DependencyProperty.Register(nameof(CancelButtonBackgroundColor),
                                    typeof(Brush),
                                    typeof(InnerPopup),
                                    new FrameworkPropertyMetadata(new VisualBrush(),
                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// Starts false; whether the cancel button appears depends on how the template uses this value.
    /// </summary>
    public static readonly DependencyProperty ShowCancelButtonProperty =
        DependencyProperty.Register(nameof(ShowCancelButton),
                                    typeof(bool),
                                    typeof(InnerPopup),
                                    new FrameworkPropertyMetadata(false,
                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
    public Brush Image
    {
        get => (Brush)GetValue(ImageProperty);
        set => SetValue(ImageProperty, value);
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string ConfirmButtonText
    {
        get => (string)GetValue(ConfirmButtonTextProperty);
        set => SetValue(ConfirmButtonTextProperty, value);
    }

    public Brush ConfirmButtonBackgroundColor
    {
        get => (Brush)GetValue(ConfirmButtonBackgroundColorProperty);
        set => SetValue(ConfirmButtonBackgroundColorProperty, value);
    }

    public Brush ConfirmButtonBorderBrush
    {
        get => (Brush)GetValue(ConfirmButtonBorderBrushProperty);
        set => SetValue(ConfirmButtonBorderBrushProperty, value);
    }

    public Brush CancelButtonBorderBrush
    {
        get => (Brush)GetValue(CancelButtonBorderBrushProperty);
        set => SetValue(CancelButtonBorderBrushProperty, value);
    }

    public string CancelButtonText
    {
        get => (string)GetValue(CancelButtonTextProperty);
        set => SetValue(CancelButtonTextProperty, value);
    }

    public Brush CancelButtonBackgroundColor
    {
        get => (Brush)GetValue(CancelButtonBackgroundColorProperty);
        set => SetValue(CancelButtonBackgroundColorProperty, value);
    }

    public bool ShowCancelButton
    {
        get => (bool)GetValue(ShowCancelButtonProperty);
        set => SetValue(ShowCancelButtonProperty, value);
    }

    #region ConfirmPressed
    /// <summary>
    /// Bubble routing lets a handler on a parent window or container catch the press from any
    /// InnerPopup inside it.
    /// </summary>
    public static readonly RoutedEvent ConfirmPressedEvent =
        EventManager.RegisterRoutedEvent("ConfirmPressed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(InnerPopup));
    public event RoutedEventHandler ConfirmPressed
    {
        add { AddHandler(ConfirmPressedEvent, value); }
        remove { RemoveHandler(ConfirmPressedEvent, value); }
    }
    #endregion
    #region CancelPressed
    /// <summary>
    /// Registered the same way as ConfirmPressed, so both presses travel the same route.
    /// </summary>
    public static readonly RoutedEvent CancelPressedEvent =
        EventManager.RegisterRoutedEvent("CancelPressed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(InnerPopup));
    public event RoutedEventHandler CancelPressed
    {
        add { AddHandler(CancelPressedEvent, value); }
        remove { RemoveHandler(CancelPressedEvent, value); }
    }
    #endregion
    /// <summary>
    /// Builds fresh args tagged with the confirm event and raises them from this element, so the
    /// bubbling starts at the popup.
    /// </summary>
    private void raiseConfirmPressedEvent()
    {
        RoutedEventArgs newEventArgs = new RoutedEventArgs(InnerPopup.ConfirmPressedEvent);
        RaiseEvent(newEventArgs);
    }
    private void raiseCancelPressedEvent()
    {
        RoutedEventArgs newEventArgs = new RoutedEventArgs(InnerPopup.CancelPressedEvent);
        RaiseEvent(newEventArgs);
    }
    /// <summary>
    /// The only public way to raise ConfirmPressed; nothing else in the class calls it, so the
    /// template or the host code must invoke it.
    /// </summary>
    public void Confirm()
    {
        raiseConfirmPressedEvent();
    }
    /// <summary>
    /// Counterpart of Confirm for CancelPressed, likewise never called from inside the class.
    /// </summary>
    public void Cancel()
    {
        raiseCancelPressedEvent();
    }
    /// <summary>
    /// Width and height each default to 150 device-independent units.
    /// </summary>
    public static readonly DependencyProperty ImageWidthProperty =
        DependencyProperty.Register(nameof(ImageWidth),
                                    typeof(double),
                                    typeof(InnerPopup),
                                    new FrameworkPropertyMetadata(150.0,
                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public static readonly DependencyProperty ImageHeightProperty =
        DependencyProperty.Register(nameof(ImageHeight),
                                    typeof(double),
                                    typeof(InnerPopup),
                                    new FrameworkPropertyMetadata(150.0,
                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// No margin around the image by default.
    /// </summary>
    public static readonly DependencyProperty ImageMarginProperty =
        DependencyProperty.Register(nameof(ImageMargin),
                                    typeof(Thickness),
                                    typeof(InnerPopup),
                                    new FrameworkPropertyMetadata(new Thickness(0),
                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
    /// <summary>
    /// The confirm margin is 10 left, 10 top, 15 right and 10 bottom, and the cancel margin mirrors
    /// it with 15 on the left, so with the confirm button placed just left of the cancel button the
    /// gap between them is 15 + 15 = 30.
    /// </summary>
    public static readonly DependencyProperty ConfirmButtonMarginProperty =
        DependencyProperty.Register(nameof(ConfirmButtonMargin),
                                    typeof(Thickness),
                                    typeof(InnerPopup),
                                    new FrameworkPropertyMetadata(new Thickness(10, 10, 15, 10),
                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
    public static readonly DependencyProperty CancelButtonMarginProperty =
        DependencyProperty.Register(nameof(CancelButtonMargin),
                                    typeof(Thickness),
                                    typeof(InnerPopup),
                                    new FrameworkPropertyMetadata(new Thickness(15, 10, 10, 10),
                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
    /// <summary>
    /// The header text gets 10 above and 30 below by default, with no side margin.
    /// </summary>
    public static readonly DependencyProperty HeaderTextMarginProperty =
        DependencyProperty.Register(nameof(HeaderTextMargin),
                                    typeof(Thickness),
                                    typeof(InnerPopup),
                                    new FrameworkPropertyMetadata(new Thickness(0, 10, 0, 30),
                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public double ImageWidth
    {
        get => (double)GetValue(ImageWidthProperty);
        set => SetValue(ImageWidthProperty, value);
    }

    public double ImageHeight
    {
        get => (double)GetValue(ImageHeightProperty);
        set => SetValue(ImageHeightProperty, value);
    }

    public Thickness ImageMargin
    {
        get => (Thickness)GetValue(ImageMarginProperty);
        set => SetValue(ImageMarginProperty, value);
    }

    public Thickness ConfirmButtonMargin
    {
        get => (Thickness)GetValue(ConfirmButtonMarginProperty);
        set => SetValue(ConfirmButtonMarginProperty, value);
    }

    public Thickness CancelButtonMargin
    {
        get => (Thickness)GetValue(CancelButtonMarginProperty);
        set => SetValue(CancelButtonMarginProperty, value);
    }

    public Thickness HeaderTextMargin
    {
        get => (Thickness)GetValue(HeaderTextMarginProperty);
        set => SetValue(HeaderTextMarginProperty, value);
    }
    /// <summary>
    /// Ties the default style key to InnerPopup, so the theme style for this type replaces the
    /// TextBox look.
    /// </summary>
    static InnerPopup()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(InnerPopup), new FrameworkPropertyMetadata(typeof(InnerPopup)));
    }
}
