/*
 * Works out one AmplifierStatus for a single entity and keeps it current by listening to change
 * events from the entity, from its standby status object and from each output-mute component found
 * among its children. The constructor subscribes to these and computes the status once,
 * synchronously. Later events recompute it through UpdateStatusAsync, which hands the work to a
 * started task. DisposeManagedResources removes the same subscriptions. Status is assigned through
 * SetPropertyValueWithPropertyEvents, so change notifications go out from whichever thread ran the
 * evaluation.
 */
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Common.Windows.Helpers
{
    public class AmplifierStatusHelper : DisposablePropertyChangedBase
    {
        private readonly IEntity m_entity;
        /// <summary>
        /// Holds the mute components subscribed to in the constructor, so that EvaluateStatus can
        /// read them and disposal can unsubscribe exactly those. The list is filled only once, so
        /// channels that appear later are neither watched nor counted.
        /// </summary>
        private readonly List<IEditableComponent<bool>> m_outputMutes;

        private AmplifierStatus m_status;
        public AmplifierStatus Status
        {
            get => m_status;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_status);
        }

        public AmplifierStatusHelper(IEntity entity)
        {
            m_entity = entity;
            m_entity.PropertyChanged += entity_PropertyChanged;
            // An entity without standby support, or with a null StandbyStatus, gets no standby
            // subscription. Disposal looks StandbyStatus up again, so unsubscribing depends on it
            // still being the same object at that point.
            if ((m_entity as ISupportStandby)?.StandbyStatus != null)
            {
                (m_entity as ISupportStandby).StandbyStatus.PropertyChanged += standbyStatus_PropertyChanged;
            }

            m_outputMutes = new List<IEditableComponent<bool>>();
            foreach (var channel in entity.FindChildren<IComponentContainer>().OfType<IProvideOutputMute>())
            {
                var outMute = channel.ProvideOutMute;
                if (outMute != null)
                {
                    outMute.PropertyChanged += outMute_PropertyChanged;
                    m_outputMutes.Add(outMute);
                }
            }

            // This first evaluation runs on the calling thread, so Status is already meaningful
            // when the constructor returns.
            UpdateStatus();
        }

        /// <summary>
        /// Only these four property names lead to a recompute, and other entity changes are
        /// ignored. Any new entity property that EvaluateStatus reads has to be added here as well,
        /// or its changes won't show until some other event fires.
        /// </summary>
        private void entity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(IRemoteableEntity.IsLinked):
                case nameof(IRemoteableEntity.IsLinkActive):
                case nameof(ISupportIdentification.IdentificationRunning):
                case nameof(IGlobalAlarmable.GlobalAlarm):
                    UpdateStatusAsync();
                    break;
            }
        }

        private void outMute_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IEditableComponent<bool>.EditableState))
            {
                UpdateStatusAsync();
            }
        }

        private void standbyStatus_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The match is on a literal string, so renaming the RemoteState property stops standby
            // changes from refreshing the status, and the compiler gives no error.
            if (e.PropertyName == "RemoteState")
            {
                UpdateStatusAsync();
            }
        }

        protected override void DisposeManagedResources()
        {
            m_entity.PropertyChanged -= entity_PropertyChanged;
            if ((m_entity as ISupportStandby)?.StandbyStatus != null)
            {
                (m_entity as ISupportStandby).StandbyStatus.PropertyChanged -= standbyStatus_PropertyChanged;
            }

            foreach (var outMute in m_outputMutes)
            {
                outMute.PropertyChanged -= outMute_PropertyChanged;
            }

            base.DisposeManagedResources();
        }

        /// <summary>
        /// Rules are checked in a fixed order and the first match wins: Virtual, Offline, Blinking,
        /// Warning or Alarm, Standby, AllOutputMuted, Ready. For example, a linked, active entity
        /// that is identifying while in error yields Blinking, not Alarm. Alarm severities other
        /// than Warning and Error fall through to the later checks.
        /// </summary>
        protected virtual AmplifierStatus EvaluateStatus()
        {
            if (m_entity is IRemoteableEntity remote)
            {
                if (!remote.IsLinked)
                {
                    return AmplifierStatus.Virtual;
                }

                if (!remote.IsLinkActive)
                {
                    return AmplifierStatus.Offline;
                }
            }

            if (m_entity is ISupportIdentification identification && identification.IdentificationRunning)
            {
                return AmplifierStatus.Blinking;
            }

            if (m_entity is IGlobalAlarmable alarmable)
            {
                switch (alarmable.GlobalAlarm)
                {
                    case AlarmSeverity.Warning:
                        return AmplifierStatus.Warning;
                    case AlarmSeverity.Error:
                        return AmplifierStatus.Alarm;
                }
            }

            if (m_entity is ISupportStandby standby)
            {
                if (standby.StandbyStatus?.RemoteState == true)
                {
                    return AmplifierStatus.Standby;
                }
            }

            // The count check matters because All returns true on an empty list, so without it an
            // entity with no mute channels would report AllOutputMuted. With two mutes where only
            // one is set, the result falls through to Ready.
            if (m_outputMutes.Count > 0)
            {
                if (m_outputMutes.All(x => x.EditableState))
                {
                    return AmplifierStatus.AllOutputMuted;
                }
            }

            return AmplifierStatus.Ready;
        }

        protected void UpdateStatus()
        {
            Status = EvaluateStatus();
        }

        /// <summary>
        /// The started task is discarded. The caller therefore returns before Status changes, and
        /// any exception thrown by EvaluateStatus is not observed here.
        /// </summary>
        protected void UpdateStatusAsync()
        {
            Task.Factory.StartNewRecursive(UpdateStatus);
        }
    }
}
