/*
 * Supplies fixed key strings for a plugin's localized name and description text.
 */
using System;

namespace Armonia.Common.Plugins.Localization
{
    public static class TextKeys
    {
        public static String Name
        {
            get { return "PLUGIN_Name"; }
        }

        public static String Description
        {
            get { return "PLUGIN_Description"; }
        }
    }
}
