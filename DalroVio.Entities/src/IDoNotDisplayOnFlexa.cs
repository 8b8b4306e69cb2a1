namespace DalroVio.Entities
{
    /// <summary>
    /// Marker on a feature: the feature is left out of the features shown on a Flexa device view.
    /// </summary>
    public interface IDoNotDisplayOnFlexa
    {
    }
}
