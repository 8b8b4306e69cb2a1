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
	/// Equalizer magnifier bound to a channel group. The web panel reads and edits the group's
	/// equalizer through api/equalizer with this tool's Id; the tool pushes the group's mute, gain
	/// and delay changes to the browsers under the names that api/equalizer answers with.
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class MagnifierTool : GenericTool,
		IAmAssegnable, IAmToolProperty, IHaveNoteSlave
	{
		public const string MUTE_VALUE = "muteValue";
		public const string GAIN_VALUE = "gainValue";
		public const string DELAY_VALUE = "delayValue";

		readonly IAudioPluginHost m_host;

		IAdvancedGroup m_assignedGroup;

		public IAdvancedGroup AssignedGroup
		{
			get => m_assignedGroup;
			private set
			{
				if (m_assignedGroup == value)
					return;
				m_assignedGroup = value;
				NotifyOfPropertyChange(() => AssignedGroup);
				NotifyOfPropertyChange(() => Equalizer);
			}
		}

		/// <summary>
		/// The equalizer the magnifier shows, or null while no group is assigned.
		/// </summary>
		public IGroupEqualizer Equalizer => AssignedGroup?.Equalizer;

		public NoteTool NoteTool { get; private set; }
		public Guid SlaveGuid { get; set; }
		public bool IsHidden { get; set; }
		public bool IsHiddenSaved { get; set; }

		[ImportingConstructor]
		public MagnifierTool(IAudioPluginHost host)
		{
			m_host = host;

			m_host.AudioSystem.EntityRemoved += AudioSystemOnEntityRemoved;
		}

		void AudioSystemOnEntityRemoved(object sender, EntityRemovedEventArgs entityRemovedEventArgs)
		{
			if (AssignedGroup != null && AssignedGroup.Id == entityRemovedEventArgs.Entity.Id)
			{
				unsubscribe(AssignedGroup);
				AssignedGroup = null;
			}
		}

		void MuteOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (AssignedGroup == null || e.PropertyName != nameof(DalroVio.Entities.Components.Generic.IEditableComponent<bool>.EditableState))
				return;
			OwWebHubWrapper.UpdateEqualizerElement(Id, MUTE_VALUE, AssignedGroup.Mute.EditableState);
		}

		void GainOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (AssignedGroup == null || e.PropertyName != nameof(DalroVio.Entities.Components.Generic.IEditableComponent<double>.EditableState))
				return;
			OwWebHubWrapper.UpdateEqualizerElement(Id, GAIN_VALUE, AssignedGroup.Equalizer.Gain.EditableState);
		}

		void DelayOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (AssignedGroup == null || e.PropertyName != nameof(DalroVio.Entities.Components.Generic.IEditableComponent<double>.EditableState))
				return;
			OwWebHubWrapper.UpdateEqualizerElement(Id, DELAY_VALUE, AssignedGroup.Equalizer.Delay.EditableState);
		}

		void subscribe(IAdvancedGroup group)
		{
			group.Mute.PropertyChanged += MuteOnPropertyChanged;
			group.Equalizer.Gain.PropertyChanged += GainOnPropertyChanged;
			group.Equalizer.Delay.PropertyChanged += DelayOnPropertyChanged;
		}

		void unsubscribe(IAdvancedGroup group)
		{
			group.Mute.PropertyChanged -= MuteOnPropertyChanged;
			group.Equalizer.Gain.PropertyChanged -= GainOnPropertyChanged;
			group.Equalizer.Delay.PropertyChanged -= DelayOnPropertyChanged;
		}

		public void AssignGroup(IAdvancedGroup advancedGroup)
		{
			if (AssignedGroup == advancedGroup)
				return;

			if (AssignedGroup != null)
				unsubscribe(AssignedGroup);

			AssignedGroup = advancedGroup;

			if (AssignedGroup != null)
				subscribe(AssignedGroup);
		}

		public void SetNoteTool(NoteTool noteTool)
		{
			NoteTool = noteTool;
		}

		protected override bool HandleSystemModification(string propertyName)
		{
			return base.HandleSystemModification(propertyName) || propertyName.Equals(nameof(AssignedGroup));
		}

		/// <summary>
		/// StateValue is 1 while a group is assigned and null otherwise; the equalizer itself is
		/// read through api/equalizer.
		/// </summary>
		public override OwElementDto GetElementDto()
		{
			var result = base.GetElementDto();
			result.StateValue = AssignedGroup != null ? 1 : null;
			return result;
		}

		public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
		{
			var result = base.GetStatus(operation);
			if (AssignedGroup != null)
				result.Registry["AssignedGroup"] = AssignedGroup.Id;
			return result;
		}

		public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
		{
			base.SetStatus(status, operation);
			if (status.Registry.ContainsKey("AssignedGroup"))
			{
				var groupGuid = (Guid)status.Registry["AssignedGroup"];
				var group = IoC.Get<IAudioPluginHost>().AudioSystem.Entities
					.OfType<IAdvancedGroup>()
					.FirstOrDefault(g => g.Id.Equals(groupGuid));
				// A saved group that no longer exists leaves the magnifier unassigned.
				if (group != null)
					AssignGroup(group);
			}
		}

		/// <summary>
		/// The magnifier takes no single value: the web panel edits the equalizer through
		/// api/equalizer (EqualizerController), so a value sent to api/operatorview is refused.
		/// </summary>
		public override bool SetValueFromWeb(object value)
		{
			return false;
		}

		public override void Unregister()
		{
			base.Unregister();
			m_host.AudioSystem.EntityRemoved -= AudioSystemOnEntityRemoved;
			if (AssignedGroup == null)
				return;
			unsubscribe(AssignedGroup);
			AssignedGroup = null;
		}
	}
}
