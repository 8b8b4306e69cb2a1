namespace DalroVio.Entities
{
    /// <summary>
    /// Marks a command whose answer is awaited: while it is pending, the interfaces it implements are
    /// kept in the waiting list of the component that sent it.
    /// </summary>
    public interface IAwaitableCommand
    {
    }
}
