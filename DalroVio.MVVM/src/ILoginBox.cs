/*
 * Contract for a login box holding read-write Username and Password strings.
 */
namespace DalroVio.MVVM
{
    public interface ILoginBox
    {
        string Username { get; set; }
        string Password { get; set; }
    }
}
