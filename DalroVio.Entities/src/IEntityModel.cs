using System;

namespace DalroVio.Entities
{
    /// <summary>
    /// Describes a kind of device or object and creates its entities.
    /// </summary>
    public interface IEntityModel : IProvideUniqueId
    {
        string Name { get; }

        string ShortName { get; }

        string Description { get; }

        string Category { get; }

        string Manufacturer { get; }

        /// <summary>
        /// Models with the same compatibility id can exchange settings.
        /// </summary>
        string CompatibilityId { get; }

        IDeviceFamily DeviceFamily { get; }

        /// <summary>
        /// Number of entities one generation creates (more than one for multi-entity models).
        /// </summary>
        int EntitiesNumber { get; }

        int SortingIndex { get; }

        bool AreEntitiesDetailed { get; }

        IEntity CreateEntity(Guid? id);

        /// <summary>
        /// Id of the manufacturer the model's device family belongs to.
        /// </summary>
        string ManufacturerId => DeviceFamily?.ManufacturerId;

        /// <summary>
        /// Whether entities of this model may be linked to devices reporting <paramref name="modelId"/>; by default only the
        /// model's own id.
        /// </summary>
        bool IsCompatibleWith(string modelId) => UniqueId == modelId;
    }
}
