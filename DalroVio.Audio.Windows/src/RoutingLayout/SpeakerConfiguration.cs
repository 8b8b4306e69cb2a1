/*
 * Models one speaker preset in a routing layout: its identity texts, high-pass value, capability
 * flags, raw preset dictionary, ordered ways, three manufacturer-EQ categories and the picture
 * shown for it. SpeakerConfiguration owns its ways and children, sets itself as their parent, and
 * restores those links after deserialization. AddWays renumbers way custom indexes, and
 * SwitchWayCustomIndexes swaps indexes so that no two ways share one. GetStatus and SetStatus
 * flatten the whole tree into BaseStatus registries, with ways stored under "Ways.<Index>".
 * SpeakerImageInfo keeps a copied picture file and listens to its parent's SpeakerType changes to
 * pick a picture size when no file is set.
 */
using Caliburn.Micro;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Entities.RoutingLayout.Enums;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows.Status;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Entities.Windows.Speakers;
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

#pragma warning disable CS1573, CS1591, CS1712

namespace DalroVio.Audio.Windows.RoutingLayout
{
  /// <summary>
  /// A speaker preset that is a child of a RoutingConfiguration and the parent of its ways, image
  /// info and EQ categories.
  /// </summary>
  [Serializable]
  public class SpeakerConfiguration : ChildBase<RoutingConfiguration>, IStatusAware
  {
    /// <summary>
    /// Bounds the HPFilter setter clamps into; MIN_HPF is also the starting and reset value.
    /// </summary>
    public const double MIN_HPF = 20.0;
    public const double MAX_HPF = 15000.0;

    /// <summary>
    /// Changed only through AddWays and RemoveWays, which keep each way's Parent in step; callers
    /// see it through the read-only Ways.
    /// </summary>
    private readonly List<WayConfiguration> m_ways;

    private string m_applicationName;
    private string m_brandName;
    private string m_description;
    private string m_familyName;
    private bool m_hizCapable;
    private double m_hpFilter;
    /// <summary>
    /// While either flag is set, SwitchWayCustomIndexes returns at once. A bulk renumber or a swap
    /// in progress therefore never starts a further swap.
    /// </summary>
    private bool m_isResettingWaysCustomIndexes;
    private bool m_isSwitchingWayCustomIndexes;
    private string m_modelName;
    private SpeakerModelType m_speakerType;

    public int Index { get; private set; }
    public bool MezzoCompatible { get; set; }

    /// <summary>
    /// The value is trimmed before the compare, so " X " and "X" count as equal and raise no
    /// change. A null value throws on the Trim call; the other three trimmed name setters follow
    /// the same rule.
    /// </summary>
    public string ModelName
    {
      get { return m_modelName; }
      set
      {
        value = value.Trim();
        if (m_modelName == value)
          return;
        m_modelName = value;
        OnPropertyChanged();
      }
    }

    public string BrandName
    {
      get { return m_brandName; }
      set
      {
        value = value.Trim();
        if (m_brandName == value)
          return;
        m_brandName = value;
        OnPropertyChanged();
      }
    }

    public string PresetType { get; set; }

    /// <summary>
    /// The id of the preset, as a SpeakerMate fitted to a speaker of this preset reports it.
    /// </summary>
    public string SpeakerPresetId { get; set; }

    public string FamilyName
    {
      get { return m_familyName; }
      set
      {
        value = value.Trim();
        if (m_familyName == value)
          return;
        m_familyName = value;
        OnPropertyChanged();
      }
    }

    public string ApplicationName
    {
      get { return m_applicationName; }
      set
      {
        value = value.Trim();
        if (m_applicationName == value)
          return;
        m_applicationName = value;
        OnPropertyChanged();
      }
    }

