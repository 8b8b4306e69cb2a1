/*
 * Receives a parameterless callback named for a user login occurring.
 */
namespace DalroVio.Entities;

public interface INotifyUserLogin
{
    void OnLoginOccurred();
}
