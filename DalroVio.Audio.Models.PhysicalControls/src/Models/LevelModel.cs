using System;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.PhysicalControls.Models
{
    /// <summary>
    /// The model of a level knob controlling the gain of zones or sub-zones; it creates LevelEntity entities.
    /// </summary>
    public class LevelModel : BasePhysicalControlModel, ILevelModel
    {
        public const string UNIQUE_ID = "LEVELMODEL";

        public override string Description => "a level knob controlling the gain of zones or sub-zones";

        public override string Name => "Level";

        public override string ShortName => "Lvl";

        public override string UniqueId => UNIQUE_ID;

        protected override IEntity InternalCreateEntity(Guid? id) => new LevelEntity(this, id);

        public override Type GetCreateEntityType() => typeof(LevelEntity);
    }
}
