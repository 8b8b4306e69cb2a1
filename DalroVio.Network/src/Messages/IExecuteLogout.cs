namespace DalroVio.Network.Messages
{
    /// <summary>
    /// A reply that tells the logout from its device has been carried out.
    /// </summary>
    public interface IExecuteLogout
    {
    }
}
