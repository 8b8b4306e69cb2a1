namespace DalroVio.Audio.Entities.SpeakerMates
{
  /// <summary>
  /// Receives the progress of a SpeakerMate discovery: the step, and where the step gives them the
  /// channel (zero-based), the id of the mate, how many mates have been handled so far and the
  /// total of candidate mates.
  /// </summary>
  public delegate void SpeakerMateDiscoveryProgress(
    SpeakerMateDiscoveryPhase Phase,
    int? Channel = null,
    uint? SpeakerMateId = null,
    int? SucceededMates = null,
    int? TotalCandidateMates = null);
}
