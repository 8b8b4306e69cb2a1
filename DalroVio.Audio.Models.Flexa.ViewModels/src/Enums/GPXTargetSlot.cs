namespace DalroVio.Audio.Models.Flexa.ViewModels.Enums
{
    /// <summary>
    /// Source-selection slot a GPX input pin forces. No source gives the values: numbered in the
    /// order of the slot numbers (Slot1 is the one the device writes with no slot flag).
    /// </summary>
    public enum GPXTargetSlot
    {
        Slot1,
        Slot2,
        Slot3,
        Slot4
    }
}
