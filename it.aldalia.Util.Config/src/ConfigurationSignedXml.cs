/*
 * Declares the attribute that marks a configuration section as signed under a Guid key. It also
 * provides a write-only fallback key for verification and a SignedXml subclass that resolves
 * reference ids to elements the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace it.aldalia.Util.Config
{

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class SignedConfigurationSectionAttribute : Attribute
    {
	private Guid key;

	public SignedConfigurationSectionAttribute(String key)
	{
	    // A string that is not a valid Guid makes this constructor throw FormatException.
	    this.key = new Guid(key);
	}

	public Guid Key
	{
	    get { return key; }
	    set { key = value; }
	}

    }

    public static class DefaultSigningKey
    {
	internal static System.Security.Cryptography.AsymmetricAlgorithm key;

	public static System.Security.Cryptography.AsymmetricAlgorithm Key
	{
	    set { key = value; }
	}
    }

    public class ConfigurationSignedXml : SignedXml
    {
	private Dictionary<Guid, XmlElement> sections;
	private XmlElement identitySection;

	public ConfigurationSignedXml(Dictionary<Guid, XmlElement> sections, XmlElement identitySection)
	{
	    this.sections = sections;
	    this.identitySection = identitySection;
	}

	public override XmlElement GetIdElement(XmlDocument document, string idValue)
	{
	    // Ids other than identity must be Guid strings present in the dictionary; otherwise
	    // parsing or the lookup throws.
	    if (idValue == "identity")
	    {
		return identitySection;
	    }
	    else
		return sections[new Guid(idValue)];
	}
    }
}
