/*
 * Names a speaker parallel mode: none, adjacent vertical or adjacent horizontal.
 */
namespace DalroVio.Windows.Speakers
{
    public enum SpeakerParallelMode
    {
        None,

        AdjacentVertical,

        AdjacentHorizontal
    }
}
