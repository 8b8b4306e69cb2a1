using System;
using DalroVio.Entities;
using DalroVio.Entities.Restrictions;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// A restriction whose rule is a predicate on the entity: the block is free while the
    /// predicate holds for it.
    /// </summary>
    public class PredicateRestriction : Restriction
    {
        private readonly Func<IEntity, bool> m_predicate;

        public PredicateRestriction(Func<IEntity, bool> predicate)
        {
            m_predicate = predicate ?? throw new ArgumentNullException(nameof(predicate));
        }

        public override bool VerifyRestriction(IEntity entity)
        {
            return m_predicate(entity);
        }
    }
}
