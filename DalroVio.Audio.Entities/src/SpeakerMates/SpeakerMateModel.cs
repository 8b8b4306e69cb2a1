namespace DalroVio.Audio.Entities.SpeakerMates
{
  /// <summary>
  /// The SpeakerMate module model. "SPKM" is the id that mates stored without a model entry are
  /// read with, so it is this model's id; its firmware is published under the same id.
  /// </summary>
  public class SpeakerMateModel : ISpeakerMateModel
  {
    public const string UNIQUE_ID = "SPKM";

    public string UniqueId => UNIQUE_ID;

    public string Name => "SpeakerMate";

    public string FirmwareModelIdentifier => UNIQUE_ID;

    // The public feed, laid out as DalroVio.Audio.Models.QuattroCanaliNonDSP's: folder and file named after the firmware id.
    public string FirmwareUpdateFeedUrl => string.Format("{0}/{1}/{1}.xml", "https://www.vendor.example/0/fwUpdate", FirmwareModelIdentifier);
  }
}
