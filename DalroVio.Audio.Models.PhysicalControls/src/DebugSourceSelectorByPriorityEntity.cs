/*
 * Variant of the source selector that reports the debug routing action type and creates debug
 * positions, which leave the active-source blocking of their zones turned off.
 */
using System;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Windows.PhysicalEntities;
using DalroVio.Audio.Windows.PhysicalEntities;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.PhysicalControls {
    public class DebugSourceSelectorByPriorityEntity : SourceSelectorEntity {
        public DebugSourceSelectorByPriorityEntity(IEntityModel model, Guid? id) : base(model, id) {
        }
        protected override EventHandlerStatus.EventActionStatus.ActionType GetEventHandlerActionType() {
            return EventHandlerStatus.EventActionStatus.ActionType.EAT_13; //   Debug Sound Routing Priority Action
        }
        protected override ISourceSelectorPosition InitPosition(int index) {
            return new DebugSourceSelectorByPriorityPosition("position." + index, this) { GlobalIndex = index };
        }
        protected override bool TryFillEventHandlerStaticParams(EventHandlerStatus.EventActionStatus action) {
            // The base adds each controlled zone's ID and fails if the parameter list is still
            // empty, so the extra fixed parameter is appended only after at least one entry
            // exists.
            if (!base.TryFillEventHandlerStaticParams(action)) return false;
            action.StaticParams.Add("1"); //add automatically to flow
            return true;
        }
    }
}
