/*
 * Builds SSH connection settings for one address on port 22, where one user name is offered both
 * private-key and password authentication, and hands them to the base connection class.
 */
using System.IO;
using System.Text;
using Literals;
using Renci.SshNet;

namespace DalroVio.ArmoniaProMan.Security;

public class FlexaSecureConnection : SecureConnection
{
    private static ConnectionInfo CreateConnectionInfo(string ip)
    {
        // The key text is turned into ASCII bytes and read from memory, so no key file is needed
        // on disk.
        var pkAuthMethod = new PrivateKeyAuthenticationMethod(StringLiterals.GetUserName(),
            new PrivateKeyFile(new MemoryStream(Encoding.ASCII.GetBytes(StringLiterals.GetPrivateKey())))
        );

        var passwordAuthMethod = new PasswordAuthenticationMethod(StringLiterals.GetUserName(), StringLiterals.GetPassword());
        return new ConnectionInfo(ip, 22, StringLiterals.GetUserName(), pkAuthMethod, passwordAuthMethod);
    }

    internal FlexaSecureConnection(string ip)
        : base(CreateConnectionInfo(ip))
    {
    }
}
