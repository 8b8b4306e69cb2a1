using System;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.PhysicalControls.Models
{
    /// <summary>
    /// The model of a four-position selector routing a source to zones; it creates SourceSelectorEntity entities.
    /// </summary>
    public class SourceSelectorModel : BasePhysicalControlModel, ISourceSelectorModel
    {
        public const string UNIQUE_ID = "SOURCESELECTORMODEL";

        public override string Description => "a four-position selector routing a source to zones";

        public override string Name => "Source Selector";

        public override string ShortName => "SrcSel";

        public override string UniqueId => UNIQUE_ID;

        protected override IEntity InternalCreateEntity(Guid? id) => new SourceSelectorEntity(this, id);

        public override Type GetCreateEntityType() => typeof(SourceSelectorEntity);
    }
}
