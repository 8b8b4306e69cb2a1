namespace DalroVio.Windows.Input
{
    /// <summary>
    /// A <see cref="IDelegateCommand"/> whose parameter is of type <typeparamref name="T"/>.
    /// </summary>
    public interface IDelegateCommand<T> : IDelegateCommand
    {
    }
}
