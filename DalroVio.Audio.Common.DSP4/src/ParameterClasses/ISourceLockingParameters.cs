using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.DSP4.ParameterClasses
{
    /// <summary>
    /// Locking state of the source (input) parameters and its locker code.
    /// </summary>
    public interface ISourceLockingParameters
    {
        LockingType InputLocking { get; set; }
        LockingType DigitalBackup { get; set; }
        LockingType DigitalGainTrim { get; set; }
        LockingType DigitalMode { get; set; }
        LockingType ARoutingMode { get; set; }
        LockingType InputPhaseReverse { get; set; }
        ushort SourceLockerCode { get; set; }
        bool SourceLockStatus { get; set; }
    }
}
