namespace DalroVio.Audio.Entities.SpeakerMates
{
  /// <summary>
  /// The steps of a SpeakerMate discovery on one amplifier, as reported to its
  /// <see cref="SpeakerMateDiscoveryProgress"/>. The discovery view follows the first five; the
  /// amplifiers report their steps under the last three names, which stand for the same steps.
  /// </summary>
  public enum SpeakerMateDiscoveryPhase
  {
    /// <summary>The amplifier started scanning its lines.</summary>
    Started,

    /// <summary>The scan ended; the total of candidate mates is known.</summary>
    FoundMates,

    /// <summary>The informations of one mate of a channel are being read.</summary>
    RetrievingInfos,

    /// <summary>Every mate of a channel has been read.</summary>
    RetrievingInfosFinished,

    /// <summary>The discovery on the amplifier is over.</summary>
    Finished,

    /// <summary>The scan ended and the candidates are being identified (same step as <see cref="FoundMates"/>).</summary>
    Identifying = FoundMates,

    /// <summary>One mate has been identified (same step as <see cref="RetrievingInfos"/>).</summary>
    Identified = RetrievingInfos,

    /// <summary>The discovery ended (same step as <see cref="Finished"/>).</summary>
    Ended = Finished,
  }
}
