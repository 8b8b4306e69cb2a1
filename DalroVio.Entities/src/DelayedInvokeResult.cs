namespace DalroVio.Entities
{
    /// <summary>
    /// Outcome of a delayed command invocation: not invoked, scheduled for sending (Sent), or
    /// replacing a command of the same id that was still waiting (Changed).
    /// </summary>
    public enum DelayedInvokeResult
    {
        NotInvoked,
        Sent,
        Changed,

        // The name DalroVio.Audio.Models.Fragment's custom FIR filter gives to NotInvoked.
        None = NotInvoked
    }

}
