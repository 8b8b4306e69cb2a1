/*
 * Holds a caller-set base state plus a list of member components, and exposes an effective state
 * equal to merge(base, merged members' state). Members are added and removed with Merge and
 * Unmerge, and a subscription to each member's PropertyChanged drives recalculation. With an
 * unmerge function, member changes are applied incrementally (unmerge old, then merge new).
 * Without one, the merged state is refolded from all members. Every path ends in
 * UpdateEditableState, the only place the effective state is written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using DalroVio.ComponentModel;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities.Components.Multi
{
	public class EditableMultiComponent<T> : EditableComponent<T>, IEditableMultiComponent<T>, IEditableComponent<T>
	{
		private readonly Func<T, T, T> m_merge;

		private readonly List<IEditableComponent<T>> m_mergedComponents;

		private readonly Func<T, T, T> m_unmerge;

		/// <summary>
		/// Base state before members are combined in. It starts at the state details' default.
		/// </summary>
		private T m_baseEditableState;

		/// <summary>
		/// Running combination of all members' states. It stays default(T) while no member is
		/// present.
		/// </summary>
		private T m_mergedEditableState;

		/// <summary>
		/// Interface callers can read the derived effective state but cannot write it; they must
		/// set BaseEditableState instead.
		/// </summary>
		T IEditableComponent<T>.EditableState
		{
			get
			{
				return base.EditableState;
			}
			set
			{
				throw new InvalidOperationException("The editable state of a EditableMultiComponent cannot be set directly");
			}
		}

		IEnumerable<IEditableComponent> IEditableMultiComponent.MergedComponents
		{
			get
			{
				return this.MergedComponents;
			}
		}

		object IEditableMultiComponent.BaseEditableState
		{
			get
			{
				return this.BaseEditableState;
			}
			set
			{
				if (value is T)
				{
					this.BaseEditableState = (T)value;
					return;
				}
				// Null maps to default(T). Any other value of a mismatched type throws.
				if (value == null)
				{
					this.BaseEditableState = default(T);
					return;
				}
				throw new InvalidOperationException(string.Concat("Type '", value.GetType(), "' is not a valid base editable state type (should have been '", typeof(T), "'"));
			}
		}

		object IEditableMultiComponent.MergedEditableState
		{
			get
			{
				return this.MergedEditableState;
			}
		}

		object IEditableMultiComponent.EditableState
		{
			get
			{
				return this.EditableState;
			}
		}

		public IEnumerable<IEditableComponent<T>> MergedComponents
		{
			get
			{
				return this.m_mergedComponents.AsReadOnly();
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

		public bool UsesBatchUpdate
		{
			get
			{
				// Batch mode applies when there is no unmerge function. In that mode each member
				// change refolds every member instead of adjusting the running result.
				return this.m_unmerge == null;
			}
		}

		/// <summary>
		/// Passing no unmerge function puts the component in batch mode.
		/// </summary>
		public EditableMultiComponent(IComponentContainer container, IStateDetails<T> stateDetails, Func<T, T, T> merge)
			: this(container, stateDetails, merge, null)
		{
		}

		public EditableMultiComponent(IComponentContainer container, IStateDetails<T> stateDetails, Func<T, T, T> merge, Func<T, T, T> unmerge)
			: base(container, stateDetails)
		{
			if (merge == null)
			{
				throw new ArgumentNullException("merge");
			}

			m_baseEditableState = stateDetails.Default;
			this.m_mergedComponents = new List<IEditableComponent<T>>();
			this.m_merge = merge;
			this.m_unmerge = unmerge;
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
					// Untyped event args carry no old value, so a full refold is the only option.
					if (propertyChangedEventArgs2 == null || this.UsesBatchUpdate)
					{
						this.UpdateMergedEditableState();
						return;
					}
					UpdateMergedEditableState(propertyChangedEventArgs2.OldValue, propertyChangedEventArgs2.NewValue);
				}
			}).Invoke(e);
		}

		protected T ComputeEditableState(T baseState)
		{
			// With no members the base passes through unchanged. Otherwise it is combined with the
			// merged state; for example, with a max merge, base 2 and merged 5 give 5.
			if (m_mergedComponents.Count != 0)
			{
				return m_merge(baseState, m_mergedEditableState);
			}

			return baseState;
		}

		/// <summary>
		/// Left fold over members in insertion order. Null entries after the first are skipped, and
		/// a null first entry yields default.
		/// </summary>
		protected T ComputeMergedEditableState()
		{
			if (this.m_mergedComponents.Count == 0)
			{
				return default(T);
			}
			IEditableComponent<T> editableComponent = this.m_mergedComponents[0];
			if (editableComponent == null)
			{
				return default(T);
			}

			T value = editableComponent.EditableState;
			for (int i = 1; i < this.m_mergedComponents.Count; i++)
			{
				IEditableComponent<T> editableComponent2 = this.m_mergedComponents[i];
				if (editableComponent2 != null)
				{
					value = m_merge(value, editableComponent2.EditableState);
				}
			}

			return value;
		}

		protected override void DisposeManagedResources()
		{
			// Detaches from every member so none of them calls back into this component after
			// disposal.
			IEditableComponent<T>[] array = m_mergedComponents.ToArray();
			foreach (IEditableComponent<T> editableComponent in array)
			{
				editableComponent.PropertyChanged -= OnComponentPropertyChanged;
			}

			base.DisposeManagedResources();
		}

		protected void Merge(T state)
		{
			// Incremental add: the running merged state is combined with one new member's state.
			// The first member merges into default(T).
			SetMergedEditableState(m_merge(m_mergedEditableState, state));
		}

		protected override void OnStateDetailsChanged(IStateDetails<T> oldValue, IStateDetails<T> newValue)
		{
			base.OnStateDetailsChanged(oldValue, newValue);
			// New state details may change the default or the coercion, so the effective state is
			// recomputed.
			UpdateEditableState();
		}

		protected override bool SetEditableState(T value, bool fireEvent)
		{
			// Blocks direct writes. UpdateEditableState calls base.SetEditableState to get past
			// this override.
			throw new InvalidOperationException("The editable state of a EditableMultiComponent cannot be set directly");
		}

		protected virtual bool SetMergedEditableState(T value)
		{
			// An equal value raises no events and skips recalculation. Otherwise the changing and
			// changed events fire before the effective state is recomputed.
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
			if (m_unmerge == null)
			{
				throw new InvalidOperationException("Cannot unmerge if the unmerge function has not been defined");
			}

			SetMergedEditableState(m_unmerge(m_mergedEditableState, state));
		}

		protected void UpdateEditableState()
		{
			var baseState = ComputeEditableState(m_baseEditableState);
			base.SetEditableState(baseState, true);
		}

		/// <summary>
		/// Example, with merge as addition and unmerge as subtraction: the merged state is 10 from
		/// members 3 and 7. When the 3 becomes 5, the code computes 10 - 3 = 7, then 7 + 5 = 12.
		/// </summary>
		protected void UpdateMergedEditableState(T oldValue, T newValue)
		{
			if (m_unmerge == null)
			{
				throw new InvalidOperationException("Cannot unmerge if the unmerge function has not been defined");
			}

			T mergedState = m_unmerge(m_mergedEditableState, oldValue);

			SetMergedEditableState(m_merge(mergedState, newValue));
		}

		protected void UpdateMergedEditableState()
		{
			SetMergedEditableState(ComputeMergedEditableState());
		}


		public virtual void Merge(IEditableComponent<T> component)
		{
			var typeString = (GetType().FullName?.ToLower()) ?? string.Empty;
			// Descriptors must match, except when the runtime type's lowercased full name ends in
			// "mute" or "gain".
			if (component.StateDetails.Descriptor != this.StateDetails.Descriptor &&
				!typeString.EndsWith("mute") && !typeString.EndsWith("gain"))
            {
                throw new InvalidOperationException("Components should share the same state descriptor to be merged");
            }

			// Duplicates are ignored, so each member is subscribed and counted only once.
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
			// Coercion runs first, so the comparison and the stored value both use the coerced
			// form.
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
			// Removing a member that is not present returns false and raises no events.
			bool removed = m_mergedComponents.Remove(component);
			if (removed)
			{
				component.PropertyChanged -= OnComponentPropertyChanged;

				if (UsesBatchUpdate)
				{
					UpdateMergedEditableState();
					return removed;
				}

				// Removes the departing member's current state from the running merged state.
				Unmerge(component.EditableState);
			}

			return removed;
		}

		object IEditableMultiComponent.PreviewEditableState(object baseState)
		{
			return PreviewEditableState((T)baseState);
		}

		/// <summary>
		/// Computes the effective state for a hypothetical base without storing anything or firing
		/// events.
		/// </summary>
		public T PreviewEditableState(T baseState)
		{
			return ComputeEditableState(baseState);
		}

		public override void ReEvaluateEditableState()
		{
			// Sends the raw state through the setter, so it is coerced and the effective state is
			// recomputed.
			BaseEditableState = RawEditableState;
		}
	}
}
