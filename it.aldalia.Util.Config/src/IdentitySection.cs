/*
 * Holds the required machineCode and userName attributes of identitySection, shared through
 * ConfigurationSingleton. The class has no SignedConfigurationSectionAttribute, so its signature
 * check passes at once.
 */
using System.Configuration;

namespace it.aldalia.Util.Config
{
    internal class IdentitySection : ConfigurationSection
    {
	public static IdentitySection Instance
	{
	    get
	    {
		return ConfigurationSingleton<IdentitySection>.Instance;
	    }
	}

	[ConfigurationProperty("machineCode", IsRequired=true)]
	public string MachineCode
	{
	    get { return (string)this["machineCode"]; }
	    set { this["machineCode"] = value; }
	}

	[ConfigurationProperty("userName", IsRequired=true)]
	public string UserName
	{
	    get { return (string)this["userName"]; }
	    set { this["userName"] = value; }
	}
    }
}
