/*
 * Declares, for each named parameter of the message protocol, the type its value is read as,
 * filling the inherited conversion table once in the private constructor. The single instance is
 * created on the first access of Instance and is reused afterwards. DapiCurvesAnalyzer hands out
 * that instance through GetParameterConverter.
 */
namespace DalroVio.SmaartProtocol.Dapi;

/// <summary>
/// This class contains the conversion info between the api descriptio in the html file and the c# structure obtain
/// reading the html
/// </summary>
public class DapiParameterConverter : BaseSmaartParameterConverter
{
    /// <summary>
    /// Instance accessor
    /// </summary>
    private static DapiParameterConverter? m_instance = null;

    /// <summary>
    /// instance accessor
    /// </summary>
    /// <returns></returns>
    public static DapiParameterConverter Instance => m_instance ??= new DapiParameterConverter();

    ///<inheritdoc/>
    private DapiParameterConverter()
    {
        // Textual parameters such as version, pair, device and channel names, noise, capture and
        // colour are strings; GetGeneratorStatusOperation reads DevOut, ChOut1, ChOut2 and Noise
        // with string out values.
        this.ParamConversionDictionary["Version"] = ParamType.String;
        this.ParamConversionDictionary["Pair"] = ParamType.String;
        this.ParamConversionDictionary["Window"] = ParamType.String;
        this.ParamConversionDictionary["DevMea"] = ParamType.String;
        this.ParamConversionDictionary["ChMea"] = ParamType.String;
        this.ParamConversionDictionary["DevRef"] = ParamType.String;
        this.ParamConversionDictionary["ChRef"] = ParamType.String;
        this.ParamConversionDictionary["DevOut"] = ParamType.String;
        this.ParamConversionDictionary["ChOut1"] = ParamType.String;
        this.ParamConversionDictionary["ChOut2"] = ParamType.String;
        this.ParamConversionDictionary["Noise"] = ParamType.String;
        this.ParamConversionDictionary["Capture"] = ParamType.String;
        this.ParamConversionDictionary["Colour"] = ParamType.String;
        // Gain, Delay and Invalid are floats here and are read as float by the generator, delay
        // and measurement data operations, so the table type and the out type used by those
        // readers should be kept in step.
        this.ParamConversionDictionary["Gain"] = ParamType.Float;
        this.ParamConversionDictionary["CalOffset"] = ParamType.Float;
        this.ParamConversionDictionary["Invalid"] = ParamType.Float;
        this.ParamConversionDictionary["MagThresh"] = ParamType.Float;
        this.ParamConversionDictionary["Delay"] = ParamType.Float;
        // Running lists the ids of the running measurements, read by GetPairStatusOperation as a
        // list of strings; Pairs is unsigned 64-bit while Timestamp is signed.
        this.ParamConversionDictionary["Running"] = ParamType.List;
        this.ParamConversionDictionary["Pairs"] = ParamType.ULong;
        this.ParamConversionDictionary["Timestamp"] = ParamType.Long;
        // The remaining entries are integers, several of which the operations cast to enums, for
        // example State to API_STATE and Resolution to API_RESOLUTION.
        this.ParamConversionDictionary["ID"] = ParamType.Int;
        this.ParamConversionDictionary["State"] = ParamType.Int;
        this.ParamConversionDictionary["Auto"] = ParamType.Int;
        this.ParamConversionDictionary["Type"] = ParamType.Int;
        this.ParamConversionDictionary["Data"] = ParamType.Int;
        this.ParamConversionDictionary["FFT"] = ParamType.Int;
        this.ParamConversionDictionary["SR"] = ParamType.Int;
        this.ParamConversionDictionary["BD"] = ParamType.Int;
        this.ParamConversionDictionary["Avg"] = ParamType.Int;
        this.ParamConversionDictionary["AvgForm"] = ParamType.Int;
        this.ParamConversionDictionary["Track"] = ParamType.Int;
        this.ParamConversionDictionary["SmoothMag"] = ParamType.Int;
        this.ParamConversionDictionary["SmoothPhs"] = ParamType.Int;
        this.ParamConversionDictionary["Band"] = ParamType.Int;
        this.ParamConversionDictionary["Num"] = ParamType.Int;
        this.ParamConversionDictionary["Resolution"] = ParamType.Int;
        this.ParamConversionDictionary["Inst"] = ParamType.Int;
        this.ParamConversionDictionary["Display"] = ParamType.Int;
    }
}
