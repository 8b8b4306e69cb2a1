/*
 * Remote-capable variant of the multi component. It keeps a coerced base state and a running
 * combination of member components' states, and publishes merge(base, merged) as its effective
 * state through base.SetEditableState. Member changes arrive via PropertyChanged and are applied
 * either incrementally with the unmerge function or by a full refold when no unmerge function was
 * given. The nested WithCommand variant forwards synchronization requests to a caller-supplied
 * callback, sending either the requested value or the current effective state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using DalroVio.ComponentModel;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities.Components.Multi;
public abstract class RemoteableMultiComponent<T> : Base.RemoteableComponent<T>, IEditableMultiComponent<T>
{
    private readonly Func<T, T, T> m_merge;

    private readonly List<IEditableComponent<T>> m_mergedComponents;

    private readonly Func<T, T, T> m_unmerge;

    /// <summary>
    /// State set by callers before merging. It is initialised from the state details' default.
    /// </summary>
    private T m_baseEditableState;

    /// <summary>
    /// Accumulated member state. It is default(T) when no member is attached.
    /// </summary>
    private T m_mergedEditableState;

    /// <summary>
    /// The effective state is derived, so writes through the interface are rejected; callers use
    /// BaseEditableState.
    /// </summary>
    T IEditableComponent<T>.EditableState
    {
        get
        {
            return base.EditableState;
        }
        set
        {
            throw new InvalidOperationException("The editable state of a RemoteableMultiComponent cannot be set directly");
        }
    }

    IEnumerable<IEditableComponent> IEditableMultiComponent.MergedComponents
    {
        get
        {
            return MergedComponents;
        }
    }

    object IEditableMultiComponent.BaseEditableState
    {
        get
        {
            return BaseEditableState;
        }
        set
        {
            if (value is T)
            {
                BaseEditableState = (T)value;
                return;
            }
            // A null value becomes default(T). A value of any other wrong type throws.
            if (value == null)
            {
                BaseEditableState = default;
                return;
            }
            throw new InvalidOperationException("Type '" + value.GetType() + "' is not a valid base editable state type (should have been '" + typeof(T) + "'");
        }
    }

    object IEditableMultiComponent.MergedEditableState
    {
        get
        {
            return MergedEditableState;
        }
    }

    object IEditableMultiComponent.EditableState
    {
        get
        {
            return EditableState;
        }
    }

    public IEnumerable<IEditableComponent<T>> MergedComponents
    {
        get
        {
            return m_mergedComponents.AsReadOnly();
        }
    }

    public virtual T BaseEditableState
    {
        get
        {
            return m_baseEditableState;
        }
        set
        {
            SetBaseEditableState(value);
        }
    }

    public T EditableState
    {
        get
        {
            return base.EditableState;
        }
    }

    public virtual T MergedEditableState
    {
        get
        {
            return m_mergedEditableState;
        }
    }

    /// <summary>
    /// True when no unmerge function exists. In that case every member change recomputes the merged
    /// state from all members rather than adjusting it.
    /// </summary>
    public bool UsesBatchUpdate
    {
        get
        {
            return m_unmerge == null;
        }
    }

    /// <summary>
    /// Both short constructors pass a null unmerge, so they create batch-mode components.
    /// </summary>
    protected RemoteableMultiComponent(IComponentContainer container, IStateDetails<T> stateDetails, Func<T, T, T> merge)
        : this(container, stateDetails, merge, null, null)
    { }

    protected RemoteableMultiComponent(IComponentContainer container, IStateDetails<T> stateDetails, Func<T, T, T> merge, string name)
        : this(container, stateDetails, merge, null, name)
    { }

    protected RemoteableMultiComponent(IComponentContainer container, IStateDetails<T> stateDetails, Func<T, T, T> merge, Func<T, T, T> unmerge, string name)
        : base(container, stateDetails, name)
    {
        // The merge function is required because every path that combines states uses it.
        if (merge == null)
        {
            throw new ArgumentNullException("merge");
        }

        m_baseEditableState = stateDetails.Default;
        m_mergedComponents = new List<IEditableComponent<T>>();
        m_merge = merge;
        m_unmerge = unmerge;
    }


    private void OnComponentPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Recalculation runs at once on the notifying thread, so member changes are applied one
        // at a time and in order.
        new WaitCallback(delegate (object obj)
        {
            PropertyChangedEventArgs propertyChangedEventArgs = (PropertyChangedEventArgs)obj;
            if (propertyChangedEventArgs != null && propertyChangedEventArgs.PropertyName != null && propertyChangedEventArgs.PropertyName.Equals("EditableState"))
            {
                PropertyChangedEventArgs<T> propertyChangedEventArgs2 = propertyChangedEventArgs as PropertyChangedEventArgs<T>;
                // Without typed args there is no old value to unmerge, so the whole merged state
                // is refolded.
                if (propertyChangedEventArgs2 == null || UsesBatchUpdate)
                {
                    UpdateMergedEditableState();
                    return;
                }
                // Incremental path: the member's old state is removed and its new state added. For
                // example, with addition and subtraction, merged 9 from members 4 and 5 becomes 9
                // - 4 + 6 = 11 when the 4 turns into 6.
                UpdateMergedEditableState(propertyChangedEventArgs2.OldValue, propertyChangedEventArgs2.NewValue);
            }
        }).Invoke(e);
    }

    protected T ComputeEditableState(T baseState)
    {
        // No members means the effective state equals the base. Otherwise the base is merged with
        // the members' result; for example, with a min merge, base 8 and merged 3 give 3.
        if (m_mergedComponents.Count != 0)
        {
            return m_merge(baseState, m_mergedEditableState);
        }

        return baseState;
    }

    /// <summary>
    /// Folds member states in list order. A null first member gives default, and later null members
    /// are skipped.
    /// </summary>
    protected T ComputeMergedEditableState()
    {
        if (m_mergedComponents.Count == 0)
        {
            return default;
        }
        IEditableComponent<T> editableComponent = m_mergedComponents[0];
        if (editableComponent == null)
        {
            return default;
        }

        T value = editableComponent.EditableState;
        for (int i = 1; i < m_mergedComponents.Count; i++)
        {
            IEditableComponent<T> editableComponent2 = m_mergedComponents[i];
            if (editableComponent2 != null)
            {
                value = m_merge(value, editableComponent2.EditableState);
            }
        }

        return value;
    }

    protected override void DisposeManagedResources()
    {
        // Unsubscribes from each member so none of them notifies this component after disposal.
        IEditableComponent<T>[] array = m_mergedComponents.ToArray();
        foreach (IEditableComponent<T> editableComponent in array)
        {
            editableComponent.PropertyChanged -= OnComponentPropertyChanged;
        }

        base.DisposeManagedResources();
    }

    protected void Merge(T state)
    {
        // Adds one member's state to the running result. The first member is merged with
        // default(T).
        SetMergedEditableState(m_merge(m_mergedEditableState, state));
    }

    protected override void OnStateDetailsChanged(IStateDetails<T> oldValue, IStateDetails<T> newValue)
    {
        base.OnStateDetailsChanged(oldValue, newValue);
        // Changed state details can alter the default or the coercer, so the effective state is
        // rebuilt.
        UpdateEditableState();
    }

    protected override bool SetEditableState(T value, bool fireEvent)
    {
        // Direct writes are forbidden. Only UpdateEditableState writes, through
        // base.SetEditableState.
        throw new InvalidOperationException("The editable state of a RemoteableMultiComponent cannot be set directly");
    }

    protected virtual bool SetMergedEditableState(T value)
    {
        // Equal values are ignored. Otherwise events are raised around the assignment, then the
        // effective state is recomputed from the new merged state.
        if (!EqualityComparer<T>.Default.Equals(m_mergedEditableState, value))
        {
            T mergedEditableState = m_mergedEditableState;

            OnPropertyChanging("MergedEditableState", mergedEditableState, value);

            m_mergedEditableState = value;

            OnPropertyChanged("MergedEditableState", mergedEditableState, value);

            UpdateEditableState();

            return true;
        }

        return false;
    }

    protected void Unmerge(T state)
    {
        // Incremental removal needs an unmerge function, so batch-mode components throw here.
        if (m_unmerge == null)
        {
            throw new InvalidOperationException("Cannot unmerge if the unmerge function has not been defined");
        }

        SetMergedEditableState(m_unmerge(m_mergedEditableState, state));
    }

    protected void UpdateEditableState()
    {
        var baseState = ComputeEditableState(m_baseEditableState);
        // Publishing through base.SetEditableState bypasses the throwing override and raises the
        // change notification.
        base.SetEditableState(baseState, true);
    }

    protected void UpdateMergedEditableState(T oldValue, T newValue)
    {
        if (m_unmerge == null)
        {
            throw new InvalidOperationException("Cannot unmerge if the unmerge function has not been defined");
        }

        // First strips the old contribution, then merges the new one below.
        T mergedState = m_unmerge(m_mergedEditableState, oldValue);

        SetMergedEditableState(m_merge(mergedState, newValue));
    }

    protected void UpdateMergedEditableState()
    {
        SetMergedEditableState(ComputeMergedEditableState());
    }


    public virtual void Merge(IEditableComponent<T> component)
    {
        var typeString = GetType().FullName?.ToLower() ?? string.Empty;
        // Mismatched descriptors are rejected unless the lowercased full type name ends in "mute"
        // or "gain".
        if (component.StateDetails.Descriptor != StateDetails.Descriptor &&
            !typeString.EndsWith("mute") && !typeString.EndsWith("gain"))
        {
            throw new InvalidOperationException("Components should share the same state descriptor to be merged");
        }

        // Adding the same member twice has no effect, which avoids a double subscription and
        // double counting.
        if (!m_mergedComponents.Contains(component))
        {
            m_mergedComponents.Add(component);

            component.PropertyChanged += OnComponentPropertyChanged;

            if (UsesBatchUpdate)
            {
                UpdateMergedEditableState();
                return;
            }

            Merge(component.EditableState);
        }
    }

    public virtual bool SetBaseEditableState(T value)
    {
        // Values are coerced before comparison, so a value that coerces to the current one changes
        // nothing.
        value = StateDetails.Coercer.Coerce(value, this);

        if (!EqualityComparer<T>.Default.Equals(m_baseEditableState, value))
        {
            T baseEditableState = m_baseEditableState;

            OnPropertyChanging("BaseEditableState", baseEditableState, value);

            m_baseEditableState = value;

            OnPropertyChanged("BaseEditableState", baseEditableState, value);

            UpdateEditableState();

            return true;
        }

        return false;
    }

    public virtual bool Unmerge(IEditableComponent<T> component)
    {
        // An unknown member returns false without touching the state or subscriptions.
        bool removed = m_mergedComponents.Remove(component);
        if (removed)
        {
            component.PropertyChanged -= OnComponentPropertyChanged;

            if (UsesBatchUpdate)
            {
                UpdateMergedEditableState();
                return removed;
            }

            // Removes the departed member's current state from the running result.
            Unmerge(component.EditableState);
        }

        return removed;
    }

    object IEditableMultiComponent.PreviewEditableState(object baseState)
    {
        return PreviewEditableState((T)baseState);
    }

    /// <summary>
    /// Returns what the effective state would be for the given base, with no side effects.
    /// </summary>
    public T PreviewEditableState(T baseState)
    {
        return ComputeEditableState(baseState);
    }

    public override void ReEvaluateEditableState()
    {
        // Routes the raw state through the base setter so it is coerced and the effective state
        // recomputed.
        BaseEditableState = RawEditableState;
    }
}


/// <summary>
/// Non-generic holder so the command variant is written
/// RemoteableMultiComponent.WithCommand&lt;T&gt;.
/// </summary>
public class RemoteableMultiComponent
{
    /// <summary>
    /// Sends every synchronization request to the callback supplied at construction.
    /// </summary>
    public class WithCommand<T> : RemoteableMultiComponent<T>
    {
        private readonly InvokeCommandCallback<T> m_InvokeCommand;

        public InvokeCommandCallback<T> InvokeCommand => m_InvokeCommand;

        protected virtual void ExecuteCommand()
        {
            // Sends the current effective (merged) state, not the base state.
            m_InvokeCommand(EditableState);
        }

        public WithCommand(IComponentContainer container
            , IStateDetails<T> stateDetails
            , Func<T, T, T> merge
            , InvokeCommandCallback<T> invokeCommand)
            : this(container, stateDetails, merge, null, invokeCommand)
        {
        }

        public WithCommand(IComponentContainer container
            , IStateDetails<T> stateDetails
            , Func<T, T, T> merge
            , Func<T, T, T> unmerge
            , InvokeCommandCallback<T> invokeCommand)
            : this(container, stateDetails, merge, unmerge, invokeCommand, null)
        {
        }

        public WithCommand(IComponentContainer container
            , IStateDetails<T> stateDetails
            , Func<T, T, T> merge
            , Func<T, T, T> unmerge
            , InvokeCommandCallback<T> invokeCommand
            , string name)
            : base(container, stateDetails, merge, unmerge, name)
        {
            // Rejecting a null callback here means later synchronization never calls a missing
            // delegate.
            if (invokeCommand == null)
            {
                throw new ArgumentNullException("invokeCommand");
            }

            m_InvokeCommand = invokeCommand;
        }

        protected override void OnRequestSynchronize(T value)
        {
            m_InvokeCommand(value);
        }


        /// <summary>
        /// When no explicit value is requested, the current effective state is sent.
        /// </summary>
        protected override void OnRequestSynchronize()
        {
            m_InvokeCommand(EditableState);
        }
    }
}
