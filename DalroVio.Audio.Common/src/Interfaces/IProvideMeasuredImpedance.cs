/*
 * Exposes a measured impedance value beside an editable expected impedance. It also gives the
 * measured magnitude, phase and frequency as remote lists of doubles, and a description text.
 */
using DalroVio.Entities.Components.Generic;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideMeasuredImpedance
    {
        IRemoteComponent<double> MeasuredImpedance { get; }
        IEditableComponent<double> ExpectedImpedance { get; }
        IRemoteComponent<IList<double>> MeasuredImpedanceMagnitude { get; }
        IRemoteComponent<IList<double>> MeasuredImpedancePhase { get; }
        IRemoteComponent<IList<double>> MeasuredImpedanceFrequency { get; }

        string MeasuredImpedanceDescription { get; }
    } 
}
