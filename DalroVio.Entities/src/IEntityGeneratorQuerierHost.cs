/*
 * Hands out its generator queriers as an untyped sequence of objects.
 */
using System.Collections.Generic;

namespace DalroVio.Entities
{
    public interface IEntityGeneratorQuerierHost
    {
        IEnumerable<object> GetGeneratorQueriers();
    }
}
