namespace DalroVio.Audio.Models.Ipal.Interfaces
{
    /// <summary>
    /// Marks a model whose channel offers the energy-save settings for editing.
    /// </summary>
    public interface IHaveEnergySave
    {
    }
}
