/*
 * Exposes the VPeak limiter as an IPeakLimiter.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideVPeakLimiter
    {
        IPeakLimiter VPeakLimiter { get; }
    }
}
