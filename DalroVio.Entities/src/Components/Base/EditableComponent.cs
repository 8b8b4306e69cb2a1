/*
 * Holds a coerced editable state of type T beside the raw value last requested, raising State and
 * EditableState change events and flagging a modification manager on each real change. Writes go
 * through SetEditableState, which records the raw value, coerces it with the current
 * StateDetails.Coercer and stores it only if it differs. Replacing StateDetails sends the raw
 * value through this path again.
 */
using System.Collections.Generic;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Utilities;

namespace DalroVio.Entities.Components.Base
{
    public class EditableComponent<T> :
        Component<T>,
        IEditableComponent<T>
    {
        private T m_EditableState;
        protected IModificationManager m_modificationManager;

        public EditableComponent(IComponentContainer container, IStateDetails<T> stateDetails)
            : base(container, stateDetails)
        {
            // Get Modification Manager
            try
            {
                // If the lookup throws, the manager stays null, so edits still apply but nothing
                // is flagged as modified.
                m_modificationManager = PIoC.Get<IModificationManager>();
            }
            catch (System.Exception)
            {
                m_modificationManager = null;
            }
            // Default editable state
            T defaultState = m_EditableState = stateDetails.Default;

            // Default raw editable state
            RawEditableState = defaultState;
        }

        #region Custom members

        /// <summary>
        /// Re-applies the raw value through the EditableState setter so the current coercer runs
        /// again. The default set in the constructor skips coercion and events.
        /// </summary>
        public virtual void ReEvaluateEditableState()
        {
            EditableState = RawEditableState;
        }

        protected virtual bool SetEditableState(T value, bool fireEvent)
        {
            // The raw value is stored before coercion, so RawEditableState keeps what the caller
            // asked for even when the coerced result is unchanged.
            SetRawEditableState(value);

            value = StateDetails.Coercer.Coerce(value, this);
            // The comparison uses the coerced value. With a coercer that clamps to 10 and a state
            // of 10, setting 15 updates RawEditableState to 15 but returns false and raises no
            // State event.
            if (!EqualityComparer<T>.Default.Equals(m_EditableState, value))
            {
                var oldValue = m_EditableState;

                // With fireEvent false the state changes silently, but the modification manager is
                // still told.
                if (fireEvent)
                {
                    // State is raised as well because GetState returns EditableState.
                    OnPropertyChanging("State", oldValue, value);
                    OnPropertyChanging(nameof(EditableState), oldValue, value);
                }

                m_EditableState = value;

                if (fireEvent)
                {
                    OnPropertyChanged("State", oldValue, value);
                    OnPropertyChanged(nameof(EditableState), oldValue, value);
                }

                if (m_modificationManager != null)
                {
                    m_modificationManager.SetIsModified(true, this);
                }

                return true;
            }
            return false;
        }

        protected override void OnStateDetailsChanged(IStateDetails<T> oldValue, IStateDetails<T> newValue)
        {
            base.OnStateDetailsChanged(oldValue, newValue);

            // A new StateDetails may carry a different coercer, so the raw value is coerced again.
            ReEvaluateEditableState();
        }

        protected override T GetState()
        {
            return EditableState;
        }

        private bool SetRawEditableState(T value)
        {
            if (!EqualityComparer<T>.Default.Equals(RawEditableState, value))
            {
                T oldValue = RawEditableState;
                // If a PropertyChanging handler cancels, RawEditableState stays unchanged and
                // false is returned.
                if (!OnPropertyChanging(nameof(RawEditableState), oldValue, value))
                    return false;
                RawEditableState = value;
                OnPropertyChanged(nameof(RawEditableState), oldValue, value);
                return true;
            }
            return false;
        }

        #endregion

        public virtual T EditableState
        {
            get { return m_EditableState; }
            set { SetEditableState(value, true); }
        }

        #region IEditableComponent Members

        object IEditableComponent.EditableState
        {
            get { return EditableState; }
            set
            {
                // Takes a T directly and maps null to default(T). Otherwise it tries TryConvertTo
                // and throws when no conversion exists.
                if (value is T tValue)
                    EditableState = tValue;
                else if (value == null)
                    EditableState = default;
                else if (value.TryConvertTo(out T convertedValue))
                    EditableState = convertedValue;
                else
                    throw new System.InvalidOperationException($"Type '{value.GetType()}' is not a valid editable state type (should have been '{typeof(T)}'");
            }
        }

        /// <summary>
        /// Permet d'avoir l'object d'au dessus encore modifié alors que le state subira les modifications dues au ModificationCoercer
        /// </summary>
        public T RawEditableState { get; private set; }
        object IEditableComponent.RawEditableState => RawEditableState;

        #endregion
    }
}
