/*
 * Returns one cached instance per type T, loading it on first access under a lock. Configuration
 * sections are looked up by the camel-cased type name and must pass signature verification before
 * being cached. Other types are read through ConfigurationManager.GetSection.
 */
using System;
using System.Configuration;
using log4net;

namespace it.aldalia.Util.Config
{
    public class ConfigurationSingleton<T> where T: class, new()
    {
	public ConfigurationSingleton() { }

	private static T _instance;
	private static Object _instanceSyncLock = new Object();

	public static T Instance
	{
	    get
	    {
		lock (_instanceSyncLock)
		{
		    if (_instance == null)
		    {
			string sectionName = typeof(T).Name;
			// Only the first letter is lowered, so SignSection becomes signSection and
			// IdentitySection becomes identitySection.
			sectionName = sectionName.Substring(0, 1).ToLower() + sectionName.Substring(1);

			DefaultLogger.Logger.DebugFormat("ConfigurationSingleton - Getting Configuration Instance Name {0}", sectionName);

			if (typeof(T).IsSubclassOf(typeof(System.Configuration.ConfigurationSection)))
			{
				T section = DefaultExeConfig.Instance.Sections[sectionName] as T;
		
				DefaultLogger.Logger.DebugFormat("ConfigurationSingleton - Verifing Section {0}", section == null ? string.Empty : section.ToString());

			    if(!ConfigurationSignVerifier.Verify(section as System.Configuration.ConfigurationSection)){

				// Nothing is cached when verification fails, so a later access repeats both the
				// lookup and the verification.
				throw new ConfigSectionNotVerifiedException("Configuration section cannot be verified. Maybe it have been maliciously manipulated.");
			    }
			    DefaultLogger.Logger.Debug("ConfigurationSingleton - Verified Section");

			    _instance = section;
			}
			else
			{
			    _instance = ConfigurationManager.GetSection(sectionName) as T;
			}
		    }
		}
		return _instance;
	    }
	}
    }
}
