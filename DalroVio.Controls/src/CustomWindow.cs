/*
 * Provides a window type with a Header property whose content joins the window's logical tree. The
 * window attaches two message hooks, WindowResizeHelper.Hook and MouseTiltHelper.Hook, once its
 * native handle exists, and removes them only when closing is not cancelled. CustomWindowTitleBar
 * is a content presenter bound to a CustomWindow: a double-click toggles between maximized and
 * normal, and pressing the button drags the window.
 */
using DalroVio.Windows;
using DalroVio.Windows.Extensions;
using System;
using System.ComponentModel;
using System.Windows;

namespace DalroVio.Controls;

public class CustomWindow : Window
{
    #region Static constructors

    static CustomWindow()
    {
        // just tell WPF what the default theme is.
        HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(CustomWindow), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnHeaderChanged)));
        // Overriding the default style key makes WPF look up the theme style keyed by CustomWindow
        // instead of the one for Window.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomWindow),
            new FrameworkPropertyMetadata(typeof(CustomWindow)));

    }

    #endregion

    /// <summary>
    /// Header Identifiyer
    /// </summary>
    public static readonly DependencyProperty HeaderProperty;
    /// <summary>
    /// Gets or sets the Header of the window.
    /// </summary>
    [Bindable(true), Category("Content"), Localizability(LocalizationCategory.Label)]
    public object Header
    {
        get { return GetValue(HeaderProperty); }
        set { SetValue(HeaderProperty, value); }
    }

    private static void OnHeaderChanged(DependencyObject d,
         DependencyPropertyChangedEventArgs e)
    {
        ((CustomWindow)d).OnHeaderChanged(e.OldValue, e.NewValue);
    }

    /// <summary>
    /// Other Closing handlers run inside base.OnClosing and may cancel, so the hooks are removed
    /// only after that result is known.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
        base.OnClosing(e);
        if (!e.Cancel)
        {
            this.RemoveHook(WindowResizeHelper.Hook);
            this.RemoveHook(Events.MouseTilt.MouseTiltHelper.Hook);
        }
    }

    /// <summary>
    /// Reset the logical parent of the Header when the Header is set or changed.
    /// </summary>
    /// <param name="oldHeader">Old header to remove from logical tree</param>
    /// <param name="newHeader">New header to add to logical tree</param>
    protected virtual void OnHeaderChanged(object oldHeader, object newHeader)
    {
        // Removing the old header before adding the new one keeps exactly the current Header as a
        // logical child of the window.
        RemoveLogicalChild(oldHeader);
        AddLogicalChild(newHeader);
    }


    /// <summary>
    /// OnSourceInitialized runs after the native window handle is created, and the hooks need that
    /// handle.
    /// </summary>
    protected override void OnSourceInitialized(EventArgs e)
    {
        base.OnSourceInitialized(e);
        this.AddHook(WindowResizeHelper.Hook);
        this.AddHook(Events.MouseTilt.MouseTiltHelper.Hook);
    }
}

/// <summary>
/// Window must be set, usually by the template, for the mouse handling below to do anything.
/// </summary>
public class CustomWindowTitleBar : System.Windows.Controls.ContentPresenter
{
    #region CONNECTIONS

    public static readonly DependencyProperty WindowProperty = DependencyProperty.Register("Window", typeof(CustomWindow), typeof(CustomWindowTitleBar), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(onWindowChanged)));

    public CustomWindow Window
    {
        get { return (CustomWindow)GetValue(WindowProperty); }
        set { SetValue(WindowProperty, value); }
    }

    private static void onWindowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }
    #endregion

    protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
    {
        base.OnMouseLeftButtonDown(e);

        var window = Window;
        // Without an owning window there is nothing to maximize or drag, so the click is ignored
        // after base handling.
        if (window is null) return;

        // double-click
        if (e.ClickCount == 2)
        {
            // The second click of a double-click toggles the state: Maximized becomes Normal, and
            // any other state becomes Maximized.
            window.WindowState = (window.WindowState == WindowState.Maximized)
                                ? WindowState.Normal
                                : WindowState.Maximized;
        }
        // drag
        else if (e.ButtonState == System.Windows.Input.MouseButtonState.Pressed)
        {
            // DragMove requires the left button to be down, which the ButtonState check ensures.
            // It runs a modal move loop until the button is released.
            window.DragMove();
        }
    }
}
