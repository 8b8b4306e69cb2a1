/*
 * Shows view models as overlay windows on top of the view of a dialog container found from a root
 * view model. Each public method ends in ShowDialogCore; the simple message box overloads first
 * build their view model with a factory delegate resolved from IoC. The container's
 * DialogsConductor activates the view model, and only when it reports a successful activation is
 * the overlay window built, bound and passed to Overlay.TryShowAsOverlay. A nested conductor, one
 * per dialog, then links the window's Closing and Closed events to the view model's guard and
 * deactivation, so closing either side closes the other.
 */
namespace Armonia.Framework
{
    using Caliburn.Micro;
    using DalroVio.Controls;
    using DalroVio.Controls.Decorators;
    using DalroVio.MVVM;
    using DalroVio.MVVM.Windows;
    using DalroVio.MVVM.Windows.Extensions;
    using DalroVio.MVVM.Windows.MessageBoxes;
    using DalroVio.Windows.Extensions;
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    [Export(typeof(IContextualDialogManager))]
    public class ContextualDialogManager : IContextualDialogManager
    {
        /// <summary>
        /// Attached flag, false by default, that EnsureOverlayWindow sets to true on an
        /// OverlayWindow it creates to wrap a located view that is not itself an overlay window.
        /// </summary>
        private static readonly DependencyProperty IsElementGeneratedProperty = DependencyProperty.RegisterAttached(
            "IsElementGenerated",
            typeof(bool),
            typeof(ContextualDialogManager),
            new PropertyMetadata(false));

        #region Methods

        public void ShowDialog(object rootViewModel, object viewModel, Action<object> callback = null, object context = null)
            => ShowDialogCore(rootViewModel, viewModel, callback, context);

        public void ShowMessageBox(object rootViewModel,
                                   IMessageBox viewModel,
                                   Action<IMessageBox> callback = null,
                                   object context = null)
            => ShowDialogCore(rootViewModel, viewModel, callback, context);

        /// <summary>
        /// The box is built by the CreateMessageBox delegate from IoC. With only the root given, it
        /// has an OK button, an asterisk image and OK as its default result.
        /// </summary>
        public void ShowMessageBox(object rootViewModel,
                                   string message = null,
                                   string title = null,
                                   MessageBoxButton buttons = MessageBoxButton.OK,
                                   MessageBoxImage image = MessageBoxImage.Asterisk,
                                   MessageBoxResult defaultResult = MessageBoxResult.OK,
                                   Action<IMessageBox> callback = null,
                                   object context = null)
            => ShowMessageBox(rootViewModel,
                              IoC.Get<CreateMessageBox>().Invoke(message, title, buttons, image, defaultResult),
                              callback,
                              context);

        public void ShowAdvancedMessageBox(object rootViewModel,
                                           IAdvancedMessageBox viewModel,
                                           Action<IAdvancedMessageBox> callback,
                                           object context)
            => ShowDialogCore(rootViewModel, viewModel, callback, context);

        public void ShowAdvancedMessageBox(object rootViewModel,
                                           string message,
                                           string title,
                                           AdvancedMessageBoxButton buttons,
                                           MessageBoxImage image,
                                           AdvancedMessageBoxResult defaultResult,
                                           Action<IAdvancedMessageBox> callback,
                                           object context)
            => ShowAdvancedMessageBox(rootViewModel,
                              IoC.Get<CreateAdvancedMessageBox>().Invoke(message, title, buttons, image, defaultResult),
                              callback,
                              context);

        private static void ShowDialogCore<T>(object rootViewModel, T viewModel, Action<T> callback = null, object context = null)
        {
            // The root itself is used when it is a container; otherwise the first container among
            // its IChild parents is used, and null ends in the exception below.
            var container = GetDialogsContainer(rootViewModel);

            if (container == null)
            {
                throw new InvalidOperationException(
                    $"Unable to find a proper contextual dialogs container for {viewModel} (root: {rootViewModel})");
            }

            // Declared before it is assigned so that the lambda can refer to itself when it
            // unsubscribes.
            EventHandler<ActivationProcessedEventArgs> handler = null;
            handler = (s, e) =>
            {
                // The conductor raises this event for every item it processes, so activations of
                // other dialogs leave the handler attached and waiting for this one.
                if (!Equals(e.Item, viewModel))
                {
                    return;
                }

                ((IConductor)s).ActivationProcessed -= handler;
                // The handler is already detached here, so a refused activation shows nothing and
                // never invokes the callback.
                if (!e.Success)
                {
                    return;
                }

                Overlay.TryShowAsOverlay(GetRootView(container, null), CreateOverlayContent(viewModel, callback, context), null);
            };

            // Subscribing before ActivateItem means the event is still caught when the conductor
            // processes the activation synchronously inside that call.
            container.DialogsConductor.ActivationProcessed += handler;

            if (container.DialogsConductor is IActivate)
            {
                ((IActivate)container.DialogsConductor).Activate();
            }

            container.DialogsConductor.ActivateItem(viewModel);
        }

