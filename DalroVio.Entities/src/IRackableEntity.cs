using DalroVio.Entities.Interfaces;

namespace DalroVio.Entities
{
    /// <summary>
    /// Entity that can be put in a rack: the rack it is linked to and its position there.
    /// </summary>
    public interface IRackableEntity : IEntity
    {
        /// <summary>
        /// Position in the linked rack (-1 when not racked).
        /// </summary>
        int RackPosition { get; set; }

        bool IsRacked { get; set; }

        IRack LinkedRack { get; set; }
    }
}
