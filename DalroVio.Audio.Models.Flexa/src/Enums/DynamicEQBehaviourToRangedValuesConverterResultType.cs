namespace DalroVio.Audio.Models.Flexa.Enums
{
    /// <summary>
    /// Which slider range value DynamicEQBehaviourToRangedValuesConverter returns; given as the
    /// converter parameter.
    /// </summary>
    public enum DynamicEQBehaviourToRangedValuesConverterResultType
    {
        Maximum,
        Minimum,
        LargeChange,
        SmallChange,
    }
}