        private static UIElement CreateOverlayContent<T>(T viewModel, Action<T> callback = null, object context = null)
        {
            // DownOnly lets the Viewbox shrink a window that is larger than the host area so that
            // it fits, while a smaller window keeps its own size.
            var overlay = new Viewbox
            {
                FocusVisualStyle = null,
                StretchDirection = StretchDirection.DownOnly,
                Child = CreateOverlayWindow(viewModel, callback, context)
            };
            return overlay;
        }

        private static OverlayWindow CreateOverlayWindow<T>(T viewModel, Action<T> callback, object context)
        {
            var overlayWindow = EnsureOverlayWindow(viewModel, ViewLocator.LocateForModel(viewModel, null, context), context);

            var viewModelAsHasDisplayName = viewModel as IHaveDisplayName;
            if (viewModelAsHasDisplayName != null)
            {
                // Binds the window header to the view model's DisplayName property, so the title
                // comes from the view model rather than from the view.
                overlayWindow.SetBinding(HeaderedContentControl.HeaderProperty, viewModel, new PropertyPath("DisplayName"), null, null);
            }

            #pragma warning disable 0168
            // The conductor is not stored anywhere. It stays reachable only through the handlers
            // its constructor attaches to the window and to the view model, and those handlers do
            // all of its work.
            var conductor = new OverlayWindowConductor<T>(viewModel, callback, overlayWindow);
            #pragma warning restore 0168

            return overlayWindow;
        }

        private static OverlayWindow EnsureOverlayWindow(object viewModel, object view, object context)
        {
            var window = view as OverlayWindow;
            if (window == null)
            {
                window = new OverlayWindow
                             {
                                 Content = view
                             };
                window.SetValue(IsElementGeneratedProperty, true);
            }

            // A view that is already an OverlayWindow is a DependencyObject and is bound directly.
            // A null or non-DependencyObject view is bound through the wrapping window instead.
            var dependencyObject = view as DependencyObject;

            if (dependencyObject != null)
            {
                ViewModelBinder.Bind(viewModel, dependencyObject, context);
            }
            else
            {
                ViewModelBinder.Bind(viewModel, window, context);
            }

            return window;
        }

        private static UIElement GetRootView(IContextualDialogContainer rootViewModel, object context)
        {
            if (rootViewModel != null)
            {
                // Prefers the conductor's own view when the conductor is view-aware, and otherwise
                // uses the container's view. The overlay is shown over whichever element results.
                var locator = rootViewModel.DialogsConductor is IViewAware
                                  ? (IViewAware)rootViewModel.DialogsConductor
                                  : rootViewModel;

                var view = locator.GetView(context);

                var frameworkElement = view as UIElement;
                if (frameworkElement != null)
                {
                    return frameworkElement;
                }

                throw new InvalidOperationException($"Unable to retrieve a proper parent view for {rootViewModel} (found {view ?? "null"}, expecting {typeof(UIElement)})");
            }

            // Reached only for a null container, which ShowDialogCore already rules out before
            // showing anything.
            throw new InvalidOperationException($"Unable to retrieve a proper parent view-model for {rootViewModel}");
        }

        private static IContextualDialogContainer GetDialogsContainer(object rootViewModel)
        {
            if (rootViewModel is IContextualDialogContainer)
            {
                return (IContextualDialogContainer)rootViewModel;
            }

            var child = rootViewModel as IChild;
            return child == null ? null : child.FindParents<IContextualDialogContainer>().FirstOrDefault();
        }

        #endregion

        #region Nested type: OverlayWindowConductor

        /// <summary>
        /// Keeps one overlay window and its view model in step for the life of the dialog. Closing
        /// the window deactivates or closes the view model, closing the view model closes the
        /// window, and an IGuardClose view model can veto a close started from the window.
        /// </summary>
        private class OverlayWindowConductor<T>
        {
            private readonly Action<T> m_Callback;

            private readonly OverlayWindow m_View;

