using DalroVio.Audio.Windows;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Audio.Extensions.OperatorView.Web;
using DalroVio.Audio.Extensions.OperatorView.Web.Dto;
using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels
{
	/// <summary>
	/// Delay readout bound to a channel group's delay. The group's EditableState (milliseconds) is
	/// the source of truth; the tool shows it in the unit chosen in SelectedValue, "ms" or "m"
	/// (the distance sound travels in that time).
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class DelayTool : GenericTool,
		IAmAssegnable, IAmToolProperty, IHaveUnitOfMeasureProperty, IHaveNoteSlave
	{
		/// <summary>
		/// Metres per second, as the delay controls of the models use.
		/// </summary>
		const double SPEED_OF_SOUND = 343;
		const string UNIT_METERS = "m";
		const string UNIT_MILLISECONDS = "ms";

		readonly IAudioPluginHost m_host;

		IAdvancedGroup m_assignedGroup;
		double m_delayValue;
		string m_selectedValue;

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

		/// <summary>
		/// The unit the delay is shown and entered in: "ms" or "m".
		/// </summary>
		public string SelectedValue
		{
			get => m_selectedValue;
			set
			{
				if (value == m_selectedValue)
					return;
				m_selectedValue = value;
				NotifyOfPropertyChange(() => SelectedValue);
				NotifyOfPropertyChange(() => DisplayValue);
				if (AssignedGroup != null)
					OwWebHubWrapper.UpdateElement(Id, DisplayValue);
			}
		}

		/// <summary>
		/// The group's delay in milliseconds. A write that differs from the group is sent to the
		/// group; the group's change event then brings it back here.
		/// </summary>
		public double DelayValue
		{
			get => m_delayValue;
			set
			{
				if (m_delayValue.Equals(value))
					return;
				if (AssignedGroup == null)
					return;
				if (AssignedGroup.Equalizer.Delay.EditableState.Equals(value))
				{
					m_delayValue = value;
					NotifyOfPropertyChange(() => DelayValue);
					NotifyOfPropertyChange(() => DisplayValue);
					OwWebHubWrapper.UpdateElement(Id, DisplayValue);
				}
				else
				{
					AssignedGroup.Equalizer.Delay.EditableState = value;
				}
			}
		}

		/// <summary>
		/// The delay in the selected unit: 10 ms shows as 3.43 m.
		/// </summary>
		public double DisplayValue
		{
			get => SelectedValue == UNIT_METERS ? m_delayValue * SPEED_OF_SOUND / 1000.0 : m_delayValue;
			set => DelayValue = SelectedValue == UNIT_METERS ? value * 1000.0 / SPEED_OF_SOUND : value;
		}

		public NoteTool NoteTool { get; private set; }
		public Guid SlaveGuid { get; set; }
		public bool IsHidden { get; set; }
		public bool IsHiddenSaved { get; set; }

		public bool CanPropagateCommand => AssignedGroup != null;

		[ImportingConstructor]
		public DelayTool(IAudioPluginHost host)
		{
			m_host = host;
			m_selectedValue = UNIT_MILLISECONDS;

			m_host.AudioSystem.EntityRemoved += AudioSystemOnEntityRemoved;
		}

		void AudioSystemOnEntityRemoved(object sender, EntityRemovedEventArgs entityRemovedEventArgs)
		{
			if (AssignedGroup != null && AssignedGroup.Id == entityRemovedEventArgs.Entity.Id)
			{
				AssignedGroup.Equalizer.Delay.PropertyChanged -= BindedGroupOnPropertyChanged;
				AssignedGroup = null;
				NotifyOfPropertyChange(() => CanPropagateCommand);
			}
		}

		void BindedGroupOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			if (AssignedGroup == null)
				return;
			if (propertyChangedEventArgs.PropertyName != nameof(DalroVio.Entities.Components.Generic.IEditableComponent<double>.EditableState))
				return;

			DelayValue = AssignedGroup.Equalizer.Delay.EditableState;
		}

		public void AssignGroup(IAdvancedGroup advancedGroup)
		{
			if (AssignedGroup == advancedGroup)
				return;

			if (AssignedGroup != null)
				AssignedGroup.Equalizer.Delay.PropertyChanged -= BindedGroupOnPropertyChanged;

			AssignedGroup = advancedGroup;
			NotifyOfPropertyChange(() => CanPropagateCommand);
			if (AssignedGroup == null)
				return;

			DelayValue = AssignedGroup.Equalizer.Delay.EditableState;
			AssignedGroup.Equalizer.Delay.PropertyChanged += BindedGroupOnPropertyChanged;
		}

		public void SetNoteTool(NoteTool noteTool)
		{
			NoteTool = noteTool;
		}

		protected override bool HandleSystemModification(string propertyName)
		{
			return base.HandleSystemModification(propertyName)
				   || propertyName.Equals(nameof(SelectedValue)) || propertyName.Equals(nameof(DelayValue))
				   || propertyName.Equals(nameof(AssignedGroup));
		}

		/// <summary>
		/// StateValue is the delay in the selected unit, or null while no group is assigned.
		/// </summary>
		public override OwElementDto GetElementDto()
		{
			var result = base.GetElementDto();
			result.StateValue = AssignedGroup != null ? DisplayValue : null;
			result.Properties.Add("Unit", SelectedValue);
			return result;
		}

		public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
		{
			var result = base.GetStatus(operation);
			if (AssignedGroup != null)
				result.Registry["AssignedGroup"] = AssignedGroup.Id;
			result.Registry["Unit"] = SelectedValue;
			return result;
		}

		public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
		{
			base.SetStatus(status, operation);
			if (status.Registry.ContainsKey("Unit"))
				SelectedValue = (string)status.Registry["Unit"];
			if (status.Registry.ContainsKey("AssignedGroup"))
			{
				var groupGuid = (Guid)status.Registry["AssignedGroup"];
				var group = IoC.Get<IAudioPluginHost>().AudioSystem.Entities
					.OfType<IAdvancedGroup>()
					.FirstOrDefault(g => g.Id.Equals(groupGuid));
				// A saved group that no longer exists leaves the tool unassigned.
				if (group != null)
					AssignGroup(group);
			}
		}

		/// <summary>
		/// The web sends the delay in the unit the tool shows.
		/// </summary>
		public override bool SetValueFromWeb(object value)
		{
			if (AssignedGroup == null)
				return false;
			if (value == null)
				return false;
			if (!double.TryParse(value.ToString(), out var doubleValue))
				return false;
			DisplayValue = doubleValue;
			return true;
		}

		public override void Unregister()
		{
			base.Unregister();
			m_host.AudioSystem.EntityRemoved -= AudioSystemOnEntityRemoved;
			if (AssignedGroup == null)
				return;
			AssignedGroup.Equalizer.Delay.PropertyChanged -= BindedGroupOnPropertyChanged;
			AssignedGroup = null;
		}
	}
}
