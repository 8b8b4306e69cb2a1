using System;
using DalroVio.Entities;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Filters;


namespace DalroVio.Audio.Common.Equalizers.Filters
{
    /// <summary>
    /// Equalizer filter contract defined by parametric type, frequency, gain and Q.
    /// </summary>
    public interface IIIRFilter : IEqualizerFilter
    {
        Components.ParametricType Type { get; }
        
        Components.Frequency Frequency { get; }
        
        Gain Gain { get; }
        
        Components.Q Q { get; } 
    }
}
