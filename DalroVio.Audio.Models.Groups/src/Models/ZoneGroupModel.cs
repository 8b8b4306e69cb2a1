/*
 * Describes the zone kind of advanced group: a fixed group type, display name, description and the
 * "ZONE_GROUP" identifier. It also builds ZoneGroup entities tied to this model.
 */
using DalroVio.Entities;
using DalroVio.Windows.Grouping;
using System;

namespace DalroVio.Audio.Models.Groups.Models
{
    public class ZoneGroupModel : AdvancedGroupModel
    {
        /// <summary>
        /// Exposed as a constant so other code can compare a model's UniqueId with it without an
        /// instance.
        /// </summary>
        public const string UNIQUE_ID = "ZONE_GROUP";
        public override GroupModelType GroupType
        {
            get
            {
                return GroupModelType.Zone;
            }
        }

        public override string Name
        {
            get
            {
                return "Zone";
            }
        }

        public override string UniqueId
        {
            get
            {
                return ZoneGroupModel.UNIQUE_ID;
            }
        }

        public override string Description
        {
            get
            {
                return "A zone used for installation setup";
            }
        }

        /// <summary>
        /// The optional id and this model are passed unchanged to the ZoneGroup constructor.
        /// </summary>
        public override IEntity CreateEntity(Guid? guid)
        {
            return new ZoneGroup(this, guid);
        }
    }
}
