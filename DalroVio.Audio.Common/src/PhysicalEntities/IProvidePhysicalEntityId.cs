namespace DalroVio.Audio.Common.PhysicalEntities;

/// <summary>
/// Specifies an object which provides a Physical Entity ID. This is required to identify specific devices when inter-module communication is to occur.
/// </summary>
public interface IProvidePhysicalEntityId
{
    /// <summary>
    /// Gets the Physical entity identifier. This is used to identify specific devices when inter-module communication is to occur
    /// </summary>
    /// <value>The identifier.</value>
    uint PhysicalEntityId { get; }
}
