/*
 * Pairs a byte-array editable state with the remote state it inherits, without any encode or
 * decode step. Values assigned to the editable, raw and constructor states are copied into fresh
 * arrays, so the component keeps its own buffers. Setting EditableState records the raw bytes,
 * coerces them, notifies listeners and recomputes Synchronization. Remote updates recompute it and
 * raise Synchronized or Desynchronized. Synchronization compares array contents, whereas change
 * detection on assignment compares array references.
 */
using System.Collections.Generic;
using System;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Mathematics;

namespace DalroVio.Entities.Components.Base
{
    public class RemoteableComponentByteArray : RemoteComponentByteArray, IRemoteableComponent<byte[]?>
    {
        #region IEditableComponent implementation

        #region Fields

        /// <summary>
        /// m_EditableState may be null. RawEditableState holds an empty array in place of null once
        /// it has been set through SetRawEditableState.
        /// </summary>
        protected byte[]? m_EditableState;
        private bool m_IsRemotelyLocked;

        public StateSynchronization Synchronization { get; protected set; }

        public virtual byte[]? EditableState
        {
            get { return m_EditableState; }
            set { SetEditableState(value, true); }
        }

        object? IEditableComponent.RawEditableState => RawEditableState;
        public byte[]? RawEditableState { get; protected set; }

        object? IEditableComponent.EditableState
        {
            get { return EditableState; }
            // Tried in order: an actual byte array, then null, then a conversion through
            // TryConvertTo. Any other type throws.
            set
            {
                if (value is byte[] vt)
                    EditableState = vt;
                else if (value == null)
                {
                    EditableState = null;
                }
                else if (ObjectExtensions.TryConvertTo(value, out byte[]? parsed))
                {
                    EditableState = parsed;
                }
                else
                    throw new InvalidOperationException("Type '" + value.GetType() + "' is not a valid editable state type (should have been '" + typeof(byte[]) + "'");
            }
        }

        #endregion Fields

        #region Events

        public event EventHandler<EventArgs>? Desynchronized;

        public event EventHandler<EventArgs>? Synchronized;

        #endregion Events

        #region Constructors

        /// <summary>
        /// A null default becomes an empty array. The editable and raw states each get their own
        /// copy, so changing one array does not affect the other.
        /// </summary>
        public RemoteableComponentByteArray(IComponentContainer container, IStateDetails<byte[]?> stateDetails) : base(container, stateDetails)
        {
            var value = ((byte[])Convert.ChangeType(stateDetails.Default ?? Array.Empty<byte>(), typeof(byte[])!));
            var buffer = new byte[value.Length];
            value.CopyTo(buffer, 0);
            m_EditableState = (byte[])Convert.ChangeType(buffer, typeof(byte[])!);

            buffer = new byte[value.Length];
            value.CopyTo(buffer, 0);
            this.RawEditableState = (byte[])Convert.ChangeType(buffer, typeof(byte[])!);
        }

        #endregion Constructors

        /// <summary>
        /// StateDetails and its Coercer are assumed non-null. The return values of the changing
        /// notifications are ignored, so listeners cannot cancel here.
        /// </summary>
        protected bool SetEditableState(byte[]? value, bool fireEvent)
        {
            bool changed = false;

            SetRawEditableState(value);

            value = StateDetails!.Coercer.Coerce(value, this);

            // Arrays compare by reference here, and m_EditableState always holds a private copy.
            // Any non-null assignment therefore counts as a change and raises events.
            if (!EqualityComparer<byte[]>.Default.Equals(m_EditableState, value))
            {
                var oldValue = m_EditableState;
                if (fireEvent)
                {
                    OnPropertyChanging<byte[]>(nameof(State), oldValue, value);
                    OnPropertyChanging<byte[]>(nameof(EditableState), oldValue, value);
                }

                // Null is kept as null here, unlike the raw state, where it becomes an empty
                // array.
                if (value == null)
                {
                    m_EditableState = null;
                }
                else
                {
                    // The caller's array is copied into a fresh buffer, so the caller's later
                    // writes do not alter the stored state.
                    var value_bytearray = (byte[])Convert.ChangeType(value, typeof(byte[])!);
                    var buffer = new byte[value_bytearray!.Length];
                    value_bytearray.CopyTo(buffer, 0);
                    m_EditableState = (byte[])Convert.ChangeType(buffer, typeof(byte[])!);
                }

                if (fireEvent)
                {
                    OnPropertyChanged<byte[]>(nameof(State), oldValue, value);
                    OnPropertyChanged<byte[]>(nameof(EditableState), oldValue, value);
                }

                changed = true;
            }

            // Runs on every call, changed or not, and yields Synchronized or Updating.
            CheckSynchronizationAfterEditableStateChange();

            return changed;
        }

