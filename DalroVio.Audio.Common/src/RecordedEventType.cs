using System.ComponentModel;

namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Kind of an event read from the event log of an amplifier, whatever the series; the events
    /// of one channel carry the channel separately.
    /// </summary>
    public enum RecordedEventType
    {
        [Description("Protection mode")]
        Protection,
        [Description("Overheat")]
        Overheat,
        [Description("Overheat critical")]
        OverheatCritical,
        [Description("+15V fault")]
        FaultPositive15V,
        [Description("-15V fault")]
        FaultNegative15V,
        [Description("+90V fault")]
        FaultPositive90V,
        [Description("-90V fault")]
        FaultNegative90V,
        [Description("5V fault")]
        FaultPositive5V,
        [Description("External voltage fault")]
        FaultExternalVoltage,
        [Description("Positive bus voltage fault")]
        FaultPositiveBus,
        [Description("Negative bus voltage fault")]
        FaultNegativeBus,
        [Description("Clock fault")]
        FaultClock,
        [Description("Protection clear")]
        Clear
    }
}
