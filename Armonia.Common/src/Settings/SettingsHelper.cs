/*
 * Restores a settings file from a "Default"-prefixed sibling copy, if one exists, and deletes that
 * copy afterwards.
 */
using System.IO;

namespace Armonia.Common.Settings
{
	public static class SettingsHelper
	{
		public static void TryResetDefaultSettings(string settingsFilePath)
		{
			string settingsFileName = Path.GetFileName(settingsFilePath);
			// The prefix goes straight onto the file name with no separator, so dir\net.xml looks
			// for dir\Defaultnet.xml.
			string defaultFileName = Path.Combine(Path.GetDirectoryName(settingsFilePath), "Default" + settingsFileName);
			if(File.Exists(defaultFileName))
			{
				File.Copy(defaultFileName, settingsFilePath, true);
				File.Delete(defaultFileName);
			}
		}
	}
}
