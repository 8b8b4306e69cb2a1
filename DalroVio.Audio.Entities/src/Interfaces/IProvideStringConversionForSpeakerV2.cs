/*
 * Renders the implementer to a string and loads it back from one, both for SpeakerV2.
 */
namespace DalroVio.Audio.Entities.Interfaces
{
  public interface IProvideStringConversionForSpeakerV2
  {
    string ToStringForSpeakerV2();
    void FromStringForSpeakerV2(string str);
  }
}
