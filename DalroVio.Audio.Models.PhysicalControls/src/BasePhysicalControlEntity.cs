/*
 * Binds a physical control to at most one GPI, gives it a physical entity id, and saves and
 * restores that binding through its status registry. The AssignedGpi setter releases the old GPI
 * and claims the new one through TryAssign. The binding is stored as the root entity id and the
 * GPI global index joined by an underscore. On restore, that text is parsed, and linking waits on
 * EntityAdded when the entity is not present yet. Two nested abstract subclasses add zone and
 * subzone lists kept by helper objects, and chain status, reset, template and disposal calls
 * through their base overrides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Common.Windows.GPI;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Common.Windows.PhysicalEntities;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Utilities;

namespace DalroVio.Audio.Models.PhysicalControls
{
  public class BasePhysicalControlEntity : NotRemoteableEntity, IPhysicalEntity 
  {
    private IGpi m_assignedGpi;
    /// <summary>
    /// Entity Guid and GPI global index of a restore that is waiting for its entity to be added;
    /// null when nothing is waiting.
    /// </summary>
    private Tuple<Guid, int> m_waiting = null;

    public IGpi AssignedGpi
    {
      get { return m_assignedGpi; }
      set
      {
        // Skipping an unchanged value avoids releasing and claiming the same GPI again and raising
        // a needless change notification.
        if (m_assignedGpi == value)
          return;

        var oldGpi = m_assignedGpi;
        // The old GPI is released before the new one is claimed.
        if (oldGpi != null)
          oldGpi.TryAssign(null);

        // If the new GPI refuses the claim, the property becomes null, because the old GPI has
        // already been released; the change notification is still raised.
        if (value != null && value.TryAssign(this))
          m_assignedGpi = value;
        else
          m_assignedGpi = null;

        OnPropertyChanged();
      }
    }

    public uint PhysicalEntityId { get; private set; }

    public BasePhysicalControlEntity(IEntityModel model, Guid? id)
      : base(model, id)
    {
      // Candidate id is one above the highest id among entities that provide one, for example ids
      // 3 and 7 give 8, and no such entities give 1; the helper then settles the final value.
      var allPids = PIoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<IProvidePhysicalEntityId>().Select(x => x.PhysicalEntityId).ToList();
      PhysicalEntityId = InstSysUniqueIdHelper.EnsureUniquePhysicalControlId(allPids.Count > 0 ? allPids.Max() + 1 : 1);

        // Lets the binding be dropped when the GPI's root entity leaves the system;
        // DisposeReferences removes this handler.
        PIoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved += audioSystemOnEntityRemoved;
    }

    /// <summary>
    /// Runs for every added entity until the awaited id appears, then links, clears the wait and
    /// unsubscribes. The wait is cleared even if linkGpi finds no matching GPI.
    /// </summary>
    private void audio_EntityAdded(object sender, EntityAddedEventArgs e)
    {
      if (m_waiting == null)
        return;

      if (e.Entity.Id != m_waiting.Item1)
        return;

      linkGpi(e.Entity, m_waiting.Item2);
      m_waiting = null;
      PIoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded -= audio_EntityAdded;
    }

    private void audioSystemOnEntityRemoved(object sender, EntityRemovedEventArgs e)
    {
      // A GPI counts as removed when the removed entity is its RootEntity.
      if (AssignedGpi != null && e.Entity == AssignedGpi.RootEntity)
        OnAssignedGpiEntityRemoved();
    }

    private void linkGpi(IEntity entity, int gpiIndex)
    {
      var wrapper = entity as IProvideGpiWrappers;
      if (wrapper == null)
        return;

      // Takes the first GPI whose GlobalIndex matches; if none matches, or the entity offers no
      // GPI wrappers, the current assignment stays as it is.
      var theGpi = wrapper.GpiWrappers.Select(x => x.Gpi).FirstOrDefault(x => x.GlobalIndex == gpiIndex);
      if (theGpi != null)
        AssignedGpi = theGpi;
    }

    /// <summary>
    /// Parses the "guid_index" text written by GetStatus; for example "{id}_4" links GPI 4 of
    /// entity {id}. A missing key, empty text, or an unparsable Guid or index returns without
    /// changing the current GPI.
    /// </summary>
    private void restoreAssignedGpi(BaseStatus status, IReadOnlyDictionary<string, string> newGuidsMap = null)
    {
      if (!status.Registry.TryGetValue<string, object, string>("AssignedGpi", out var targetGpiText))
        return;
      if (string.IsNullOrEmpty(targetGpiText))
        return;

      var splitted = targetGpiText.Split('_');
      var guidText = splitted.First();
      // For template operations, newGuidsMap replaces the saved entity id text with the id of the
      // newly created copy.
      if (newGuidsMap != null && newGuidsMap.TryGetValue(guidText, out var mappedGuidText))
        guidText = mappedGuidText;

      Guid? entityId;
      if (!Guid.TryParse(guidText, out var entityGuid))
        return;
      entityId = entityGuid;
      if (!int.TryParse(splitted.Last(), out var gpiIndex))
        return;

      var audioSystem = PIoC.Get<IAudioPluginHost>().AudioSystem;
      var entity = audioSystem.Entities.FirstOrDefault(x => x.Id == entityId);
      if (entity == null)
      {
        // The entity may be added later, so its id and index are kept and linking is done in
        // audio_EntityAdded.
        m_waiting = new Tuple<Guid, int>(entityId.Value, gpiIndex);
        audioSystem.EntityAdded += audio_EntityAdded;
        return;
      }

      linkGpi(entity, gpiIndex);
    }

    protected override void DisposeReferences()
    {
      // Clearing through the setter also releases the GPI through TryAssign(null).
      AssignedGpi = null;
      PIoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded -= audio_EntityAdded;
      PIoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved -= audioSystemOnEntityRemoved;
      base.DisposeReferences();
    }

    protected virtual void OnAssignedGpiEntityRemoved()
    {
      AssignedGpi = null;
    }
    public virtual void Reset()
    {
      AssignedGpi = null;
    }
    public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.Normal)
    {
      var baseStatus = base.GetStatus(operation);
      var assignedGpi = AssignedGpi;
      var rootEntity = assignedGpi?.RootEntity;
      // The value is written as null when there is no GPI or the GPI has no root entity, so a
      // later restore leaves the GPI unchanged.
      baseStatus.Registry["AssignedGpi"] = rootEntity != null ? rootEntity.Id + "_" + assignedGpi.GlobalIndex : null;

      // The physical id is saved only for Benchmark, Template and Config operations.
      if (operation == StatusOperation.Benchmark || operation == StatusOperation.Template || operation == StatusOperation.Config)
        baseStatus.Registry["PhysicalEntityId"] = PhysicalEntityId;

      return baseStatus;
    }

    protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Normal)
    {
      if (operation == StatusOperation.Template || operation == StatusOperation.Config)
      {
        // Config runs the loaded id through the uniqueness helper, Template keeps it as loaded,
        // and other operations, Benchmark included, do not read it here.
        if (status.Registry.TryGetValue<string, object, uint>("PhysicalEntityId", out var newId))
          PhysicalEntityId = operation == StatusOperation.Config ? InstSysUniqueIdHelper.EnsureUniquePhysicalControlId(newId) : newId;
      }

      base.InnerSetStatus(status, operation);
      // The GPI is restored after the base state has been applied.
      restoreAssignedGpi(status);
    }

    /// <summary>
    /// Called after a template operation so that saved entity ids can be remapped to the new ones.
    /// </summary>
    public virtual void HandleTemplatePostOperation(BaseStatus status, IReadOnlyDictionary<string, string> newGuidsMap)
    {
      restoreAssignedGpi(status, newGuidsMap);
    }

    /// <summary>
    /// Adds a list of controlled zones, kept by a helper, to the physical control.
    /// </summary>
    public abstract class CanControlZones : BasePhysicalControlEntity, ICanControlZones
    {
      public IReadOnlyObservableList<IZone> ControlledZones => m_controlZonesHelper.ControlledZones;
    
      readonly CanControlZonesEntityHelper m_controlZonesHelper;
    
      public bool AddControlledZone(IZone zone) => m_controlZonesHelper.AddControlledZone(zone);
      public bool AddControlledZone(IEnumerable<IZone> zones) => m_controlZonesHelper.AddControlledZone(zones);
      public bool CanControlZone(IZone zone) => m_controlZonesHelper.CanControlZone(zone);
      public void ClearControlledZones() => m_controlZonesHelper.ClearControlledZones();
      public void RemoveControlledZone(IZone zone) => m_controlZonesHelper.RemoveControlledZone(zone);
    
      protected CanControlZones(IEntityModel model, Guid? id) : base(model, id)
      {
        // The helper takes InnerCanControlZone as its check, so subclasses can limit which zones
        // are accepted; by default every zone is accepted.
        m_controlZonesHelper = new CanControlZonesEntityHelper(InnerCanControlZone);
        m_controlZonesHelper.ZoneAdded += OnZoneAdded;
        m_controlZonesHelper.ZoneRemoved += OnZoneRemoved;
      }
    
      protected virtual void OnZoneAdded(object sender, IZone zone)
      {
      }


      protected virtual void OnZoneRemoved(object sender, IZone zone)
      {
      }
      protected override void DisposeComponents()
      {
        // Zones are cleared while the added and removed handlers are still attached; then the
        // handlers are detached and the helper is disposed before the base cleanup.
        ClearControlledZones();
        m_controlZonesHelper.ZoneAdded -= OnZoneAdded;
        m_controlZonesHelper.ZoneRemoved -= OnZoneRemoved;
        m_controlZonesHelper.Dispose();
        base.DisposeComponents();
      }
    
      protected virtual bool InnerCanControlZone(IZone zone)
      {
        return true;
      }
    
      /// <summary>
      /// Losing the GPI's root entity also clears the controlled zones.
      /// </summary>
      protected override void OnAssignedGpiEntityRemoved()
      {
        base.OnAssignedGpiEntityRemoved();
        ClearControlledZones();
      }
    
      public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.Normal)
      {
        var baseStatus = base.GetStatus(operation);
        // Zone state is added to the status after the GPI and id entries.
        m_controlZonesHelper.FillStatus(baseStatus);
        return baseStatus;
      }
    
      public override void HandleTemplatePostOperation(BaseStatus status, IReadOnlyDictionary<string, string> newGuidsMap)
      {
        base.HandleTemplatePostOperation(status, newGuidsMap);
        m_controlZonesHelper.HandleTemplatePostOperation(status, newGuidsMap);
      }
    
      /// <summary>
      /// Zones are cleared before the base clears the GPI.
      /// </summary>
      public override void Reset()
      {
        ClearControlledZones();
        base.Reset();
      }
    
      protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Normal)
      {
        base.InnerSetStatus(status, operation);
        // Zone state is loaded after the base has restored the id and the GPI.
        m_controlZonesHelper.SetStatus(status);
      }
    
    }
    
    /// <summary>
    /// Adds a list of controlled subzones on top of zones, kept by a second helper.
    /// </summary>
    public abstract class CanControlZonesAndSubZones : CanControlZones, ICanControlSubZones
    {
      public IReadOnlyObservableList<ISubZone> ControlledSubZones => m_controlSubzonesHelper.ControlledSubZones;
    
      readonly CanControlSubZonesEntityHelper m_controlSubzonesHelper;

      public bool AddControlledSubZone(ISubZone subZone) => m_controlSubzonesHelper.AddControlledSubZone(subZone);
      public bool AddControlledSubZone(IEnumerable<ISubZone> subZones) => m_controlSubzonesHelper.AddControlledSubZone(subZones);
      public bool CanControlSubZone(ISubZone subZone) => m_controlSubzonesHelper.CanControlSubZone(subZone);
      public void ClearControlledSubZones() => m_controlSubzonesHelper.ClearControlledSubZones();
      public void RemoveControlledSubZone(ISubZone subZone) => m_controlSubzonesHelper.RemoveControlledSubZone(subZone);

      protected CanControlZonesAndSubZones(IEntityModel model, Guid? id) : base(model, id)
      {
        // The subzone helper uses InnerCanControlSubZone as its acceptance check.
        m_controlSubzonesHelper = new CanControlSubZonesEntityHelper(InnerCanControlSubZone);
        m_controlSubzonesHelper.SubZoneAdded += OnSubZoneAdded;
        m_controlSubzonesHelper.SubZoneRemoved += OnSubZoneRemoved;
      }
    
      protected virtual void OnSubZoneAdded(object sender, ISubZone subZone)
      {
      }


      protected virtual void OnSubZoneRemoved(object sender, ISubZone subZone)
      {
      }
    
      protected override void DisposeComponents()
      {
        // Subzones are cleaned up first, and the base then cleans up zones.
        ClearControlledSubZones();
        m_controlSubzonesHelper.SubZoneAdded -= OnSubZoneAdded;
        m_controlSubzonesHelper.SubZoneRemoved -= OnSubZoneRemoved;
        m_controlSubzonesHelper.Dispose();
        base.DisposeComponents();
      }
    
      protected virtual bool InnerCanControlSubZone(ISubZone subZone)
      {
        return true;
      }
    
      protected override void OnAssignedGpiEntityRemoved()
      {
        // The chain clears the GPI, then zones, then subzones.
        base.OnAssignedGpiEntityRemoved();
        ClearControlledSubZones();
      }
    
      public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.Normal)
      {
        var baseStatus = base.GetStatus(operation);
        m_controlSubzonesHelper.FillStatus(baseStatus);
        return baseStatus;
      }
    
      public override void HandleTemplatePostOperation(BaseStatus status, IReadOnlyDictionary<string, string> newGuidsMap)
      {
        base.HandleTemplatePostOperation(status, newGuidsMap);
        // Subzone ids are remapped after the GPI and zone remapping.
        m_controlSubzonesHelper.HandleTemplatePostOperation(status, newGuidsMap);
      }
      
      public override void Reset()
      {
        // Reset clears subzones, then zones, then the GPI.
        ClearControlledSubZones();
        base.Reset();
      }
      
      protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Normal)
      {
        base.InnerSetStatus(status, operation);
        m_controlSubzonesHelper.SetStatus(status);
      }
    
    }
  }
}
