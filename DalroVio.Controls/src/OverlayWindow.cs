/*
 * Hosts content as an overlay with a header and an optional close button taken from the control
 * template, and closes itself through Close. The template's close button is found in
 * OnApplyTemplate and watched through ClickWeakEventManager, so a click arrives in
 * ReceiveWeakEvent and calls Close; the Enter key also calls Close when the close button is
 * visible. Close can first ask for confirmation through a message box resolved from IoC. It then
 * raises Closing, runs CloseCommand and asks Overlay to hide the adorner, raising Closed only when
 * hiding succeeds. The m_IsClosing and m_IsClosed flags guard against nested calls and repeated
 * closes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Caliburn.Micro;
using DalroVio.Controls.Decorators;
using DalroVio.Controls.Events.ButtonBase;
using DalroVio.MVVM.Windows.MessageBoxes;

namespace DalroVio.Controls;

/// <summary>
/// A window that opens as an overlay
/// </summary>
[TemplatePart(Name = OverlayWindow.CLOSE_BUTTON_TEMPLATE_PART, Type = typeof(ButtonBase))]
public class OverlayWindow : HeaderedContentControl, System.Windows.IWeakEventListener
{
    /// <summary>
    /// Name the template must give its ButtonBase for the close button to be wired up; a template
    /// without it has no click handling.
    /// </summary>
    private const string CLOSE_BUTTON_TEMPLATE_PART = "PART_CloseButton";

    public static readonly DependencyProperty IsCloseButtonVisibleProperty =
        DependencyProperty.Register("IsCloseButtonVisible",
            typeof(bool),
            typeof(OverlayWindow),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// When true, a non-forced Close first shows a Yes/No warning built from CloseWarningText and
    /// CloseWarningTitle.
    /// </summary>
    public static readonly DependencyProperty IsCloseWarningEnabledProperty =
        DependencyProperty.Register("IsCloseWarningEnabled",
            typeof(bool),
            typeof(OverlayWindow),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty CloseWarningTextProperty =
        DependencyProperty.Register("CloseWarningText",
            typeof(string),
            typeof(OverlayWindow),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty CloseWarningTitleProperty =
        DependencyProperty.Register("CloseWarningTitle",
            typeof(string),
            typeof(OverlayWindow),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// Executed with a null parameter during Close, only after Closing was not cancelled, an
    /// adorner was found and CanExecute(null) returned true.
    /// </summary>
    public static readonly DependencyProperty CloseCommandProperty =
        DependencyProperty.Register("CloseCommand",
                typeof(System.Windows.Input.ICommand),
                typeof(OverlayWindow),
                new PropertyMetadata(null));

    /// <summary>
    /// Weak reference to the template's close button, kept so OnTemplateChanged can unsubscribe
    /// from it; it does not keep the button alive.
    /// </summary>
    private WeakReference? m_CloseButtonReference;
    /// <summary>
    /// Set once the adorner has been hidden; every later Close returns at once.
    /// </summary>
    private bool m_IsClosed;
    /// <summary>
    /// True while Close raises Closing and hides the overlay, so a Close called from a Closing
    /// handler or from CloseCommand skips the closing steps instead of recursing.
    /// </summary>
    private bool m_IsClosing;

    static OverlayWindow() =>
        DefaultStyleKeyProperty.OverrideMetadata(typeof(OverlayWindow), new FrameworkPropertyMetadata(typeof(OverlayWindow)));

    public OverlayWindow() =>
        Loaded += OnLoaded;

    public event EventHandler<CancelEventArgs>? Closing;

    public event EventHandler<EventArgs>? Closed;

    public bool IsCloseButtonVisible
    {
        get => (bool)GetValue(IsCloseButtonVisibleProperty);
        set => SetValue(IsCloseButtonVisibleProperty, value);
    }

    public bool IsCloseWarningEnabled
    {
        get => (bool)GetValue(IsCloseWarningEnabledProperty);

        set => SetValue(IsCloseWarningEnabledProperty, value);
    }

    public string CloseWarningText
    {
        get => (string)GetValue(CloseWarningTextProperty);
        set => SetValue(CloseWarningTextProperty, value);
    }

    public string CloseWarningTitle
    {
        get => (string)GetValue(CloseWarningTitleProperty);
        set => SetValue(CloseWarningTitleProperty, value);
    }

    public System.Windows.Input.ICommand? CloseCommand
    {
        get => (System.Windows.Input.ICommand)GetValue(CloseCommandProperty);
        set => SetValue(CloseCommandProperty, value);
    }

    /// <summary>
    /// Event handler of a weak event
    /// </summary>
    bool System.Windows.IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
    {
        // Only Click notifications from ClickWeakEventManager are handled; any other manager type
        // is reported as not handled by returning false.
        if (managerType == typeof(ClickWeakEventManager))
        {
            OnCloseButtonClick(sender, (RoutedEventArgs)e);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Forces the focus of the overlay when it is loaded onto the keyboard
    /// </summary>
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Keyboard focus lets OnKeyDown receive the Enter key without the user first clicking into
        // the overlay.
        Keyboard.Focus(this);
        e.Handled = true;
    }

    /// <summary>
    /// Close the window with the enter key
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);

        // We don't manage any special behaviors for any controls
        if (!e.Handled)
        {
            // Enter closes only when the close button is shown, so an overlay with a hidden close
            // button cannot be dismissed this way; a key already handled by a child control does
            // not reach this check.
            if (IsCloseButtonVisible && e.Key == Key.Enter)
            {
                Close();
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// Initializes the close button when the template is applied
    /// </summary>
    public override void OnApplyTemplate()
    {
        // Always call the base first
        base.OnApplyTemplate();

        // A missing part, or one that is not a ButtonBase, leaves the close button unwired.
        if (Template.FindName(OverlayWindow.CLOSE_BUTTON_TEMPLATE_PART, this)
            is ButtonBase closeButton)
        {
            m_CloseButtonReference = new WeakReference(closeButton);
            StartListenToClickEvent(closeButton);
        }
    }

    /// <inheritdoc />
    protected override void OnTemplateChanged(ControlTemplate oldTemplate, ControlTemplate newTemplate)
    {
        // Before the old template is replaced, the listener is removed from its close button; if
        // the button was already collected, the stale reference stays until the new template's
        // button overwrites it.
        if (m_CloseButtonReference != null)
        {
            if (m_CloseButtonReference.Target is ButtonBase closeButton)
            {
                StopListenToClickEvent(closeButton);
                m_CloseButtonReference = null;
            }
        }

        base.OnTemplateChanged(oldTemplate, newTemplate);
    }

    /// <summary>
    /// Closes the overlay window
    /// </summary>
    public void Close(bool force = false)
    {
        if (m_IsClosed)
        {
            return;
        }

        // Stays true unless the user answers No; force skips the warning entirely.
        bool canCloseWindow = true;
        if (!force && IsCloseWarningEnabled)
        {
            var advMessageBox = IoC.Get<DalroVio.MVVM.Windows.ShowAdvancedMessageBox>();
            AdvancedMessageBoxResult res = advMessageBox(
                this.CloseWarningText,
                this.CloseWarningTitle,
                AdvancedMessageBoxButton.YesNo,
                System.Windows.MessageBoxImage.Warning);

            // Only Yes and No are mapped; any other result leaves canCloseWindow true.
            switch (res)
            {
                case AdvancedMessageBoxResult.Yes:
                    canCloseWindow = true;
                    break;
                case AdvancedMessageBoxResult.No:
                    canCloseWindow = false;
                    break;
            }
        }

        // The confirmation above runs before this guard, so a nested Close can still show the
        // warning even though it then skips the closing steps.
        if (!m_IsClosing)
        {
            m_IsClosing = true;
            CancelEventArgs args = new();
            OnClosing(args);
            // force overrides a cancelled Closing; otherwise both Closing and the warning must
            // allow closing. Example: a Closing handler sets Cancel = true with force false, so
            // nothing else runs and m_IsClosed stays false.
            if (force || (!args.Cancel && canCloseWindow))
            {
                System.WeakReference<OverlayAdorner>? overlayAdorner = Overlay.GetAdorner(this);
                // Without a live adorner from Overlay.GetAdorner, neither CloseCommand nor hiding
                // runs.
                if (overlayAdorner != null && overlayAdorner.TryGetTarget(out OverlayAdorner? adorner))
                {
                    if (this.CloseCommand != null)
                    {
                        if (this.CloseCommand.CanExecute(null))
                        {
                            this.CloseCommand.Execute(null);
                        }
                    }
                    // Closed is raised and the window marked closed only when TryHideOverlay
                    // returns true; on false a later Close can try again, running CloseCommand
                    // again as well.
                    if (Overlay.TryHideOverlay(adorner) == true)
                    {
                        OnClosed(EventArgs.Empty);
                        m_IsClosed = true;
                    }
                }
            }
            // Reset on each path that entered the guard, including a cancelled or unsuccessful
            // close.
            m_IsClosing = false;
        }
    }

    /// <summary>
    /// Raises the <see cref="OverlayWindow.Closing"/> event
    /// </summary>
    /// <param name="args"><see cref="CancelEventArgs"/> that contains the event data</param>
    protected virtual void OnClosing(CancelEventArgs args) =>
        Closing?.Invoke(this, args);

    /// <summary>
    /// Raises the <see cref="OverlayWindow.Closed"/> event
    /// </summary>
    /// <param name="args"><see cref="EventArgs"/> that contains the event data</param>
    protected virtual void OnClosed(EventArgs args) =>
        Closed?.Invoke(this, EventArgs.Empty);

    /// <summary>
    /// Called when the close button of the overlay window is clicked
    /// </summary>
    private void OnCloseButtonClick(object sender, RoutedEventArgs e)
    {
        this.Close();
        e.Handled = true;
    }

    /// <summary>
    /// Starts listening to the close button <see cref="System.Windows.Controls.Primitives.ButtonBase.ClickEvent"/>
    /// </summary>
    private void StartListenToClickEvent(ButtonBase source)
    {
        // Removing first keeps the listener from being registered twice on the same button when
        // the template is applied again.
        StopListenToClickEvent(source);
        ClickWeakEventManager.AddListener(source, this);
    }

    /// <summary>
    /// Stops listening to the close button <see cref="System.Windows.Controls.Primitives.ButtonBase.ClickEvent"/>
    /// </summary>
    private void StopListenToClickEvent(ButtonBase source) =>
        ClickWeakEventManager.RemoveListener(source, this);
}
