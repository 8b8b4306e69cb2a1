/*
 * Names the direction of a speaker array group: none, vertical or horizontal.
 */
namespace DalroVio.Windows.Speakers
{
    public enum SpeakerArrayGroup
    {
        None,

        Vertical,

        Horizontal
    }
}
