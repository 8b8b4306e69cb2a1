/*
 * Maps a signed configuration section. SignSection carries a required mainAssembly attribute and a
 * signs collection. Each entry in that collection is keyed by a Guid and holds an XML signature
 * stored as base64 text. ConfigurationSingleton<SignSection> supplies the shared instance, and
 * SignElement converts between the stored text and an XmlElement so the verifier can load it.
 */
using System;
using System.Configuration;
using System.Xml;
using System.IO;

namespace it.aldalia.Util.Config
{
    [SignedConfigurationSection("B07E8C4D-B698-4726-A4E3-0143033B8056")]
    public class SignSection : ConfigurationSection
    {

	public static SignSection Instance
	{
	    get
	    {
		return ConfigurationSingleton<SignSection>.Instance;
	    }
	}

	/// <summary>
	/// A required attribute of the file; the verification certificate and key are taken from the
	/// application's entry assembly, not from the assembly named here.
	/// </summary>
	[ConfigurationProperty("mainAssembly", IsRequired = true)]
	public string MainAssembly
	{
	    get
	    {
		return (string)this["mainAssembly"];
	    }
	    set
	    {
		this["mainAssembly"] = value;
	    }
	}

	[ConfigurationProperty("signs", IsDefaultCollection = false)]
	public SignElementCollection Signs
	{
	    get
	    {
		return (SignElementCollection)this["signs"];
	    }
	}
    }

    public class SignElementCollection : ConfigurationElementCollection
    {
	protected override ConfigurationElement CreateNewElement()
	{
	    return new SignElement();
	}

	protected override object GetElementKey(ConfigurationElement element)
	{
	    // Entries are identified by their Guid, the same value the verifier compares against each
	    // section's SignedConfigurationSectionAttribute key.
	    return ((SignElement)element).Key;
	}
    }

    public class SignElement : ConfigurationElement
    {
	private XmlDocument doc = null;
	private XmlDocument Doc
	{
	    get
	    {
		if (doc == null)
		{
		    doc = new XmlDocument();
		    // A null resolver stops the parser from fetching external DTDs or entities while
		    // loading signature text.
		    doc.XmlResolver = null;
		}
		return doc;
	    }
	}
	private object docSync = new object();

	[ConfigurationProperty("key", IsRequired = true, IsKey = true)]
	public Guid Key
	{
	    get
	    {
		return (Guid)this["key"];
	    }
	    set
	    {
		this["key"] = value;
	    }
	}

	[ConfigurationProperty("sign", IsRequired = true)]
	public string Base64Sign
	{
	    get
	    {
		return (string)this["sign"];
	    }
	    set
	    {
		this["sign"] = value;
	    }
	}

	public XmlElement Sign
	{
	    get
	    {
		string base64sign = Base64Sign;
		// Every read reparses the stored base64 text into the one shared document, so the lock
		// keeps concurrent reads from loading into it at the same time.
		lock (docSync)
		{
		    Doc.Load(new MemoryStream(System.Convert.FromBase64String(base64sign)));
		    return Doc.DocumentElement;
		}
	    }
	    set
	    {
		using (MemoryStream mem = new MemoryStream())
		{
		    using (StreamWriter writ = new StreamWriter(mem))
		    {
			writ.Write(value.OuterXml);
			// Flush moves the writer's buffered text into the memory stream; without it ToArray
			// could return fewer bytes than were written.
			writ.Flush();
			Base64Sign = System.Convert.ToBase64String(mem.ToArray());
		    }
		}
	    }
	}

    }
}
