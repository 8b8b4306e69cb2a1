using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.NetworkInformation;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Features.SystemList.Scheduler;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Features.SystemList
{
    /// <summary>
    /// One device row of the system list: the entity, its system list channels, the components the
    /// grid shows and the bulk commands. Mute acts on every channel's output mute; power on/off on
    /// the device standby, when the device supports it.
    /// </summary>
    public class RemoteableEntityWrapper : INotifyPropertyChanged
    {
        private readonly IRemoteableEntity m_Entity;
        private readonly ObservableCollection<AudioChannelWrapper> m_Channels = new ObservableCollection<AudioChannelWrapper>();
        private Task m_EntityTask;

        public event PropertyChangedEventHandler PropertyChanged;

        public IRemoteableEntity Entity
        {
            get { return m_Entity; }
        }

        public ObservableCollection<AudioChannelWrapper> Channels
        {
            get { return m_Channels; }
        }

        public RemoteComponent<PhysicalAddress> MacAddress
        {
            get
            {
                var provider = m_Entity as IProvideMacAddress;
                return provider != null ? provider.MacAddress : null;
            }
        }

        public RemoteComponent<string> CurrentPresetName
        {
            get
            {
                var provider = m_Entity as IProvideCurrentPresetInfo;
                return provider != null ? provider.CurrentPresetName : null;
            }
        }

        public IRemoteComponent<bool> IsDspEnabled
        {
            get
            {
                var provider = m_Entity as IProvideDspEnable;
                return provider != null ? provider.IsDspEnabled : null;
            }
        }

        public bool CanOnOff
        {
            get
            {
                var standby = m_Entity as ISupportStandby;
                return standby != null && standby.CanStandby;
            }
        }

        /// <summary>
        /// The scheduled power task last applied to this device.
        /// </summary>
        public Task EntityTask
        {
            get { return m_EntityTask; }
            set
            {
                if (m_EntityTask != value)
                {
                    m_EntityTask = value;
                    OnPropertyChanged("EntityTask");
                }
            }
        }

        public RemoteableEntityWrapper(IRemoteableEntity entity)
        {
            m_Entity = entity;

            var provider = entity as IProvideSystemListChannels;
            if (provider != null)
            {
                foreach (var channel in provider.Channels)
                    m_Channels.Add(new AudioChannelWrapper(this, channel));
            }

            var standby = entity as ISupportStandby;
            if (standby != null)
                standby.PropertyChanged += OnStandbyPropertyChanged;
        }

        public void Mute()
        {
            SetMute(true);
        }

        public void UnMute()
        {
            SetMute(false);
        }

        public void TurnOn()
        {
            SetStandby(false);
        }

        public void TurnOff()
        {
            SetStandby(true);
        }

        private void SetMute(bool mute)
        {
            foreach (var channel in m_Channels)
            {
                var outMute = channel.Channel.ProvideOutMute;
                if (outMute != null)
                    outMute.EditableState = mute;
            }
        }

        private void SetStandby(bool standby)
        {
            if (CanOnOff)
                ((ISupportStandby)m_Entity).DesiredStandby.EditableState = standby;
        }

        private void OnStandbyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CanStandby")
                OnPropertyChanged("CanOnOff");
        }

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
