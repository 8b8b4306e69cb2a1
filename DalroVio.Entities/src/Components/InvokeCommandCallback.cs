namespace DalroVio.Entities.Components
{
    /// <summary>
    /// Called by a component to send its value to the device, usually by building a command and
    /// invoking it on the owning entity.
    /// </summary>
    public delegate void InvokeCommandCallback<in T>(T value);
}
