namespace DalroVio.Entities
{
    /// <summary>
    /// Marks a container whose local values always win: after link-up its desynchronized components
    /// send their editable state to the device instead of being reported.
    /// </summary>
    public interface IForceEditableStateOnComponents
    {
    }
}
