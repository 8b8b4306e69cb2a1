/*
 * Checks configuration sections against XML signatures stored in the signSection. A section opts
 * in through SignedConfigurationSectionAttribute. Its raw XML is loaded, the signature entry with
 * the attribute's Guid is found, and SignedXml checks it either with a certificate or with an
 * asymmetric key. The certificate and key are read lazily from embedded resources of the entry
 * assembly. They are cached in static fields, each under its own lock, so checks after the first
 * reuse them.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography;
using System.Configuration;
using System.Runtime.Serialization.Formatters.Binary;

namespace it.aldalia.Util.Config
{
    internal class ConfigurationSignVerifier
    {
	private const string CONFIG_SIGN_CERT_RES_NAME = "ConfigSignatureCertificate";
	private const string CONFIG_SIGN_KEY_RES_NAME = "ConfigSignatureKey";

	public ConfigurationSignVerifier() {}

	private static X509Certificate2 certificate = null;
	private static object certificateSync = new object();

	/// <summary>
	/// Built once from the embedded resource of the application's entry assembly.
	/// Later calls return the cached instance under the lock.
	/// </summary>
	private static X509Certificate2 Certificate
	{
	    get
	    {
		DefaultLogger.Logger.Debug("ConfigurationSignVerifier - Certificate Property - begin");
		lock (certificateSync)
		{
		    if (certificate == null)
		    {
			System.Configuration.Configuration cfg = System.Configuration.ConfigurationManager.OpenExeConfiguration(DefaultExeConfig.Level);
			SignSection signs = (SignSection)cfg.GetSection("signSection");
			certificate = new X509Certificate2(AssemblyHelper.GetEmbeddedResourcesBytesFromAssemblyName(System.Reflection.Assembly.GetEntryAssembly()?.FullName, CONFIG_SIGN_CERT_RES_NAME));

		    }
		}
		DefaultLogger.Logger.Debug("ConfigurationSignVerifier - Certificate Property - end");
		return certificate;
	    }
	}

	private static AsymmetricAlgorithm signingKey = null;
	private static object signingKeySync = new object();

	private static AsymmetricAlgorithm SigningKey
	{
	    get
	    {
		DefaultLogger.Logger.Debug("ConfigurationSignVerifier - SigningKey Property - begin");
		lock (signingKeySync)
		{
		    if (signingKey == null)
		    {
			System.Configuration.Configuration cfg = System.Configuration.ConfigurationManager.OpenExeConfiguration(DefaultExeConfig.Level);
			SignSection signs = (SignSection)cfg.GetSection("signSection");
			byte[] bytes = AssemblyHelper.GetEmbeddedResourcesBytesFromAssemblyName(System.Reflection.Assembly.GetEntryAssembly()?.FullName, CONFIG_SIGN_KEY_RES_NAME);
			// With no ConfigSignatureKey resource, the key assigned through DefaultSigningKey.Key
			// is used instead, which is null if nothing was assigned.
			if (bytes == null || bytes.Length == 0)
			{
			    signingKey = DefaultSigningKey.key;
			}
			else
			{
			    BinaryFormatter binfmt = new BinaryFormatter();
			    try
			    {
				using (MemoryStream memStr = new MemoryStream(bytes))
				{
				    // If deserialization throws, the exception is caught and signingKey stays
				    // null, so the next read tries the resource again.
				    signingKey = (AsymmetricAlgorithm)binfmt.Deserialize(memStr);
				}
			    }
			    catch { }

			}
		    }
		}
		DefaultLogger.Logger.Debug("ConfigurationSignVerifier - SigningKey Property - end");
		return signingKey;
	    }
	}

	internal static bool Verify(System.Configuration.Configuration cfg)
	{
	    // Sections are checked in order and the first failure ends the loop with false; a
	    // configuration with no sections yields true.
	    foreach (System.Configuration.ConfigurationSection section in cfg.Sections)
	    {
		if (!Verify(section))
		    return false;
	    }
	    return true;
	}

	internal static bool Verify(System.Configuration.ConfigurationSection section)
	{
	    DefaultLogger.Logger.Debug("ConfigurationSignVerifier - Verify(ConfigurationSection section) begin");

	    // Only an attribute declared on the section's own class counts, because inherited lookup
	    // is turned off here and on the attribute itself.
	    object[] attrs = section.GetType().GetCustomAttributes(typeof(SignedConfigurationSectionAttribute), false);

	    if (attrs.Length == 0)
	    {
		//possiamo assumere che la sezione corrente non sia da verificare.
		return true;
	    }

	    Guid signKey = ((SignedConfigurationSectionAttribute)attrs[0]).Key;

	    XmlDocument doc = new XmlDocument();
	    doc.XmlResolver = null;

	    string xml;

	    // A section with no raw XML cannot be compared with a signature, so it fails.
	    if ((xml = section.SectionInformation.GetRawXml()) == null)
	    {
		return false;
	    }

	    doc.Load(new StringReader(section.SectionInformation.GetRawXml()));



	    // The sign section's signature cannot cover itself, so the entry whose key equals the
	    // section's own attribute Guid is removed from the loaded copy before checking. The other
	    // entries stay and are covered by the signature.
	    if (section is SignSection)
	    {
		//devo rimuovere la sezione relativa alla mia firma.
		XmlNode signNode = null;
		XmlElement signs = doc.DocumentElement.GetElementsByTagName("signs")[0] as XmlElement;
		foreach (XmlNode node in signs)
		{
		    if (node is XmlElement && ((XmlElement)node).Attributes["key"].Value.Equals(signKey.ToString()))
		    {
			signNode = node;
			break;
		    }
		}
		if (signNode != null)
		{
		    signs.RemoveChild(signNode);
		}
	    }
	    DefaultLogger.Logger.Debug("ConfigurationSignVerifier - Verify(ConfigurationSection section) end");

	    return Verify(doc.DocumentElement, signKey);
	}

	private static bool Verify(XmlElement elem, Guid signKey)
	{
	    DefaultLogger.Logger.Debug("ConfigurationSignVerifier - Verify(XmlElement elem, Guid signKey) begin");
	    SignedXml signedXml = new SignedXml(elem);
	    SignSection signs = DefaultExeConfig.Instance.GetSection("signSection") as SignSection;
	    SignElementCollection coll = signs.Signs;
	    foreach (SignElement sign in signs.Signs)
	    {
		if (sign.Key == signKey)
		{
		    signedXml.LoadXml(sign.Sign);
		    // When the certificate's handle is zero the asymmetric key is used; otherwise
		    // CheckSignature with true verifies only the signature, without validating the
		    // certificate chain.
		    if (Certificate.Handle == IntPtr.Zero)
		    {
			DefaultLogger.Logger.Debug("ConfigurationSignVerifier - Verify(XmlElement elem, Guid signKey) checking signature with key");
			return signedXml.CheckSignature(SigningKey);
		    }
		    else
		    {
			DefaultLogger.Logger.Debug("ConfigurationSignVerifier - Verify(XmlElement elem, Guid signKey) checking signature with certificate");
			return signedXml.CheckSignature(Certificate, true);
		    }
		}
	    }
	    DefaultLogger.Logger.Debug("ConfigurationSignVerifier - Verify(XmlElement elem, Guid signKey) end");

	    // If no signature entry carries the section's key, the section counts as unverified.
	    return false;
	}
    }
}
