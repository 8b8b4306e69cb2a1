/*
 * Lets a tool be attached to and detached from a DesignerBox, storing a tool-built state on the
 * box in the read-only attached State property. A box that is already loaded is attached at once;
 * otherwise the tool subscribes weakly to the box's Loaded event and attaches when it fires.
 * Attach sets State before calling OnAttachedTo, and detach clears it before calling
 * OnDetachedFrom. Weak events that reach the tool are routed by the type of the manager that
 * delivered them.
 */
namespace DalroVio.Controls.Designer
{
    using DalroVio.Controls.Events.FrameworkElement;
    using System;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Building block class for procedures of the designer box primary control.
    /// </summary>
    public abstract class DesignerBoxTool : DependencyObject, IWeakEventListener
    {
        /// <summary>
        /// Called when the tool is to be attached to a <see cref="DesignerBox"/> control.
        /// </summary>
        protected abstract void OnAttachedTo(DesignerBox designerBox);

        /// <summary>
        /// Called when the tool is to be detached from a <see cref="DesignerBox"/> control.
        /// </summary>
        protected abstract void OnDetachedFrom(DesignerBox designerBox);

        /// <summary>
        /// Gets the <see cref="StateProperty"/> for a <see cref="DesignerBox"/>.
        /// </summary>
        /// <param name="designerBox"></param>
        /// <returns></returns>
        [AttachedPropertyBrowsableForType(typeof(DesignerBox))]
        public static DesignerBoxToolState GetState(DesignerBox designerBox)
        {
            // Returns null until an attach has run on this box, and null again after DetachFrom
            // clears it.
            return (DesignerBoxToolState)designerBox.GetValue(StateProperty);
        }

        /// <summary>
        /// Sets the <see cref="StateProperty"/> of a <see cref="DesignerBox"/>.
        /// </summary>
        /// <param name="designerBox"></param>
        /// <param name="value"></param>
        private static void SetState(DesignerBox designerBox, DesignerBoxToolState value)
        {
            // Must go through the private key because the property is registered read-only, so
            // outside code can read State but never set it.
            designerBox.SetValue(StatePropertyKey, value);
        }

        /// <summary>
        /// Forwards to a virtual method so derived tools can handle their own weak events and pass
        /// the rest to this base class.
        /// </summary>
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            return OnReceiveWeakEvent(managerType, sender, e);
        }

        internal void _AttachTo(DesignerBox designerBox)
        {
            if (designerBox.IsLoaded)
            {
                AttachTo(designerBox);
            }
            else
            {
                // The attach is deferred here, and the listener removes itself when Loaded fires.
                StartListenToLoadedEventToAttach(designerBox);
            }
        }

        private void AttachOnDesignerBoxLoaded(object sender, RoutedEventArgs e)
        {
            var designerBox = (DesignerBox)sender;

            // Unsubscribing first means a later Loaded on the same box, for example after it is
            // reloaded, does not attach the tool a second time.
            StopListenToLoadedEventToAttach(designerBox);

            AttachTo(designerBox);
        }

        private void AttachTo(DesignerBox designerBox)
        {
            // The state is set before the hook runs, so OnAttachedTo can already read it through
            // GetState.
            SetState(designerBox, CreateState());

            OnAttachedTo(designerBox);
        }

        private DesignerBoxToolState CreateState()
        {
            var state = OnCreateState();
            // A null state, or one whose Tool is another instance, is rejected before SetState
            // runs, so a throw here leaves the box's State unchanged.
            if (state == null)
            {
                throw new InvalidOperationException("The OnCreateState function must return a not-null state");
            }
            if (state.Tool != this)
            {
                throw new InvalidOperationException("The OnCreateState function must return a state whose tool is the same as the one creating it...");
            }
            return state;
        }

        /// <summary>
        /// Called when the state must be created.
        /// </summary>
        protected virtual DesignerBoxToolState OnCreateState()
        {
            // Derived tools may override this to supply their own state, but it must still report
            // this tool as its Tool.
            return new DesignerBoxToolState(this);
        }

        internal void _DetachFrom(DesignerBox designerBox)
        {
            // A detach before the box has loaded cancels the pending attach.
            StopListenToLoadedEventToAttach(designerBox);
            // This runs whether or not the box has loaded. If the attach was still pending,
            // OnDetachedFrom is called without an earlier OnAttachedTo, so overrides must handle
            // that case.
            DetachFrom(designerBox);
        }

        private void DetachOnDesignerBoxLoaded(object sender, RoutedEventArgs e)
        {
            var designerBox = (DesignerBox)sender;

            StopListenToLoadedEventToDetach(designerBox);

            DetachFrom(designerBox);
        }

