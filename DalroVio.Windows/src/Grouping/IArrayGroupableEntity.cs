/*
 * An entity that can belong to an array group, with its position, grouped flag and linked group.
 */
using DalroVio.Entities;
using DalroVio.Entities.Grouping;

namespace DalroVio.Windows.Grouping
{
    public interface IArrayGroupableEntity : IGroupableEntity
    {
        int ArrayGroupPosition { get; set; }

        bool IsGroupped { get; set; }

        IGroup LinkedArrayGroup { get; set; }
    }
}
