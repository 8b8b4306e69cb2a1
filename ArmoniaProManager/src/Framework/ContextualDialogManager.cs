/*
 * Shows view-models as overlay dialogs drawn inside an existing view instead of as separate
 * windows. Every public show call ends in ShowDialogCore, which finds the dialog container,
 * subscribes a one-shot handler to its conductor and activates the view-model there. When the
 * conductor reports that this item was activated successfully, the handler locates and binds the
 * view, wraps it in an OverlayWindow if needed, and shows it scaled inside a Viewbox over the
 * container's view. An OverlayWindowConductor attached to each window keeps the window and the
 * view-model closing together and invokes the caller's callback.
 */
using Caliburn.Micro;
using DalroVio.Controls;
using DalroVio.Controls.Decorators;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.MVVM.Windows.MessageBoxes;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using View = Caliburn.Micro.ViewLocator;
using MessageBox = System.Windows.MessageBox;

namespace ArmoniaProManager.Framework
{
    /// <summary>
    /// Exported to MEF as IContextualDialogManager; apart from the static attached property it
    /// holds no state, and each call builds its own handler and conductor.
    /// </summary>
    [Export(typeof(IContextualDialogManager))]
    public class ContextualDialogManager : IContextualDialogManager
    {
        /// <summary>
        /// The callback receives the view-model once it has been closed, not when it is merely
        /// deactivated.
        /// </summary>
        public void ShowDialog(object rootViewModel, object viewModel, Action<object> callback = null, object context = null)
        {
            ShowDialogCore(rootViewModel, viewModel, callback, context);
        }

        public void ShowMessageBox(object rootViewModel, IMessageBox viewModel, Action<IMessageBox> callback = null, object context = null)
        {
            ShowDialogCore(rootViewModel, viewModel, callback, context);
        }

        public void ShowMessageBox(object rootViewModel, string message = null, string title = null, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Asterisk, MessageBoxResult defaultResult = MessageBoxResult.OK, Action<IMessageBox> callback = null, object context = null)
        {
            // A new message box view-model is built for each call by the CreateMessageBox factory
            // resolved from IoC, then shown through the same path as a custom one.
            ShowMessageBox(rootViewModel, IoC.Get<CreateMessageBox>()(message, title, buttons, image, defaultResult), callback, context);
        }

        /// <summary>
        /// Attached flag, false by default, set to true on OverlayWindows that this class creates
        /// to wrap a view that was not itself an OverlayWindow.
        /// </summary>
        private static readonly DependencyProperty IsElementGeneratedProperty = DependencyProperty.RegisterAttached("IsElementGenerated", typeof(bool), typeof(ContextualDialogManager), new PropertyMetadata(false, null));

        private void ShowDialogCore<T>(object rootViewModel, T viewModel, Action<T> callback = null, object context = null)
        {
            var container = GetDialogsContainer(rootViewModel);
            // The lookup failing throws before any event handler is attached, so a failed call
            // leaves the conductor untouched.
            if (container == null) { throw new InvalidOperationException(string.Format("Unable to find a proper contextual dialogs container for {0} (root: {1})", viewModel, rootViewModel)); }
            // Declared as null first so the lambda can refer to itself and unsubscribe.
            EventHandler<ActivationProcessedEventArgs> handler = null;
            handler = (s, e) =>
            {
                // The conductor reports activations of all its items, so only the one for this
                // view-model is handled.
                if (object.Equals(e.Item, viewModel))
                {
                    ((IConductor)s).ActivationProcessed -= handler;
                    if (!e.Success) { return; }
                    Overlay.TryShowAsOverlay(GetRootView(container, context), CreateOverlayContent(viewModel, callback, context));
                }
            };

            // Subscribing before ActivateItem ensures the event is caught even if activation
            // completes and raises it during that call.
            container.DialogsConductor.ActivationProcessed += handler;
            // The conductor itself is activated first so it is active when the item is handed to
            // it.
            if (container.DialogsConductor is IActivate) { ((IActivate)container.DialogsConductor).Activate(); }
            container.DialogsConductor.ActivateItem(viewModel);
        }

        private UIElement CreateOverlayContent<T>(T viewModel, Action<T> callback = null, object context = null)
        {
            // DownOnly lets the Viewbox shrink the dialog to fit the container but never enlarge
            // it; a null FocusVisualStyle removes the focus rectangle around the wrapper.
            return new Viewbox { FocusVisualStyle = null, StretchDirection = StretchDirection.DownOnly, Child = CreateOverlayWindow(viewModel, callback, context) };
        }

        private OverlayWindow CreateOverlayWindow<T>(T viewModel, Action<T> callback, object context)
        {
            var view = View.LocateForModel(viewModel, null, context);
            // If the located view is already an OverlayWindow it is used as is; otherwise it
            // becomes the content of a new one.
            var window = EnsureOverlayWindow(viewModel, view);

            ViewModelBinder.Bind(viewModel, view, context);
            // The conductor instance is not stored; it stays alive only through the event handlers
            // it subscribes to on the view and view-model.
            new OverlayWindowConductor<T>(viewModel, callback, window);
            return window;
        }


        private OverlayWindow EnsureOverlayWindow(object viewModel, object view)
        {
            var window = view as OverlayWindow;
            if (window == null) { window = new OverlayWindow() { Content = view }; window.SetValue(IsElementGeneratedProperty, true); }
            return window;
        }

