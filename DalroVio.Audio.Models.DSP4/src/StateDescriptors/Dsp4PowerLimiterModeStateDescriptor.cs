/*
 * Provides one shared descriptor for the power limiter mode state, adding a fixed name and
 * description to the enumerable state descriptor base; the private constructor leaves Instance as
 * the only way for other code to obtain it.
 */
namespace DalroVio.Audio.Models.DSP4.StateDescriptors;

using DalroVio.Audio.Components.Descriptors;
using DalroVio.Entities.Components;

/// <summary>
/// <inheritdoc/>
/// </summary>
public class Dsp4PowerLimiterModeStateDescriptor : EnumerableStateDescriptor
{
    /// <exclude />
    private Dsp4PowerLimiterModeStateDescriptor()
    {
    }

    /// <exclude />
    private static class Instancer
    {
        /// <summary>
        /// Built once by the runtime's type initialization of the nested class, so every read of
        /// Instance returns this same object.
        /// </summary>
        internal static readonly Dsp4PowerLimiterModeStateDescriptor _Instance = new Dsp4PowerLimiterModeStateDescriptor();
    }

    /// <summary>
    /// Gets the singleton instance.
    /// </summary>
    public static Dsp4PowerLimiterModeStateDescriptor Instance
    {
        get { return Instancer._Instance; }
    }

    /// <inheritdoc />
    public override string Name
    {
        get { return "Power limiter mode"; }
    }

    /// <inheritdoc />
    public override string Description
    {
        get { return "The value identifies the current power limiter mode"; }
    }
}
