/*
 * Declares, at assembly level and possibly several times, the full name of a plugin type the
 * assembly provides; the attribute only stores that name.
 */
using System;

namespace DalroVio.Plugins
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PluginManifestEntryAttribute : Attribute
    {
        #region Constructors
        public PluginManifestEntryAttribute(string pluginTypeFullName)
        {
            PluginTypeFullName = pluginTypeFullName;
        }
        #endregion
        #region Properties
        public string? PluginTypeFullName { get; }
        #endregion
    }
}
