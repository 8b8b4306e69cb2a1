/*
 * Generic source model with fixed names and id, whose factory builds plain SourceEntity instances.
 */
using System;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using static DalroVio.Entities.BaseEntityModel;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.SourceEntity.Models
{
    public class SourceEntityModel : BaseSourceModel
    {
        public const string UNIQUE_ID = "SOURCEENTITYMODEL";

        public override string Name => "Source";
        public override string UniqueId => UNIQUE_ID;
        public override string ShortName => "SRC";

        protected override IEntity InternalCreateEntity(Guid? id)
        {
            return new SourceEntity(this, id);
        }

        /// <summary>
        /// Should name the same type that InternalCreateEntity builds, here SourceEntity.
        /// </summary>
        public override Type GetCreateEntityType() => typeof(SourceEntity);
    }
}
