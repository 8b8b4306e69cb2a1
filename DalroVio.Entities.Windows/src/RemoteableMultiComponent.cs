using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.ComponentModel;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities.Windows
{
	/// <summary>
	///  Provides a base class for components that consist of one or more remote logical components, which have editable states
	///  that are discovered asynchronously.
	/// </summary>
	/// <typeparam name="T">
	///  The type of the component.
	/// </typeparam>
	public abstract class RemoteableMultiComponent<T> : RemoteableComponent<T>, IEditableMultiComponent<T>
	{
		private readonly Func<T, T, T> m_merge;

		private readonly List<IEditableComponent<T>> m_mergedComponents;

		private readonly Func<T, T, T> m_unmerge;

		private T m_baseEditableState;

		private T m_mergedEditableState;

		T IEditableComponent<T>.EditableState
		{
			get => base.EditableState;
			// Assigning through the interface fails for the same reason as SetEditableState.
			set => throw new InvalidOperationException("The editable state of a RemoteableMultiComponent cannot be set directly");
		}

		IEnumerable<IEditableComponent> IEditableMultiComponent.MergedComponents => MergedComponents;

		object IEditableMultiComponent.BaseEditableState
		{
			get => BaseEditableState;
			set
			{
				// A value of type T is used as is, null maps to default(T), and any other type
				// throws.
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
		///  Initializes new instance of the <see cref="RemoteableMultiComponent{T}" /> class.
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
		protected RemoteableMultiComponent(IComponentContainer container, StateDetails<T> stateDetails, Func<T, T, T> merge) : this(container, stateDetails, merge, null, null)
		{
		}

		/// <summary>
		///  Initializes new instance of the <see cref="RemoteableMultiComponent{T}" /> class.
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
		/// <param name="name">
		///  The name of the new instance.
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
		protected RemoteableMultiComponent(IComponentContainer container, StateDetails<T> stateDetails, Func<T, T, T> merge, string name) : this(container, stateDetails, merge, null, name)
		{
		}

		/// <summary>
		///  Initializes new instance of the <see cref="RemoteableMultiComponent{T}" /> class.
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
		/// <param name="name">
		///  The name of the new instance.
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
		protected RemoteableMultiComponent(IComponentContainer container, StateDetails<T> stateDetails, Func<T, T, T> merge, Func<T, T, T> unmerge, string name) : base(container, stateDetails, name)
		{
			// Only the merge callback is validated here; the container is validated by the base
			// constructor.
			if(merge == null)
			{
				throw new ArgumentNullException("merge");
			}

			// The base state starts at the state details' default; the merged state stays
			// default(T) until a member is added.
			m_baseEditableState = stateDetails.Default;
			m_mergedComponents = new List<IEditableComponent<T>>();
			m_merge = merge;
			// A null unmerge callback fixes the instance to batch updates.
			m_unmerge = unmerge;
		}

		private void OnComponentPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Member changes are processed immediately, on the thread that raised the event, so
			// the merged and editable states update in step with the member.
			new System.Threading.WaitCallback(
				obj => {
					var e = (PropertyChangedEventArgs)obj;
					// Only EditableState (or all-properties) notifications from members cause an update.
					if(string.IsNullOrEmpty(e.PropertyName) || e.PropertyName.Equals("EditableState"))
					{
						var args = e as PropertyChangedEventArgs<T>;
						// Without an unmerge callback, or without typed old and new values in the
						// event, the whole merged value is rebuilt from all members.
						if(args == null || UsesBatchUpdate)
						{
							UpdateMergedEditableState();
						}
						else
						{
							// With typed arguments the old state is unmerged and the new one
							// merged, touching only the changed member.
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
			// With no members the base state is passed through without calling the merge callback.
			if(m_mergedComponents.Count == 0)
			{
				return baseState;
			}

			// Base state first, merged member state second; a merge callback that is not symmetric
			// depends on this argument order.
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
			// An empty member list yields default(T), which ComputeEditableState never merges.
			if(m_mergedComponents.Count == 0)
			{
				return default(T);
			}

			// The fold is seeded with the first member's state. With a summing merge and members
			// 1, 5 and 6: 1, then 1 + 5 = 6, then 6 + 6 = 12.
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
			// Handlers are detached only on explicit disposal; finalization does nothing.
			if(disposing)
			{
				// Iterates over a copy so detaching handlers does not affect the enumeration.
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
			// EditableState is always computed from the base and merged states and cannot be
			// assigned.
			throw new InvalidOperationException("The editable state of a RemoteableMultiComponent cannot be set directly");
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
			// An equal value raises no events and does not recompute EditableState.
			if(EqualityComparer<T>.Default.Equals(m_mergedEditableState, value))
			{
				return false;
			}

			var oldValue = m_mergedEditableState;

			// Changing fires before the field is written and Changed after, each carrying the old
			// and new values.
			OnPropertyChanging("MergedEditableState", oldValue, value);
			m_mergedEditableState = value;
			OnPropertyChanged("MergedEditableState", oldValue, value);

			// A new merged value is immediately combined with the current base state.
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
			// Goes to the base implementation because this class's override always throws; every
			// change of EditableState passes through here and raises the change event.
			base.SetEditableState(ComputeEditableState(m_baseEditableState), true);
		}

		/// <summary>
		///  Updates the value of <see cref="P:MergedEditableState" /> incrementally, given the new substate of an individual component
		///  added to the logical component in which <see cref="T:RemoteableMultiComponent{T}" /> is mapped.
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
			// The unmerge callback must reverse one earlier merge of oldValue. With a summing
			// merge and subtracting unmerge, merged 10 from members 3 and 7, and the 7 becoming 1:
			// 10 - 7 = 3, then 3 + 1 = 4.
			var unmergedState = m_unmerge(m_mergedEditableState, oldValue);
			// Only the final value is stored, so one pair of change notifications covers the
			// replacement.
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
		///  Adds an editable component to the logical component in which <see cref="T:RemoteableMultiComponent{T}" /> is mapped.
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
			// A member with a different state descriptor is rejected, unless the full type name of
			// this instance, lowercased, ends with "mute" or "gain".
			if(component.StateDetails.Descriptor != StateDetails.Descriptor && !GetType().FullName.ToLower().EndsWith("mute") && !GetType().FullName.ToLower().EndsWith("gain"))
			{
				throw new InvalidOperationException("Components should share the same state descriptor to be merged");
			}

			// A component that is already a member is ignored, so it is neither subscribed nor
			// merged twice.
			if(m_mergedComponents.Contains(component))
			{
				return;
			}

			m_mergedComponents.Add(component);
			// Subscribing after the add means a full recompute caused by this member's events
			// includes it.
			component.PropertyChanged += OnComponentPropertyChanged;

			// With no unmerge callback the full list is merged again instead of folding in only
			// the new member.
			if(UsesBatchUpdate)
			{
				UpdateMergedEditableState();
			}
			else
			{
				// The first incremental merge combines default(T) with the member's state, so the
				// merge callback has to treat default(T) as neutral.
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
			// Coercion happens before the comparison, so a value that coerces to the current base
			// state is treated as unchanged.
			value = StateDetails.Coercer.Coerce(value, this);
			if(EqualityComparer<T>.Default.Equals(m_baseEditableState, value))
			{
				return false;
			}

			var oldValue = m_baseEditableState;
			OnPropertyChanging("BaseEditableState", oldValue, value);
			m_baseEditableState = value;
			OnPropertyChanged("BaseEditableState", oldValue, value);

			// A new base state is combined with the current merged value to give EditableState.
			UpdateEditableState();
			return true;
		}

		/// <summary>
		///  Removes an editable component from the logical component in which <see cref="T:RemoteableMultiComponent{T}" /> is mapped.
		/// </summary>
		/// <param name="component">
		///  The editable component to remove.
		/// </param>
		/// <returns>
		///  <see langword="true" />, if the editable component was removed from the logical component in which
		///  <see cref="T:RemoteableMultiComponent{T}" /> is mapped; otherwise, <see langword="false" />, if the editable component
		///  was not mapped to the logical component in which <see cref="T:RemoteableMultiComponent{T}" /> is mapped.
		/// </returns>
		public virtual bool Unmerge(IEditableComponent<T> component)
		{
			// Removing a non-member returns false with no side effects.
			var result = m_mergedComponents.Remove(component);
			if(!result)
			{
				return result;
			}

			// The handler is detached only once the component was actually removed.
			component.PropertyChanged -= OnComponentPropertyChanged;

			if(UsesBatchUpdate)
			{
				// The batch recompute sees the list without the removed member.
				UpdateMergedEditableState();
				return result;
			}

			// The removed member's current state is unmerged; it must match what was last merged
			// for it to keep the merged value consistent.
			Unmerge(component.EditableState);
			return result;
		}

		/// <summary>
		///  Disposes the component.
		/// </summary>
		~RemoteableMultiComponent()
		{
			Dispose(false);
		}

		/// <summary>
		///  Disposes the component.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// Explicit disposal suppresses the finalizer.
			GC.SuppressFinalize(this);
		}

		object IEditableMultiComponent.PreviewEditableState(object baseState)
		{
			// The object is cast directly to T, so a value of another type throws an invalid cast.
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
			// Returns the computed state without storing it or raising events.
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
			// Pushes the raw state back through the base state; if coercion yields the current
			// base state, nothing is recomputed.
			BaseEditableState = RawEditableState;
		}
	}

	/// <summary>
	/// Non-generic holder for the nested WithCommand variant.
	/// </summary>
	public class RemoteableMultiComponent
	{
		/// <summary>
		/// Sends state to the device through the command callback given at construction, which must
		/// not be null.
		/// </summary>
		public class WithCommand<T> : RemoteableMultiComponent<T>
		{
			private readonly InvokeCommandCallback<T> m_InvokeCommand;

			public InvokeCommandCallback<T> InvokeCommand => m_InvokeCommand;

			protected virtual void ExecuteCommand()
			{
				// Sends the current computed EditableState, which includes the merged member
				// states, not only the base state.
				m_InvokeCommand(EditableState);
			}

			/// <summary>
			///  Initializes new instance of the <see cref="WithCommand{T}" /> class.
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
			public WithCommand(IComponentContainer container, StateDetails<T> stateDetails, Func<T, T, T> merge, InvokeCommandCallback<T> invokeCommand) : this(container, stateDetails, merge, null, invokeCommand)
			{
			}

			/// <summary>
			///  Initializes new instance of the <see cref="WithCommand{T}" /> class.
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
			/// 	The method that unmerges the editable states of the components in the new instance.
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
			public WithCommand(IComponentContainer container, StateDetails<T> stateDetails, Func<T, T, T> merge, Func<T, T, T> unmerge, InvokeCommandCallback<T> invokeCommand) : this(container, stateDetails, merge, unmerge, invokeCommand, null)
			{
			}

			/// <summary>
			///  Initializes new instance of the <see cref="WithCommand{T}" /> class.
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
			/// <param name="name">
			///  The name of the new instance.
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
			public WithCommand(IComponentContainer container, StateDetails<T> stateDetails, Func<T, T, T> merge, Func<T, T, T> unmerge, InvokeCommandCallback<T> invokeCommand, string name) : base(container, stateDetails, merge, unmerge, name)
			{
				// The callback is required because every synchronization request calls it without
				// a null check.
				if(invokeCommand == null)
				{
					throw new ArgumentNullException("invokeCommand");
				}

				m_InvokeCommand = invokeCommand;
			}

			/// <summary>
			///  Invokes the command with the given value.
			/// </summary>
			/// <param name="value">
			///  The actual value of the component.
			/// </param>
			protected override void OnRequestSynchronize(T value)
			{
				// Sends the value supplied by the caller unchanged, not the current EditableState.
				m_InvokeCommand(value);
			}

			/// <summary>
			///  Invokes the command with the current editable state of the component.
			/// </summary>
			protected override void OnRequestSynchronize()
			{
				// Without an explicit value, the current computed EditableState is sent.
				m_InvokeCommand(EditableState);
			}
		}
	}
}
