/*
 * Drives an LED-style tool's alarm colour from one assigned advanced group. AssignGroup subscribes
 * to that group's PropertyChanged, and each GlobalAlarm change re-evaluates AlarmType. The host
 * audio system's EntityRemoved event clears the assignment when that group is deleted. GetStatus
 * and SetStatus save the group's Id under "AssignedGroup" and later look it up again among the
 * audio system's entities. Unregister detaches both subscriptions, and the details view is enabled
 * only while a group is assigned.
 */
using DalroVio.Audio.Windows;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Entities;
using DalroVio.Extensions;
using Armonia.Common;
using Armonia.UI;
using Caliburn.Micro;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class GroupLedTool : BaseLedTool, IAmAssegnable, IAmToolProperty
    {
        /// <summary>
        /// Group whose GlobalAlarm drives AlarmType; null means no group, which evaluateAlarmLevel
        /// maps to NoAlarm.
        /// </summary>
        private IAdvancedGroup m_assignedGroup;
        private readonly IAudioPluginHost m_host;

        [ImportingConstructor]
        public GroupLedTool(IAudioPluginHost host)
        {
            m_host = host;

            // Held for the instance's lifetime; Unregister removes it again.
            m_host.AudioSystem.EntityRemoved += AudioSystemOnEntityRemoved;

            // No group is assigned yet, so details start disabled; the AssignedGroup setter
            // toggles this from then on.
            CanShowItemDetails = false;
        }

        public IAdvancedGroup AssignedGroup
        {
            get => m_assignedGroup;
            // Private so callers go through AssignGroup, which also moves the PropertyChanged
            // subscription; the equality check skips redundant change notifications.
            private set
            {
                if (m_assignedGroup == value)
                    return;
                m_assignedGroup = value;
                NotifyOfPropertyChange(() => AssignedGroup);
                CanShowItemDetails = value != null;
            }
        }

        private void advancedGroup_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The group raises PropertyChanged for many properties; only GlobalAlarm affects the
            // LED, so the rest are ignored.
            if (e.PropertyName != nameof(IGlobalAlarmable.GlobalAlarm))
                return;

            evaluateAlarmLevel();
        }

        private void AudioSystemOnEntityRemoved(object sender, EntityRemovedEventArgs entityRemovedEventArgs)
        {
            if (AssignedGroup == null)
                return;
            // Removal of any other entity is ignored; the match is by Id, not by reference.
            if (AssignedGroup.Id != entityRemovedEventArgs.Entity.Id)
                return;

            // Detach before clearing, because after the setter runs the group reference is gone
            // and the handler could no longer be removed.
            AssignedGroup.PropertyChanged -= advancedGroup_PropertyChanged;
            AssignedGroup = null;
            // AssignedGroup is now null, so this resets the LED to NoAlarm.
            evaluateAlarmLevel();
        }

        private void evaluateAlarmLevel()
        {
            var group = AssignedGroup;
            if (group == null)
            {
                AlarmType = AlarmType.NoAlarm;
                return;
            }

            // Warning and Error both map to DisconnectOrAlarm, so the LED does not tell them
            // apart; any other severity throws ArgumentOutOfRangeException.
            switch (group.GlobalAlarm)
            {
                case AlarmSeverity.None:
                    AlarmType = AlarmType.NoAlarm;
                    break;
                case AlarmSeverity.Warning:
                case AlarmSeverity.Error:
                    AlarmType = AlarmType.DisconnectOrAlarm;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override bool HandleSystemModification(string propertyName)
        {
            // Adds AssignedGroup to the property names the base class treats as a system
            // modification.
            return base.HandleSystemModification(propertyName) || propertyName.Equals(nameof(AssignedGroup));
        }

        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.ApplyElseRecord)
        {
            var status = base.GetStatus(operation);
            if (AssignedGroup != null)
            {
                // Only the Guid is stored; SetStatus resolves it back to a live entity.
                status.Registry["AssignedGroup"] = AssignedGroup.Id;
            }

            return status;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.ApplyElseRecord)
        {
            base.SetStatus(status, operation);
            if (status.Registry.ContainsKey("AssignedGroup"))
            {
                // The cast expects the boxed Guid that GetStatus writes.
                var groupGuid = (Guid)status.Registry["AssignedGroup"];
                var group = IoC.Get<IAudioPluginHost>()
                    .AudioSystem.Entities.OfType<IAdvancedGroup>()
                    .FirstOrDefault(g => g.Id.Equals(groupGuid));
                // If no group with that Id exists, for example because it was deleted after
                // saving, the current assignment is left unchanged.
                if (group != null)
                {
                    AssignGroup(@group);
                }
            }
        }

        public override void ShowItemDetails()
        {
            if (AssignedGroup == null)
                return;
            // The widget command receives the group and the Configuration sub-page as a
            // two-element object array.
            UICommands.ShowEntityDetailsFromWidget.Execute(new object[]
            {
                AssignedGroup,
                SubPageCategory.Configuration
            }, null);
        }

        public override void Unregister()
        {
            base.Unregister();

            m_host.AudioSystem.EntityRemoved -= AudioSystemOnEntityRemoved;
            if (AssignedGroup != null)
            {
                AssignedGroup.PropertyChanged -= advancedGroup_PropertyChanged;
                AssignedGroup = null;
            }
        }

        public void AssignGroup(IAdvancedGroup advancedGroup)
        {
            // Reassigning the same group is a no-op, which keeps the handler from being attached
            // twice.
            if (AssignedGroup == advancedGroup) return;

            if (AssignedGroup != null)
                AssignedGroup.PropertyChanged -= advancedGroup_PropertyChanged;
            AssignedGroup = advancedGroup;
            advancedGroup.PropertyChanged += advancedGroup_PropertyChanged;
            // Brings AlarmType in line with the new group's current alarm right away instead of
            // waiting for its next change.
            evaluateAlarmLevel();
        }
    }
}
