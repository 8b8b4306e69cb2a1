namespace DalroVio.Audio.Models.Flexa.Enums
{
    /// <summary>
    /// Position of a dynamic EQ filter among the ones sharing its insert point: the first one gets
    /// First and each next one the following member.
    /// </summary>
    public enum DynamicEqFilterOrder
    {
        First,
        Second,
        Third,
        Fourth,
    }
}
