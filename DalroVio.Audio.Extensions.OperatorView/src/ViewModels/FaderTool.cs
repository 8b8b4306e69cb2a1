/*
 * Binds a fader on the operator view to the equalizer gain of one assigned audio group and keeps
 * the two in step both ways. Writes to FaderValue go to the group's gain. The tool's
 * PropertyChanged handler on that gain then feeds the new state back, so the stored value, the
 * change notification and the web hub update happen only once the gain agrees. The host's
 * entity-removed event drops the assignment when that group leaves the audio system, and
 * Unregister detaches both subscriptions. GetStatus and SetStatus save and restore orientation,
 * bounds and the group id, while GetElementDto and SetValueFromWeb serve the web side.
 */
using DalroVio.Audio.Windows;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Extensions.OperatorView.Services;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Audio.Extensions.OperatorView.Web;
using DalroVio.Audio.Extensions.OperatorView.Web.Dto;
using DalroVio.Entities;
using DalroVio.Mathematics;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels
{
	/// <summary>
	/// With the MEF NonShared creation policy, every import of this export gets its own instance,
	/// so each fader keeps its own group and bounds.
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class FaderTool : GenericTool,
		IAmAssegnable, IAmToolProperty, IAmOrientable, IHaveMinimumProperty, IHaveMaximumProperty, IHaveNoteSlave
	{
		/// <summary>
		/// The same host instance is used to subscribe to and unsubscribe from EntityRemoved, so
		/// the handler can be detached in Unregister.
		/// </summary>
		readonly IAudioPluginHost m_host;

		IAdvancedGroup m_assignedGroup;
		/// <summary>
		/// Holds the last gain value that the group confirmed, not the last value requested.
		/// </summary>
		double m_faderValue;

		/// <summary>
		/// Start at -40 and 15 from the constructor; each setter refuses a value that would cross
		/// the other bound.
		/// </summary>
		double m_max;
		double m_min;
		Orienter orienter;

		public IAdvancedGroup AssignedGroup
		{
			get => m_assignedGroup;
			private set
			{
				if (m_assignedGroup == value)
					return;
				m_assignedGroup = value;
				NotifyOfPropertyChange(() => AssignedGroup);
			}
		}
		public Orienter Orienter
		{
			// Created on first access, so Orientation can be read or restored before any view
			// exists.
			get => orienter ?? (orienter = new Orienter());
		}
		public double Maximum
		{
			get => m_max;
			set
			{
				// For example, with Minimum at -40, setting Maximum to -40 or -50 is ignored and
				// raises no notification.
				if (value.Equals(m_max) || value <= m_min)
					return;
				m_max = value; NotifyOfPropertyChange(() => Maximum);
			}
		}
		public Range<double> AllowedMaxRange => new Range<double>(-40, 15);

		public double Minimum
		{
			get => m_min;
			set
			{
				if (value.Equals(m_min) || value >= m_max)
					return;
				m_min = value; NotifyOfPropertyChange(() => Minimum);
			}
		}
		public Range<double> AllowedMinRange { get => new Range<double>(-40, 15); }
		public NoteTool NoteTool { get; private set; }
		public Guid SlaveGuid { get; set; }
		public bool IsHidden { get; set; }
		public bool IsHiddenSaved { get; set; }

		public double FaderValue
		{
			get => m_faderValue;
			set
			{
				if (m_faderValue.Equals(value))
					return;
				// With no group, the value is neither stored nor forwarded anywhere.
				if (AssignedGroup == null)
					return;
				// The value is committed only when the gain already holds it, which is the case
				// when this call comes back through BindedGroupOnPropertyChanged.
				if (AssignedGroup.Equalizer.Gain.EditableState.Equals(value))
				{
					m_faderValue = value;
					NotifyOfPropertyChange(() => FaderValue);
					OwWebHubWrapper.UpdateElement(Id, value);
				}
				else
				{
					// Writing the gain is what drives the round trip: if the gain raises
					// PropertyChanged for EditableState, the handler reads it back into FaderValue
					// and the branch above commits it.
					AssignedGroup.Equalizer.Gain.EditableState = value;
				}
			}
		}

		public bool CanPropagateCommand
		{
			get
			{
				return AssignedGroup != null;
			}
		}

		[ImportingConstructor]
		public FaderTool(IAudioPluginHost host)
		{
			m_host = host;

			// Unregister detaches this handler; otherwise the audio system's event keeps a
			// reference to this tool.
			m_host.AudioSystem.EntityRemoved += AudioSystemOnEntityRemoved;

			m_min = -40;
			m_max = 15;

		}
		protected override void DesignerBoxItemLoaded(object sender, RoutedEventArgs e)
		{
			base.DesignerBoxItemLoaded(sender, e);
			// The label container can be registered only when SetNoteTool was called before the
			// designer box loaded.
			if (NoteTool == null)
				return;
			// register designer box as the container of the label
			Orienter.SetSlaveContainer(NoteTool.DesignerBoxItem);
		}

		void AudioSystemOnEntityRemoved(object sender, EntityRemovedEventArgs entityRemovedEventArgs)
		{
			if (AssignedGroup != null && AssignedGroup.Id == entityRemovedEventArgs.Entity.Id)
			{
				AssignedGroup.Equalizer.Gain.PropertyChanged -= BindedGroupOnPropertyChanged;
				AssignedGroup = null;
				FaderValue = 0;
				NotifyOfPropertyChange(() => CanPropagateCommand);
			}
		}

		void BindedGroupOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			if (AssignedGroup == null)
				return;
			// Only EditableState changes are mirrored; any other property change on the gain is
			// ignored.
			if (propertyChangedEventArgs.PropertyName != nameof(DalroVio.Entities.Components.Generic.IEditableComponent<double>.EditableState))
				return;

			FaderValue = AssignedGroup.Equalizer.Gain.EditableState;
		}

		public void AssignGroup(IAdvancedGroup advancedGroup)
		{
			if (AssignedGroup == advancedGroup)
				return;

			// The handler is detached from the previous group's gain first, so that group's
			// changes stop moving this fader.
			if (AssignedGroup != null)
			{
				AssignedGroup.Equalizer.Gain.PropertyChanged -= BindedGroupOnPropertyChanged;
			}

			AssignedGroup = advancedGroup;
			NotifyOfPropertyChange(() => CanPropagateCommand);
			// The gain is read before subscribing, then read again after subscribing, so the fader
			// shows the current gain whichever way the first assignment went.
			FaderValue = AssignedGroup.Equalizer.Gain.EditableState;
			AssignedGroup.Equalizer.Gain.PropertyChanged += BindedGroupOnPropertyChanged;
			FaderValue = AssignedGroup.Equalizer.Gain.EditableState;
		}

		public void SetNoteTool(NoteTool noteTool)
		{
			NoteTool = noteTool;
		}

		protected override bool HandleSystemModification(string propertyName)
		{
			// Adds this tool's property names to those the base reports, so changes to bounds,
			// group or value are handled as system modifications.
			return base.HandleSystemModification(propertyName)
			       || propertyName.Equals("SelectedValue") || propertyName.Equals(nameof(Maximum)) ||
			       propertyName.Equals(nameof(Minimum)) || propertyName.Equals(nameof(AssignedGroup))
			       || propertyName.Equals(nameof(FaderValue));
		}

		public override OwElementDto GetElementDto()
		{
			var result = base.GetElementDto();
			if (AssignedGroup != null)
			{
				// Without a group, the web side receives a null state rather than a stale number.
				result.StateValue = FaderValue;
			}
			else
			{
				result.StateValue = null;
			}
			result.Properties.Add("Orientation", Orienter.Orientation.ToString());
			result.Properties.Add("Max", Maximum);
			result.Properties.Add("Min", Minimum);
			return result;
		}
		public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
		{
			var result = base.GetStatus(operation);
			// The group id is saved only when there is a group, so SetStatus reassigns only in
			// that case.
			if (AssignedGroup != null)
				result.Registry["AssignedGroup"] = AssignedGroup.Id;
			result.Registry["Orientation"] = (int)Orienter.Orientation;
			result.Registry["Minimum"] = Minimum;
			result.Registry["Maximum"] = Maximum;
			return result;
		}


		public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
		{
			base.SetStatus(status, operation);
			// Registry values are unboxed with direct casts, so they must hold exactly an
			// Orientation-compatible int, a double or a Guid.
			if (status.Registry.ContainsKey("Orientation"))
			{
				Orientation orientation = (Orientation)status.Registry["Orientation"];
				Orienter.Orientation = orientation;
			}
			// Minimum is restored before Maximum, each checked against the current other bound:
			// from -40..15, restoring 5 then 10 gives 5..10.
			if (status.Registry.ContainsKey("Minimum"))
				Minimum = (double)status.Registry["Minimum"];
			if (status.Registry.ContainsKey("Maximum"))
				Maximum = (double)status.Registry["Maximum"];
			if (status.Registry.ContainsKey("AssignedGroup"))
			{
				var groupGuid = (Guid)status.Registry["AssignedGroup"];
				try
				{
					// The group is looked up by id among the host's current entities; if none
					// matches, the tool stays unassigned.
					var group = IoC.Get<IAudioPluginHost>().AudioSystem.Entities
						.OfType<IAdvancedGroup>()
						.FirstOrDefault(g => g.Id.Equals(groupGuid));
					if (group != null)
						AssignGroup(group);
				}
				catch (Exception)
				{
					throw;
				}
			}
		}

		public override bool SetValueFromWeb(object value)
		{
			if (AssignedGroup == null)
				return false;
			if (value == null)
				return false;
			// The value's text is parsed with the current culture; text that does not parse yields
			// false and changes nothing.
			var isDouble = double.TryParse(value.ToString(), out var doubleValue);
			if (!isDouble)
				return false;
			// Values are clamped rather than rejected: with bounds -40..15, "20" sets 15 and "-60"
			// sets -40.
			if (doubleValue > Maximum)
				doubleValue = Maximum;
			if (doubleValue < Minimum)
				doubleValue = Minimum;
			FaderValue = doubleValue;
			return true;
		}

		public override void Unregister()
		{
			base.Unregister();
			m_host.AudioSystem.EntityRemoved -= AudioSystemOnEntityRemoved;
			if (AssignedGroup == null) return;
			// Detaching from the gain as well keeps the group's component from holding on to this
			// tool.
			AssignedGroup.Equalizer.Gain.PropertyChanged -= BindedGroupOnPropertyChanged;
			AssignedGroup = null;
		}

	}
}
