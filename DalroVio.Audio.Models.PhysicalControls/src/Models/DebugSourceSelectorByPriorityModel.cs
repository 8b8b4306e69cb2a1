using System;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.PhysicalControls.Models
{
    /// <summary>
    /// The model of a debug source selector that routes by priority; it creates DebugSourceSelectorByPriorityEntity entities.
    /// </summary>
    public class DebugSourceSelectorByPriorityModel : BasePhysicalControlModel
    {
        public const string UNIQUE_ID = "DEBUGSOURCESELECTORBYPRIORITYMODEL";

        public override string Description => "a debug source selector that routes by priority";

        public override string Name => "Debug Source Selector By Priority";

        public override string ShortName => "DbgSrcSel";

        public override string UniqueId => UNIQUE_ID;

        protected override IEntity InternalCreateEntity(Guid? id) => new DebugSourceSelectorByPriorityEntity(this, id);

        public override Type GetCreateEntityType() => typeof(DebugSourceSelectorByPriorityEntity);
    }
}
