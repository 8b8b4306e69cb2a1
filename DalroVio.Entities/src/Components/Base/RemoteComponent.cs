using System.Collections.Generic;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;

namespace DalroVio.Entities.Components.Base
{
    /// <summary>
    /// Component that mirrors a value reported by the device. UpdateRemoteState stores the reported
    /// value as RawRemoteState, coerces it through the state details and marks the remote state valid;
    /// IsValueCoerced tells whether the coercion changed it.
    /// </summary>
    public class RemoteComponent<T> : Component<T>, IRemoteComponent<T>
    {
        private T m_RemoteState;
        private bool m_IsRemoteStateValid;
        private bool m_IsValueCoerced;

        public RemoteComponent(IComponentContainer container, IStateDetails<T> stateDetails)
            : this(container, stateDetails, null)
        {
        }

        public RemoteComponent(IComponentContainer container, IStateDetails<T> stateDetails, string name)
            : base(container, stateDetails, name)
        {
            m_RemoteState = stateDetails.Default;
            RawRemoteState = m_RemoteState;
            m_IsRemoteStateValid = false;
        }

        /// <summary>
        /// Last value reported by the device (the default until one is reported). Setting it is the
        /// same as UpdateRemoteState.
        /// </summary>
        public T RemoteState
        {
            get => m_RemoteState;
            set => UpdateRemoteState(value);
        }

        /// <summary>
        /// The reported value before coercion.
        /// </summary>
        public T RawRemoteState { get; private set; }

        public bool IsRemoteStateValid
        {
            get => m_IsRemoteStateValid;
            protected set => SetIsRemoteStateValid(value);
        }

        public bool IsValueCoerced
        {
            get => m_IsValueCoerced;
            set
            {
                if (m_IsValueCoerced != value)
                {
                    m_IsValueCoerced = value;
                    OnPropertyChanged(nameof(IsValueCoerced), !value, value);
                }
            }
        }

        object IRemoteComponent.RemoteState
        {
            get => RemoteState;
            set
            {
                if (value is T typed)
                    UpdateRemoteState(typed);
                else if (value == null)
                    UpdateRemoteState(default);
                else if (value.TryConvertTo(out T converted))
                    UpdateRemoteState(converted);
                else
                    throw new System.InvalidOperationException($"Type '{value.GetType()}' is not a valid remote state type (should have been '{typeof(T)}'");
            }
        }

        object IRemoteComponent.RawRemoteState => RawRemoteState;

        public virtual bool UpdateRemoteState(object value)
        {
            return value is T typed ? UpdateRemoteState(typed) : UpdateRemoteState((T)value);
        }

        /// <summary>
        /// Stores a value reported by the device. Returns true when the remote state changed; the
        /// remote state is valid afterwards in any case.
        /// </summary>
        public virtual bool UpdateRemoteState(T value)
        {
            RawRemoteState = value;

            T coerced = value;
            var coercer = StateDetails.Coercer;
            if (coercer != null)
            {
                coerced = coercer.Coerce(value, this);
            }
            IsValueCoerced = !EqualityComparer<T>.Default.Equals(coerced, value);

            bool changed = SetRemoteState(coerced);
            SetIsRemoteStateValid(true);
            return changed;
        }

        /// <summary>
        /// Coerces the last reported value again, e.g. after the state details changed. Does nothing
        /// while no valid value was reported.
        /// </summary>
        public virtual void ReEvaluateRemoteState()
        {
            if (IsRemoteStateValid)
            {
                UpdateRemoteState(RawRemoteState);
            }
        }

        /// <summary>
        /// Marks the remote state as unknown; the last value is kept.
        /// </summary>
        public void InvalidateRemoteState()
        {
            SetIsRemoteStateValid(false);
        }

        /// <summary>
        /// Puts the default back as remote state and marks it as unknown. Returns true when the
        /// remote state changed.
        /// </summary>
        public bool ResetRemoteStateToDefault()
        {
            RawRemoteState = StateDetails.Default;
            IsValueCoerced = false;
            bool changed = SetRemoteState(StateDetails.Default);
            SetIsRemoteStateValid(false);
            return changed;
        }

        protected override T GetState()
        {
            return RemoteState;
        }

        /// <summary>
        /// Stores the value and raises the changing and changed notifications; a cancelled changing
        /// notification leaves the remote state as it was.
        /// </summary>
        protected virtual bool SetRemoteState(T value)
        {
            if (EqualityComparer<T>.Default.Equals(m_RemoteState, value))
            {
                return false;
            }

            T oldValue = m_RemoteState;
            if (!OnPropertyChanging(nameof(RemoteState), oldValue, value))
            {
                return false;
            }

            OnRemoteStateChanging(oldValue, value);
            m_RemoteState = value;
            OnRemoteStateChanged(oldValue, value);

            OnPropertyChanged(nameof(RemoteState), oldValue, value);
            // For a component without an editable side the remote state is its state.
            if (!(this is IEditableComponent))
            {
                OnPropertyChanged(nameof(State), oldValue, value);
            }

            return true;
        }

        protected virtual void OnRemoteStateChanging(T oldValue, T newValue)
        {
        }

        protected virtual void OnRemoteStateChanged(T oldValue, T newValue)
        {
        }

        protected virtual bool SetIsRemoteStateValid(bool value)
        {
            if (m_IsRemoteStateValid != value)
            {
                OnPropertyChanging(nameof(IsRemoteStateValid), m_IsRemoteStateValid, value);
                m_IsRemoteStateValid = value;
                OnPropertyChanged(nameof(IsRemoteStateValid), !value, value);
                return true;
            }

            return false;
        }

        protected override void OnStateDetailsChanged(IStateDetails<T> oldValue, IStateDetails<T> newValue)
        {
            base.OnStateDetailsChanged(oldValue, newValue);
            ReEvaluateRemoteState();
        }

        /// <summary>
        /// The state as seen through IComponent&lt;T&gt;.
        /// </summary>
        public T State => GetState();
    }
}
