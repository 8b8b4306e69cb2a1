using System.Collections.Generic;
using DalroVio.Entities.Restrictions;

namespace DalroVio.Entities
{
    /// <summary>
    /// Model that knows the restriction rules of its blocks, by restriction id.
    /// </summary>
    public interface IProvideRestrictions
    {
        bool TryGetBlockRestrictions(string restrictionId, out IList<Restriction> restrictions);
    }
}
