namespace DalroVio.Audio.Windows.RoutingLayout
{
    /// <summary>
    /// The manufacturer EQ categories of a speaker preset; each value is the index its
    /// <see cref="ManufacturerEqCategory"/> gets in <see cref="SpeakerConfiguration"/> (CategoryA is 0, B 1, C 2).
    /// </summary>
    public enum ManufacturerEqCategoryType
    {
        A = 0,
        B = 1,
        C = 2
    }
}
