using System;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.PhysicalControls.Models
{
    /// <summary>
    /// The model of a contact putting the system in standby; it creates SysStandbyGpiEntity entities.
    /// </summary>
    public class SysStandbyGpiModel : BasePhysicalControlModel, ISysStandbyGpiModel
    {
        public const string UNIQUE_ID = "SYSSTANDBYGPIMODEL";

        public override string Description => "a contact putting the system in standby";

        public override string Name => "System Standby";

        public override string ShortName => "Stby";

        public override string UniqueId => UNIQUE_ID;

        protected override IEntity InternalCreateEntity(Guid? id) => new SysStandbyGpiEntity(this, id);

        public override Type GetCreateEntityType() => typeof(SysStandbyGpiEntity);
    }
}
