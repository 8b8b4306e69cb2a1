namespace DalroVio.Audio.Models.Flexa
{
  using System.Collections.Generic;

  using Audio.Common;
  using Components;
  using Entities;
  using DalroVio.Entities;
  using DalroVio.Entities.Components;
  using DalroVio.Entities.Components.Base;

  /// <summary>
  ///   An AES3 source signal processing line based on flexa.
  /// </summary>
  public class AES3SignalProcessingLine : SourceSignalProcessingLine
  {
    /// <summary>
    ///   Initializes a new instance of the <see cref="AES3SignalProcessingLine"/> class.
    /// </summary>
    /// <param name="blockId">
    ///   The unique id that identifies this instance, in the input processing scope.
    /// </param>
    /// <param name="parent">
    ///   The parent of this object. It can be null only if it's a <see cref="IAudioSystemEntity"/>.
    /// </param>
    public AES3SignalProcessingLine(string blockId, IComponentContainer parent)
      : this(blockId, null, parent) {}

    /// <summary>
    ///   Initializes a new instance of the <see cref="AES3SignalProcessingLine"/> class, with all components provided.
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
    public AES3SignalProcessingLine(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
      : base(blockId, components, parent, 1, 1)
    {
    }

    /// <summary>
    /// This represents the aes3 carrier frequency of the signal
    /// </summary>
    public RemoteComponent<double> Aes3Carrier { get; private set; }

    /// <summary>
    /// Alarm raised on the incoming sample rate; its threshold is set through setSampleRateAlarmThreshold by block path
    /// rather than through this property.
    /// </summary>
    public Audio.Common.Components.Alarm SampleRateAlarm { get; private set; }

    /// <summary>
    /// Sends a warning-level threshold command for the sample rate alarm. The path is this block's
    /// path plus ".SampleRateAlarm.AlarmThreshold", so renaming the property alone would leave the
    /// command addressing the old path.
    /// </summary>
    private void setSampleRateAlarmThreshold(double threshold)
    {
      this.InvokeCommand(new Audio.Common.Commands.SetThreshold(threshold, GetBlockPath()  + ".SampleRateAlarm" + ".AlarmThreshold",
        AlarmSeverity.Warning, 0));
    }
  }
}
