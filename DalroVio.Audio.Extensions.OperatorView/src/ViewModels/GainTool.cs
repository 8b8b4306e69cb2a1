/*
 * Binds a gain control on the operator view to the equalizer gain of one assigned audio group.
 * Writes to GainValue go to the group's gain, and EditableState notifications from that gain feed
 * back into GainValue. The value is committed, notified and sent to the web hub only once the gain
 * holds it. The tool drops its group when the host removes that entity, and it persists the group
 * id and bounds through GetStatus and SetStatus. Unlike the fader, the setter ignores values
 * outside Minimum..Maximum and the tool keeps no orientation.
 */
using DalroVio.Audio.Windows;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;

using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Extensions.OperatorView.Views;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Entities;
using DalroVio.Mathematics;
using DalroVio.Audio.Extensions.OperatorView.Web;
using DalroVio.Audio.Extensions.OperatorView.Web.Dto;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels
{
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class GainTool : GenericTool,
		IAmAssegnable, IAmToolProperty, IHaveMinimumProperty, IHaveMaximumProperty, IHaveNoteSlave
	{
		/// <summary>
		/// The host is kept so the EntityRemoved handler attached in the constructor can be
		/// detached in Unregister.
		/// </summary>
		readonly IAudioPluginHost m_host;

		IAdvancedGroup m_assignedGroup;
		/// <summary>
		/// Holds the last gain value that the group confirmed, not the last value requested.
		/// </summary>
		double m_gainValue;

		double m_max;
		double m_min;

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

		public double Maximum
		{
			get => m_max;
			set
			{
				// Only equality is checked here, so a value is accepted whatever the current
				// Minimum is.
				if (value.Equals(m_max))
					return;
				m_max = value; NotifyOfPropertyChange(() => Maximum);
			}
		}
		public Range<double> AllowedMaxRange { get => new Range<double>(-40, 15); }

		public double Minimum
		{
			get => m_min;
			set
			{
				// Only equality is checked here, so a value is accepted whatever the current
				// Maximum is.
				if (value.Equals(m_min))
					return;
				m_min = value; NotifyOfPropertyChange(() => Minimum);
			}
		}
		public Range<double> AllowedMinRange { get => new Range<double>(-40, 15); }
		public NoteTool NoteTool { get; private set; }
		public Guid SlaveGuid { get; set; }
		public bool IsHidden { get; set; }
		public bool IsHiddenSaved { get; set; }
		public double GainValue
		{
			get => m_gainValue;
			set
			{
				// Values outside the current bounds are dropped rather than clamped: with bounds
				// -40..15, setting 20 leaves both the stored value and the gain unchanged.
				if (m_gainValue.Equals(value) || value > Maximum || value < Minimum)
					return;
				if (AssignedGroup == null)
					return;
				// The value is committed only when the gain already holds it, which happens when
				// this call comes back through BindedGroupOnPropertyChanged.
				if (AssignedGroup.Equalizer.Gain.EditableState.Equals(value))
				{
					m_gainValue = value;
					NotifyOfPropertyChange(() => GainValue);
					OwWebHubWrapper.UpdateElement(Id, value);
				}
				else
				{
					// This write to the gain starts the round trip that ends in the branch above,
					// provided the gain raises PropertyChanged for EditableState.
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
		public GainTool(IAudioPluginHost host)
		{
			m_host = host;

			m_host.AudioSystem.EntityRemoved += AudioSystemOnEntityRemoved;
			m_min = -40;
			m_max = 15;

		}

		void AudioSystemOnEntityRemoved(object sender, EntityRemovedEventArgs entityRemovedEventArgs)
		{
			if (AssignedGroup != null && AssignedGroup.Id == entityRemovedEventArgs.Entity.Id)
			{
				AssignedGroup.Equalizer.Gain.PropertyChanged -= BindedGroupOnPropertyChanged;
				AssignedGroup = null;
				GainValue = 0;
				NotifyOfPropertyChange(() => CanPropagateCommand);
			}
		}

		void BindedGroupOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			if (AssignedGroup == null)
				return;
			// Only EditableState changes are mirrored; other property changes on the gain are
			// ignored.
			if (propertyChangedEventArgs.PropertyName != nameof(DalroVio.Entities.Components.Generic.IEditableComponent<double>.EditableState))
				return;

			GainValue = AssignedGroup.Equalizer.Gain.EditableState;
		}

		public void AssignGroup(IAdvancedGroup advancedGroup)
		{
			if (AssignedGroup == advancedGroup)
				return;

			// The old group's handler is removed first, so only the newly assigned group drives
			// GainValue.
			if (AssignedGroup != null)
			{
				AssignedGroup.Equalizer.Gain.PropertyChanged -= BindedGroupOnPropertyChanged;
			}

			AssignedGroup = advancedGroup;
			NotifyOfPropertyChange(() => CanPropagateCommand);
			// The gain is read before and after subscribing; each read goes through the bounds
			// check in the GainValue setter.
			GainValue = AssignedGroup.Equalizer.Gain.EditableState;
			AssignedGroup.Equalizer.Gain.PropertyChanged += BindedGroupOnPropertyChanged;
			GainValue = AssignedGroup.Equalizer.Gain.EditableState;
		}

		public void SetNoteTool(NoteTool noteTool)
		{
			NoteTool = noteTool;
		}

		protected override bool HandleSystemModification(string propertyName)
		{
			// Adds this tool's property names to the base set, so value, bound and group changes
			// are handled as system modifications.
			return base.HandleSystemModification(propertyName)
				   || propertyName.Equals(nameof(GainValue)) || propertyName.Equals(nameof(Maximum)) ||
				   propertyName.Equals(nameof(Minimum)) || propertyName.Equals(nameof(AssignedGroup));
		}

		public override OwElementDto GetElementDto()
		{

			var result = base.GetElementDto();
			if (AssignedGroup != null)
			{
				result.StateValue = GainValue;
			}
			else
			{
				// Without a group, the web side receives a null state.
				result.StateValue = null;
			}
			result.Properties.Add("Max", Maximum);
			result.Properties.Add("Min", Minimum);
			return result;
		}
		public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
		{
			var result = base.GetStatus(operation);
			if(AssignedGroup != null)
				result.Registry["AssignedGroup"] = AssignedGroup.Id;
			result.Registry["Minimum"] = Minimum;
			result.Registry["Maximum"] = Maximum;
			return result;
		}


		public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
		{
			base.SetStatus(status, operation);
			// The group is reassigned before the bounds are restored, so the GainValue reads in
			// AssignGroup are checked against the bounds in effect at that moment.
			if (status.Registry.ContainsKey("AssignedGroup"))
			{
				var groupGuid = (Guid)status.Registry["AssignedGroup"];
				try
				{
					// The host is resolved through the Caliburn.Micro IoC container; if no group
					// in the audio system has the saved id, the tool stays unassigned.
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
			// The direct casts unbox, so the stored values must be boxed doubles.
			if (status.Registry.ContainsKey("Minimum"))
				Minimum = (double)status.Registry["Minimum"];
			if (status.Registry.ContainsKey("Maximum"))
				Maximum = (double)status.Registry["Maximum"];
		}

		public override bool SetValueFromWeb(object value)
		{
			if (AssignedGroup == null)
				return false;
			if (value == null)
				return false;
			// The value's text is parsed with the current culture; text that is not a number
			// returns false.
			var isDouble = double.TryParse(value.ToString(), out var doubleValue);
			if (!isDouble)
				return false;
			// Clamping here keeps web input within the bounds the setter checks, so an
			// out-of-range "20" becomes 15 instead of being dropped.
			if (doubleValue > Maximum)
				doubleValue = Maximum;
			if (doubleValue < Minimum)
				doubleValue = Minimum;
			GainValue = doubleValue;
			return true;
		}

		public void ShowAssociateDialog()
		{
			
		}
		public override void Unregister()
		{
			base.Unregister();
			// Detaching here stops the audio system from calling back into, and holding on to, a
			// tool that has been removed.
			m_host.AudioSystem.EntityRemoved -= AudioSystemOnEntityRemoved;
			if (AssignedGroup == null)
				return;
			AssignedGroup.Equalizer.Gain.PropertyChanged -= BindedGroupOnPropertyChanged;
			AssignedGroup = null;
		}
	}

}
