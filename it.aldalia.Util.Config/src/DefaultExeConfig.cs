using System;
using System.Configuration;

namespace it.aldalia.Util.Config
{
    /// <summary>
    /// The executable's configuration, opened once at Level and shared by the configuration
    /// singletons and the signature verifier.
    /// </summary>
    public static class DefaultExeConfig
    {
	private static System.Configuration.Configuration instance = null;
	private static object instanceSync = new object();

	/// <summary>
	/// Which configuration file is opened: the application's own (None) unless set before first use.
	/// </summary>
	public static ConfigurationUserLevel Level { get; set; } = ConfigurationUserLevel.None;

	public static System.Configuration.Configuration Instance
	{
	    get
	    {
		lock (instanceSync)
		{
		    if (instance == null)
		    {
			instance = ConfigurationManager.OpenExeConfiguration(Level);
		    }
		    return instance;
		}
	    }
	}
    }
}
