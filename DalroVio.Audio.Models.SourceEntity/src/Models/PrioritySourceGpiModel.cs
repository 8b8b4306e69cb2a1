/*
 * Defines the entity model for a priority source input, whose factory builds
 * PrioritySourceGpiEntity instances. A static table, filled once in the static constructor, fixes
 * the source type to digital audio and the channel layout to mono, each with a coercer built on
 * that single value. State lookups consult this table first and fall back to the base model for
 * any other id.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Models.SourceEntity.Blocks;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Enums;
using DalroVio.Generic;

namespace DalroVio.Audio.Models.SourceEntity.Models
{
    public class PrioritySourceGpiModel : BaseSourceModel, IPrioritySourceGpiModel
    {
        #region Models definitions

        public const string UNIQUE_ID = "PRIORITYSOURCEMODEL";

        /// <summary>
        /// Keyed by state-detail enum values; shared by all instances and not changed after the
        /// static constructor.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegisterEnum;

        static PrioritySourceGpiModel()
        {
            m_stateDetailsRegisterEnum = new Dictionary<Enum, IStateDetails>()
            {

            { SourceEntityWrapper.StateDetails.SourceType, new StateDetails<SourceType?>( SourceType.DigitalAudio , new EnumerableValueCoercer<SourceType?>( SourceType.DigitalAudio) ) },
            { SourceEntityWrapper.StateDetails.SourceChannelsType , new StateDetails<SourceChannelsTypeEnum?>( SourceChannelsTypeEnum.Mono , new EnumerableValueCoercer<SourceChannelsTypeEnum?>( SourceChannelsTypeEnum.Mono) ) }
            
            };
        }


        #endregion

        #region Models

        public override string Name => "Priority IN";
        public override string ShortName => "PriIn";
        public override string UniqueId => UNIQUE_ID;

        #endregion

        #region Entities

        protected override IEntity InternalCreateEntity(Guid? id)
        {
            return new PrioritySourceGpiEntity(this, id);
        }

        #endregion

        #region Behaviours

        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // The OR short-circuits, so when the table holds the id, base is not asked and these
            // entries take precedence over any base definition.
            return m_stateDetailsRegisterEnum.TryGetValue(stateDetailsId, out details) ||
                   base.TryExtractStateDetails(stateDetailsId, out details);
        }

        #endregion

        #region IEntityModel

        public override Type GetCreateEntityType() => typeof(PrioritySourceGpiEntity);

        #endregion
    }
}
