namespace DalroVio.Audio.Models.Flexa
{
  using System;


  /// <summary>
  /// Specifies the speaker level snap state
  /// </summary>
  [Serializable]
  public class SpeakerSnapInfo : Audio.Windows.Status.IProvideStringConversionForSpeakerV2
  {
    /// <summary>
    /// Gets or sets the channel.
    /// </summary>
    /// <value>
    /// The channel.
    /// </value>
    public int Channel { get; set; }

    /// <summary>
    /// Gets the channel for user.
    /// </summary>
    /// <value>
    /// The channel for user.
    /// </value>
    public int ChannelForUser { get { return Channel + 1; } }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is snappable.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is snappable; otherwise, <c>false</c>.
    /// </value>
    public bool IsSnappable { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is enabled.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
    /// </value>
    public bool IsEnabled { get; set; }

    /// <summary>
    /// Gets a value indicating whether this instance is snappable and enabled.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is snappable and enabled; otherwise, <c>false</c>.
    /// </value>
    public bool IsSnappableAndEnabled { get { return IsSnappable && IsEnabled; } }


    /// <summary>
    /// Initializes a new instance of the <see cref="SpeakerSnapInfo" /> class.
    /// </summary>
    /// <param name="channel">The channel.</param>
    /// <param name="snappable">if set to <c>true</c> [is snappable].</param>
    /// <param name="enabled">if set to <c>true</c> [is enabled].</param>
    public SpeakerSnapInfo(int channel, bool snappable, bool enabled)
    {
      // Zero-based channel; ChannelForUser adds one for display.
      this.Channel = channel;
      this.IsSnappable = snappable;
      this.IsEnabled = enabled;
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
      // Debug text only, e.g. "{Ch:0-En:True-Sn:False}".
      return "{Ch:" + this.Channel + "-En:" + this.IsEnabled + "-Sn:" + this.IsSnappable + "}";
    }


    #region IProvideStringConversionForSpeakerV2 Members

    /// <summary>
    /// Only the snappable flag is written; channel and enabled state are not part of this format.
    /// </summary>
    public string ToStringForSpeakerV2()
    {
      return this.IsSnappable ? "1" : "0";
    }

    /// <summary>
    /// Only the exact string "1" sets snappable; anything else, including null, clears it. Channel
    /// and enabled are left untouched.
    /// </summary>
    public void FromStringForSpeakerV2(string str)
    {
      if (str=="1")
      {
        this.IsSnappable = true;
      }
      else
      {
        this.IsSnappable = false;
      }
    }

    #endregion
  }
}
