namespace DalroVio.Audio.Common.Flexa.Enums
{
    /// <summary>
    /// What the line output of a Flexa device carries: a pre-output signal, the auxiliary line out,
    /// or nothing because the connector is used as an input. No value is given by the sources.
    /// </summary>
    public enum LineOutMode
    {
        PreOutput,
        AuxLineOut,
        UsedAsInput,
    }
}
