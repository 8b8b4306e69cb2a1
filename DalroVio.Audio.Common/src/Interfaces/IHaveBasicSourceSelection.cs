namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Marks a model with a basic source selection: its source overview gets the basic template.
    /// </summary>
    public interface IHaveBasicSourceSelection
    {
    }
}
