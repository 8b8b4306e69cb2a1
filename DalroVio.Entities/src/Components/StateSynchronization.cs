namespace DalroVio.Entities.Components
{
    /// <summary>
    /// How the editable state of a remoteable component stands against the remote state:
    /// Synchronized (equal), Updating (edited locally, device not confirmed yet) or NotSynchronized
    /// (the device reported another value).
    /// </summary>
    public enum StateSynchronization
    {
        Synchronized,
        Updating,
        NotSynchronized,

        // Name another version gives to Updating when a local edit is sent to the device again.
        Resynchronizing = Updating,
        Resync = Updating,

        // Name another version gives to Synchronized: no difference left between the editable and
        // the remote state (a preset upload is valid when every component stands so).
        None = Synchronized,

        // Name DalroVio.Audio.Models.Adau's Adau entity gives to NotSynchronized: a local edit not yet sent to the device.
        LocalChangesPendingSend = NotSynchronized
    }
}
