using System;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.PhysicalControls.Models
{
    /// <summary>
    /// The model of a four-position selector recalling scenes; it creates SceneSelectorEntity entities.
    /// </summary>
    public class SceneSelectorModel : BasePhysicalControlModel, ISceneSelectorModel
    {
        public const string UNIQUE_ID = "SCENESELECTORMODEL";

        public override string Description => "a four-position selector recalling scenes";

        public override string Name => "Scene Selector";

        public override string ShortName => "ScnSel";

        public override string UniqueId => UNIQUE_ID;

        protected override IEntity InternalCreateEntity(Guid? id) => new SceneSelectorEntity(this, id);

        public override Type GetCreateEntityType() => typeof(SceneSelectorEntity);
    }
}
