namespace DalroVio.UI.InformationItem
{
    /// <summary>
    /// An information item the shell shows (one at a time; null shows none).
    /// </summary>
    public interface IInformationItem
    {
    }
}
