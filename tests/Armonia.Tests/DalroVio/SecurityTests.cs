using System.Security.Cryptography;
using System.Text;
using DalroVio.Security;
using Xunit;

namespace Armonia.Tests.CoreLibrary
{
    public class SecurityTests
    {
        [Fact]
        public void Signature_VerifiesWithThePublicKey_AndRejectsChangedData()
        {
            using var rsa = RSA.Create(2048);
            var data = Encoding.UTF8.GetBytes("plugin payload");

            var signature = Signature.Generate(rsa.ExportParameters(true), data);
            var publicKey = rsa.ExportParameters(false);

            Assert.True(Signature.Verify(publicKey, data, signature));
            data[0] ^= 1;
            Assert.False(Signature.Verify(publicKey, data, signature));
        }
    }
}
