namespace DalroVio.MVVM
{
    /// <summary>
    /// Prints a report of an object of type T.
    /// </summary>
    public interface IPrintService<T>
    {
        void Print(T obj);
    }
}
