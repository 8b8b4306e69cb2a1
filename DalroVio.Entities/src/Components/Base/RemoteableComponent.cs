/*
 * Keeps a component's local editable state next to the remote state it inherits, tracks whether
 * the two agree, and converts values between an encoded and a decoded form. The editable and
 * remote states are stored encoded. DecodedEditableState and DecodedRemoteState read through
 * DoDecode, while writing a decoded value or calling UpdateRemoteState goes through DoEncode
 * first. Setting EditableState records the raw value, coerces it, may replace it with the default
 * depending on restriction info, raises changing and changed notifications, and recomputes
 * Synchronization against RemoteState. Remote state changes also recompute Synchronization and
 * raise Synchronized or Desynchronized.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.Generic;
using DalroVio.Mathematics;
using static DalroVio.Mathematics.ConversionHelper;
using DalroVio.Security;
using DalroVio.Utilities;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace DalroVio.Entities.Components.Base
{
    public class RemoteableComponent<T> : RemoteComponent<T>, IRemoteableComponent<T>, IEncodableComponent<T>, IEncodableEditableComponent, IEncodableRemoteComponent, IAccessManagedObject
    {
        /// <summary>
        /// Called directly by DoEncode and DoDecode, so both delegates must stay non-null after
        /// construction. The constructor sets identity functions, and callers may replace them here
        /// or through the encodable interfaces.
        /// </summary>
        public ConversionFunction<T> EncodeValue;
        public ConversionFunction<T> DecodeValue;

        /// <summary>
        /// Reading decodes the stored encoded value. Writing encodes first and then goes through
        /// the EditableState setter, so coercion, notifications and the synchronization check all
        /// still apply.
        /// </summary>
        public T DecodedEditableState { get => DoDecode(EditableState); set => EditableState = DoEncode(value); }

        public T DecodedRemoteState => DoDecode(RemoteState);

        public string DefaultControlTextPropertyName { get; set; }

        /// <summary>
        /// When m_Description is null, falls back to the localized text for the property named in
        /// DefaultControlTextPropertyName.
        /// </summary>
        public string ControlText => m_Description ?? GetNullValueText(DefaultControlTextPropertyName);

        public IBlock? Parent => Container as IBlock;

        private int m_GlobalIndex = 0;
        private bool m_IsEnabled = true;

        public int GlobalIndex
        {
            get => m_GlobalIndex;
            // Notifications fire only on a real change. GlobalIndexForUser is raised with both
            // values shifted by one (moving from 0 to 3 reports 1 to 4), and then the
            // OnGlobalIndexChanged hook runs.
            set
            {
                var old = m_GlobalIndex;
                m_GlobalIndex = value;
                if (old != m_GlobalIndex)
                {
                    OnPropertyChanged(nameof(GlobalIndex), old, m_GlobalIndex);
                    OnPropertyChanged(nameof(GlobalIndexForUser), old + 1, m_GlobalIndex + 1);
                    OnGlobalIndexChanged();
                }
            }
        }

        protected virtual void OnGlobalIndexChanged()
        {
        }

        public int GlobalIndexForUser => GlobalIndex + 1;

        public bool IsEnabled
        {
            get => m_IsEnabled;
            set
            {
                var old = m_IsEnabled;
                m_IsEnabled = value;
                if (m_IsEnabled != old)
                {
                    OnPropertyChanged(nameof(IsEnabled), old, m_IsEnabled);
                }
            }
        }

        protected virtual T BeforeEncoding(T decodedValue)
        {
            return decodedValue;
        }

        /// <summary>
        /// BeforeEncoding adjusts the decoded input, EncodeValue converts it, and AfterEncoding
        /// receives both the adjusted input and the encoded result so a subclass can correct the
        /// output.
        /// </summary>
        private T DoEncode(T decodedValue)
        {
            var value = decodedValue;
            value = BeforeEncoding(value);
            T encodedValue = EncodeValue(value);
            encodedValue = AfterEncoding(value, encodedValue);
            return encodedValue;
        }

        protected virtual T AfterEncoding(T decodedValue, T encodedValue)
        {
            return encodedValue;
        }

        /// <summary>
        /// The state reported to the base class is the local editable value, not RemoteState.
        /// </summary>
        protected override T GetState()
        {
            return EditableState;
        }

        protected virtual T BeforeDecoding(T encodedValue)
        {
            return encodedValue;
        }

        /// <summary>
        /// Reverse pipeline of DoEncode. AfterDecoding receives the value as already changed by
        /// BeforeDecoding, not the original argument.
        /// </summary>
        protected T DoDecode(T encodedValue)
        {
            var value = encodedValue;
            value = BeforeDecoding(value);
            T decodedValue = DecodeValue(value);
            decodedValue = AfterDecoding(value, decodedValue);
            return decodedValue;
        }

        protected virtual T AfterDecoding(T encodedValue, T decodedValue)
        {
            return decodedValue;
        }

        /// <summary>
        /// After the base notification, a change to EditableState or RemoteState also raises the
        /// matching decoded property. Old and new are both the current decoded value, because the
        /// previous encoded value is not kept here.
        /// </summary>
        protected override void OnPropertyChanged<TProperty>(string propertyName, TProperty oldValue, TProperty newValue)
        {
            base.OnPropertyChanged(propertyName, oldValue, newValue);

            if (propertyName == nameof(EditableState))
            {
                OnPropertyChanged(nameof(DecodedEditableState), DecodedEditableState, DecodedEditableState);
            }

            if (propertyName == nameof(RemoteState))
            {
                OnPropertyChanged(nameof(DecodedRemoteState), DecodedRemoteState, DecodedRemoteState);
            }
        }

        /// <summary>
        /// Callers pass a decoded value. It is encoded before the base stores it, so RemoteState
        /// stays in encoded form.
        /// </summary>
        public override bool UpdateRemoteState(T value)
        {
            return base.UpdateRemoteState(DoEncode(value));
        }

        public string GetLocalizedText(string property)
        {
            return GetNullValueText(property);
        }

        private T DefaultEncodeValue(T value)
        {
            return value;
        }

        /// <summary>
        /// MemberNotNull lets nullable analysis treat both delegates as assigned after this call,
        /// which the constructor relies on.
        /// </summary>
        [MemberNotNull(nameof(EncodeValue), nameof(DecodeValue))]
        public void ResetEncDecToDefault()
        {
            EncodeValue = DefaultEncodeValue;
            DecodeValue = DefaultDecodeValue;
        }

        private T DefaultDecodeValue(T value)
        {
            return value;
        }

        #region IEditableComponent implementation

        #region Fields

        /// <summary>
        /// m_EditableState is the coerced value in effect, while RawEditableState keeps what was
        /// last assigned before coercion. m_modificationManager stays null when it cannot be
        /// resolved, and then edits are not reported as modifications.
        /// </summary>
        protected T m_EditableState;
        private bool m_IsRemotelyLocked;
        protected IModificationManager? m_modificationManager;

        public StateSynchronization Synchronization { get; protected set; }

        public virtual T EditableState
        {
            get => m_EditableState;
            set => SetEditableState(value, true);
        }

        object IEditableComponent.RawEditableState => RawEditableState;
        public T RawEditableState { get; protected set; }

        object IEditableComponent.EditableState
        {
            get => EditableState;
            // Tried in order: exact type, then null (stored as default(T)), then a conversion
            // through TryConvertTo. Anything else throws.
            set
            {
                if (value is T)
                {
                    EditableState = (T)value;
                }
                else if (value == null)
                {
                    EditableState = default;
                }
                else if (ObjectExtensions.TryConvertTo(value, out T? state))
                {
                    EditableState = state;
                }
                else
                {
                    throw new InvalidOperationException("Type '" + value.GetType() + "' is not a valid editable state type (should have been '" + typeof(T) + "'");
                }
            }
        }

        public string AclObjectId { get => ObjectDescription; }

        /// <summary>
        /// Uses the descriptor's name when both StateDetails and its Descriptor exist, otherwise
        /// Name. It also serves as the ACL object id.
        /// </summary>
        public string ObjectDescription { get => StateDetails?.Descriptor == null ? Name : StateDetails.Descriptor.Name; }

        public IAccessManagedObject? AclParent { get => Container as IAccessManagedObject; }

        /// <summary>
        /// Editable only when the access check grants the write right for this object.
        /// </summary>
        public bool IsEditable { get => this.Check((int)AccessManager.AccessRightsEnum.Write); }

        #endregion Fields

        #region Events

        public event EventHandler<EventArgs>? Desynchronized;

        public event EventHandler<EventArgs>? Synchronized;

        #endregion Events

        #region Constructors

        public RemoteableComponent(IComponentContainer container, IStateDetails<T> stateDetails) : this(container, stateDetails, "")
        {
        }

        /// <summary>
        /// Any exception while resolving IModificationManager leaves it null. The encoders are
        /// installed before anything can decode. A null stateDetails leaves both editable states at
        /// default(T).
        /// </summary>
        public RemoteableComponent(IComponentContainer container, IStateDetails<T> stateDetails, string name) : base(container, stateDetails, name)
        {
            try { m_modificationManager = PIoC.Get<IModificationManager>(); }
            catch (Exception) { m_modificationManager = null; }

            ResetEncDecToDefault();

            if (stateDetails != null)
            {
                m_EditableState = stateDetails.Default;
                RawEditableState = m_EditableState;
            }

            Description = ObjectDescription;
        }

        /// <summary>
        /// Registers the synchronize-on-change condition only when one is supplied.
        /// </summary>
        public RemoteableComponent(IComponentContainer container, IStateDetails<T> stateDetails, Func<bool>? conditionForSynchronizeOnEditableStateChanging, string name) : this(container, stateDetails, name)
        {
            if (conditionForSynchronizeOnEditableStateChanging != null)
            {
                this.RequestSynchronizeOnEditableStateChanging(conditionForSynchronizeOnEditableStateChanging);
            }
        }

        #endregion Constructors

        /// <summary>
        /// A restricted component sends the StateDetails default instead of the given value, and
        /// does nothing when there are no StateDetails. OnRequestSynchronize(T) decodes whatever is
        /// sent.
        /// </summary>
        public void RequestSynchronize(T value)
        {
            var syncValue = value;
            if (this.IsRestricted())
            {
                var details = StateDetails;
                if (details == null)
                {
                    return;
                }

                syncValue = details.Default;
            }

            OnRequestSynchronize(syncValue);
        }

        /// <summary>
        /// Re-runs the full setter pipeline on the raw value, so a new coercer or default takes
        /// effect. OnStateDetailsChanged depends on this.
        /// </summary>
        public virtual void ReEvaluateEditableState()
        {
            EditableState = RawEditableState;
        }

        /// <summary>
        /// A restricted component with no StateDetails does nothing.
        /// </summary>
        public void RequestSynchronize()
        {
            if (this.IsRestricted())
            {
                var details = StateDetails;
                if (details != null)
                {
                    OnRequestSynchronize(details.Default);
                }
            }
            else
            {
                OnRequestSynchronize();
            }
        }

        void IRemoteableComponent.RequestSynchronize(object value)
        {
            RequestSynchronize((T)value);
        }

        /// <summary>
        /// Whether the coercer runs on a value about to become the editable state.
        /// </summary>
        protected virtual bool evaluateCoerce(T value) => true;

        /// <summary>
        /// The raw value is recorded before coercion and before any veto, so RawEditableState
        /// changes even when the editable value does not. Passing fireEvent as false skips both the
        /// vetoes and the notifications.
        /// </summary>
        protected virtual bool SetEditableState(T value, bool fireEvent)
        {
            bool changed = false;

            SetRawEditableState(value);

            if (StateDetails != null)
            {
                IValueCoercer<T> coercer = StateDetails.Coercer;
                if (coercer != null && evaluateCoerce(value))
                {
                    value = coercer.Coerce(value, this)!;
                }

                // When the coerced value differs from the default, and the restriction info
                // reports canEdit true and temporary false, the default replaces it.
                if (!EqualityComparer<T>.Default.Equals(value, StateDetails.Default))
                {
                    this.GetRestrictionInfo(out var canEdit, out var permanent, out var temporary);
                    if (canEdit && !temporary)
                    {
                        value = StateDetails.Default;
                    }
                }
            }

            if (!EqualityComparer<T>.Default.Equals(m_EditableState, value))
            {
                var oldValue = m_EditableState;
                // Runs before the changing notifications, so their handlers already see
                // Synchronization computed for the incoming value.
                CheckSynchronizationOnEditableStateChange(value);
                if (fireEvent)
                {
                    // A false return from either changing notification cancels the assignment. No
                    // value is stored, no changed event is raised and the component is not marked
                    // modified.
                    if (!OnPropertyChanging(nameof(State), oldValue!, value!))
                    {
                        return false;
                    }

                    if (!OnPropertyChanging(nameof(EditableState), oldValue!, value!))
                    {
                        return false;
                    }
                }

                m_EditableState = value;

                if (fireEvent)
                {
                    OnPropertyChanged(nameof(State), oldValue!, value!);
                    OnPropertyChanged(nameof(EditableState), oldValue!, value!);
                }

                // The modified flag is set only after a value has actually been stored.
                if (m_modificationManager != null)
                {
                    m_modificationManager.SetIsModified(true, this);
                }
                changed = true;
            }

            return changed;
        }

        protected override bool SetRemoteState(T value)
        {
            // Synchronization is recomputed after every call, even when the base reports no
            // change.
            bool changed = base.SetRemoteState(value);
            CheckSynchronizationAfterRemoteStateChange();
            return changed;
        }

        protected override void OnRemoteStateChanging(T oldValue, T newValue)
        {
        }

        protected override void OnRemoteStateChanged(T oldValue, T newValue)
        {
        }

        /// <summary>
        /// An equal remote state gives Synchronized. Otherwise it gives Updating, meaning a local
        /// edit is waiting for the remote side. An exception during comparison counts as unequal.
        /// </summary>
        protected virtual StateSynchronization CheckSynchronizationOnEditableStateChange(T newEditableState)
        {
            bool areEquals = false;

            try
            {
                areEquals = AreStateEquals(newEditableState, RemoteState);
            }
            catch (Exception)
            {
                areEquals = false;
            }

            SetSynchronization(areEquals ? StateSynchronization.Synchronized : StateSynchronization.Updating);

            return Synchronization;
        }

        /// <summary>
        /// Unlike the editable-side check, a mismatch here gives NotSynchronized.
        /// </summary>
        protected virtual StateSynchronization CheckSynchronizationAfterRemoteStateChange()
        {
            bool areEquals = false;

            try
            {
                areEquals = AreStateEquals(m_EditableState, RemoteState);
            }
            catch (Exception)
            {
                areEquals = false;
            }

            SetSynchronization(areEquals ? StateSynchronization.Synchronized : StateSynchronization.NotSynchronized);

            return Synchronization;
        }

        /// <summary>
        /// Byte arrays are judged equal when their CRC16 checksums match. Double sequences are
        /// compared element by element, with a null state2 treated as empty, so {1.0, 2.0} against
        /// null yields false. Everything else uses the default comparer.
        /// </summary>
        protected virtual bool AreStateEquals(T state1, T state2)
        {
            return (state1, state2) switch
            {
                (byte[] bytes1, byte[] bytes2) => CRC16.Compute(default, bytes1) == CRC16.Compute(default, bytes2),
                (IEnumerable<double> enumerable1, _) => Enumerable.SequenceEqual(enumerable1, (IEnumerable<double>?)(object?)state2 ?? Array.Empty<double>()),
                _ => EqualityComparer<T>.Default.Equals(state1, state2)
            };
        }

        /// <summary>
        /// The events are raised on every call while the state is Synchronized or NotSynchronized,
        /// even if it did not change, and never while it is Updating. Handlers are copied to locals
        /// before the null checks.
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

        protected override void OnStateDetailsChanged(IStateDetails<T>? oldValue, IStateDetails<T>? newValue)
        {
            base.OnStateDetailsChanged(oldValue, newValue);
            ReEvaluateEditableState();
        }

        /// <summary>
        /// Acts only when the remote state is valid and NotSynchronized. It re-raises the
        /// EditableState change with the current value as both old and new, and stores nothing.
        /// </summary>
        protected virtual void OnRequestSynchronize()
        {
            if (IsRemoteStateValid && Synchronization == StateSynchronization.NotSynchronized)
            {
                OnPropertyChanged<T>(nameof(EditableState), m_EditableState, m_EditableState);
            }
        }

        /// <summary>
        /// The value is decoded before it is reported as the new EditableState in the notification.
        /// m_EditableState itself is left unchanged.
        /// </summary>
        protected virtual void OnRequestSynchronize(T value)
        {
            value = DoDecode(value);
            if (IsRemoteStateValid && Synchronization == StateSynchronization.NotSynchronized)
            {
                OnPropertyChanged<T>(nameof(EditableState), m_EditableState, value);
            }
        }

        /// <summary>
        /// With fireEvents false there is neither a veto nor a notification.
        /// ForceRealignRawFromEditable uses this form to copy silently.
        /// </summary>
        private bool SetRawEditableState(T value, bool fireEvents = true)
        {
            if (!EqualityComparer<T>.Default.Equals(RawEditableState, value))
            {
                var oldValue = RawEditableState;
                if (fireEvents && !OnPropertyChanging(nameof(RawEditableState), oldValue!, value!))
                {
                    return false;
                }

                RawEditableState = value!;
                if (fireEvents)
                {
                    OnPropertyChanged(nameof(RawEditableState), oldValue!, value!);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Makes the raw value match the coerced one, so a later ReEvaluateEditableState starts
        /// from the value already in effect.
        /// </summary>
        public void ForceRealignRawFromEditable()
        {
            SetRawEditableState(EditableState!, false);
        }

        /// <summary>
        /// The lock flag is only stored and returned here. No logic in this class reads it.
        /// </summary>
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

        #endregion IEditableComponent implementation

        #region IEncodableComponent<T> implementation

        ConversionFunction<T> IEncodableComponent<T>.DecodeValue { get => DecodeValue; set => DecodeValue = value; }
        /// <summary>
        /// The non-generic views wrap the typed delegates with casts, and each read builds a new
        /// wrapper. A wrapped function whose result is not a T throws InvalidCastException when it
        /// is called.
        /// </summary>
        ConversionFunction<object> IEncodableComponent.EncodeValue { get => new((object v) => EncodeValue((T)v)!); set => EncodeValue = (v) => (T)value(v); }
        ConversionFunction<object> IEncodableComponent.DecodeValue { get => new((object v) => DecodeValue((T)v)!); set => DecodeValue = (v) => (T)value(v); }
        ConversionFunction<T> IEncodableComponent<T>.EncodeValue { get => EncodeValue; set => EncodeValue = value; }

        object IEncodableEditableComponent.DecodedEditableState { get => DecodedEditableState!; set => DecodedEditableState = (T)value; }
        object IEncodableRemoteComponent.DecodedRemoteState => DecodedRemoteState!;

        #endregion IEncodableComponent<T> implementation
    }
}
