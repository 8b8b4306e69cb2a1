using System.Configuration;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using it.aldalia.Util.Config;
using Xunit;

namespace Armonia.Tests.UtilConfig
{
    public class ValueSection : ConfigurationSection
    {
        [ConfigurationProperty("value")]
        public string Value => (string)this["value"];
    }
    public class PlainSection : ValueSection { }
    [SignedConfigurationSection("11111111-1111-1111-1111-111111111111")] public class SignedSection : ValueSection { }
    [SignedConfigurationSection("22222222-2222-2222-2222-222222222222")] public class TamperedSection : ValueSection { }
    [SignedConfigurationSection("33333333-3333-3333-3333-333333333333")] public class UnlistedSection : ValueSection { }

    [Collection("Caliburn IoC")] // reads the process-wide configuration, as the ArmoniaProManager test does
    public class SignedConfigTests
    {
        // The exe configuration of the test host, written once before the first read; the main
        // assembly embeds no certificate, so sections are checked with DefaultSigningKey.
        static SignedConfigTests()
        {
            var rsa = RSA.Create(2048);
            DefaultSigningKey.Key = rsa;
            string Sign(string xml, string key)
            {
                var doc = new XmlDocument();
                doc.LoadXml(xml);
                var s = new SignedXml(doc) { SigningKey = rsa };
                s.AddReference(new Reference(""));
                s.ComputeSignature();
                return $"<add key=\"{key}\" sign=\"{Convert.ToBase64String(Encoding.UTF8.GetBytes(s.GetXml().OuterXml))}\" />";
            }
            string asm = typeof(ValueSection).Assembly.GetName().Name;
            string signed = "<signedSection value=\"b\" />";
            string signs = Sign(signed, "11111111-1111-1111-1111-111111111111") + Sign("<tamperedSection value=\"y\" />", "22222222-2222-2222-2222-222222222222");
            string signSection = $"<signSection mainAssembly=\"it.aldalia.Util.Config\"><signs>{signs}</signs></signSection>";
            signSection = signSection.Replace("</signs>", Sign(signSection, "b07e8c4d-b698-4726-a4e3-0143033b8056") + "</signs>");
            string Decl(string name, string type) => $"<section name=\"{name}\" type=\"{type}\" />";
            File.WriteAllText(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath,
                "<configuration><configSections>" + Decl("signSection", "it.aldalia.Util.Config.SignSection, it.aldalia.Util.Config") +
                string.Concat(new[] { "plain", "signed", "tampered", "unlisted" }.Select(n => Decl(n + "Section", $"Armonia.Tests.UtilConfig.{char.ToUpper(n[0])}{n[1..]}Section, {asm}"))) +
                "</configSections>" + signSection + "<plainSection value=\"a\" />" + signed + "<tamperedSection value=\"x\" /><unlistedSection value=\"z\" /></configuration>");
        }

        [Fact]
        public void SectionsAreReadAndVerifiedThroughTheSingleton()
        {
            Assert.Equal("it.aldalia.Util.Config", SignSection.Instance.MainAssembly);
            Assert.Equal("b", ConfigurationSingleton<SignedSection>.Instance.Value);
            Assert.Equal("a", ConfigurationSingleton<PlainSection>.Instance.Value);
        }

        [Fact]
        public void TamperedOrUnsignedMarkedSectionsThrowEachTime()
        {
            for (int i = 0; i < 2; i++)
            {
                Assert.Throws<ConfigSectionNotVerifiedException>(() => ConfigurationSingleton<TamperedSection>.Instance);
                Assert.Throws<ConfigSectionNotVerifiedException>(() => ConfigurationSingleton<UnlistedSection>.Instance);
            }
        }
    }
}
