namespace DalroVio.Audio.Models.Flexa
{
  using System;
  using System.Collections.Generic;

  using Audio.Common;
  using Audio.Common.Components;
  using Audio.Common.Interfaces;
  using Audio.Components;
  using Audio.Components.Details;
  using DalroVio.Entities;
  using DalroVio.Entities.Components;
  using DalroVio.Entities.Components.Base;
  using Globalization;

  using Base;

  /// <summary>
  ///   A digital input signal source based on flexa.
  /// </summary>
  public class DigitalSignalSource : GenericSignalSource, IProvideRootDescription
  {
    #region Static fields and constants

    /// <summary>
    /// Shared by all instances and only read after construction. The gain entry allows -48 to +12
    /// dB in 0.1 dB steps with default 0; other ids fall through to the base class.
    /// </summary>
    private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>
    {
      {
        StateDetailsEnum.Gain,
        new NumericalChangeableStateDetails(0.0, -48.0, 12.0, 0.1,
          3.0, UnitMeasure.DecibelUnspecified)
      }
    };

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DigitalSignalSource"/> class.
    /// </summary>
    /// <param name="blockId">
    ///   The unique id that identifies this instance, in the input processing scope.
    /// </param>
    /// <param name="components">
    ///   The components that must be added to this container when initializing it. 
    ///   The added components will be removed from their old parent.
    /// </param>
    /// <param name="parent">
    ///  The parent of this object. It can be null only if it's a <see cref="FlexaBasedModel"/>.
    /// </param>
    /// <param name="numberOfChannels">
    ///   The number of channels this source signal has.
    /// </param>
    /// <param name="descriptionSuffix">
    /// The suffix appended to the description of this signal source
    /// </param>
    /// <param name="descritpionOffset">
    /// The description offset of this signal source
    /// </param>
    public DigitalSignalSource(string blockId, IEnumerable<IComponent> components, IComponentContainer parent,
        int numberOfChannels, string descriptionSuffix, int descritpionOffset)
      : base(blockId, components, parent, numberOfChannels)
    {
      // One processing line per channel, with ids "Lines.0", "Lines.1" and so on; GlobalIndex
      // matches the position in Blocks, so channel 2 is Blocks[2] when Blocks starts empty.
      for (int channelIndex = 0; channelIndex < NumberOfChannels; channelIndex++)
      {
        var newChannel = new SourceSignalProcessingLine("Lines." + channelIndex, this, 1, 1);
        newChannel.GlobalIndex = channelIndex;
        Blocks.Add(newChannel);
      }
      DescriptionSuffix = descriptionSuffix;
      DescriptionOffset = descritpionOffset;

      // Set after the base constructor has built the Gain component, which must already exist at
      // this point.
      Gain.Gain.LocalizationId = "gain_input_match";
    }

    #endregion


    #region Properties and Indexers
    public string DescriptionSuffix { get; private set; }
    /// <summary>
    /// Appends the suffix after a space, e.g. "Input" with suffix "A" gives "Input A"; a null or
    /// empty suffix still leaves the trailing space.
    /// </summary>
    public override string Description
    {
      get
      {
         return base.Description + " " + this.DescriptionSuffix;
      }
    }

    /// <summary>
    /// The description without the suffix, for callers that need the base name.
    /// </summary>
    public string RootDescription
    {
      get
      {
        return base.Description;
      }
    }
    public int DescriptionOffset {get;private set;}
    #endregion

    #region Methods


    /// <summary>
    /// Register entries take priority over the base. If the stored details are not
    /// StateDetails&lt;T&gt; for the requested T, the cast yields null and the base is not
    /// consulted.
    /// </summary>
    protected override StateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
    {
      StateDetails<T> result;

      if (m_StateDetailsRegister.ContainsKey(objectId))
      {
        result = m_StateDetailsRegister[objectId] as StateDetails<T>;
      }
      else
      {
        result = base.GetStateDetailsInternal<T>(objectId);
      }
      return result;
    }

    #endregion
  }
}
