using DalroVio.Entities;

namespace DalroVio.Windows.Grouping
{
    /// <summary>
    /// Describes a UI Model for a Group. 
    /// </summary>
    public interface IGroupModel : IEntityModel, IProvideUniqueId
    {
        /// <summary>
        /// Gets the group type this model is intended to present. 
        /// </summary>
        GroupModelType GroupType { get; }
    }
}
