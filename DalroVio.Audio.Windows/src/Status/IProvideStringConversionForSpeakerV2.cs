/*
 * Declares paired string output and string input methods for SpeakerV2.
 */
namespace DalroVio.Audio.Windows.Status
{
	public interface IProvideStringConversionForSpeakerV2
	{
        string ToStringForSpeakerV2();
        void FromStringForSpeakerV2(string str);
    }
}