        /// <summary>
        /// Despite the parameter name, this receives the dialog container; its conductor's view is
        /// preferred when the conductor is view-aware, otherwise the container's own view is used.
        /// </summary>
        private UIElement GetRootView(IContextualDialogContainer rootViewModel, object context)
        {
            string message;
            if (rootViewModel != null)
            {
                var view = (rootViewModel.DialogsConductor is IViewAware ? (IViewAware)rootViewModel.DialogsConductor : rootViewModel).GetView(context);
                if (view is UIElement) { return (UIElement)view; }
                message = string.Format("Unable to retrieve a proper parent view for {0} (found {1}, expecting {2})", rootViewModel, view ?? "null", typeof(UIElement));
            }
            else
            {
                message = string.Format("Unable to retrieve a proper parent view-model for {0}", rootViewModel);
            }
            throw new InvalidOperationException(message);
        }

        private IContextualDialogContainer GetDialogsContainer(object rootViewModel)
        {
            // The root itself is used when it is a container; otherwise, for a child, the first
            // container FindParents yields, and null in any other case.
            if (rootViewModel is IContextualDialogContainer) { return (IContextualDialogContainer)rootViewModel; }
            if (rootViewModel is IChild) { return ((IChild)rootViewModel).FindParents<IContextualDialogContainer>().FirstOrDefault(); }
            return null;
        }

        public void ShowAdvancedMessageBox(object rootViewModel, string message = null, string title = null, AdvancedMessageBoxButton buttons = AdvancedMessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Asterisk, AdvancedMessageBoxResult defaultResult = AdvancedMessageBoxResult.None, Action<IAdvancedMessageBox> callback = null, object context = null)
        {
            throw new NotSupportedException();
        }

        public void ShowAdvancedMessageBox(object rootViewModel, IAdvancedMessageBox viewModel, Action<IAdvancedMessageBox> callback = null, object context = null)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Couples one overlay window with its view-model in both directions: closing the window
        /// closes the view-model through its parent conductor, and closing the view-model closes
        /// the window. The three flags stop each side's close from triggering the other again.
        /// </summary>
        private class OverlayWindowConductor<T>
        {
            private readonly Action<T> m_Callback;
            private readonly OverlayWindow m_View;
            private readonly T m_ViewModel;

            private bool m_IsClosing;
            private bool m_IsDeactivatingFromView;
            private bool m_IsDeactivatingFromViewModel;

            public OverlayWindowConductor(T viewModel, Action<T> callback, OverlayWindow view)
            {
                m_ViewModel = viewModel;
                m_View = view;
                m_Callback = callback;

                // Handlers are attached only for what the view-model supports: Closed and
                // Deactivated for IDeactivate, Closing for IGuardClose.
                var screen = viewModel as IActivate;
                if (screen != null) { screen.Activate(); }
                var deactivate = viewModel as IDeactivate;
                if (deactivate != null) { view.Closed += OnClosed; deactivate.Deactivated += OnDeactivated; }
                if (viewModel is IGuardClose) { view.Closing += OnClosing; }
            }

            private void OnClosed(object sender, EventArgs e)
            {
                m_View.Closed -= OnClosed;
                m_View.Closing -= OnClosing;
                // When the close started from the view-model, it is already being closed, so it is
                // not closed again.
                if (m_IsDeactivatingFromViewModel) { return; }

                var deactivate = (IDeactivate)m_ViewModel;
                m_IsDeactivatingFromView = true;
                // Setting the flag around CloseItem lets OnDeactivated, raised during that call,
                // skip closing the already closed window. A view-model with no conductor parent is
                // not closed here.
                if (deactivate is IChild && ((IChild)deactivate).Parent is IConductor) { ((IConductor)((IChild)deactivate).Parent).CloseItem(deactivate); }
                m_IsDeactivatingFromView = false;
            }
            private void OnDeactivated(object sender, DeactivationEventArgs e)
            {
                // A plain deactivation without closing keeps the overlay open and the handler
                // attached.
                if (!e.WasClosed) { return; }
                ((IDeactivate)m_ViewModel).Deactivated -= OnDeactivated;
                if (!m_IsDeactivatingFromView)
                {
                    // Both flags are set while the window closes: one makes OnClosed return early,
                    // the other makes OnClosing skip the guard check already passed.
                    m_IsDeactivatingFromViewModel = true;
                    m_IsClosing = true;
                    m_View.Close();
                    m_IsClosing = false;
                    m_IsDeactivatingFromViewModel = false;
                }
                // Runs for closes started from either side, after the window has closed.
                if (m_Callback != null) { m_Callback((T)sender); }
            }

            private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
            {
                var conductor = (IGuardClose)m_ViewModel;
                // A close already approved by the guard passes; the flag is cleared for the next
                // attempt.
                if (m_IsClosing) { m_IsClosing = false; return; }
                var runningAsync = false;
                var shouldEnd = false;
                // CanClose may answer at once or later. At once: runningAsync is still false, so
                // e.Cancel is set from the answer and shouldEnd returns. Later: this close is
                // cancelled first and runningAsync set; a later true sets m_IsClosing and calls
                // Close again, which then passes; a later false leaves the window open.
                conductor.CanClose((canClose) =>
                {
                    if (runningAsync && canClose) { m_IsClosing = true; m_View.Close(); } else { e.Cancel = !canClose; }
                    shouldEnd = true;
                });
                if (shouldEnd) { return; }
                e.Cancel = runningAsync = true;
            }
        }
    }
}
