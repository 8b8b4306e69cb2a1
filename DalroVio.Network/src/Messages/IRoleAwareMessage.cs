namespace DalroVio.Network.Messages
{
    /// <summary>
    /// A message that carries the role of the device inside a multi-device model.
    /// </summary>
    public interface IRoleAwareMessage
    {
        string RoleInfo { get; }
    }
}
