/*
 * Wraps a remote entity with direct handles to its on/off, ready and temperature components, and a
 * flag for whether it can be switched; the alarm handlers read these. The constructor finds the
 * components once and subscribes to their change notifications and to the entity's link and global
 * alarm properties. Each relevant change is re-raised as OnAlarmRelevantPropertyChanged.
 * UnSubscribe detaches these handlers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj
{
    public sealed class RemotableEntityDecorator
    {
        /// <summary>
        /// A hub voltage component must report at least this remote state for CanTurnOnOff to
        /// return true.
        /// </summary>
        private const int HUB_VOLTAGE_THRESHOLD = 5;
        public readonly RemoteableEntity Entity;

        public IRemoteComponent<double> Temperature
        {
            get; set;
        }
        public IRemoteComponent<bool> Ready
        {
            get; set;
        }
        public IRemoteComponent<bool> OnOff
        {
            get; set;
        }

        public bool CanOnOff
        {
            get; set;
        }

        public event EventHandler OnAlarmRelevantPropertyChanged;
        public RemotableEntityDecorator(RemoteableEntity entity)
        {
            Entity = entity;
            var ent = Entity as IComponentContainer;
            // An entity that is not a component container keeps null components and CanOnOff
            // false. It returns before SubscribeEvents, so not even its link changes are reported.
            if (ent == null) return;
            // Standby-capable entities use their standby status as the on/off component. Others
            // use the first boolean component described as on/off, or null.
            if (ent is ISupportStandby standby)
                OnOff = standby.StandbyStatus;
            else
                OnOff = ent.FindComponents<IRemoteableComponent<bool>>(c => c.StateDetails.Descriptor is OnOffStateDescriptor)
                    .FirstOrDefault();

            CanOnOff = CanTurnOnOff(ent);

            // Descriptor names are lowered before matching, so a name such as DeviceReady counts;
            // components without a descriptor are skipped.
            Ready = ent.FindComponents<IRemoteComponent<bool>>(c => c.StateDetails.Descriptor != null && c.StateDetails.Descriptor.Name.ToLower().Contains("ready"))
                .FirstOrDefault();

            // A temperature supplied by the entity itself is preferred over a search for a
            // component with a temperature descriptor.
            if (ent is IProvideTemperature provideTemperature)
                Temperature = provideTemperature.Temperature;
            else
                Temperature = ent.FindComponents<IRemoteComponent<double>>(c => c.StateDetails.Descriptor is TemperatureStateDescriptor)
                    .FirstOrDefault();
            SubscribeEvents();
        }

        /// <summary>
        /// Subscribes to each component that was found and to the entity itself; UnSubscribe
        /// removes the same handlers.
        /// </summary>
        private void SubscribeEvents()
        {
            if (OnOff != null)
                OnOff.PropertyChanged += OnOffOnPropertyChanged;
            if (Ready != null)
                Ready.PropertyChanged += ReadyOnPropertyChanged;
            if (Temperature != null)
                Temperature.PropertyChanged += TemperatureOnPropertyChanged;
            Entity.PropertyChanged += EntityOnPropertyChanged;
        }

        private void EntityOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only the three entity properties the alarm handlers read are forwarded; other entity
            // changes are ignored.
            if (propertyChangedEventArgs.PropertyName == "IsLinked" 
                || propertyChangedEventArgs.PropertyName == "IsLinkActive" 
                || propertyChangedEventArgs.PropertyName == "GlobalAlarm")
                OnOnAlarmRelevantPropertyChanged();
        }

        /// <summary>
        /// Event sources hold references to their handlers. Until this runs, the components and the
        /// entity keep the decorator reachable and keep triggering its event.
        /// </summary>
        public void UnSubscribe()
        {
            if (OnOff != null)
                OnOff.PropertyChanged -= OnOffOnPropertyChanged;
            if (Ready != null)
                Ready.PropertyChanged -= ReadyOnPropertyChanged;
            if (Temperature != null)
                Temperature.PropertyChanged -= TemperatureOnPropertyChanged;
            Entity.PropertyChanged -= EntityOnPropertyChanged;
        }

        private void TemperatureOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            OnOnAlarmRelevantPropertyChanged();
        }

        private void ReadyOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            OnOnAlarmRelevantPropertyChanged();
        }

        private void OnOffOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            OnOnAlarmRelevantPropertyChanged();
        }

        private bool CanTurnOnOff(IComponentContainer container)
        {
            bool retVal = false;
            if (container is ISupportStandby standby)
                retVal = standby.CanStandby;
            else
            {
                var voltages = container.FindComponents<IComponent>(c => c.StateDetails.Descriptor is VoltageStateDescriptor).AsList();
                if (voltages.Count > 0)
                {
                    // Only the first voltage component whose descriptor name contains hub is
                    // checked, because the loop breaks on it either way. A hub reading of 4.8
                    // gives false, 5 gives true, and no hub component gives false.
                    foreach (var c in voltages)
                    {
                        if (!c.StateDetails.Descriptor.Name.ToLower().Contains("hub"))
                          continue;
                        if (!(((RemoteComponent<double>)c).RemoteState >= HUB_VOLTAGE_THRESHOLD))
                            break;
                        retVal = true;
                        break;
                    }
                }
            }

            return retVal;
        }

        private void OnOnAlarmRelevantPropertyChanged()
        {
            OnAlarmRelevantPropertyChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
