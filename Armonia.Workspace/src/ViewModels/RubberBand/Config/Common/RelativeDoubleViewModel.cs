/*
 * Rubber-band view model that edits one double across all selected components. Subclasses build a
 * wrapper per selected component and give the range used in relative mode. Writing Value pushes it
 * to every wrapper, directly or as an offset from each wrapper's captured starting value.
 * Selection changes and mode switches go through updateState, which rebuilds Min, Max, Value and
 * IsMissmatch without pushing anything back to the components.
 */
using Armonia.Workspace.States;
using DalroVio.Entities.Components.Generic;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.Common
{
	/// <summary>
	/// Adapts one editable double component for the view model and keeps the starting value that
	/// relative edits are added to.
	/// </summary>
	public class RelativeDoubleComponentWrapper
	{
		#region Fields

		private readonly IEditableComponent<double> m_remoteableComponent;
		/// <summary>
		/// Captured on construction and again whenever relative mode is entered, so offsets apply
		/// to the value at that moment.
		/// </summary>
		private double m_startingValue;
		
		#endregion

		#region Properties

		public IRangedStateDetails<double> StateDetails { get; private set; }
		public double Value { get { return m_remoteableComponent.EditableState; } }

		#endregion

		#region Constructors

		internal RelativeDoubleComponentWrapper(IEditableComponent<double> remoteableComponent)
		{
			m_remoteableComponent = remoteableComponent;
			// Null when the component's details carry no range; updateState skips such wrappers
			// when it computes Min and Max.
			StateDetails = ((IComponent<double>)remoteableComponent).StateDetails as IRangedStateDetails<double>;
			CaptureStartingValue();
		}

		#endregion

		#region Methods

		public void CaptureStartingValue()
		{
			m_startingValue = m_remoteableComponent.EditableState;
		}

		public void SetValue(double value, bool isRelative)
		{
			// With a starting value of 12, a relative value of 3 writes 15 and an absolute value
			// of 3 writes 3.
			var effectiveValue = isRelative ? m_startingValue + value : value;

			// Multi components take the value through BaseEditableState instead of EditableState.
			var editableMulti = m_remoteableComponent as IEditableMultiComponent<double>;
			if(editableMulti != null)
			{
				editableMulti.BaseEditableState = effectiveValue;
				return;
			}

			m_remoteableComponent.EditableState = effectiveValue;
		}
		#endregion
	}

	public abstract class RelativeDoubleViewModel : BaseRubberBandWithRelative
	{
		#region Fields

		private List<RelativeDoubleComponentWrapper> m_entities;
		private bool m_isEnabled;
		private bool m_isMissmatch;
		/// <summary>
		/// Set while updateState assigns Value, so that assignment is not pushed back into the
		/// components.
		/// </summary>
		private bool m_isSelectionUpdating;
		private double m_max;
		private double m_min;
		private double m_Value;

		#endregion

		#region Properties

		[InClipboard]
		public double Value
		{
			get { return m_Value; }
			set
			{
				if(value == m_Value)
				{
					return;
				}
				
				m_Value = value;
				NotifyOfPropertyChange("Value");
				onValueChanged();
			}
		}

		public double Min
		{
			get { return m_min; }
			set
			{
				if(value == m_min)
				{
					return;
				}
				
				m_min = value;
				NotifyOfPropertyChange("Min");
			}
		}

		public double Max
		{
			get { return m_max; }
			set
			{
				if(value == m_max)
				{
					return;
				}
				
				m_max = value;
				NotifyOfPropertyChange("Max");
			}
		}

		public bool IsMissmatch
		{
			get { return m_isMissmatch; }
			set
			{
				if(value == m_isMissmatch)
				{
					return;
				}
				
				m_isMissmatch = value;
				NotifyOfPropertyChange("IsMissmatch");
				UpdateOverallMissmatch();
			}
		}

		public bool IsEnabled
		{
			get { return m_isEnabled; }
			set
			{
				if(value == m_isEnabled)
				{
					return;
				}
				
				m_isEnabled = value;
				NotifyOfPropertyChange("IsEnabled");
			}
		}

		#endregion

		#region Constructors

		protected RelativeDoubleViewModel(BaseWorkspaceState parent)
			: base(parent)
		{
			// Starting range of 10 to 30, used until a selection or relative mode supplies real
			// bounds.
			m_min = 10;
			m_max = 30;
		}
		
		#endregion

		#region Methods

		protected override void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			base.WorkspaceState_SelectedItemsChanged(sender, e);
			// The wrappers are rebuilt on every selection change before the state and the copy and
			// paste flags are refreshed.
			m_entities = UpdateSelection();
			updateState();

			//update the paste and copy
			UpdateCanPaste();
			UpdateCanCopy();
		}

		protected abstract double GetRelativeMax();
		protected abstract double GetRelativeMin();
		protected abstract List<RelativeDoubleComponentWrapper> UpdateSelection();

		private void onValueChanged()
		{
			if(m_isSelectionUpdating || m_entities == null)
			{
				return;
			}

			var isMissmatch = false;


			foreach(var entity in m_entities)
			{
				entity.SetValue(Value, IsRelativeMode);
				// A component that reads back more than 0.1 away from what was written, say 30
				// after 35, marks a mismatch.
				if(Math.Abs(Value - entity.Value) > 0.1)
				{
					isMissmatch = true;
				}
			}

			// In relative mode Value is an offset, so comparing it with component values means
			// nothing and IsMissmatch is left as it was.
			if(!IsRelativeMode)
			{
				IsMissmatch = isMissmatch;
			}
		}

		private void updateState()
		{
			// An empty or missing selection disables the editor and clears any mismatch.
			if(m_entities == null ||
				m_entities.Count < 1)
			{
				IsEnabled = false;
				IsMissmatch = false;
				return;
			}

			m_isSelectionUpdating = true;
			IsEnabled = true;

			// Relative mode resets Value to 0 and recaptures every starting value, so the next
			// edit is an offset from the current component values.
			if(IsRelativeMode)
			{
				IsMissmatch = false;
				Min = GetRelativeMin();
				Max = GetRelativeMax();
				Value = 0;
				foreach(var entity in m_entities)
				{
					entity.CaptureStartingValue();
				}
				m_isSelectionUpdating = false;
				return;
			}

			var stateDetails = m_entities.Select(x => x.StateDetails).Where(x => x != null).ToList();
			//---------------------------------------------------------------------
			//Set min/max value
			if(stateDetails.Any())
			{
				// The range spans all ranged components: ranges 0 to 10 and 5 to 20 give 0 to 20;
				// with no ranged component the old bounds stay.
				Max = stateDetails.Max(x => x.Maximum);
				Min = stateDetails.Min(x => x.Minimum);
			}

			var sampleValue = m_entities.First().Value;

			//---------------------------------------------------------------------
			//Set value, if different from selection, set the missmatch property

			IsMissmatch = m_entities.Any(x => !x.Value.Equals(sampleValue));
			// Values are compared for exact equality; on a mismatch Value keeps its previous
			// number instead of copying the first component.
			if(!IsMissmatch)
			{
				Value = m_entities.First().Value;
			}

			m_isSelectionUpdating = false;
		}

		protected override void OnIsRelativeModeChanged()
		{
			base.OnIsRelativeModeChanged();
			updateState();
		}
		
		protected override bool EvaluateOverallMissmatch()
		{
			return IsMissmatch;
		}

		protected override bool EvaluateCanCopy()
		{
			// Copy and paste also need at least one wrapper in the current selection.
			return base.EvaluateCanCopy() && m_entities.Any();
		}

		protected override bool EvaluateCanPaste()
		{
			return base.EvaluateCanPaste() && m_entities.Any();
		}
		#endregion
	}
}