        /// <summary>
        /// The changing notification can veto this update. After a null has been replaced by an
        /// empty array, the changed event reports that empty array as the new value.
        /// </summary>
        private bool SetRawEditableState(byte[]? value)
        {
            if (!EqualityComparer<byte[]>.Default.Equals(RawEditableState, value))
            {
                var oldValue = RawEditableState;
                if (!OnPropertyChanging(nameof(RawEditableState), oldValue!, value!))
                {
                    return false;
                }

                value ??= Array.Empty<byte>();
                var value_bytearray = (byte[])Convert.ChangeType(value, typeof(byte[])!);
                var buffer = new byte[value_bytearray!.Length];
                value_bytearray.CopyTo(buffer, 0);
                RawEditableState = (byte[])Convert.ChangeType(buffer, typeof(byte[])!);

                OnPropertyChanged(nameof(RawEditableState), oldValue!, value!);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Acts only when the remote state is valid and NotSynchronized. It re-raises the
        /// EditableState change without storing anything.
        /// </summary>
        protected virtual void OnRequestSynchronize()
        {
            if (IsRemoteStateValid && Synchronization == StateSynchronization.NotSynchronized)
            {
                OnPropertyChanged<byte[]>(nameof(EditableState), m_EditableState, m_EditableState);
            }
        }

        /// <summary>
        /// Re-applies the raw bytes through the setter so the new details' coercer takes effect.
        /// </summary>
        protected override void OnStateDetailsChanged(IStateDetails<byte[]>? oldValue, IStateDetails<byte[]>? newValue)
        {
            base.OnStateDetailsChanged(oldValue, newValue);
            ReEvaluateEditableState();
        }

        protected virtual void OnRequestSynchronize(byte[] value)
        {
            if (IsRemoteStateValid && Synchronization == StateSynchronization.NotSynchronized)
            {
                OnPropertyChanged<byte[]>(nameof(EditableState), m_EditableState, value);
            }
        }

        protected virtual StateSynchronization CheckSynchronizationAfterEditableStateChange()
        {
            SetSynchronization(AreStateEquals(m_EditableState, RemoteState) ? StateSynchronization.Synchronized : StateSynchronization.Updating);

            return Synchronization;
        }

        /// <summary>
        /// A mismatch after a remote update gives NotSynchronized, whereas a mismatch after a local
        /// edit gives Updating.
        /// </summary>
        protected virtual StateSynchronization CheckSynchronizationAfterRemoteStateChange()
        {
            SetSynchronization(AreStateEquals(m_EditableState, RemoteState) ? StateSynchronization.Synchronized : StateSynchronization.NotSynchronized);

            return Synchronization;
        }

        /// <summary>
        /// Same contract as in the generic class. Events fire on every call while the state is
        /// Synchronized or NotSynchronized, and none fire while it is Updating.
        /// </summary>
        public virtual bool SetSynchronization(StateSynchronization value)
        {
            var changed = false;
            
            if (Synchronization != value)
            {
                var oldValue = Synchronization;
                OnPropertyChanging<StateSynchronization>(nameof(Synchronization), oldValue, value);
                Synchronization = value;
                OnPropertyChanged<StateSynchronization>(nameof(Synchronization), oldValue, value);
                changed = true;
            }

            var synchronized = Synchronized;
            var desynchronized = Desynchronized;
            if (synchronized != null && Synchronization == StateSynchronization.Synchronized)
            {
                synchronized(this, EventArgs.Empty);
            }
            else if (desynchronized != null && Synchronization == StateSynchronization.NotSynchronized)
            {
                desynchronized(this, EventArgs.Empty);
            }

            return changed;
        }

        /// <summary>
        /// Two arrays compare by content, so {1, 2} against a separate {1, 2} is equal. Two nulls
        /// are equal, and a null against an array is not.
        /// </summary>
        protected virtual bool AreStateEquals(byte[]? state1, byte[]? state2)
        {
            return (state1, state2) switch
            {
                (byte[] bytes1, byte[] bytes2) => bytes1.AsSpan().SequenceEqual(bytes2),
                _ => EqualityComparer<byte[]>.Default.Equals(state1, state2)
            };
        }

        protected override bool SetRemoteState(byte[]? value)
        {
            bool changed = base.SetRemoteState(value);
            CheckSynchronizationAfterRemoteStateChange();
            return changed;
        }

        /// <summary>
        /// A restricted component assigns Synchronized directly instead of going through
        /// SetSynchronization. No property notification or Synchronized event is raised.
        /// </summary>
        public void RequestSynchronize(byte[] value)
        {
            if (this.IsRestricted())
            {
                Synchronization = StateSynchronization.Synchronized;
            }
            else
            {
                OnRequestSynchronize(value);
            }
        }

        /// <summary>
        /// Copies the raw bytes into a fresh buffer and assigns them through the setter, so
        /// coercion and notifications run again.
        /// </summary>
        public virtual void ReEvaluateEditableState()
        {
            var value = (byte[])Convert.ChangeType(RawEditableState, typeof(byte[])!);
            var buffer = new byte[value.Length];
            value.CopyTo(buffer, 0);
            EditableState = (byte[])Convert.ChangeType(buffer, typeof(byte[])!);
        }

        void IRemoteableComponent.RequestSynchronize()
        {
            if (this.IsRestricted())
            {
                Synchronization = StateSynchronization.Synchronized;
            }
            else
            {
                OnRequestSynchronize();
            }
        }

        void IRemoteableComponent.RequestSynchronize(object? value)
        {
            // Casts the object to a byte array, so a value of any other type throws
            // InvalidCastException.
            RequestSynchronize((byte[]?)value!);
        }

        protected override void OnRemoteStateChanging(byte[]? oldValue, byte[]? newValue)
        {
        }

        protected override void OnRemoteStateChanged(byte[]? oldValue, byte[]? newValue)
        {
        }

        #endregion IEditableComponent implementation

        public bool IsRemotelyLocked()
        {
            return m_IsRemotelyLocked;
        }

        public void SetRemotelyLocked(bool value)
        {
            m_IsRemotelyLocked = value;
        }

        public virtual void OnSynchronizingFromRemote()
        {
        }
    }
}
