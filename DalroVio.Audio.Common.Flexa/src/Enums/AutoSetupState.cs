namespace DalroVio.Audio.Common.Flexa.Enums
{
    /// <summary>
    /// State of the auto-setup run on a channel: Undefined before any report, Idle when not
    /// running, Result* once it has ended.
    /// </summary>
    public enum AutoSetupState
    {
        Undefined,
        Idle,
        ResultOk,
        ResultFail,
        ResultInvalidSpeaker,
        ResultResistiveLoad,
        ResultOC,
        ResultSC,
    }
}
