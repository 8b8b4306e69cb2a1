/*
 * Provides one shared descriptor for the peak limiter mode state, adding a fixed name and
 * description to the enumerable state descriptor base; the private constructor leaves Instance as
 * the only way for other code to obtain it.
 */
namespace DalroVio.Audio.Models.DSP4.StateDescriptors;

using DalroVio.Audio.Components.Descriptors;
using DalroVio.Entities.Components;

/// <summary>
/// <inheritdoc/>
/// </summary>
public class Dsp4PeakLimiterModeStateDescriptor : EnumerableStateDescriptor
{
    /// <exclude />
    private Dsp4PeakLimiterModeStateDescriptor()
    {
    }

    /// <exclude />
    private static class Instancer
    {
        /// <summary>
        /// Built once by the runtime's type initialization of the nested class, so no locking code
        /// is needed here.
        /// </summary>
        internal static readonly Dsp4PeakLimiterModeStateDescriptor _Instance = new Dsp4PeakLimiterModeStateDescriptor();
    }

    /// <summary>
    /// Gets the singleton instance.
    /// </summary>
    public static Dsp4PeakLimiterModeStateDescriptor Instance
    {
        get { return Instancer._Instance; }
    }

    /// <inheritdoc />
    public override string Name
    {
        get { return "Peak limiter mode"; }
    }

    /// <inheritdoc />
    public override string Description
    {
        get { return "The value identifies the current peak limiter mode"; }
    }
}
