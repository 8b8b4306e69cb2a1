/*
 * An entity model that reports, for each GroupModelType, whether it supports that type.
 */
using DalroVio.Entities;

namespace DalroVio.Windows.Grouping
{
    public interface IGroupableEntityModel : IEntityModel, IProvideUniqueId
    {
        bool SupportGroupType(GroupModelType type);
    }
}
