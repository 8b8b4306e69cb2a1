/*
 * Contract with a Login taking mail and password, and a read-only CheckLicenseBoxReturn Result.
 */
namespace DalroVio.MVVM
{
    public interface ICheckLicenseBox
    {
        void Login(string mail, string password);

        CheckLicenseBoxReturn Result { get;  }
    }
}
