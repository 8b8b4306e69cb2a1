using System.Collections.Generic;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Blocks.Zones;

/// <summary>
/// Read-only view of another zone's equalizer layer. Values come from referenceLayer; the linked
/// zone layer only supplies the naming.
/// </summary>
public class InputReadonlyZoneLayer : ReadOnlyLayer, IStatusAgnostic, ILinkedReadOnlyLayer
{
    #region Properties

    /// <summary>
    /// Requires LinkSourceLayer.Equalizer to be an IZoneEqualizer; any other equalizer throws an
    /// InvalidCastException when the description or title is read.
    /// </summary>
    public override string Description => ((IZoneEqualizer)LinkSourceLayer.Equalizer).Zone.Name;

    public override string Title => "Zone - " + ((IZoneEqualizer)LinkSourceLayer.Equalizer).Zone.Name;

    public ILayer LinkSourceLayer { get; }

    public ILayer LinkTargetLayer => ReferenceLayer;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="InputReadonlyZoneLayer" /> class.
    /// </summary>
    /// <param name="zoneLayerReference">the zone layer this layer is linked to.</param>
    /// <param name="referenceLayer">the layer where the values come from.</param>
    /// <param name="blockDesc">the description of the layer</param>
    /// <param name="table">the table</param>
    /// <param name="filterPerLayer">the filter per layer</param>
    /// <param name="parent">the parent of this object</param>
    public InputReadonlyZoneLayer(ILayer zoneLayerReference, Layer referenceLayer, string blockDesc, IDictionary<uint, uint> table, int filterPerLayer, IComponentContainer parent)
        :base(referenceLayer, blockDesc, null, table, filterPerLayer, parent)
    {
        // The third base argument is passed as null; only the zone layer reference is kept here.
        LinkSourceLayer = zoneLayerReference;
    }

    #endregion

    /// <summary>
    /// Every filter is assumed to be a ParametricFilter; any other filter type throws an
    /// InvalidCastException here.
    /// </summary>
    protected override ReadOnlyFilter CreateAsReadOnly(uint id, Filter filter)
    {
        return new ParametricReadOnlyFilter((ParametricFilter) filter, this);
    }
}
