namespace DalroVio.SmaartProtocol
{
    /// <summary>
    /// Value type of a protocol parameter: Int, Integer and Enum are read as int, FloatArry as a
    /// list of floats and List as a list of texts (names or ids).
    /// </summary>
    public enum ParamType
    {
        String,
        Int,
        Integer,
        Enum,
        Long,
        ULong,
        Float,
        FloatArry,
        List,
    }
}
