namespace DalroVio.Audio.Models.Flexa.Blocks.Groups
{
    /// <summary>
    /// Marks the input equalizer of a group (as opposed to one of a single input line).
    /// </summary>
    public interface IGroupInputEQ
    {
    }
}
