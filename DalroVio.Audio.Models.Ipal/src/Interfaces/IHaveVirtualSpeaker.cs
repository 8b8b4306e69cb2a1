namespace DalroVio.Audio.Models.Ipal.Interfaces
{
    /// <summary>
    /// Marks a model whose channel offers the virtual speaker for editing.
    /// </summary>
    public interface IHaveVirtualSpeaker
    {
    }
}
