using System.ComponentModel;

namespace DalroVio.CurvesOperations.Interfaces;

/// <summary>
/// A curve the user shows beside an equalizer: what parts are visible, the frequency range shown,
/// inversion, and the link to an equalizer whose response can be applied to it (EQ interaction).
/// </summary>
public interface ICustomCurve : IDetailedCurve, INotifyPropertyChanged
{
    bool IsMagnitudeVisible { get; set; }

    bool IsPhaseVisible { get; set; }

    /// <summary>
    /// Lowest frequency shown.
    /// </summary>
    double LFDisplay { get; set; }

    /// <summary>
    /// Highest frequency shown.
    /// </summary>
    double HFDisplay { get; set; }

    /// <summary>
    /// True when the linked equalizer's response is applied to the curve.
    /// </summary>
    bool EqInteract { get; set; }

    /// <summary>
    /// Unique id of the linked equalizer; empty when not linked.
    /// </summary>
    string LinkedEq { get; set; }

    /// <summary>
    /// The last response curve of the linked equalizer, or null.
    /// </summary>
    IBaseCurve LinkedCurve { get; }

    /// <summary>
    /// True when the curve is drawn inverted.
    /// </summary>
    bool Invert { get; set; }
}
