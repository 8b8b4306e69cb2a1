using System.Text;
using DalroVio.PrivateSecurity;
using Xunit;

namespace Armonia.Tests.PrivateSecurity
{
    public class CryptoTests
    {
        // Made here with: openssl enc -aes-256-cbc -md md5 -pass pass:k3y (salted header, MD5 key/IV derivation).
        private const string OPENSSL_CIPHERTEXT = "U2FsdGVkX1+rfuPEpnghqVaOneNEY6YxbqeElekzjmJwbYVMz5KTjIPRW9trajBH";

        [Fact]
        public void AesHelper_ReadsOpenSslSaltedFiles_AndRefusesAWrongPassphrase()
        {
            var output = new MemoryStream();
            Assert.True(AesHelper.Decrypt(new MemoryStream(Convert.FromBase64String(OPENSSL_CIPHERTEXT)), output, Encoding.UTF8.GetBytes("k3y")));
            Assert.Equal("factory preset 42", Encoding.UTF8.GetString(output.ToArray()));

            Assert.False(AesHelper.Decrypt(new MemoryStream(Convert.FromBase64String(OPENSSL_CIPHERTEXT)), new MemoryStream(), Encoding.UTF8.GetBytes("other")));
        }

        [Fact]
        public void Cypher_FileRoundTrip_WritesSaltedData_AndChecksumIsUpperHexMd5()
        {
            var file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "system.v3");
            var data = Encoding.UTF8.GetBytes("{\"zones\":[1,2,3]}");

            Assert.True(Cypher.Encrypt(data, file));
            Assert.Equal("Salted__", Encoding.ASCII.GetString(File.ReadAllBytes(file), 0, 8));
            Assert.True(Cypher.Decrypt(file, out var decrypted));
            Assert.Equal(data, decrypted);

            File.WriteAllText(file, "abc");
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", Cypher.CalculateMD5(file));
        }

        [Fact]
        public void SimplerAES_RoundTripsTexts_AndRefusesWhatItDidNotWrite()
        {
            var aes = new SimplerAES();
            var stored = aes.Encrypt("R2-refresh");

            Assert.NotEqual(stored, aes.Encrypt("R2-refresh"));
            Assert.Equal("R2-refresh", aes.Decrypt(stored));
            Assert.Equal("", aes.Decrypt(aes.Encrypt("")));
            Assert.ThrowsAny<Exception>(() => aes.Decrypt("edited by hand"));
            Assert.ThrowsAny<Exception>(() => aes.Decrypt(OPENSSL_CIPHERTEXT));
        }
    }
}
