namespace DalroVio.Audio.XMLImport
{
    /// <summary>
    /// The dual raised-cosine filter types an XML import file names (stored by name).
    /// </summary>
    public enum DualRaisedCosineType
    {
        LP12,
        LP24,
        HP12,
        HP24,
        Shelf24,
        Shelf12
    }
}
