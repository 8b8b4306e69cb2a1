/*
 * Window whose default style supplies a header, a footer, a header and footer background and a
 * close button, and whose close button closes the window through a weak click subscription. Each
 * time a template is applied, OnApplyTemplate looks up PART_CloseButton and, if it is a button,
 * registers the click handler and keeps the returned token. When the template changes,
 * OnTemplateChanged deregisters that subscription before the new template is applied, so the old
 * button stops closing the window. The handler is static and receives the window as its first
 * argument.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DalroVio.Controls.Events;
using ButtonBase = System.Windows.Controls.Primitives.ButtonBase;

namespace DalroVio.Controls;

public class InteractionWindow : Window
{
    public static readonly DependencyProperty CloseButtonVisibilityProperty =
        DependencyProperty.Register(nameof(CloseButtonVisibility), typeof(Visibility), typeof(InteractionWindow), new PropertyMetadata(Visibility.Visible));
    public Visibility CloseButtonVisibility
    {
        get => (Visibility)GetValue(CloseButtonVisibilityProperty);
        set => SetValue(CloseButtonVisibilityProperty, value);
    }
    public static readonly DependencyProperty FooterProperty = DependencyProperty.Register(nameof(Footer), typeof(object), typeof(InteractionWindow), new PropertyMetadata(null));

    [Bindable(true), Category("Content"), Localizability(LocalizationCategory.Label)]
    public object Footer
    {
        get => GetValue(FooterProperty);
        set => SetValue(FooterProperty, value);
    }

    /// <summary>
    /// The default brush is LightGray.
    /// </summary>
    public static readonly DependencyProperty HeaderFooterBackgroundProperty = DependencyProperty.Register(nameof(HeaderFooterBackground), typeof(Brush), typeof(InteractionWindow), new PropertyMetadata(Brushes.LightGray));
    public Brush HeaderFooterBackground
    {
        get => (Brush)GetValue(HeaderFooterBackgroundProperty);
        set => SetValue(HeaderFooterBackgroundProperty, value);
    }
    public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(object), typeof(InteractionWindow), new PropertyMetadata(null));

    [Bindable(true), Category("Content"), Localizability(LocalizationCategory.Label)]
    public object Header
    {
        get => GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    /// <summary>
    /// Null until a template with a PART_CloseButton button is applied; if a later template has no
    /// such part, the field keeps the token of the earlier, already deregistered subscription.
    /// </summary>
    private WeakEventHandlerToken? m_closeButtonClickEventToken;

    static InteractionWindow()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(InteractionWindow), new FrameworkPropertyMetadata(typeof(InteractionWindow)));
    }

    /// <summary>
    /// Being static, the delegate refers to no instance, and the window to close arrives as me.
    /// </summary>
    private static void OnCloseButtonClicked(InteractionWindow me, object sender, RoutedEventArgs args)
    {
        me.Close();
    }

    protected override void OnTemplateChanged(ControlTemplate? oldTemplate, ControlTemplate? newTemplate)
    {
        // Deregistering before the base call unhooks the old template's button before its
        // replacement is wired up.
        m_closeButtonClickEventToken?.Deregister();
        base.OnTemplateChanged(oldTemplate, newTemplate);
    }

    public override void OnApplyTemplate()
    {
        // A template with no PART_CloseButton, or with something other than a ButtonBase under
        // that name, gets no close handling.
        if (GetTemplateChild("PART_CloseButton") is ButtonBase closeButton)
        {
            m_closeButtonClickEventToken = Events.ButtonBase.ClickWeakEventHandler.Register<InteractionWindow>(closeButton, this, OnCloseButtonClicked, true);
        }

        base.OnApplyTemplate();
    }
}
