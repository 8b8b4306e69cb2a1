/*
 * Exposes an alarm severity that is only reported from the remote side. The base class tracks the
 * remote state, and each change is re-announced through the AlarmLevelChanged event and as a
 * property change of AlarmLevel.
 */
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Components
{
    public class Alarm : StandardRemoteComponent<AlarmSeverity>, IProvideAlarmLevel, IStatusAgnostic
    {
        public enum StateDetailsEnum
        {
            AlarmThreeLevels,
            AlarmTwoLevels,

            // Armonia.Workspace's source-channel entity (no values given by the sources).
            AcousticSeverity,
            GenericInstabilitySeverity
        }

        public event AlarmLevelChangedDelegate AlarmLevelChanged;

        /// <summary>
        /// Reads straight through to RemoteState, so no separate level is stored that could drift
        /// out of step.
        /// </summary>
        public AlarmSeverity AlarmLevel => RemoteState;

        #region Constructors

        public Alarm(IComponentContainer container, IStateDetails<AlarmSeverity> stateDetails)
            : this(container, stateDetails, "Alarm")
        { }

        public Alarm(IComponentContainer container, IStateDetails<AlarmSeverity> stateDetails, string name)
            : base(container, stateDetails, name)
        { }

        #endregion

        /// <summary>
        /// The base handling runs first, then the event, then the AlarmLevel notification. Both
        /// carry newValue as passed in, not a re-read of the property.
        /// </summary>
        protected override void OnRemoteStateChanged(AlarmSeverity oldValue, AlarmSeverity newValue)
        {
            base.OnRemoteStateChanged(oldValue, newValue);
            AlarmLevelChanged?.Invoke(this, newValue);
            OnPropertyChanged(nameof(AlarmLevel), oldValue, newValue);
        }
    }
}
