using System.Security.Cryptography;
using CloudMonitorGateway.Managers;
using Xunit;

namespace Armonia.Tests.CloudMonitorGateway
{
    public class SecurityManagerTests
    {
        [Fact]
        public async Task ManifestSignature_IsAccepted_OnlyForTheSignedContent()
        {
            var dir = Directory.CreateTempSubdirectory("gwsec").FullName;
            using var rsa = RSA.Create(2048);
            File.WriteAllText(Path.Combine(dir, "rsa_pub.pem"), rsa.ExportSubjectPublicKeyInfoPem());
            var manifest = Path.Combine(dir, "manifest.json");
            File.WriteAllText(manifest, "{\"DeviceId\":\"gw-1\"}");
            File.WriteAllBytes(manifest + ".sign", rsa.SignData(File.ReadAllBytes(manifest), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));

            using var security = new SecurityManager(Path.Combine(dir, "rsa_pub.pem"));
            await security.Initialize();

            Assert.True(security.TryGetFileWithSignature(manifest, manifest + ".sign", out var data));
            Assert.Equal(File.ReadAllBytes(manifest), data);

            File.WriteAllText(manifest, "{\"DeviceId\":\"gw-2\"}");
            Assert.False(security.TryGetFileWithSignature(manifest, manifest + ".sign", out _));
            Assert.False(security.TryGetFileWithSignature(manifest, Path.Combine(dir, "missing.sign"), out _));
        }
    }
}
