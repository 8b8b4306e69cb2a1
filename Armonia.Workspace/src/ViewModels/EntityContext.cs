/*
 * EntityContext gives views typed access to an arbitrary entity object and the workspace state it
 * is shown in, holding both only through weak references. Each As... and ...WorkspaceState
 * property soft-casts the current target on every read, so it returns null when the target lacks
 * that type or has been collected. ChStripDelayPolarity and ChStripGainMute pair two per-channel
 * collections by index into wrapper sequences for a channel strip. The constructor subscribes
 * weakly to the entity's change events, and OnEntityPropertyChanged re-raises changes to the
 * source collections as changes to those paired sequences.
 */
using Armonia.Workspace.States;
using Armonia.Workspace.States.Config;
using Armonia.Workspace.States.Design;
using Armonia.Workspace.States.Tune;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ISourceEntity = DalroVio.Audio.Entities.SourceEntities.ISourceEntity;
using DalroVio.Entities.Windows.Interfaces;

namespace Armonia.Workspace.ViewModels
{
  /// <summary>
  /// Derives from DisposablePropertyChangedBase, so it raises PropertyChanged through
  /// OnPropertyChanged for the drag flags and the paired channel-strip sequences.
  /// </summary>
  public class EntityContext : DisposablePropertyChangedBase
  {
    /// <summary>
    /// Weak, so this context never keeps the entity alive; once the entity is collected,
    /// EntityObject and every property derived from it return null.
    /// </summary>
    private readonly WeakReference<object> m_entityReference;
    /// <summary>
    /// Weak for the same reason as the entity; after collection WorkspaceState and all the
    /// state-typed properties return null.
    /// </summary>
    private readonly WeakReference<BaseWorkspaceState> m_stateReference;
    /// <summary>
    /// Backing fields for the two drag flags; both start false and change only through their
    /// setters.
    /// </summary>
    private bool m_isDraggingOverFromAbove;
    private bool m_isDraggingOverFromBelow;
    /// <summary>
    /// Like every As... and ...WorkspaceState property below, this is an as-cast evaluated on each
    /// read, not cached, so callers must expect null and may see a different result if the weak
    /// target has gone since the last read.
    /// </summary>
    public DesignAdd AddWorkspaceState
    {
      get
      {
        return WorkspaceState as DesignAdd;
      }
    }
    public IAdvancedGroup AsIAdvancedGroup
    {
      get
      {
        return EntityObject as IAdvancedGroup;
      }
    }
    public IGroup AsIGroup
    {
      get
      {
        return EntityObject as IGroup;
      }
    }
    public IGroupableEntity AsIGroupableEntity
    {
      get
      {
        return EntityObject as IGroupableEntity;
      }
    }
    public IPhysicalEntity AsIPhysicalEntity
    {
      get
      {
        return EntityObject as IPhysicalEntity;
      }
    }
    public IProvideAutoSetup AsIProvideAutoSetup
    {
      get
      {
        return EntityObject as IProvideAutoSetup;
      }
    }
    public IProvideGpiWrappers AsIProvideGpiWrappers
    {
      get
      {
        return EntityObject as IProvideGpiWrappers;
      }
    }
    public IProvideInputSourceLines AsIProvideInputSourceLines
    {
      get
      {
        return EntityObject as IProvideInputSourceLines;
      }
    }
    public IProvideMainDampingControls AsIProvideMainDampingControls
    {
      get
      {
        return EntityObject as IProvideMainDampingControls;
      }
    }
    public IProvideMainDelays AsIProvideMainDelays
    {
      get
      {
        return EntityObject as IProvideMainDelays;
      }
    }
    public IProvideMainGains AsIProvideMainGains
    {
      get
      {
        return EntityObject as IProvideMainGains;
      }
    }
    public IProvideMainImpedance AsIProvideMainImpedance
    {
      get
      {
        return EntityObject as IProvideMainImpedance;
      }
    }
    public IProvideMainInputEqualizers AsIProvideMainInputEqualizers
    {
      get
      {
        return EntityObject as IProvideMainInputEqualizers;
      }
    }
    public IProvideMainInputMeters AsIProvideMainInputMeters
    {
      get
      {
        return EntityObject as IProvideMainInputMeters;
      }
    }
    public IProvideMainMute AsIProvideMainMute
    {
      get
      {
        return EntityObject as IProvideMainMute;
      }
    }
    public IProvideMainOutputMeters AsIProvideMainOutputMeters
    {
      get
      {
        return EntityObject as IProvideMainOutputMeters;
      }
    }
    public IProvideMainPolarity AsIProvideMainPolarity
    {
      get
      {
        return EntityObject as IProvideMainPolarity;
      }
    }
    public IProvideMainShadings AsIProvideMainShadings
    {
      get
      {
        return EntityObject as IProvideMainShadings;
      }
    }
    public IProvideNetworkConfig AsIProvideNetworkConfig
    {
      get
      {
        return EntityObject as IProvideNetworkConfig;
      }
    }
    public IProvidePortConfig AsIProvidePortConfig
    {
      get
      {
        return EntityObject as IProvidePortConfig;
      }
    }
    public IProvideWsSpeakerableContainers AsIProvideWsSpeakerableContainers
    {
      get
      {
        return EntityObject as IProvideWsSpeakerableContainers;
      }
    }
    public IRackableEntity AsIRackableEntity
    {
      get
      {
        return EntityObject as IRackableEntity;
      }
    }
    public IRemoteableEntity AsIRemoteableEntity
    {
      get
      {
        return EntityObject as IRemoteableEntity;
      }
    }
    public ISourceEntity AsISourceEntity
    {
      get
      {
        return EntityObject as ISourceEntity;
      }
    }
    public ISpeaker AsISpeaker
    {
      get
      {
        return EntityObject as ISpeaker;
      }
    }
    public ISpeakerableEntity AsISpeakerableEntity
    {
      get
      {
        return EntityObject as ISpeakerableEntity;
      }
    }
    public ISubZoneable AsISubZoneable
    {
      get
      {
        return EntityObject as ISubZoneable;
      }
    }
    public ISupportOrientation AsISupportOrientation
    {
      get
      {
        return EntityObject as ISupportOrientation;
      }
    }
    public ISupportSpeakerMatrix AsISupportSpeakerMatrix
    {
      get
      {
        return EntityObject as ISupportSpeakerMatrix;
      }
    }
    public ISupportStandby AsISupportStandby
    {
      get
      {
        return EntityObject as ISupportStandby;
      }
    }
    public ISupportTuneSystemTest AsISupportTuneSystemTest
    {
      get
      {
        return EntityObject as ISupportTuneSystemTest;
      }
    }
    public ISupportWorkspaceMainsControl AsISupportWorkspaceMainsControl
    {
      get
      {
        return EntityObject as ISupportWorkspaceMainsControl;
      }
    }
    public ISupportWsMatch AsISupportWsMatch
    {
      get
      {
        return EntityObject as ISupportWsMatch;
      }
    }
    public ISupportWsPreset AsISupportWsPreset
    {
      get
      {
        return EntityObject as ISupportWsPreset;
      }
    }
    public IZone AsIZone
    {
      get
      {
        return EntityObject as IZone;
      }
    }
    public IZoneable AsIZoneable
    {
      get
      {
        return EntityObject as IZoneable;
      }
    }
    public IZoneableEntity AsIZoneableEntity
    {
      get
      {
        return EntityObject as IZoneableEntity;
      }
    }
    public ISubZone AsSubZone
    {
      get
      {
        return EntityObject as ISubZone;
      }
    }
    public IEnumerable<DelayPolarityComponentWrapper> ChStripDelayPolarity
    {
      get
      {
        // Yields nothing unless the entity implements both interfaces. The loop runs over the
        // count of MainDelays, and ElementAtOrDefault gives null for a polarity index past the
        // end. With three delays and two polarities, three wrappers are produced and the third
        // gets a null polarity. Polarities beyond the delay count are ignored. The getter is a
        // lazy iterator, so each enumeration reads the entity again and builds new wrapper
        // instances.
        if (EntityObject is IProvideMainDelays provideMainDelays && EntityObject is IProvideMainPolarity provideMainPolarity)
        {
          for (int i = 0; i < provideMainDelays.MainDelays.Count; i++)
          {
            // A null delay entry is skipped instead of wrapped, so the output can be shorter than
            // MainDelays and its positions need not match the source indices; the delay's
            // GlobalIndex is passed into the wrapper.
            if (provideMainDelays.MainDelays.ElementAtOrDefault(i) is { } delay)
            {
              // The wrapper takes its index, visibility, size, selection and grouping members from
              // the delay, not from the polarity.
              yield return new DelayPolarityComponentWrapper(delay, provideMainPolarity.MainPolarities.ElementAtOrDefault(i), delay.GlobalIndex, delay.IsVisible, delay.Size)
              {
                ItemsToSelect = delay.ItemsToSelect,
                ItemToSelect = delay.ItemToSelect,
                Groupable = delay.Groupable,
                Groupables = delay.Groupables
              };
            }
          }
        }
      }
    }
    public IEnumerable<GainMuteComponentWrapper> ChStripGainMute
    {
      get
      {
        // Same pairing scheme as ChStripDelayPolarity: nothing is yielded unless both interfaces
        // are present, the gain count bounds the loop, and a missing mute at an index becomes
        // null.
        if (EntityObject is IProvideMainGains provideMainGains && EntityObject is IProvideMainMute provideMainMute)
        {
          for (int i = 0; i < provideMainGains.MainGains.Count; i++)
          {
            // The item bound here is the gain at index i. Null gains are skipped, and the
            // wrapper's index, visibility, size, selection and grouping come from that gain.
            if (provideMainGains.MainGains.ElementAtOrDefault(i) is { } delay)
            {
              yield return new GainMuteComponentWrapper(delay, provideMainMute.MainMutes.ElementAtOrDefault(i), delay.GlobalIndex, delay.IsVisible, delay.Size)
              {
                ItemsToSelect = delay.ItemsToSelect,
                ItemToSelect = delay.ItemToSelect,
                Groupable = delay.Groupable,
                Groupables = delay.Groupables
              };
            }
          }
        }
      }
    }
    public ConfigIP ConfigIPWorkspaceState
    {
      get
      {
        return WorkspaceState as ConfigIP;
      }
    }
    public IEntity Entity
    {
      get
      {
        return EntityObject as IEntity;
      }
    }
    public object EntityObject
    {
      get
      {
        // TryGetTarget fails once the entity has been collected, and the property then yields null
        // rather than throwing.
        return m_entityReference.TryGetTarget(out var reference) ? reference : null;
      }
    }
    public bool IsDraggingOverFromAbove
    {
      get
      {
        return m_isDraggingOverFromAbove;
      }
      set
      {
        // Returning early on an unchanged value keeps bindings from getting a PropertyChanged for
        // a write that did nothing.
        if (m_isDraggingOverFromAbove == value)
        {
          return;
        }

        m_isDraggingOverFromAbove = value;
        OnPropertyChanged(nameof(IsDraggingOverFromAbove));
      }
    }
    public bool IsDraggingOverFromBelow
    {
      get
      {
        return m_isDraggingOverFromBelow;
      }
      set
      {
        // Same no-change guard as IsDraggingOverFromAbove.
        if (m_isDraggingOverFromBelow == value)
        {
          return;
        }

        m_isDraggingOverFromBelow = value;
        OnPropertyChanged(nameof(IsDraggingOverFromBelow));
      }
    }
    public ConfigRouting RoutingWorkspaceState
    {
      get
      {
        return WorkspaceState as ConfigRouting;
      }
    }

