/*
 * Exposes a read-only role information string.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideRoleInfo
    {
        string RoleInfo { get; }
    }
}
