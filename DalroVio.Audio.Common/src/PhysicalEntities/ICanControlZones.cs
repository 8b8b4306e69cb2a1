using System.Collections.Generic;
using DalroVio.Audio.Common.Zones;
using DalroVio.Collections.ObjectModel;

namespace DalroVio.Audio.Common.PhysicalEntities;

/// <summary>
/// Exposes members for managing controlled zones on an object.
/// </summary>
public interface ICanControlZones
{
    /// <summary>
    /// Gets the zones which are being controlled.
    /// </summary>
    /// <value>The controlled zones.</value>
    IReadOnlyObservableList<IZone> ControlledZones { get; }

    /// <summary>
    /// Adds the control of a zone to this object.
    /// </summary>
    /// <param name="zone">The zone.</param>
    void AddControlledZone(IZone zone);

    /// <summary>
    /// Adds the control of zones to this object.
    /// </summary>
    /// <param name="zones">The zones.</param>
    void AddControlledZone(IEnumerable<IZone> zones);

    /// <summary>
    /// Clears all controlled zones.
    /// </summary>
    void ClearControlledZones();

    /// <summary>
    /// Removes the control of a zone from this object.
    /// </summary>
    /// <param name="zone">The zone.</param>
    void RemoveControlledZone(IZone zone);
}
