/*
 * Exposes a read-only Guid named ViewModelGroupId; IComponent inherits it.
 */
using System;
namespace DalroVio.Entities
{
    public interface IProvideViewModelGroupId
    {
        Guid ViewModelGroupId { get; }
    }
}
