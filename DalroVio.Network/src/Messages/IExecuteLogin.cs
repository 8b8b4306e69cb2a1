namespace DalroVio.Network.Messages
{
    /// <summary>
    /// A reply that tells the login to its device has been carried out.
    /// </summary>
    public interface IExecuteLogin
    {
    }
}
