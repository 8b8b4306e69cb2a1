using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Provides helper methods for K Series hardware.
    /// </summary>
    public static class KSeriesHelper
    {
        /// <summary>
        /// Tries to parse the firmware string provided by the hardware in a predefined format to a generic dictionary.
        /// </summary>
        /// <param name="str">The firmware string.</param>
        /// <param name="firmwareVersions">The generic dictionary where the firmware version string will be parsed to.</param>
        /// <returns>
        /// <see langword="true"/> if the firmware string has been parsed succesfully, <see langword="false"/> otherwise.
        /// </returns>
        public static bool TryGetFirmwareVersions(String str, out Dictionary<string,string> firmwareVersions)
        {
            firmwareVersions = new();
            if (str is null)
                return false;

            // At least five '/'-separated entries are required. Each entry is read as "id:
            // version", split on spaces.
            var versions = str.Split('/');
            if (versions.Length >= 5)
            {
                bool retval = true;
                foreach (var t in versions)
                {
					// If any entry fails to parse, the result is false, but the entries that did
					// parse are still added. A repeated id overwrites the earlier one.
					retval &= GetFirmwareVersion(t, out string id, out string version);
                    if (id is not null && version is not null)
                        firmwareVersions[id] = version;

                }
                return retval;
            }
            else
                return false;
        }

		public static bool GetFirmwareVersion(String str, out String componentId, out String version)
		{
			var splitted = str.Split(' ');
			if (splitted.Length >= 2)
			{
				// The id is the first space-separated token with any colons trimmed, for example
				// "DSP:" becomes "DSP". The version is the second token, and anything after it is
				// ignored.
				componentId = splitted[0].Trim(new char[] { ':', ' ' });
				version = splitted[1];
				return true;
			}
			componentId = null;
			version = null;
			return false;
		}
	}
}
