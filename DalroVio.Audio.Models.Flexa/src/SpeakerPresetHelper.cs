/*
 * Loads a speaker preset onto one way of a Flexa device, and fits preset equalizer filter statuses
 * onto a filter bank's slots. The first LoadSpeakerPreset overload converts the string dictionary
 * into a status entity. The second picks the way status by index. The third applies the entity in
 * a fixed order: the pre-out status goes to the speaker owning the way, the input line can then be
 * reset, the way status follows, and finally the speaker's descriptive fields and snap infos.
 * GetPresetLoadStatusOperation picks the StatusOperation used by those SetStatus calls from the
 * preset's FILE_VERSION.
 */
namespace DalroVio.Audio.Models.Flexa
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using System.Xml.Serialization;

  using Base;

  using Components;

  using DalroVio.Entities;
  using DalroVio.Entities.Components;
  using DalroVio.Audio.Entities.Status;
  using DalroVio.Audio.Entities.Extensions;

  using Audio.Windows;
  using Audio.Windows.Extensions;
  using Audio.Windows.Status;

  using Caliburn.Micro;

  using Newtonsoft.Json;

  using DalroVio.Entities.Windows.Speakers;

  [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Naming according to sdk conventions")]
  public static class SpeakerPresetHelper
  {
    /// <summary>
    /// Fits the filters of a preset's layer status onto the filters the equalizer has: the enabled
    /// preset filters take the first slots, then the disabled ones; a slot the preset leaves empty
    /// gets the default status of the equalizer's filter, and preset filters beyond the slots are
    /// dropped. The slots are "filters.N" from <paramref name="firstParamFilterId"/> on.
    /// </summary>
    public static void PrioritizeEnabledFiltersOrAddDefaultIfMissing(BaseStatus layerStatus, List<DalroVio.Audio.Common.Equalizers.Filter> definedFilters,
      List<string> filtersFromStatus, int firstParamFilterId = 0)
    {
      // Keys missing from the registry, or whose value is not a BaseStatus, are dropped, so the
      // list can be shorter than filtersFromStatus.
      var statuses = filtersFromStatus
        .Select(key => layerStatus.Registry.TryGetValue(key, out var value) ? value as BaseStatus : null)
        .Where(status => status != null)
        .ToList();
      // Every listed key is removed before the slots are rewritten, so preset filters past
      // definedFilters.Count vanish; with 5 preset filters and 3 defined filters, the 2 last in
      // priority order are lost.
      foreach (var key in filtersFromStatus)
      {
        layerStatus.Registry.Remove(key);
      }

      // Enabled filters come first, each group keeping its original order; statuses A off, B on, C
      // on become B, C, A.
      var ordered = statuses.Where(isFilterEnabled).Concat(statuses.Where(x => !isFilterEnabled(x))).ToList();
      for (int i = 0; i < definedFilters.Count; i++)
      {
        var key = "filters." + (firstParamFilterId + i);
        // With firstParamFilterId 4, two defined filters and one preset status, filters.4 gets
        // that status and filters.5 gets the first filter's default.
        var status = i < ordered.Count ? ordered[i] : getDefaultFilterStatus(definedFilters[i]);
        status.Id = key;
        // The status Id is always set, but the inner "id" entry is only rewritten when it already
        // exists.
        if (status.Registry.ContainsKey("id"))
        {
          status.Registry["id"] = key;
        }
        layerStatus.Registry[key] = status;
      }
    }

    private static bool isFilterEnabled(BaseStatus filterStatus)
    {
      // A missing "enable" key, a null value or a value that does not convert to bool all count as
      // disabled.
      return filterStatus.Registry.TryGetValue("enable", out var value) && value != null
        && DalroVio.Extensions.ObjectExtensions.TryConvertTo(value, out bool enabled) && enabled;
    }

    /// <summary>
    /// The status of the filter with each of its components at its default.
    /// </summary>
    private static BaseStatus getDefaultFilterStatus(DalroVio.Audio.Common.Equalizers.Filter filter)
    {
      // The filter's current status is taken and each key matching a component name, ignoring
      // case, is overwritten with that component's default; keys with no matching component keep
      // their current value.
      var status = filter.GetStatus();
      var components = filter.FindComponents<IComponent>().ToList();
      foreach (var key in status.Registry.Keys.ToList())
      {
        var component = components.FirstOrDefault(c => string.Equals(c.Name, key, StringComparison.OrdinalIgnoreCase));
        if (component != null)
        {
          status.Registry[key] = component.StateDetails.Default;
        }
      }
      return status;
    }

    /// <summary>
    /// Holds one reset input-line status tree per model type, built on first use in
    /// LoadSpeakerPreset and shared by every later call for that type.
    /// </summary>
    static readonly Dictionary<Type, AudioSystemStatusEntity> m_cachedAudioSystemStatusEntities = new Dictionary<Type, AudioSystemStatusEntity>();

    public static StatusOperation GetPresetLoadStatusOperation(Dictionary<string, string> speakerPreset)
    {
      if (speakerPreset != null && speakerPreset.ContainsKey("FILE_VERSION"))
      {
        // A non-numeric FILE_VERSION makes int.Parse throw out of this method, since nothing here
        // catches it.
        int filedVersion = int.Parse(speakerPreset["FILE_VERSION"]);
        // Versions 2 to 5 inclusive give SetUserCache, e.g. "3"; others such as "6", or a missing
        // key, give Send.
        if (filedVersion < 2 || filedVersion > 5)
        {
          return StatusOperation.Send;
        }
        return StatusOperation.SetUserCache;
      }
      return StatusOperation.Send;
    }

    public static bool LoadSpeakerPreset(Dictionary<string, string> speakerPreset, Flexa flexa, int wayIndex,
      int wayToLoad, bool resetAdvEq, IEnumerable<SpeakerSnapInfo> snapInfoFromPreset = null,
      bool persistMute = false )
    {
      AudioSystemStatusEntity audioSystemStatusEntry =
        FlexaSpeakerV2DictionaryConversionHelper.Istance.DictionaryToSpeaker(speakerPreset, flexa);
      return LoadSpeakerPreset(speakerPreset, flexa, audioSystemStatusEntry, wayIndex, wayToLoad, resetAdvEq,
        snapInfoFromPreset, persistMute);
    }

    public static bool LoadSpeakerPreset(Dictionary<string, string> speakerPreset, Flexa flexa,
      AudioSystemStatusEntity audioSystemStatusEntry, int wayIndex, int wayToLoad, bool resetAdvEq,
      IEnumerable<SpeakerSnapInfo> snapInfoFromPreset = null, bool persistMute = false)
    {
      // A missing "WaysStauses" key throws from the indexer, and a value that is not a List of
      // BaseStatus returns false.
      var speakerStatusList = audioSystemStatusEntry.Status.Registry["WaysStauses"] as List<BaseStatus>;
      if (speakerStatusList == null)
      {
        return false;
      }

      // An out-of-range wayToLoad falls back to the first way status; with one way status and
      // wayToLoad 2, index 0 is used.
      BaseStatus wayStatus = wayToLoad < speakerStatusList.Count ? speakerStatusList[wayToLoad] : speakerStatusList[0];

      return LoadSpeakerPreset(speakerPreset, flexa, audioSystemStatusEntry, wayIndex, resetAdvEq, wayStatus, snapInfoFromPreset,
        persistMute);
    }

    public static bool LoadSpeakerPreset(Dictionary<string, string> speakerPreset, Flexa flexa,
      AudioSystemStatusEntity audioSystemStatusEntry, int wayIndex, bool resetAdvEq, DalroVio.Entities.BaseStatus wayStatus,
      IEnumerable<SpeakerSnapInfo> snapInfoFromPreset = null, bool persistMute = false)
    {
      // This check sits outside the try, so the ArgumentException reaches the caller instead of
      // becoming false.
      if (!flexa.PauseCommandSend)
      {
        throw new ArgumentException("You must pause commands send");
      }

      // Any exception below, such as a missing "brandname" key or a bad wayIndex, is turned into
      // false, yet changes applied before the failure stay in place.
      try
      {
        if (audioSystemStatusEntry == null)
        {
          return false;
        }
        var preoutStatus = audioSystemStatusEntry.Status.Registry["PreOut"] as BaseStatus;
        if (preoutStatus == null)
        {
          return false;
        }

        FlexaBasedModel flexaModel = flexa.Model;
        // The manufacturer is only checked when the preset has this key; a mismatch raises the
        // event and returns before any status is applied.
        if (speakerPreset.ContainsKey("speaker.0.Manufacter"))
        {
          string speakerManufacturerId = speakerPreset["speaker.0.Manufacter"];
          if (speakerManufacturerId != flexaModel.ManufacturerId)
          {
            Helpers.SpeakersConfigurationHelper.RiseTriedToLoadAnInvalidManufacturer(flexa, EventArgs.Empty);
            return false;
          }
        }

        StatusOperation operation = GetPresetLoadStatusOperation(speakerPreset);

        Way way = flexa.Ways[wayIndex];

        object eqStatusEntry;
        bool eqEntryFound = preoutStatus.Registry.TryGetValue("eq", out eqStatusEntry);
        var eqStatus = eqEntryFound ? eqStatusEntry as BaseStatus : null;
        // Missing locking entries are filled with unlocked defaults, so they reach the pre-out
        // status applied below.
        if (eqStatus != null)
        {
          if (!eqStatus.Registry.ContainsKey("lockingstate"))
          {
            eqStatus.Registry["lockingstate"] = false;
          }
          if (!eqStatus.Registry.ContainsKey("lockingstateLocking"))
          {
            eqStatus.Registry["lockingstateLocking"] = LockingType.NOT_ADVANCED;
          }
          if (!eqStatus.Registry.ContainsKey("lockingstateCode"))
          {
            eqStatus.Registry["lockingstateCode"] = "";
          }
        }

        // The speaker is the one whose Ways contain the target way; if none does, false is
        // returned before anything is applied to the device.
        Speaker speaker = flexa.Speakers.FirstOrDefault(x => x.Ways.Contains(way));
        if (speaker == null)
        {
          return false;
        }
        speaker.PreoutProcessing.SetStatus(preoutStatus, operation);

        if(resetAdvEq)
        {
            // The reset tree comes from a fresh entity of the same model, using its first input
            // processing line.
            if (!m_cachedAudioSystemStatusEntities.ContainsKey(flexaModel.GetType()))
            {
              m_cachedAudioSystemStatusEntities[flexaModel.GetType()] =
                ((Flexa)flexaModel.CreateEntity(Guid.NewGuid())).InputProcessing.ProcessingLines[0].GetStatusTree(false,
                  StatusOperation.SetUserCache);
            }
            var resetEqStatus = m_cachedAudioSystemStatusEntities[flexaModel.GetType()];
            // The reset always uses SetUserCache, whatever the file version chose, and targets the
            // input line at the speaker's index.
            flexa.InputProcessing.ProcessingLines[speaker.Index].SetStatusTree(resetEqStatus, false,
              operation: StatusOperation.SetUserCache);
        }
        

        // Keep the current bridge state
        var bridgeEnableKeyName = way.IsBridgeEnabled.Name.ToLower();
        // The preset's bridge value is overwritten with the device's current state, so loading a
        // preset never changes bridging; the key is the lowercased component name.
        if (wayStatus.Registry.ContainsKey(bridgeEnableKeyName))
        {
          wayStatus.Registry[bridgeEnableKeyName] = way.IsBridgeEnabled.EditableState;
        }
        else
        {
          wayStatus.Registry.Add(bridgeEnableKeyName, way.IsBridgeEnabled.EditableState);
        }

        // Mute activation?
        if (persistMute)
        {
          // Mute is kept the same way, but only when persistMute is set.
          var persistMuteKeyName = way.Mute.Mute.Name.ToLower();
          if (wayStatus.Registry.ContainsKey(persistMuteKeyName))
          {
            wayStatus.Registry[persistMuteKeyName] = way.Mute.Mute.EditableState;
          }
          else
          {
            wayStatus.Registry.Add(persistMuteKeyName, way.Mute.Mute.EditableState);
          }
        }
        way.SetStatus(wayStatus, operation);

        // Non-string values become null through "as string"; a missing key throws and ends in
        // false after the way status is already applied.
        way.Speaker.BrandName.EditableState =
          audioSystemStatusEntry.Status.Registry["brandname"] as string;
        way.Speaker.ModelName.EditableState =
          audioSystemStatusEntry.Status.Registry["modelname"] as string;
        way.Speaker.FamilyName.EditableState =
          audioSystemStatusEntry.Status.Registry["familyname"] as string;
        way.Speaker.ApplicationName.EditableState =
          audioSystemStatusEntry.Status.Registry["applicationname"] as string;
        way.Speaker.SpeakerDescription.EditableState =
          audioSystemStatusEntry.Status.Registry["speakerdescription"] as string;
        var type = audioSystemStatusEntry.Status.Registry["speakertype"];
        // The speaker type is only changed when the entry really is a SpeakerModelType.
        if (type is SpeakerModelType)
        {
          way.Speaker.SpeakerType.EditableState = (SpeakerModelType)type;
        }

        way.Speaker.PresetType.EditableState =
          audioSystemStatusEntry.Status.Registry["presettype"] as string;
        // Snap infos passed in take precedence; the entity's "SnapInfos" entry is used only when
        // none were given.
        if (snapInfoFromPreset == null &&
         audioSystemStatusEntry.Status.Registry.TryGetValue("SnapInfos", out var refValue))
        {
          snapInfoFromPreset = refValue as List<SpeakerSnapInfo>;
        }
        if (snapInfoFromPreset != null)
        {
          // The collection is cleared and refilled under a lock on itself.
          lock (way.Speaker.SpeakerSnapInfos)
          {
            way.Speaker.SpeakerSnapInfos.Clear();
            foreach (var reference in snapInfoFromPreset)
            {
              way.Speaker.SpeakerSnapInfos.Add(reference);
            }
          }
        }
        return true;
      }
#pragma warning disable CS0168 // The variable 'ex' is declared but never used
      catch (Exception ex)
      {
        // The exception is discarded; callers only learn that loading failed.
        return false;
#pragma warning restore CS0168 // The variable 'ex' is declared but never used
      }
    }
  }
}
