/*
 * Moves an RSA provider's key to and from a hex string through RSAParameters; FromHexString
 * imports only when parsing succeeds and otherwise returns false without touching the provider's
 * key.
 */
using System.Security.Cryptography;

namespace DalroVio.Extensions;

public static class RSACryptoServiceProviderExtensions
{
    public static string ToHexString(this RSACryptoServiceProvider provider, bool includePrivateParameters) => provider.ExportParameters(includePrivateParameters).ToHexString();

    public static bool FromHexString(this RSACryptoServiceProvider provider, string str)
    {
        if (RSAParametersExtensions.TryParse(str, out var result))
        {
            provider.ImportParameters(result);
            return true;
        }

        return false;
    }
}
