/*
 * Supplies the SAPI table that tells the base converter which value type each reply parameter key
 * carries. It is a lazily created singleton, and every SapiCurvesAnalyzer receives the same
 * instance through GetParameterConverter. The operations cast parameter values to match this
 * table: Delay as Float, Track and Avg as Enum, Version and Meas as String.
 */
namespace DalroVio.SmaartProtocol.Sapi
{
    public class SapiParameterConverter : BaseSmaartParameterConverter
    {
        /// <summary>
        /// Stays null until Instance is first read.
        /// </summary>
        private static SapiParameterConverter m_instance;

        public static SapiParameterConverter Instance
        {
            get
            {
                // Creates the converter on first access and returns that same object on every
                // later access.
                return m_instance ?? (m_instance = new SapiParameterConverter());
            }
        }

        /// <summary>
        /// The constructor is private so that Instance is the only way to get a converter, which
        /// keeps a single table. Keys are filled by indexer assignment, so a repeated key would
        /// overwrite its earlier entry rather than throw, and the last assignment wins.
        /// </summary>
        private SapiParameterConverter()
        {
            //i parametri il cui valore é una stringa
            ParamConversionDictionary["Version"] = ParamType.String;
            ParamConversionDictionary["Group"] = ParamType.String;
            ParamConversionDictionary["Meas"] = ParamType.String;
            ParamConversionDictionary["Window"] = ParamType.String;
            ParamConversionDictionary["DevMea"] = ParamType.String;
            ParamConversionDictionary["ChMea"] = ParamType.String;
            ParamConversionDictionary["DevRef"] = ParamType.String;
            ParamConversionDictionary["ChRef"] = ParamType.String;
            ParamConversionDictionary["DevOut"] = ParamType.String;
            ParamConversionDictionary["ChOut1"] = ParamType.String;
            ParamConversionDictionary["ChOut2"] = ParamType.String;
            ParamConversionDictionary["Noise"] = ParamType.String;
            ParamConversionDictionary["Capture"] = ParamType.String;
            ParamConversionDictionary["Colour"] = ParamType.String;

            //i parametri il cui valore è un float
            ParamConversionDictionary["Gain"] = ParamType.Float;
            ParamConversionDictionary["CalOffset"] = ParamType.Float;
            ParamConversionDictionary["Invalid"] = ParamType.Float;
            ParamConversionDictionary["MagThresh"] = ParamType.Float;
            // DelayOperation reads Delay back with an unboxing float cast, so this entry must stay
            // Float.
            ParamConversionDictionary["Delay"] = ParamType.Float;

            // Running and Members are lists of measurement names, read by the operations as lists
            // of strings.
            ParamConversionDictionary["Running"] = ParamType.List;
            ParamConversionDictionary["Members"] = ParamType.List;

            // Timestamp is milliseconds since the Unix epoch, read by the operations as a long.
            ParamConversionDictionary["Timestamp"] = ParamType.Long;

            //i parametri che possono assumere un valore di ENUM 
            ParamConversionDictionary["State"] = ParamType.Enum;
            ParamConversionDictionary["Auto"] = ParamType.Enum;
            // GroupGetNamesOperation casts Type to SAPI_GROUP_TYPE.
            ParamConversionDictionary["Type"] = ParamType.Enum;
            ParamConversionDictionary["Data"] = ParamType.Enum;
            ParamConversionDictionary["FFT"] = ParamType.Enum;
            ParamConversionDictionary["SR"] = ParamType.Enum;
            ParamConversionDictionary["BD"] = ParamType.Enum;
            // Avg feeds AvgSetOperation's cast to API_AVGERAGE, while Track and State feed the
            // API_STATE casts in the delay-tracking and generator-status operations.
            ParamConversionDictionary["Avg"] = ParamType.Enum;
            ParamConversionDictionary["AvgForm"] = ParamType.Enum;
            ParamConversionDictionary["CohWeight"] = ParamType.Enum;
            ParamConversionDictionary["Track"] = ParamType.Enum;
            ParamConversionDictionary["SmoothMag"] = ParamType.Enum;
            ParamConversionDictionary["SmoothPhs"] = ParamType.Enum;
            ParamConversionDictionary["Band"] = ParamType.Enum;
            ParamConversionDictionary["Num"] = ParamType.Enum;
            ParamConversionDictionary["Resolution"] = ParamType.Enum;
            ParamConversionDictionary["Inst"] = ParamType.Enum;
            ParamConversionDictionary["Display"] = ParamType.Enum;
        }
    }
}