    public TuneChStrip TuneChStripWorkspaceState
    {
      get
      {
        return WorkspaceState as TuneChStrip;
      }
    }

    public TuneMuteSolo TuneMuteSoloWorkspaceState
    {
      get
      {
        return WorkspaceState as TuneMuteSolo;
      }
    }

    public BaseWorkspaceState WorkspaceState
    {
      get
      {
        // Null once the state object has been collected, which makes every state-typed property
        // null too.
        return m_stateReference.TryGetTarget(out var reference) ? reference : null;
      }
    }
    public DesignZones ZonesWorkspaceState
    {
      get
      {
        return WorkspaceState as DesignZones;
      }
    }
    public EntityContext(object entity, BaseWorkspaceState workspaceState)
    {
      m_entityReference = new(entity);
      m_stateReference = new(workspaceState);
      // Only entities that raise INotifyPropertyChanged are watched. For any other entity the
      // paired channel-strip sequences never raise change notifications and are refreshed only
      // when a binding reads them again.
      if (entity is INotifyPropertyChanged notifyPropertyChanged)
      {
        // PropertyChangedEventManager keeps a weak listener, so the entity's event does not keep
        // this context alive. The empty property name asks for every property change of the
        // entity, which OnEntityPropertyChanged then filters.
        PropertyChangedEventManager.AddHandler(notifyPropertyChanged, OnEntityPropertyChanged, string.Empty);
      }
    }
    protected void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Matches the entity's property names as string literals, so renaming MainDelays,
      // MainPolarities, MainGains or MainMutes on the entity side silently stops these
      // notifications unless the cases are changed to match.
      switch (e.PropertyName)
      {
        case "MainDelays":
        case "MainPolarities":
          // A change to either source collection raises a notification for the combined sequence,
          // so bindings enumerate it again and rebuild the wrappers.
          OnPropertyChanged(nameof(ChStripDelayPolarity));
          break;
        case "MainGains":
        case "MainMutes":
          OnPropertyChanged(nameof(ChStripGainMute));
          break;
        // Any other entity property change is ignored, because no property of this context depends
        // on it.
        default:
          break;
      }
    }
  }
}
