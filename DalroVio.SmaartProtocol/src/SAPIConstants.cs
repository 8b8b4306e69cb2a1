/*
 * Holds the fixed protocol values shared by the parsers. It has the discovery and socket port
 * numbers with their signature words, and the three delimiters that split a body into parameter
 * lines, name/value pairs and list items. It also has the parameter names, which the status and
 * data operations use as dictionary keys for every field they read. Changing a name's text
 * therefore changes which reply parameter is matched. SupportedParams gathers all of those names
 * in one list.
 */
using System.Collections.Generic;

namespace DalroVio.SmaartProtocol
{

    /// <summary>
    /// The const values here are copied into calling code at compile time, so changing one requires
    /// rebuilding the assemblies that use it.
    /// </summary>
    public static class SAPIConstants
    {
        /// <summary>
        /// SAPI discovery datagram port number.
        /// </summary>
        public const uint SAPI_PING_PORT = 25000;

        /// <summary>
        /// SAPI discovery datagram signature.
        /// </summary>
        public const uint SAPI_PING_SIG = 0x70696E67;

        /// <summary>
        /// SAPI socket port.
        /// </summary>
        public const uint SAPI_PORT = 26000;

        /// <summary>
        /// SAPI socket signature.
        /// </summary>
        public const uint SAPI_SIGNATURE = 0x4164616D;

        /// <summary>
        /// Delimiter character used in SAPI body between parameter pairs.
        /// </summary>
        public const char SAPI_DELIM_PARAM = '\n';

        /// <summary>
        /// Delimiter character used in SAPI body between parameters in a pair. 
        /// </summary>
        public const char SAPI_DELIM_PAIR = ':';

        /// <summary>
        /// Delimiter character used in SAPI body between items in a list.
        /// </summary>
        public const char SAPI_DELIM_LIST = ',';

        /// <summary>
        /// Each name is the exact text matched against a reply's parameter names, not the
        /// constant's identifier; SAPI_PARAM_SMOOTHPHASE, for example, matches SmoothPhs, not
        /// SmoothPhase.
        /// </summary>
        public const string SAPI_PARAM_VERSION = "Version";
        public const string SAPI_PARAM_STATE = "State";
        public const string SAPI_PARAM_AUTO = "Auto";
        public const string SAPI_PARAM_TIMESTAMP = "Timestamp";
        public const string SAPI_PARAM_GROUP = "Group";
        public const string SAPI_PARAM_MEAS = "Meas";
        public const string SAPI_PARAM_TYPE = "Type";
        public const string SAPI_PARAM_DATA = "Data";
        public const string SAPI_PARAM_FFT = "FFT";
        public const string SAPI_PARAM_WINDOW = "Window";
        public const string SAPI_PARAM_SR = "SR";
        public const string SAPI_PARAM_BD = "BD";
        /// <summary>
        /// Identifier and text differ here: SAPI_PARAM_AVERAGE matches Avg, and the status parse
        /// casts its value to SAPI_AVGERAGE.
        /// </summary>
        public const string SAPI_PARAM_AVERAGE = "Avg";
        public const string SAPI_PARAM_AVGFORM = "AvgForm";
        public const string SAPI_PARAM_COHWEIGHT = "CohWeight";
        public const string SAPI_PARAM_MAGTHRESH = "MagThresh";
        public const string SAPI_PARAM_DELAY = "Delay";
        public const string SAPI_PARAM_TRACK = "Track";
        public const string SAPI_PARAM_SMOOTHMAG = "SmoothMag";
        public const string SAPI_PARAM_SMOOTHPHASE = "SmoothPhs";
        public const string SAPI_PARAM_BAND = "Band";
        public const string SAPI_PARAM_MEMBERS = "Members";
        /// <summary>
        /// The text is Num, which the average status parse stores as MembersNum.
        /// </summary>
        public const string SAPI_PARAM_NUMMEMBERS = "Num";
        public const string SAPI_PARAM_RUNNING = "Running";
        public const string SAPI_PARAM_DEVICEMEA = "DevMea";
        public const string SAPI_PARAM_CHMEA = "ChMea";
        public const string SAPI_PARAM_DEVICEREF = "DevRef";
        public const string SAPI_PARAM_CHREF = "ChRef";
        /// <summary>
        /// Read into InvalidBinValue, and required only for live transfer data replies.
        /// </summary>
        public const string SAPI_PARAM_INVALID = "Invalid";
        public const string SAPI_PARAM_RESOLUTION = "Resolution";
        public const string SAPI_PARAM_CALOFFSET = "CalOffset";
        public const string SAPI_PARAM_INST = "Inst";
        public const string SAPI_PARAM_DISPLAY = "Display";
        public const string SAPI_PARAM_GAIN = "Gain";
        public const string SAPI_PARAM_DEVICEOUT = "DevOut";
        public const string SAPI_PARAM_CHOUT1 = "ChOut1";
        public const string SAPI_PARAM_CHOUT2 = "ChOut2";
        public const string SAPI_PARAM_NOISE = "Noise";
        public const string SAPI_PARAM_CAPTURE = "Capture";
        /// <summary>
        /// The Colour value is read as hex digits without a '#', since the status parse prepends
        /// one before conversion.
        /// </summary>
        public const string SAPI_PARAM_COLOUR = "Colour";

        /// <summary>
        /// Lists all 40 parameter names in declaration order; a new name constant appears here only
        /// if it is added to this list as well. Unlike the names above, this is a static field
        /// holding an ordinary List, so its contents can change at run time.
        /// </summary>
        public static List<string> SupportedParams = new List<string>()
        {
            SAPI_PARAM_VERSION,
            SAPI_PARAM_STATE,
            SAPI_PARAM_AUTO,
            SAPI_PARAM_TIMESTAMP,
            SAPI_PARAM_GROUP,
            SAPI_PARAM_MEAS,
            SAPI_PARAM_TYPE,
            SAPI_PARAM_DATA,
            SAPI_PARAM_FFT,
            SAPI_PARAM_WINDOW,
            SAPI_PARAM_SR,
            SAPI_PARAM_BD,
            SAPI_PARAM_AVERAGE,
            SAPI_PARAM_AVGFORM,
            SAPI_PARAM_COHWEIGHT,
            SAPI_PARAM_MAGTHRESH,
            SAPI_PARAM_DELAY,
            SAPI_PARAM_TRACK,
            SAPI_PARAM_SMOOTHMAG,
            SAPI_PARAM_SMOOTHPHASE,
            SAPI_PARAM_BAND,
            SAPI_PARAM_MEMBERS,
            SAPI_PARAM_NUMMEMBERS,
            SAPI_PARAM_RUNNING,
            SAPI_PARAM_DEVICEMEA,
            SAPI_PARAM_CHMEA,
            SAPI_PARAM_DEVICEREF,
            SAPI_PARAM_CHREF,
            SAPI_PARAM_INVALID,
            SAPI_PARAM_RESOLUTION,
            SAPI_PARAM_CALOFFSET,
            SAPI_PARAM_INST,
            SAPI_PARAM_DISPLAY,
            SAPI_PARAM_GAIN,
            SAPI_PARAM_DEVICEOUT,
            SAPI_PARAM_CHOUT1,
            SAPI_PARAM_CHOUT2,
            SAPI_PARAM_NOISE,
            SAPI_PARAM_CAPTURE,
            SAPI_PARAM_COLOUR
        };
    }
}
