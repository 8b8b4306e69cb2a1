namespace DalroVio.Audio.XMLImport
{
    /// <summary>
    /// The band an imported crossover lets through: Low for the low-pass slot, High for the
    /// high-pass one.
    /// </summary>
    public enum CrossoverFilterPassBand
    {
        Low,
        High
    }
}
