using System;

using DalroVio.Plugins;

namespace Armonia.Common.Plugins.Localization
{
    public static class Helper
    {
        /// <summary>
		/// Evaluate the table name of a localization.
		/// </summary>
		/// <param name="plugin">The plugin that owns the localization.</param>
		/// <returns>Returns the table name.</returns>
		public static String ExtractTableName(Plugin plugin)
        {
            // Uses the runtime type, so a derived plugin gets its own table name rather than the
            // base class's; a null plugin throws here.
            return Helper.ExtractTableName(plugin.GetType());
        }

        /// <summary>
		/// Evaluate the table name of a localization.
		/// </summary>
		/// <param name="pluginType">The type of the plugin that owns the localization.</param>
		/// <returns>Returns the table name.</returns>
		public static String ExtractTableName(Type pluginType)
        {
            // The table name depends only on the type's short name, so plugins with the same class
            // name in different namespaces get the same table. Example: a plugin of type EqPlugin
            // gives "EqPlugin_LocalizationTable".
            return (pluginType.Name + "_LocalizationTable");
        }
    }
}