    public SpeakerModelType SpeakerType
    {
      get { return m_speakerType; }
      set
      {
        if (m_speakerType == value)
          return;
        m_speakerType = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Unlike the name properties, Description is stored untrimmed.
    /// </summary>
    public string Description
    {
      get { return m_description; }
      set
      {
        if (m_description == value)
          return;
        m_description = value;
        OnPropertyChanged();
      }
    }

    public IReadOnlyList<WayConfiguration> Ways
    {
      get { return m_ways; }
    }

    public AudioSystemStatusEntity Status { get; set; }
    public List<SpeakerSnapInfo> SnapInfos { get; set; }
    public Dictionary<string, string> SpeakerPreset { get; set; }

    /// <summary>
    /// The pre-output crossover whose frequency a dynamic cut-off moves (the low-pass that ends the
    /// pre-output EQ).
    /// </summary>
    public const string DYNAMIC_CUTOFF_CROSSOVER_KEY = "speaker.0.PreOut.lines.0.eq.layers.0.filters.10.";

    /// <summary>
    /// True when the speaker preset has its pre-output low-pass crossover enabled, the layout a
    /// dynamic cut-off works on. A null preset gives false.
    /// </summary>
    public static bool HasDynamicCutOffCrossoverLayout(Dictionary<string, string> speakerPreset)
    {
      // Only the exact string "1" under "speaker.0.PreOut.lines.0.eq.layers.0.filters.10.enable"
      // gives true. A missing key or any other value, such as "true", gives false.
      return speakerPreset != null &&
             speakerPreset.TryGetValue(DYNAMIC_CUTOFF_CROSSOVER_KEY + "enable", out var enable) && enable == "1";
    }

    /// <summary>
    /// The features a device needs to run this preset, from the preset and the curves of its
    /// manufacturer-EQ categories.
    /// </summary>
    public DalroVio.SpeakerPreset.SpeakerPresetFeatures RequiredFeatures =>
      DalroVio.SpeakerPreset.SpeakerPresetCompatibilityHelper.GetSpeakerPresetFeatures(SpeakerPreset,
        new[] { CategoryA, CategoryB, CategoryC }.Select(c => c.CurvesFiles.Values.Select(f => f.StatusPreset).Where(p => p != null)));
    public bool ResetAdvEq { get; set; }
    /// <summary>
    /// Image and the three categories are created once in the constructor and never replaced.
    /// CategoryA, B and C get indexes 0, 1 and 2.
    /// </summary>
    public SpeakerImageInfo Image { get; private set; }
    public ManufacturerEqCategory CategoryA { get; private set; }
    public ManufacturerEqCategory CategoryB { get; private set; }
    public ManufacturerEqCategory CategoryC { get; private set; }

    public bool SupportsDynamicCutOff { get; set; }

    public double CutOffFrequency { get; set; }

    public bool AllowOnGarsalin { get; set; }

    public SpeakerPilotToneBlinkInfo PilotToneBlink { get; } = new SpeakerPilotToneBlinkInfo();

    /// <summary>
    /// AddWays sets this to false whenever a speaker ends up with two or more ways.
    /// </summary>
    public bool HiZCapable
    {
      get { return m_hizCapable; }
      set
      {
        if (m_hizCapable == value)
          return;

        m_hizCapable = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Clamps before comparing, so 10 becomes 20 and 25000 becomes 15000. Setting 10 while the
    /// value is already 20 raises no PropertyChanged.
    /// </summary>
    public double HPFilter
    {
      get { return m_hpFilter; }
      set
      {
        if (value < MIN_HPF)
          value = MIN_HPF;
        else if (value > MAX_HPF)
          value = MAX_HPF;

        if (m_hpFilter == value)
          return;

        m_hpFilter = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Fields get their defaults directly, so construction raises no PropertyChanged. Image must
    /// exist before OnDeserialized or GetStatus runs.
    /// </summary>
    public SpeakerConfiguration(int index)
    {
      Index = index;

      m_ways = new List<WayConfiguration>();

      Image = new SpeakerImageInfo(this);

      CategoryA = new ManufacturerEqCategory(this, 0);
      CategoryB = new ManufacturerEqCategory(this, 1);
      CategoryC = new ManufacturerEqCategory(this, 2);

      m_hpFilter = MIN_HPF;
      MezzoCompatible = true;
    }

    /// <summary>
    /// Takes the index of the source, then copies its settings through the GetSettingsFrom
    /// extension.
    /// </summary>
    public SpeakerConfiguration(SpeakerConfiguration spkInfo)
      : this(spkInfo.Index) => this.GetSettingsFrom(spkInfo);

    /// <summary>
    /// Runs after serializer deserialization and points the image, categories and every way back at
    /// this instance. Child-to-parent links then refer to the deserialized object.
    /// </summary>
    [OnDeserialized]
    private void OnDeserialized(StreamingContext c)
    {
      Image.Parent = this;
      CategoryA.Parent = this;
      CategoryB.Parent = this;
      CategoryC.Parent = this;

      foreach(var way in Ways)
        way.Parent = this;
    }

    /// <summary>
    /// The input is read once with ToList, so a lazy sequence such as Clone's Select produces one
    /// set of objects, and those same objects reach OnWaysAdded. A way already in the list, or
    /// repeated in the input, is added once, yet still appears in the list passed to the hook.
    /// </summary>
    protected void AddWays(IEnumerable<WayConfiguration> ways, bool skipResetCustomIndex)
    {
      var newWays = ways.ToList();

      foreach(var way in newWays)
      {
        if(m_ways.Contains(way))
          continue;

        m_ways.Add(way);
        way.Parent = this;
      }

      // Clone passes true so the copied ways keep their custom indexes. Every other add renumbers
      // all ways.
      if(!skipResetCustomIndex)
        ResetWaysCustomIndexes();

      if(Ways.Count > 1)
        HiZCapable = false;

      OnWaysAdded(newWays);
    }

    /// <summary>
    /// Subclass hook, called after the list has changed. It receives the full input, including ways
    /// that were skipped as duplicates.
    /// </summary>
    protected virtual void OnWaysAdded(IEnumerable<WayConfiguration> ways)
    {
    }

    /// <summary>
    /// Subclass hook, called after removal. It receives every requested way, including ones that
    /// were not in the list.
    /// </summary>
    protected virtual void OnWaysRemoved(IEnumerable<WayConfiguration> ways)
    {
    }

    /// <summary>
    /// Both public add methods renumber custom indexes.
    /// </summary>
    public void AddWay(WayConfiguration way) => AddWays(new WayConfiguration[] { way });

    public void AddWays(IEnumerable<WayConfiguration> ways) => AddWays(ways, false);

    /// <summary>
    /// The new instance receives its own dictionary and a shallow-cloned Status. Its ways are
    /// clones added through AddWays with renumbering skipped.
    /// </summary>
    public SpeakerConfiguration Clone()
    {
      var spkInfo = new SpeakerConfiguration(Index);
      spkInfo.GetSettingsFrom(this);

      var clonedWays = Ways.Select(way => way.Clone());
      spkInfo.AddWays(clonedWays, true);

      if (SpeakerPreset != null)
        spkInfo.SpeakerPreset = SpeakerPreset.ToDictionary(x => x.Key, x => x.Value);

      if (SnapInfos != null)
        spkInfo.SnapInfos = SnapInfos.Clone();

      if (Status != null)
        spkInfo.Status = Status.ShallowClone();

      spkInfo.ResetAdvEq = ResetAdvEq;

      return spkInfo;
    }

    /// <summary>
    /// Factory for a fresh way at the given index; subclasses may return a derived way.
    /// </summary>
    public virtual WayConfiguration InitValidWay(int index) => new WayConfiguration(index);

    /// <summary>
    /// Index becomes the position in the parent's Speakers list: 0 without a parent, -1 if the
    /// parent does not hold this instance. Then each way rebuilds its own indexes.
    /// </summary>
    public void RebuildIndexes()
    {
      Index = Parent != null ? Parent.Speakers.IndexOf(this) : 0;
      foreach(var way in Ways)
        way.RebuildIndexes();
    }

    public bool RemoveWay(WayConfiguration way) => RemoveWays(new WayConfiguration[] { way });

    /// <summary>
    /// Removes what it can and returns false if any requested way was absent. For example, removing
    /// [a, x] when x is not present removes a and returns false. A way's Parent is cleared only if
    /// it still points here, and the custom indexes of the remaining ways stay as they are.
    /// </summary>
    public bool RemoveWays(IEnumerable<WayConfiguration> ways)
    {
      var waysToRemove = ways.ToList();

      var rv = true;
      foreach(var way in waysToRemove)
      {
        if(m_ways.Remove(way))
        {
          if(way.Parent == this)
            way.Parent = null;
        }
        else
          rv = false;
      }

      OnWaysRemoved(waysToRemove);

      return rv;
    }

    /// <summary>
    /// Assigns through the setters, so PropertyChanged fires for each changed value. The
    /// SpeakerType change reaches Image, which then resets its picture and size.
    /// </summary>
    public void ResetInfosToDefault()
    {
      FamilyName = "Speaker Family";
      BrandName = "Speaker Brand";
      ModelName = "Speaker Model";
      ApplicationName = "Speaker Application";
      SpeakerType = SpeakerModelType.Other;
      Description = "Preset notes";

      PresetType = "-1";
      HiZCapable = false;
      HPFilter = MIN_HPF;

      Image.ResetInfosToDefault();
      CategoryA.ResetInfosToDefault();
      CategoryB.ResetInfosToDefault();
      CategoryC.ResetInfosToDefault();
    }

    public void ResetWaysCustomIndexes()
    {
      m_isResettingWaysCustomIndexes = true;

      // The point is to give progressive numbering scheme based on the non-bridged ways order while adding bridged ways
      // after that using some different numbering starting in 999 and working up
      int nonBridgedCustomIndex = 0;
      // Example: ways [normal, slave, normal, slave] get 0, 999, 1, 1000. A way counts as bridged
      // only when IsBridgeSlave is true.
      int bridgedCustomIndex = 999;
      foreach (var way in Ways)
      {
        if (way.IsBridgeSlave == true)
        {
          way.CustomIndex = bridgedCustomIndex;
          ++bridgedCustomIndex;
        }
        else
        {
          way.CustomIndex = nonBridgedCustomIndex;
          ++nonBridgedCustomIndex;
        }
      }

      m_isResettingWaysCustomIndexes = false;
    }

    /// <summary>
    /// Swaps rather than shifts. With A=0 and B=1, changing A to 1 calls this with (A, 0, 1), and B
    /// is set to 0. Only the first other way holding newIndex is changed. The flag makes any nested
    /// call during that assignment return without action.
    /// </summary>
    public void SwitchWayCustomIndexes(WayConfiguration wayChanged, int oldIndex, int newIndex)
    {
      if (m_isResettingWaysCustomIndexes || m_isSwitchingWayCustomIndexes)
        return;

      m_isSwitchingWayCustomIndexes = true;

      // If a wayconfiguration's customindex property changes then we need to update all other ways to avoid double custom-indexes inside the same speaker
      var wayToPairWith = Ways.FirstOrDefault(x => x != wayChanged && x.CustomIndex == newIndex);
      if (wayToPairWith != null)
        wayToPairWith.CustomIndex = oldIndex;

      m_isSwitchingWayCustomIndexes = false;
    }

    #region IStatus Implementation
    /// <summary>
    /// SpeakerType is stored as an int, and the image, categories and each way are stored as nested
    /// BaseStatus entries. Way keys use way.Index, so a way with Index 2 is stored under "Ways.2".
    /// </summary>
    public BaseStatus GetStatus(StatusOperation operation = StatusOperation.Set)
    {
      var status = new BaseStatus();

      status.Registry.Add("ModelName", ModelName);
      status.Registry.Add("BrandName", BrandName);
      status.Registry.Add("PresetType", PresetType);
      status.Registry.Add("SpeakerPresetId", SpeakerPresetId);
      status.Registry.Add("FamilyName", FamilyName);
      status.Registry.Add("ApplicationName", ApplicationName);
      status.Registry.Add("SpeakerType", (int)SpeakerType);
      status.Registry.Add("Description", Description);
      status.Registry.Add("Status", Status);
      status.Registry.Add("SnapInfos", SnapInfos);
      status.Registry.Add("SpeakerPreset", SpeakerPreset);
      status.Registry.Add("ResetAdvEq", ResetAdvEq);

      status.Registry.Add("HiZCapable", HiZCapable);
      status.Registry.Add("HPFilter", HPFilter);
      status.Registry.Add("SupportsDynamicCutOff", SupportsDynamicCutOff);
      status.Registry.Add("CutOffFrequency", CutOffFrequency);
      status.Registry.Add("AllowOnGarsalin", AllowOnGarsalin);

      status.Registry.Add("Image", Image.GetStatus(operation));
      status.Registry.Add("CategoryA", CategoryA.GetStatus(operation));
      status.Registry.Add("CategoryB", CategoryB.GetStatus(operation));
      status.Registry.Add("CategoryC", CategoryC.GetStatus(operation));

      foreach (var way in Ways)
      {
        var key = "Ways." + way.Index;
        status.Registry.Add(key, way.GetStatus(operation));
      }

      return status;
    }

    public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Set)
    {
      // Clearing first makes a restore replace the ways rather than merge with them.
      RemoveWays(Ways.ToList());

      // Values go through the setters, so name trimming, HPF clamping and change notifications
      // apply to restored data.
      status.RestoreProperty<string>("ModelName", v => ModelName = v);
      status.RestoreProperty<string>("BrandName", v => BrandName = v);
      status.RestoreProperty<string>("PresetType", v => PresetType = v);
      status.RestoreProperty<string>("SpeakerPresetId", v => SpeakerPresetId = v);
      status.RestoreProperty<string>("FamilyName", v => FamilyName = v);
      status.RestoreProperty<string>("ApplicationName", v => ApplicationName = v);
      status.RestoreProperty<int>("SpeakerType", v => SpeakerType = (SpeakerModelType)v);
      status.RestoreProperty<string>("Description", v => Description = v);
      status.RestoreProperty<AudioSystemStatusEntity>("Status", v => Status = v);
      status.RestoreProperty<List<SpeakerSnapInfo>>("SnapInfos", v => SnapInfos = v);
      status.RestoreProperty<Dictionary<string, string>>("SpeakerPreset", v => SpeakerPreset = v);
      status.RestoreProperty<bool>("ResetAdvEq", v => ResetAdvEq = v);

      status.RestoreProperty<bool>("HiZCapable", v => HiZCapable = v);
      status.RestoreProperty<double>("HPFilter", v => HPFilter = v);
      status.RestoreProperty<bool>("SupportsDynamicCutOff", v => SupportsDynamicCutOff = v);
      status.RestoreProperty<double>("CutOffFrequency", v => CutOffFrequency = v);
      status.RestoreProperty<bool>("AllowOnGarsalin", v => AllowOnGarsalin = v);

      status.RestoreProperty<BaseStatus>("Image", v => Image.SetStatus(v, operation));
      status.RestoreProperty<BaseStatus>("CategoryA", v => CategoryA.SetStatus(v, operation));
      status.RestoreProperty<BaseStatus>("CategoryB", v => CategoryB.SetStatus(v, operation));
      status.RestoreProperty<BaseStatus>("CategoryC", v => CategoryC.SetStatus(v, operation));

      // Writes the restored names into the preset dictionary, so its speaker.0 name entries match
      // the properties.
      if (SpeakerPreset != null)
      {
        SpeakerPreset["speaker.0.brandname"] = BrandName;
        SpeakerPreset["speaker.0.familyname"] = FamilyName;
        SpeakerPreset["speaker.0.modelname"] = ModelName;
        SpeakerPreset["speaker.0.applicationname"] = ApplicationName;
      }

      var waysToRestore = status.Registry.Where(x => x.Key.StartsWith("Ways."));
      foreach(var entry in waysToRestore)
      {
        // "Ways.3" splits into "Ways" and "3", giving index 3. AddWay then renumbers every way's
        // custom index after each add.
        var idx = int.Parse(entry.Key.Split('.')[1]);
        var way = new WayConfiguration(idx);
        way.SetStatus((BaseStatus)entry.Value, operation);

        AddWay(way);
      }
    }
    #endregion IStatus Implementation
  }

  /// <summary>
  /// Picture settings for one speaker. A chosen file is copied to a temporary path, and GetStatus
  /// embeds its bytes so the status carries the picture itself.
  /// </summary>
  [Serializable]
  public class SpeakerImageInfo : ChildBase<SpeakerConfiguration>, IStatusAware, IHaveSpeakerImageInfo
  {
    private string m_customImageName;
    private SpeakerImageSize m_customImageSize;
    private DalroVio.Graphics.Enums.Orientation m_division;
    private bool m_improveTextReadability;
    private double m_opacity;
    /// <summary>
    /// Set by SetCustomImage or SetStatus. While it is non-null, a SpeakerType change no longer
    /// resizes the picture.
    /// </summary>
    private string m_tempFilePath;

    public string TempFilePath
    {
      get { return m_tempFilePath; }
      private set
      {
        if (m_tempFilePath == value)
          return;

        m_tempFilePath = value;
        OnPropertyChanged();
      }
    }

    public string CustomImageName
    {
      get { return m_customImageName; }
      private set
      {
        if (m_customImageName == value)
          return;

        m_customImageName = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// After notifying, it also sets Division from the new size. A Division assigned later, as
    /// GetSettingsFrom does, overrides that value.
    /// </summary>
    public SpeakerImageSize CustomImageSize
    {
      get { return m_customImageSize; }
      set
      {
        if (m_customImageSize == value)
          return;

        m_customImageSize = value;
        OnPropertyChanged();
        Division = m_customImageSize.ToDivision();
      }
    }

    public DalroVio.Graphics.Enums.Orientation Division
    {
      get { return m_division; }
      set
      {
        if (m_division == value)
          return;

        m_division = value;
        OnPropertyChanged();
      }
    }

    public bool ImproveTextReadability
    {
      get { return m_improveTextReadability; }
      set
      {
        if (m_improveTextReadability == value)
          return;

        m_improveTextReadability = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Clamped to the range 0 to 1, so 1.5 is stored as 1 and -0.2 as 0.
    /// </summary>
    public double Opacity
    {
      get { return m_opacity; }
      set
      {
        if (value > 1.0)
          value = 1.0;
        else if (value < 0.0)
          value = 0.0;

        if (m_opacity == value)
          return;

        m_opacity = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Assigning Parent here goes through the parent-change path that subscribes to the speaker's
    /// property changes. The defaults are written to fields, so no notifications fire.
    /// </summary>
    public SpeakerImageInfo(SpeakerConfiguration parentSpeakerConfiguration)
    {
      Parent = parentSpeakerConfiguration;

      m_improveTextReadability = true;
      m_opacity = 1;
    }

    /// <summary>
    /// Only a SpeakerType change affects the picture; other parent changes are ignored.
    /// </summary>
    private void Parent_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "SpeakerType")
        updateCustomSizeFromDefault();
    }

    /// <summary>
    /// Does nothing while a picture file is set or no parent exists.
    /// </summary>
    private void updateCustomSizeFromDefault()
    {
      if (TempFilePath != null)
        return;

      var currentSpeaker = Parent;
      if (currentSpeaker == null)
        return;

      // The types ToImageSize lists (the column, wedge and sub shapes) size the picture; the others
      // (line arrays, point sources... of the older type list) keep the size it has.
      try
      {
        CustomImageSize = currentSpeaker.SpeakerType.ToImageSize();
      }
      catch (ArgumentOutOfRangeException)
      {
      }
    }

    /// <summary>
    /// Unsubscribing from the old parent stops a speaker this image has left from resizing it. The
    /// new parent's type is applied at once.
    /// </summary>
    protected override void OnParentChanged(SpeakerConfiguration oldParent, SpeakerConfiguration newParent)
    {
      base.OnParentChanged(oldParent, newParent);

      if (oldParent != null)
        oldParent.PropertyChanged -= Parent_PropertyChanged;

      if (newParent != null)
      {
        newParent.PropertyChanged += Parent_PropertyChanged;
        updateCustomSizeFromDefault();
      }
    }

    /// <summary>
    /// The source's size is applied first, then replaced by the type-based size when this image has
    /// no file. Division is copied last, so it overrides the value the size setter derived.
    /// </summary>
    public void GetSettingsFrom(DalroVio.Audio.Entities.RoutingLayout.Interfaces.IHaveSpeakerImageInfo source)
    {
      CustomImageName = source.CustomImageName;
      TempFilePath = source.TempFilePath;
      CustomImageSize = source.CustomImageSize;

      // As the overload below: a source without an image file takes the size of this speaker's type.
      updateCustomSizeFromDefault();

      Division = source.Division;
      ImproveTextReadability = source.ImproveTextReadability;
      Opacity = source.Opacity;
    }

    public void GetSettingsFrom(IHaveSpeakerImageInfo source)
    {
      CustomImageName = source.CustomImageName;
      TempFilePath = source.TempFilePath;
      CustomImageSize = source.CustomImageSize;

      updateCustomSizeFromDefault();

      Division = source.Division;
      ImproveTextReadability = source.ImproveTextReadability;
      Opacity = source.Opacity;
    }

    /// <summary>
    /// Clearing the custom image also reapplies the size that comes from the speaker type.
    /// </summary>
    public void ResetInfosToDefault()
    {
      SetCustomImage(null);

      ImproveTextReadability = true;
      Opacity = 1;
    }

    /// <summary>
    /// A blank path clears the image and returns true. A missing file returns false and leaves the
    /// current image unchanged. The file is copied to a unique temporary path, so later changes to
    /// the source do not affect it. Any exception during the copy is logged as a warning and
    /// returns false. Name and path are set only after a successful copy.
    /// </summary>
    public bool SetCustomImage(string path, string customName = null)
    {
      var isPathMissing = string.IsNullOrWhiteSpace(path);
      if (isPathMissing)
      {
        CustomImageName = null;
        TempFilePath = null;

        updateCustomSizeFromDefault();
        return true;
      }

      string tempPath;
      string imageName;
      try
      {
        if (!System.IO.File.Exists(path))
          return false;

        tempPath = IO.TempManager.GetUniqueTempFileName(".tmp");
        System.IO.File.Copy(path, tempPath, true);

        imageName = customName ?? System.IO.Path.GetFileName(path);
      }
      catch (Exception ex)
      {
        IoC.Get<DalroVio.MVVM.ILogService>().WriteWarning(ex.GetLogMessage());
        return false;
      }

      CustomImageName = imageName;
      TempFilePath = tempPath;
      return true;
    }

    #region IStatus Implementation
    public BaseStatus GetStatus(StatusOperation operation = StatusOperation.Set)
    {
      var status = new BaseStatus();

      status.Registry.Add("CustomImageName", CustomImageName);
      status.Registry.Add("CustomImageSize", (int)CustomImageSize);
      status.Registry.Add("Division", (int)Division);
      status.Registry.Add("ImproveTextReadability", ImproveTextReadability);
      status.Registry.Add("Opacity", Opacity);

      // Picture bytes are added only when the temporary file still exists.
      var path = TempFilePath;
      var isPathValid = !string.IsNullOrWhiteSpace(path) && System.IO.File.Exists(path);
      if (isPathValid)
        status.Registry.Add("ImageBytes", System.IO.File.ReadAllBytes(path));

      return status;
    }

    public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Set)
    {
      status.RestoreProperty<string>("CustomImageName", v => CustomImageName = v);
      status.RestoreProperty<int>("CustomImageSize", v => CustomImageSize = (SpeakerImageSize)v);
      status.RestoreProperty<int>("Division", v => Division = (DalroVio.Graphics.Enums.Orientation)v);
      status.RestoreProperty<bool>("ImproveTextReadability", v => ImproveTextReadability = v);

      status.RestoreProperty<double>("Opacity", v => Opacity = v);

      // Cleared first, so a status without ImageBytes leaves no picture. When bytes are present,
      // the cache manager supplies a file path for them.
      TempFilePath = null;
      status.RestoreProperty<byte[]>("ImageBytes", value =>
      {
        TempFilePath = Utilities.ImagesCacheManager.Instance.GetImageFilePath(value);
      });
    }
    #endregion IStatus Implementation
  }
}
