/*
 * Holds a PEM-encoded public key in a static property that can be read and replaced at run time.
 * Because the value is static, a replacement applies to every caller in the process.
 */
namespace DalroVio.Audio.Common.Flexa
{
    public static class EncryptionHelper
    {
        private const int keySize = 1024;
        public static string PublicKey
        {
            get => m_publicKey;
            set => m_publicKey = value;
        }

        private static string m_publicKey = "-----BEGIN PUBLIC KEY-----\r\nMIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQC9CN7idGxDHDhHHFIVB5r1AdKS\r\nqPaUKETGqdAttlas9xOVLrhHR8LX4Yc3TApooGRHoajrprF3BOsxBjZLF5jyqg/f\r\nkLSzS9uJegy15gDR2cr457uch/j+FMwfGFttkAw/yPUWkSd6yEIEJ2B8An4fb/XS\r\nwRzuaNAJhByqw6jj4wIDAQAB\r\n-----END PUBLIC KEY-----";
    }
}
