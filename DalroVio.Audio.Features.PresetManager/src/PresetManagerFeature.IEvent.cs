/*
 * Holds the class's three events and its property-change raiser. Each event's add and remove
 * accessors update a private delegate field with an atomic compare-exchange instead of a lock.
 * OnPropertyChanged reads m_PropertyChanged, which the PropertyChanged accessors maintain. The
 * raise helpers for the other two events read their fields the same way.
 */
namespace DalroVio.Audio.Features.PresetManager
{
    using global::DalroVio.Audio.Windows;
    using global::DalroVio.Audio.Entities.Features;
    using System.ComponentModel;

    public partial class PresetManagerFeature : Feature, INotifyPropertyChanged
    {
        /// <summary>
        /// Event accessors use a compare-exchange loop. If another thread replaced the delegate
        /// between the read and the exchange, the loop combines again against the newer value, so
        /// no subscription is lost.
        /// </summary>
        public event OnWrongUnlockingPasswordEventDelegate OnWrongUnlockingPasswordEvent
        {
            add
            {
                OnWrongUnlockingPasswordEventDelegate oldHandler;
                // The field is read once here. On a retry, the loop uses the value CompareExchange
                // returned rather than reading the field again.
                OnWrongUnlockingPasswordEventDelegate currHandler = m_OnWrongUnlockingPasswordEvent;
                do
                {
                    oldHandler = currHandler;
                    // Combine builds a new delegate and never changes the old invocation list, so
                    // a raiser holding an earlier copy still calls a consistent list. When
                    // oldHandler is null, the result is value itself.
                    OnWrongUnlockingPasswordEventDelegate newHandler = (OnWrongUnlockingPasswordEventDelegate)System.Delegate.Combine(oldHandler, value);
                    // The field is set to newHandler only if it still equals oldHandler. Either
                    // way the call returns the value it found, so a match means the write went
                    // through and the loop ends.
                    currHandler = System.Threading.Interlocked.CompareExchange<OnWrongUnlockingPasswordEventDelegate>(ref m_OnWrongUnlockingPasswordEvent, newHandler, oldHandler);
                } while (currHandler != oldHandler);
            }
            remove
            {
                OnWrongUnlockingPasswordEventDelegate oldHandler;
                OnWrongUnlockingPasswordEventDelegate currHandler = m_OnWrongUnlockingPasswordEvent;
                do
                {
                    oldHandler = currHandler;
                    // Remove drops the last occurrence of value. If value was never added, it
                    // returns oldHandler unchanged and the exchange simply stores the same list.
                    // Removing the only handler leaves null.
                    OnWrongUnlockingPasswordEventDelegate newHandler = (OnWrongUnlockingPasswordEventDelegate)System.Delegate.Remove(oldHandler, value);
                    currHandler = System.Threading.Interlocked.CompareExchange<OnWrongUnlockingPasswordEventDelegate>(ref m_OnWrongUnlockingPasswordEvent, newHandler, oldHandler);
                } while (currHandler != oldHandler);
            }
        }

        public event OnErrorOccurredEventDelegate OnErrorOccurredEvent
        {
            add
            {
                OnErrorOccurredEventDelegate oldHandler;
                OnErrorOccurredEventDelegate currHandler = m_OnErrorOccurredEvent;
                do
                {
                    oldHandler = currHandler;
                    // The same loop as above, applied to the error event's field.
                    OnErrorOccurredEventDelegate newHandler = (OnErrorOccurredEventDelegate)System.Delegate.Combine(oldHandler, value);
                    currHandler = System.Threading.Interlocked.CompareExchange<OnErrorOccurredEventDelegate>(ref m_OnErrorOccurredEvent, newHandler, oldHandler);
                } while (currHandler != oldHandler);
            }
            remove
            {
                OnErrorOccurredEventDelegate oldHandler;
                OnErrorOccurredEventDelegate currHandler = m_OnErrorOccurredEvent;
                do
                {
                    oldHandler = currHandler;
                    OnErrorOccurredEventDelegate newHandler = (OnErrorOccurredEventDelegate)System.Delegate.Remove(oldHandler, value);
                    currHandler = System.Threading.Interlocked.CompareExchange<OnErrorOccurredEventDelegate>(ref m_OnErrorOccurredEvent, newHandler, oldHandler);
                } while (currHandler != oldHandler);
            }
        }

        /// <summary>
        /// When raised with the device only, id takes the default "0". Per-slot callers pass the
        /// 1-based slot number or a speaker name instead.
        /// </summary>
        public delegate void OnWrongUnlockingPasswordEventDelegate(IFeatureable device, string id = "0");

        /// <summary>
        /// The message comes first and the device second, the reverse of the wrong-password
        /// delegate's order.
        /// </summary>
        public delegate void OnErrorOccurredEventDelegate(string message, IFeatureable device);
        
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler currHandler = m_PropertyChanged;
                do
                {
                    oldHandler = currHandler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)System.Delegate.Combine(oldHandler, value);
                    // PropertyChanged uses the same lock-free pattern, so bindings can subscribe
                    // and unsubscribe from any thread.
                    currHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref m_PropertyChanged, newHandler, oldHandler);
                } while (currHandler != oldHandler);
            }
            remove
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler currHandler = m_PropertyChanged;
                do
                {
                    oldHandler = currHandler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)System.Delegate.Remove(oldHandler, value);
                    currHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref m_PropertyChanged, newHandler, oldHandler);
                } while (currHandler != oldHandler);
            }
        }

        /// <summary>
        /// The handler is copied to a local first, so a concurrent unsubscribe cannot null it
        /// between the check and the call.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = m_PropertyChanged;
            // Handlers run synchronously on the calling thread, in subscription order, so each
            // setter returns only after every listener has finished.
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