        private void DetachFrom(DesignerBox designerBox)
        {
            // This mirrors the order in AttachTo: the state is already gone when OnDetachedFrom
            // runs.
            SetState(designerBox, null);

            OnDetachedFrom(designerBox);
        }

        /// <summary>
        /// Receives a weak event and handle it if it is one of its own.
        /// </summary>
        /// <param name="managerType"></param>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual bool OnReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // The attach and detach subscriptions both listen to the Loaded event, so the manager
            // type is what tells them apart. Returning false reports an event this class did not
            // handle.
            if (managerType == typeof(AttachOnLoadedWeakEventManager))
            {
                AttachOnDesignerBoxLoaded(sender, (RoutedEventArgs)e);
                return true;
            }
            else if (managerType == typeof(DetachOnLoadedWeakEventManager))
            {
                DetachOnDesignerBoxLoaded(sender, (RoutedEventArgs)e);
                return true;
            }
            else
            {
                return false;
            }
        }

        private void StartListenToLoadedEventToAttach(DesignerBox source)
        {
            // Removing the listener first keeps repeated calls for the same box from leaving two
            // registrations.
            StopListenToLoadedEventToAttach(source);

            AttachOnLoadedWeakEventManager.AddListener(source, this);
        }

        private void StopListenToLoadedEventToAttach(DesignerBox source)
        {
            AttachOnLoadedWeakEventManager.RemoveListener(source, this);
        }

        private void StartListenToLoadedEventToDetach(DesignerBox source)
        {
            StopListenToLoadedEventToDetach(source);

            DetachOnLoadedWeakEventManager.AddListener(source, this);
        }

        private void StopListenToLoadedEventToDetach(DesignerBox source)
        {
            DetachOnLoadedWeakEventManager.RemoveListener(source, this);
        }

        private class AttachOnLoadedWeakEventManager : LoadedWeakEventManager
        {
            /// <summary>
            /// The new keyword hides the base CurrentManager, so listeners go to this subclass's
            /// own instance and its list stays separate from the detach manager's list.
            /// </summary>
            public static new AttachOnLoadedWeakEventManager CurrentManager
            {
                get
                {
                    // WeakEventManager keeps one manager per type. The first access creates and
                    // registers it, and later accesses reuse that instance.
                    var manager = (AttachOnLoadedWeakEventManager)WeakEventManager.GetCurrentManager(typeof(AttachOnLoadedWeakEventManager));
                    if (manager == null)
                    {
                        WeakEventManager.SetCurrentManager(typeof(AttachOnLoadedWeakEventManager), manager = new AttachOnLoadedWeakEventManager());
                    }
                    return manager;
                }
            }

            public static void AddListener(DesignerBox source, IWeakEventListener listener)
            {
                CurrentManager.ProtectedAddListener(source, listener);
            }

            public static void RemoveListener(DesignerBox source, IWeakEventListener listener)
            {
                CurrentManager.ProtectedRemoveListener(source, listener);
            }
        }

        private class DetachOnLoadedWeakEventManager : LoadedWeakEventManager
        {
            public static new DetachOnLoadedWeakEventManager CurrentManager
            {
                get
                {
                    // This uses the same lazy per-type registration as the attach manager, but
                    // under its own type key.
                    var manager = (DetachOnLoadedWeakEventManager)WeakEventManager.GetCurrentManager(typeof(DetachOnLoadedWeakEventManager));
                    if (manager == null)
                    {
                        WeakEventManager.SetCurrentManager(typeof(DetachOnLoadedWeakEventManager), manager = new DetachOnLoadedWeakEventManager());
                    }
                    return manager;
                }
            }

            public static void AddListener(DesignerBox source, IWeakEventListener listener)
            {
                CurrentManager.ProtectedAddListener(source, listener);
            }

            public static void RemoveListener(DesignerBox source, IWeakEventListener listener)
            {
                CurrentManager.ProtectedRemoveListener(source, listener);
            }
        }

        /// <summary>
        /// The property is registered once on DesignerBoxTool, so every tool writes the same State
        /// slot on a given box, and attaching a second tool replaces the first tool's state. The
        /// default value is null.
        /// </summary>
        private static readonly DependencyPropertyKey StatePropertyKey = DependencyProperty.RegisterAttachedReadOnly("State", typeof(DesignerBoxToolState), typeof(DesignerBoxTool), new UIPropertyMetadata(null));

        /// <summary>
        /// A <see cref="DependencyProperty"/> that contains the state of the tool for this designer.
        /// </summary>
        public static readonly DependencyProperty StateProperty = StatePropertyKey.DependencyProperty;
    }
}
