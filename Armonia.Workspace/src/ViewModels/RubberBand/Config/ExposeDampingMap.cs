using DalroVio.Audio.Common.Interfaces;

namespace Armonia.Workspace.ViewModels.RubberBand.Config;

/// <summary>
/// This class gives the ability to link a <see cref="Value"/> to an <see cref="ExposedObj"/>
/// </summary>
internal class ExposeDampingMap
{
    /// <summary>
    /// Damping control that Value is linked to.
    /// </summary>
    public IDampingControl ExposedObj { get; set; }
    public double Value { get; set; }
    public double LastValueAdded { get; set; }
}
