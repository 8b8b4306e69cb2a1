namespace DalroVio.Audio.Common.Flexa.Entities.Enums
{
    /// <summary>
    /// Filter mode of an active preset. No caller names a member: the device's number passes
    /// through.
    /// </summary>
    public enum FilterModebyId
    {
    }
}
