namespace DalroVio.Audio.Models
{
  using System;
  using System.ComponentModel;

  using DalroVio.Events;

  public partial class ModelsEventsPlugin
  {
    private partial class HighTemperature
    {
      /// <summary>
      ///   Observes, in this order, the module temperature, the raise threshold, the release threshold and the link of the entity.
      /// </summary>
      public HighTemperature(TimeSpan noWarmUpInterval, TimeSpan minimumLiveInterval)
        : base(IsTarget,
          new TryExtract<INotifyPropertyChanged>[] { TryExtractTemperature, TryExtractEntity, TryExtractEntity, TryExtractEntity },
          new Func<object, INotifyPropertyChanged, string, bool>[] { IsRemoteStateChange, IsNoChange, IsNoChange, IsLinkedChange },
          new Extract<INotifyPropertyChanged, object>[] { ExtractTemperature, ExtractThreshold, ExtractReleaseThreshold, ExtractIsLinked },
          Evaluate, noWarmUpInterval, minimumLiveInterval, AutoEvaluationMode.Forced)
      {
      }
    }

    private partial class MainsLost
    {
      /// <summary>
      ///   Observes, in this order, the mains presence, the link and the link activity of the entity.
      /// </summary>
      public MainsLost(TimeSpan noWarmUpInterval, TimeSpan minimumLiveInterval)
        : base(IsTarget,
          new TryExtract<INotifyPropertyChanged>[] { TryExtractMainsPresence, TryExtractEntity, TryExtractEntity },
          new Func<object, INotifyPropertyChanged, string, bool>[] { IsRemoteStateChange, IsLinkedChange, IsLinkActiveChange },
          new Extract<INotifyPropertyChanged, object>[] { ExtractMainsPresence, ExtractIsLinked, ExtractIsLinkActive },
          Evaluate, noWarmUpInterval, minimumLiveInterval, AutoEvaluationMode.Forced)
      {
      }
    }
  }
}
