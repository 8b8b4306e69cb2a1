using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.DSP4.ParameterClasses
{
    /// <summary>
    /// Locking state of each output equalizer part and its locker code.
    /// </summary>
    public interface OutputEqLockingParameters
    {
        LockingType Channel1Gain { get; set; }
        LockingType Channel1Delay { get; set; }
        LockingType Channel1PhaseReverse { get; set; }
        LockingType Channel2Gain { get; set; }
        LockingType Channel2Delay { get; set; }
        LockingType Channel2PhaseReverse { get; set; }
        LockingType Channel3Gain { get; set; }
        LockingType Channel3Delay { get; set; }
        LockingType Channel3PhaseReverse { get; set; }
        LockingType Channel4Gain { get; set; }
        LockingType Channel4Delay { get; set; }
        LockingType Channel4PhaseReverse { get; set; }
        LockingType Channel1XOver1 { get; set; }
        LockingType Channel1XOver2 { get; set; }
        LockingType Channel2XOver1 { get; set; }
        LockingType Channel2XOver2 { get; set; }
        LockingType Channel3XOver1 { get; set; }
        LockingType Channel3XOver2 { get; set; }
        LockingType Channel4XOver1 { get; set; }
        LockingType Channel4XOver2 { get; set; }
        LockingType Channel1CustomFir { get; set; }
        LockingType Channel2CustomFir { get; set; }
        LockingType Channel3CustomFir { get; set; }
        LockingType Channel4CustomFir { get; set; }
        LockingType Channel1DampingControl { get; set; }
        LockingType Channel2DampingControl { get; set; }
        LockingType Channel3DampingControl { get; set; }
        LockingType Channel4DampingControl { get; set; }
        LockingType Channel1PowerLimiter { get; set; }
        LockingType Channel2PowerLimiter { get; set; }
        LockingType Channel3PowerLimiter { get; set; }
        LockingType Channel4PowerLimiter { get; set; }
        LockingType Channel1PeakLimiter { get; set; }
        LockingType Channel2PeakLimiter { get; set; }
        LockingType Channel3PeakLimiter { get; set; }
        LockingType Channel4PeakLimiter { get; set; }
        LockingType PreOutputEqCustomFir { get; set; }
        LockingType[] ChannelParametricFilters { get; set; }
        LockingType[] PreOutputParametricFilters { get; set; }
        ushort OutputEqLockerCode { get; set; }
    }
}
