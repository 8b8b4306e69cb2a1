using DalroVio.Audio.Windows;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using Caliburn.Micro;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Extensions.OperatorView.Services;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Audio.Extensions.OperatorView.Web;
using DalroVio.Audio.Extensions.OperatorView.Web.Dto;
using DalroVio.Entities;
using DalroVio.Entities.Windows;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels
{
	/// <summary>
	/// Meter bound to one channel of a group: it shows the channel's output voltage or its
	/// headroom (MeterType), within the range the channel gives for that reading.
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class VuMeterTool : GenericTool,
		IAmAssegnable, IAmLinkableToChannel, IHaveMeterType, IAmOrientable, IAmToolProperty, IHaveNoteSlave
	{
		readonly IAudioPluginHost m_host;

		IAdvancedGroup m_assignedGroup;
		IGroupOverview m_assignedChannel;
		VuMeterType m_meterType;
		Orienter m_orienter;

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
		/// The meter is its own assignable tool: the channel list comes from its own group.
		/// </summary>
		public IAmAssegnable AssegnableTool => this;

		public IGroupOverview AssignedChannel
		{
			get => m_assignedChannel;
			private set
			{
				if (m_assignedChannel == value)
					return;
				m_assignedChannel = value;
				NotifyOfPropertyChange(() => AssignedChannel);
				notifyReading();
			}
		}

		public VuMeterType MeterType
		{
			get => m_meterType;
			set
			{
				if (m_meterType == value)
					return;
				m_meterType = value;
				NotifyOfPropertyChange(() => MeterType);
				notifyReading();
			}
		}

		public Orienter Orienter => m_orienter ?? (m_orienter = new Orienter());

		/// <summary>
		/// The reading of the assigned channel for the chosen meter type, 0 without a channel.
		/// </summary>
		public double Value
		{
			get
			{
				if (AssignedChannel == null)
					return 0;
				return MeterType == VuMeterType.Headroom ? AssignedChannel.WayHeadroom : AssignedChannel.WayOutputVoltage;
			}
		}

		public double Minimum
		{
			get
			{
				if (AssignedChannel == null)
					return 0;
				return MeterType == VuMeterType.Headroom ? AssignedChannel.WayHeadroomMinimum : AssignedChannel.WayOutputVoltageMinimum;
			}
		}

		public double Maximum
		{
			get
			{
				if (AssignedChannel == null)
					return 0;
				return MeterType == VuMeterType.Headroom ? AssignedChannel.WayHeadroomMaximum : AssignedChannel.WayOutputVoltageMaximum;
			}
		}

		public NoteTool NoteTool { get; private set; }
		public Guid SlaveGuid { get; set; }
		public bool IsHidden { get; set; }
		public bool IsHiddenSaved { get; set; }

		[ImportingConstructor]
		public VuMeterTool(IAudioPluginHost host)
		{
			m_host = host;
			m_meterType = VuMeterType.OutputVoltage;

			m_host.AudioSystem.EntityRemoved += AudioSystemOnEntityRemoved;
		}

		void AudioSystemOnEntityRemoved(object sender, EntityRemovedEventArgs entityRemovedEventArgs)
		{
			if (AssignedGroup != null && AssignedGroup.Id == entityRemovedEventArgs.Entity.Id)
			{
				AssignChannel(null);
				AssignedGroup = null;
			}
		}

		void ChannelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case nameof(IGroupOverview.WayOutputVoltage):
				case nameof(IGroupOverview.WayHeadroom):
				case nameof(IGroupOverview.WayOutputVoltageMinimum):
				case nameof(IGroupOverview.WayOutputVoltageMaximum):
				case nameof(IGroupOverview.WayHeadroomMinimum):
				case nameof(IGroupOverview.WayHeadroomMaximum):
					notifyReading();
					break;
			}
		}

		void notifyReading()
		{
			NotifyOfPropertyChange(() => Value);
			NotifyOfPropertyChange(() => Minimum);
			NotifyOfPropertyChange(() => Maximum);
			if (AssignedChannel != null)
				OwWebHubWrapper.UpdateElement(Id, Value);
		}

		/// <summary>
		/// A new group drops the channel of the old one.
		/// </summary>
		public void AssignGroup(IAdvancedGroup advancedGroup)
		{
			if (AssignedGroup == advancedGroup)
				return;

			AssignChannel(null);
			AssignedGroup = advancedGroup;
		}

		public void AssignChannel(IGroupOverview channel)
		{
			if (AssignedChannel == channel)
				return;

			if (AssignedChannel is INotifyPropertyChanged oldChannel)
				oldChannel.PropertyChanged -= ChannelOnPropertyChanged;

			AssignedChannel = channel;

			if (AssignedChannel is INotifyPropertyChanged newChannel)
				newChannel.PropertyChanged += ChannelOnPropertyChanged;
		}

		public void SetNoteTool(NoteTool noteTool)
		{
			NoteTool = noteTool;
		}

		protected override bool HandleSystemModification(string propertyName)
		{
			return base.HandleSystemModification(propertyName)
				   || propertyName.Equals(nameof(MeterType)) || propertyName.Equals(nameof(AssignedGroup))
				   || propertyName.Equals(nameof(AssignedChannel));
		}

		/// <summary>
		/// StateValue is the reading, or null while no channel is linked.
		/// </summary>
		public override OwElementDto GetElementDto()
		{
			var result = base.GetElementDto();
			result.StateValue = AssignedChannel != null ? Value : null;
			result.Properties.Add("Orientation", Orienter.Orientation.ToString());
			result.Properties.Add("MeterType", MeterType.ToString());
			result.Properties.Add("Max", Maximum);
			result.Properties.Add("Min", Minimum);
			return result;
		}

		/// <summary>
		/// The channel is saved by its amplifier and its index in that amplifier.
		/// </summary>
		public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
		{
			var result = base.GetStatus(operation);
			if (AssignedGroup != null)
				result.Registry["AssignedGroup"] = AssignedGroup.Id;
			if (AssignedChannel != null)
			{
				result.Registry["ChannelAmplifier"] = AssignedChannel.AmplifierGuid;
				result.Registry["ChannelIndex"] = AssignedChannel.Index;
			}
			result.Registry["MeterType"] = (int)MeterType;
			result.Registry["Orientation"] = (int)Orienter.Orientation;
			return result;
		}

		public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
		{
			base.SetStatus(status, operation);
			if (status.Registry.ContainsKey("Orientation"))
				Orienter.Orientation = (Orientation)status.Registry["Orientation"];
			if (status.Registry.ContainsKey("MeterType"))
				MeterType = (VuMeterType)status.Registry["MeterType"];
			if (!status.Registry.ContainsKey("AssignedGroup"))
				return;

			var groupGuid = (Guid)status.Registry["AssignedGroup"];
			var group = IoC.Get<IAudioPluginHost>().AudioSystem.Entities
				.OfType<IAdvancedGroup>()
				.FirstOrDefault(g => g.Id.Equals(groupGuid));
			// A saved group that no longer exists leaves the meter unassigned.
			if (group == null)
				return;
			AssignGroup(group);

			if (status.Registry.ContainsKey("ChannelAmplifier") && status.Registry.ContainsKey("ChannelIndex"))
			{
				var amplifier = (Guid)status.Registry["ChannelAmplifier"];
				var index = (int)status.Registry["ChannelIndex"];
				var channel = group.Members.OfType<IGroupOverview>()
					.FirstOrDefault(c => c.AmplifierGuid == amplifier && c.Index == index);
				if (channel != null)
					AssignChannel(channel);
			}
		}

		/// <summary>
		/// A meter only shows a reading; it takes no value from the web.
		/// </summary>
		public override bool SetValueFromWeb(object value)
		{
			return false;
		}

		public override void Unregister()
		{
			base.Unregister();
			m_host.AudioSystem.EntityRemoved -= AudioSystemOnEntityRemoved;
			AssignChannel(null);
			AssignedGroup = null;
		}
	}
}
