/*
 * Marker attribute, valid only on assemblies, flagging an assembly to be loaded as a plugin
 * assembly.
 */
using System;

namespace DalroVio.Plugins
{
    /// <summary>
    /// Indicate the assembly should be loaded as a Plugin Assembly
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class PluginAssemblyAttribute : Attribute
    {
        #region Constructor
        public PluginAssemblyAttribute() : base() { }
        #endregion
    }
}
