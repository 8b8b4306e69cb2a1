using System;
using System.Collections.Generic;
using System.ComponentModel;
using DalroVio.ComponentModel;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities.Windows
{
	/// <summary>
	/// 	Provides a base class for components that consist of one or more logical components, whose editable states are merged together.
	/// </summary>
	/// <typeparam name="T">
	/// 	The type of the component.
	/// </typeparam>
	public class EditableMultiComponent<T> : EditableComponent<T>, IEditableMultiComponent<T>
	{
		private readonly Func<T, T, T> m_merge;

		private readonly List<IEditableComponent<T>> m_mergedComponents;

		private readonly Func<T, T, T> m_unmerge;

		private T m_baseEditableState;

		private T m_mergedEditableState;

		T IEditableComponent<T>.EditableState
		{
			get => base.EditableState;
			// Assigning through the interface is rejected for the same reason as SetEditableState:
			// the value is always computed.
			set => throw new InvalidOperationException("The editable state of a EditableMultiComponent cannot be set directly");
		}

		IEnumerable<IEditableComponent> IEditableMultiComponent.MergedComponents => MergedComponents;

		object IEditableMultiComponent.BaseEditableState
		{
			get => BaseEditableState;
			set
			{
				// A value of type T is accepted as is; null becomes default(T); any other type is
				// rejected.
				if(value is T baseEditableState)
				{
					BaseEditableState = baseEditableState;
					return;
				}

				if(value == null)
				{
					BaseEditableState = default(T);
					return;
				}

				// The message names both the received runtime type and the expected type T.
				throw new InvalidOperationException("Type '" + value.GetType() + "' is not a valid base editable state type (should have been '" + typeof(T) + "'");
			}
		}

		object IEditableMultiComponent.MergedEditableState => MergedEditableState;

		object IEditableMultiComponent.EditableState => EditableState;

		/// <summary>
		///  Gets the logical editable components whose editable states are merged together by the component.
		/// </summary>
		/// <value>
		///  The logical editable components whose editable states are merged together by the component.
		/// </value>
		public IEnumerable<IEditableComponent<T>> MergedComponents => m_mergedComponents.AsReadOnly();

		/// <summary>
		///  Gets or sets the base editable state of the component.
		/// </summary>
		/// <value>
		///  The base editable state of the component.
		/// </value>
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

		/// <summary>
		///  Gets the editable state of the component.
		/// </summary>
		/// <value>
		///  The editable state of the component.
		/// </value>
		/// <remarks>
		///  <para>
		///   The editable state of the component is the result of merging <see cref="M:BaseEditableState" />, obtained using the merge callback
		///   passed to the constructor, with the value of <see cref="P:MergedEditableState" />, which is the result of merging
		///   the editable states of all the components added to <see cref="P:MergedComponents" />.
		///  </para>
		///  <para>
		///   The value of the property and editable state of the component may be coerced when changes occur in response to changes
		///   on its state details, the editable state of the component, the component container, the container configuration,
		///   or the attached devices running in that container.
		///  </para>
		/// </remarks>
		public new T EditableState => base.EditableState;

		/// <summary>
		///  Gets the merged editable state of the component.
		/// </summary>
		/// <value>
		///  The merged editable state of the component.
		/// </value>
		/// <remarks>
		///  <para>
		///   The merged editable state of the component is the result of merging the editable states of all the components added to
		///   <see cref="P:MergedComponents" /> using the merge callback passed to the constructor.
		///  </para>
		/// </remarks>
		public virtual T MergedEditableState => m_mergedEditableState;

		/// <summary>
		///  Gets a value indicating whether the component uses batch updates.
		/// </summary>
		/// <value>
		///  <see langword="true" />, if the component uses a bach update; otherwise, <see langword="false" />.
		/// </value>
		/// <remarks>
		///  If <see cref="P:UsesBatchUpdate" /> is <see langword="true" />, then the <see cref="P:MergedEditableState" /> property of the
		///  component is re-computed when the <see cref="E:PropertyChanged" /> event is raised by any of the components added
		///  or removed to or from the component. Otherwise, the property is updated in a incremental basis, as individual components
		///  are added, removed or change their editable state, by using the unmerge callback provided in the constructor.
		/// </remarks>
		public bool UsesBatchUpdate => m_unmerge == null;

		/// <summary>
		///  Initializes new instance of the <see cref="EditableMultiComponent{T}" /> class.
		/// </summary>
		/// <param name="container">
		///  The component container to which the new instance belongs to.
		/// </param>
		/// <param name="stateDetails">
		///  The immutable details of the state of the new instance.
		/// </param>
		/// <param name="merge">
		///  The method that merges the editable states of the components in the new instance.
		/// </param>
		/// <exception cref="T:System.ArgumentNullException">
		///  <para>
		///   <paramref name="container" /> is <see langword="null" />.
		///  </para>
		///  <para>
		///   -or-
		///  </para>
		///  <para>
		///   <paramref name="merge" /> is <see langword="null" />.
		///  </para>
		/// </exception>
		/// <exception cref="T:System.InvalidOperationException">
		///  <para>
		///   <paramref name="container" /> has been frozen.
		///  </para>
		/// </exception>
		public EditableMultiComponent(IComponentContainer container, StateDetails<T> stateDetails, Func<T, T, T> merge) : this(container, stateDetails, merge, null)
		{
		}

		/// <summary>
		///  Initializes new instance of the <see cref="EditableMultiComponent{T}" /> class.
		/// </summary>
		/// <param name="container">
		///  The component container to which the new instance belongs to.
		/// </param>
		/// <param name="stateDetails">
		///  The immutable details of the state of the new instance.
		/// </param>
		/// <param name="merge">
		///  The method that merges the editable states of the components in the new instance.
		/// </param>
		/// <param name="unmerge">
		///  The method that unmerges the editable states of the components in the new instance.
		/// </param>
		/// <exception cref="T:System.ArgumentNullException">
		///  <para>
		///   <paramref name="container" /> is <see langword="null" />.
		///  </para>
		///  <para>
		///   -or-
		///  </para>
		///  <para>
		///   <paramref name="merge" /> is <see langword="null" />.
		///  </para>
		/// </exception>
		/// <exception cref="T:System.InvalidOperationException">
		///  <para>
		///   <paramref name="container" /> has been frozen.
		///  </para>
		/// </exception>
		public EditableMultiComponent(IComponentContainer container, StateDetails<T> stateDetails, Func<T, T, T> merge, Func<T, T, T> unmerge) : base(container, stateDetails)
		{
			// Only the merge callback is checked here; the container is checked by the base
			// constructor.
			if(merge == null)
			{
				throw new ArgumentNullException("merge");
			}

			// The base state starts at the state details' default, while the merged state starts
			// at default(T) until a member is added.
			m_baseEditableState = stateDetails.Default;
			m_mergedComponents = new List<IEditableComponent<T>>();
			m_merge = merge;
			// A null unmerge callback selects batch updates for the lifetime of the instance.
			m_unmerge = unmerge;
		}

		private void OnComponentPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Member changes are processed immediately, on the thread that raised the event, so
			// the merged and editable states update in step with the member and in order.
			new System.Threading.WaitCallback(
				obj => {
					var e = (PropertyChangedEventArgs)obj;
					// Only changes to EditableState (or to all properties) affect the merged value;
					// other property notifications from members are ignored.
					if(string.IsNullOrEmpty(e.PropertyName) || e.PropertyName.Equals("EditableState"))
					{
						var args = e as PropertyChangedEventArgs<T>;
						// A full recompute is used when there is no unmerge callback, or when the
						// event carries no typed old and new values, since the incremental path
						// needs both.
						if(args == null || UsesBatchUpdate)
						{
							UpdateMergedEditableState();
						}
						else
						{
							// Incremental path: the component's previous state is taken out of the
							// merged value and its new state is put back in, without walking the
							// whole list.
							UpdateMergedEditableState(args.OldValue, args.NewValue);
						}
					}
				}
			).Invoke(e);
		}

		/// <summary>
		///  Computes the editable state of the component, given a base state.
		/// </summary>
		/// <param name="baseState">
		///  The editable substate of the logical component which is not obtained from any other components.
		/// </param>
		/// <returns>
		///  The editable state of the component, which results from merging <paramref name="baseState" /> with the current value
		///  of <see cref="P:MergedEditableState" />.
		/// </returns>
		/// <remarks>
		///  <see cref="M:ComputeEditableState(T)" /> merges <paramref name="baseState" /> with <see cref="P:MergedEditableState" />
		///  using the method provided to the constructor. For this purpose, the value of <see cref="P:MergedEditableState" /> is
		///  computed using the method provided to the constructor, across the current editable states of all the components added
		///  to <see cref="P:MergedComponents" />.
		/// </remarks>
		protected T ComputeEditableState(T baseState)
		{
			// With no members the base state is returned unchanged, so the merge callback is never
			// called with an empty merged value here.
			if(m_mergedComponents.Count == 0)
			{
				return baseState;
			}

			// The base state is always the first argument and the merged members' state the
			// second; a merge callback that is not symmetric relies on this order.
			return m_merge(baseState, m_mergedEditableState);
		}

		/// <summary>
		///  Computes the value of <see cref="P:MergedEditableState" />.
		/// </summary>
		/// <returns>
		///  The value of <see cref="P:MergedEditableState" />.
		/// </returns>
		/// <remarks>
		///  <see cref="M:ComputeMergedEditableState" /> computes the value of <see cref="P:MergedEditableState" /> using the method
		///  provided to the constructor, across the current editable states of all the components added to <see cref="P:MergedComponents" />.
		/// </remarks>
		protected T ComputeMergedEditableState()
		{
			// With no members the merged state is default(T), and ComputeEditableState then
			// ignores it.
			if(m_mergedComponents.Count == 0)
			{
				return default(T);
			}

			// The fold starts from the first member's state, not from default(T). With a summing
			// merge and members 2, 3 and 4: 2, then 2 + 3 = 5, then 5 + 4 = 9.
			var mergedState = m_mergedComponents[0].EditableState;
			for(var index = 1; index < m_mergedComponents.Count; index++)
			{
				mergedState = m_merge(mergedState, m_mergedComponents[index].EditableState);
			}

			return mergedState;
		}

		/// <summary>
		///  Disposes the component.
		/// </summary>
		/// <param name="disposing">
		///  <see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			// Handlers are detached only on explicit disposal; the finalizer path does nothing.
			if(disposing)
			{
				// The list is copied before iterating so detaching handlers cannot interfere with
				// the enumeration.
				foreach(var component in m_mergedComponents.ToArray())
				{
					component.PropertyChanged -= OnComponentPropertyChanged;
				}
			}
		}

		/// <summary>
		///  Merges a substate to the current value of <see cref="P:MergedEditableState" />.
		/// </summary>
		/// <param name="state">
		///  The substate to merge with <see cref="P:MergedEditableState" />.
		/// </param>
		/// <remarks>
		///  <see cref="M:Merge(T)" /> merges <paramref name="state" /> with <see cref="P:MergedEditableState" /> using the method provided
		///  to the constructor to compute the new merged editable state of the component.
		/// </remarks>
		protected void Merge(T state)
		{
			SetMergedEditableState(m_merge(m_mergedEditableState, state));
		}

		/// <summary>
		///  Handles a change of <see cref="P:Component{T}.StateDetails" /> and updates the editable state of the component.
		/// </summary>
		/// <param name="oldValue">
		///  The immutable details of the previous state revision.
		/// </param>
		/// <param name="newValue">
		///  The immutable details of the new state revision.
		/// </param>
		protected override void OnStateDetailsChanged(IStateDetails<T> oldValue, IStateDetails<T> newValue)
		{
			base.OnStateDetailsChanged(oldValue, newValue);
			UpdateEditableState();
		}

		/// <summary>
		///  Sets the value of <see cref="P:Component{T}.EditableState" />.
		/// </summary>
		/// <param name="value">
		///  The new value of <see cref="P:Component{T}.EditableState" />.
		/// </param>
		/// <param name="fireEvent">
		///  <see langword="true" /> if <see cref="E:PropertyChanged" /> is raised for the property; otherwise <see langword="false" />.
		/// </param>
		/// <returns>
		///  <see langword="true" />, if the value of <see cref="P:Component{T}.EditableState" /> changes as a result of calling
		///  <see cref="M:SetEditableState(T, bool)" />; otherwise, <see langword="false" />.
		/// </returns>
		protected override bool SetEditableState(T value, bool fireEvent)
		{
			// EditableState is derived from the base and merged states, so it can only change
			// through BaseEditableState or the members.
			throw new InvalidOperationException("The editable state of a EditableMultiComponent cannot be set directly");
		}

		/// <summary>
		///  Sets the value of the <see cref="P:MergedEditableState" /> property.
		/// </summary>
		/// <param name="value">
		///  The new value of <see cref="P:MergedEditableState" />.
		/// </param>
		/// <returns>
		///  <see langword="true" />, if the value of <see cref="P:MergedEditableState" /> changes as a result of calling
		///  <see cref="M:SetMergedEditableState(T)" />; otherwise, <see langword="false" />.
		/// </returns>
		protected virtual bool SetMergedEditableState(T value)
		{
			// Setting an equal value raises no events and does not recompute EditableState.
			if(EqualityComparer<T>.Default.Equals(m_mergedEditableState, value))
			{
				return false;
			}

			var oldValue = m_mergedEditableState;

			// Changing is raised before the field is written and Changed after, both with the old
			// and new values.
			OnPropertyChanging("MergedEditableState", oldValue, value);
			m_mergedEditableState = value;
			OnPropertyChanged("MergedEditableState", oldValue, value);

			// Every change of the merged value feeds into EditableState by merging it with the
			// current base state.
			UpdateEditableState();
			return true;
		}

		/// <summary>
		///  Unmerges a substate from the current value of <see cref="P:MergedEditableState" />.
		/// </summary>
		/// <param name="state">
		///  The substate to unmerge from <see cref="P:MergedEditableState" />.
		/// </param>
		protected void Unmerge(T state)
		{
			SetMergedEditableState(m_unmerge(m_mergedEditableState, state));
		}

		/// <summary>
		///  Updates the value of <see cref="P:EditableState" />.
		/// </summary>
		protected void UpdateEditableState()
		{
			// Calls the base implementation directly because the override in this class always
			// throws; this is the only path that changes EditableState, and it always raises the
			// change event.
			base.SetEditableState(ComputeEditableState(m_baseEditableState), true);
		}

		/// <summary>
		///  Updates the value of <see cref="P:MergedEditableState" /> incrementally, given the new substate of an individual component
		///  added to the logical component in which <see cref="T:EditableMultiComponent{T}" /> is mapped.
		/// </summary>
		/// <param name="oldValue">
		///  The editable substate of the individual component when it belonged to the logical component, prior to the
		///  change that triggered the update of the <see cref="P:MergedEditableState" /> property.
		/// </param>
		/// <param name="newValue">
		///  The editable substate of the individual component now belongs to the logical component, as a result of the
		///  change that triggered the update of the <see cref="P:MergedEditableState" /> property.
		/// </param>
		/// <remarks>
		///  <see cref="M:UpdateMergedEditableState(T, T)" /> updates <see cref="P:MergedEditableState" /> by unmerging <paramref name="oldValue" />
		///  from it, and then merging <paramref name="newValue" /> with it, using the methods provided to the constructor.
		/// </remarks>
		protected void UpdateMergedEditableState(T oldValue, T newValue)
		{
			// The unmerge callback must undo one earlier merge of oldValue. With a summing merge
			// and subtracting unmerge, merged 10 from members 3 and 7, and the 3 changing to 5: 10
			// - 3 = 7, then 7 + 5 = 12.
			var unmergedState = m_unmerge(m_mergedEditableState, oldValue);
			// The intermediate unmerged value is never stored, so only one change notification is
			// raised for the whole replacement.
			SetMergedEditableState(m_merge(unmergedState, newValue));
		}

		/// <summary>
		///  Updates the value of <see cref="P:MergedEditableState" />.
		/// </summary>
		/// <remarks>
		///  <see cref="M:UpdateMergedEditableState" /> sets the value of <see cref="P:MergedEditableState" /> to the result of calling
		///  <see cref="M:ComputeMergedEditableState" />.
		/// </remarks>
		protected void UpdateMergedEditableState()
		{
			SetMergedEditableState(ComputeMergedEditableState());
		}

		/// <summary>
		///  Adds an editable component to the logical component in which <see cref="T:EditableMultiComponent{T}" /> is mapped.
		/// </summary>
		/// <param name="component">
		///  The editable component to add.
		/// </param>
		/// <remarks>
		///  <para>
		///   Adding components with different state descriptors to the logical component is not supported.
		///  </para>
		/// </remarks>
		public virtual void Merge(IEditableComponent<T> component)
		{
			// Members must share this component's state descriptor, except when the full type name
			// of this instance, lowercased, ends with "mute" or "gain"; those types accept members
			// with any descriptor.
			if(component.StateDetails.Descriptor != StateDetails.Descriptor && !GetType().FullName.ToLower().EndsWith("mute") && !GetType().FullName.ToLower().EndsWith("gain"))
			{
				throw new InvalidOperationException("Components should share the same state descriptor to be merged");
			}

			// Adding a component that is already a member does nothing, so it is never subscribed
			// twice or merged twice.
			if(m_mergedComponents.Contains(component))
			{
				return;
			}

			m_mergedComponents.Add(component);
			// The handler is attached after the component is in the list, so a full recompute
			// triggered by its events includes it.
			component.PropertyChanged += OnComponentPropertyChanged;

			// Without an unmerge callback the whole list is merged again; otherwise only the new
			// member's state is folded into the current merged value.
			if(UsesBatchUpdate)
			{
				UpdateMergedEditableState();
			}
			else
			{
				// With the incremental path the first member is merged with the prior merged
				// value, which is default(T) when the list was empty, so the merge callback must
				// treat default(T) as a neutral value.
				Merge(component.EditableState);
			}
		}

		/// <summary>
		///  Sets the base editable state of the component.
		/// </summary>
		/// <param name="value">
		///  The new base editable state of the component.
		/// </param>
		/// <returns>
		///  <see langword="true" />, if the base editable state of the component changed as a result of calling
		///  <see cref="M:SetBaseEditableState(T)" />; otherwise, <see langword="false" />.
		/// </returns>
		public virtual bool SetBaseEditableState(T value)
		{
			// The value is coerced before the equality check, so a value that coerces to the
			// current base state counts as no change.
			value = StateDetails.Coercer.Coerce(value, this);
			if(EqualityComparer<T>.Default.Equals(m_baseEditableState, value))
			{
				return false;
			}

			var oldValue = m_baseEditableState;
			OnPropertyChanging("BaseEditableState", oldValue, value);
			m_baseEditableState = value;
			OnPropertyChanged("BaseEditableState", oldValue, value);

			// Any base state change recomputes EditableState from the new base and the current
			// merged value.
			UpdateEditableState();
			return true;
		}

		/// <summary>
		///  Removes an editable component from the logical component in which <see cref="T:EditableMultiComponent{T}" /> is mapped.
		/// </summary>
		/// <param name="component">
		///  The editable component to remove.
		/// </param>
		/// <returns>
		///  <see langword="true" />, if the editable component was removed from the logical component in which
		///  <see cref="T:EditableMultiComponent{T}" /> is mapped; otherwise, <see langword="false" />, if the editable component
		///  was not mapped to the logical component in which <see cref="T:EditableMultiComponent{T}" /> is mapped.
		/// </returns>
		public virtual bool Unmerge(IEditableComponent<T> component)
		{
			// Removing a component that is not a member returns false and changes nothing.
			var result = m_mergedComponents.Remove(component);
			if(!result)
			{
				return result;
			}

			// The handler is detached only after a successful removal, so a non-member's
			// subscriptions are left untouched.
			component.PropertyChanged -= OnComponentPropertyChanged;

			if(UsesBatchUpdate)
			{
				// A batch recompute runs over the list that no longer holds the removed component.
				UpdateMergedEditableState();
				return result;
			}

			// The component's current state is unmerged, which must equal what was last merged for
			// it for the merged value to stay consistent.
			Unmerge(component.EditableState);
			return result;
		}

		/// <summary>
		///  Disposes the component.
		/// </summary>
		~EditableMultiComponent()
		{
			Dispose(false);
		}

		/// <summary>
		///  Disposes the component.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// After explicit disposal the finalizer is not run.
			GC.SuppressFinalize(this);
		}

		object IEditableMultiComponent.PreviewEditableState(object baseState)
		{
			// The object is cast straight to T, so a value of another type throws an invalid cast.
			return PreviewEditableState((T)baseState);
		}

		/// <summary>
		///  Returns the editable state of the component, given a base state.
		/// </summary>
		/// <param name="baseState">
		///  The editable substate of the logical component which is not obtained from any other components.
		/// </param>
		/// <returns>
		///  The editable state of the component, which results from merging <paramref name="baseState" /> with the current value
		///  of <see cref="P:MergedEditableState" />.
		/// </returns>
		/// <remarks>
		///  <para>
		///   <see cref="M:PreviewEditableState(T)" /> calls <see cref="M:ComputeEditableState(T)" /> to perform its job.
		///  </para>
		/// </remarks>
		public T PreviewEditableState(T baseState)
		{
			// Computes the result without storing it or raising any event.
			return ComputeEditableState(baseState);
		}

		/// <summary>
		///  Re-evaluates the editable state of the component.
		/// </summary>
		/// <remarks>
		///  <para>
		///   <see cref="M:ReEvaluateEditableState" /> sets <see cref="P:BaseEditableState" /> to the value of <see cref="P:RemoteableComponent{T}.RawEditableState" />,
		///   which triggers a re-computation of the editable state of the component.
		///  </para>
		/// </remarks>
		public override void ReEvaluateEditableState()
		{
			// Reapplies the raw state as the base state; if it coerces to the current base state
			// nothing is recomputed.
			BaseEditableState = RawEditableState;
		}
	}
}
