using System;

namespace it.aldalia.Util.Config
{
    /// <summary>
    /// Thrown when a signed configuration section does not match its stored signature.
    /// </summary>
    public class ConfigSectionNotVerifiedException : Exception
    {
	public ConfigSectionNotVerifiedException(string message) : base(message) { }
    }
}