            private readonly T m_ViewModel;

            /// <summary>
            /// True while a close has already been approved, so the next OnClosing lets it through
            /// without asking the guard again. OnClosing also resets the flag.
            /// </summary>
            private bool m_IsClosing;

            /// <summary>
            /// Set while OnClosed deactivates the view model, so a Deactivated event raised during
            /// that call does not try to close the window again.
            /// </summary>
            private bool m_IsDeactivatingFromView;

            /// <summary>
            /// Set while OnDeactivated closes the window, so the Closed event it causes does not
            /// deactivate the view model a second time.
            /// </summary>
            private bool m_IsDeactivatingFromViewModel;

            #region Constructors

            public OverlayWindowConductor(T viewModel, Action<T> callback, OverlayWindow view)
            {
                m_ViewModel = viewModel;
                m_View = view;
                m_Callback = callback;

                var asActivate = viewModel as IActivate;
                if (asActivate != null)
                {
                    asActivate.Activate();
                }

                var asDeactivate = viewModel as IDeactivate;
                if (asDeactivate != null)
                {
                    // Both directions are wired only for IDeactivate view models. Without that
                    // interface, closing one side leaves the other alone and the callback is never
                    // invoked.
                    view.Closed += OnClosed;
                    asDeactivate.Deactivated += OnDeactivated;
                }

                var asGuardClose = viewModel as IGuardClose;
                if (asGuardClose != null)
                {
                    view.Closing += OnClosing;
                }
            }

            #endregion

            #region Methods

            private void OnClosed(object sender, EventArgs e)
            {
                m_View.Closed -= OnClosed;
                m_View.Closing -= OnClosing;

                if (m_IsDeactivatingFromViewModel)
                {
                    return;
                }

                // This cast holds because OnClosed is attached only when the view model implements
                // IDeactivate.
                var deactivate = (IDeactivate)m_ViewModel;
                m_IsDeactivatingFromView = true;

                var child = deactivate as IChild;
                // Closing through a parent conductor lets that conductor handle the item as its
                // own. A view model without such a parent is simply deactivated with close set to
                // true.
                if (child != null && child.Parent is IConductor)
                {
                    ((IConductor)child.Parent).CloseItem(child);
                }
                else
                {
                    deactivate.Deactivate(true);
                }

                m_IsDeactivatingFromView = false;
            }

            private void OnDeactivated(object sender, DeactivationEventArgs e)
            {
                // The handler detaches only on a final close. A plain deactivation keeps it
                // listening for a later close.
                if (e.WasClosed)
                {
                    ((IDeactivate)m_ViewModel).Deactivated -= OnDeactivated;
                }

                // For example, when the user closes the window, OnClosed sets
                // m_IsDeactivatingFromView and closes the view model. If Deactivated arrives
                // during that call, this returns early, with no second Close and no callback.
                if (!e.WasClosed || m_IsDeactivatingFromView)
                {
                    return;
                }

                m_IsDeactivatingFromViewModel = true;

                m_IsClosing = true;
                m_View.Close();
                m_IsClosing = false;

                m_IsDeactivatingFromViewModel = false;

                // The callback receives the event sender cast to T, and only when the close
                // started from the view model.
                if (m_Callback != null)
                {
                    m_Callback(((T)sender));
                }
            }

            private void OnClosing(object sender, CancelEventArgs e)
            {
                var guardClose = (IGuardClose)m_ViewModel;
                // The close was started by this conductor after approval, so the guard is not
                // asked again.
                if (m_IsClosing)
                {
                    m_IsClosing = false;
                }
                else
                {
                    bool runningAsync = false;
                    bool shouldEnd = false;

                    // Synchronous example: when CanClose calls back with false before it returns,
                    // runningAsync is still false, so e.Cancel becomes true and the window stays
                    // open. With true, the close goes ahead.
                    guardClose.CanClose(canClose =>
                    {

                        if (runningAsync && canClose)
                        {
                            m_IsClosing = true;
                            m_View.Close();
                        }
                        else
                        {
                            e.Cancel = !canClose;
                        }

                        shouldEnd = true;
                    });

                    if (shouldEnd)
                    {
                        return;
                    }

                    // The answer has not arrived yet, so this close is cancelled for now. A later
                    // answer of true sets m_IsClosing and closes the window again. A later false
                    // leaves the window open, because this close is already cancelled.
                    runningAsync = e.Cancel = true;
                }
            }

            #endregion
        }

        #endregion
    }
}
