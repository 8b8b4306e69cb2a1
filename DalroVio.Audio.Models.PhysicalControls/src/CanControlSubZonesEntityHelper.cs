/*
 * Keeps a thread-safe list of controlled sub-zones in step with the audio system. Sub-zones
 * removed from their zone, and zones removed from the system, leave the list and raise
 * SubZoneRemoved. FillStatus saves each entry as "number_zoneId". SetStatus and
 * HandleTemplatePostOperation parse those entries back, adding the sub-zones that exist now and
 * parking the rest in a per-zone waiting table. The EntityAdded and sub-zone CollectionChanged
 * handlers fill that table later and unsubscribe once it empties. Handlers are attached
 * remove-then-add, so a collection never gets the same handler twice.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Common.Windows.PhysicalEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Utilities;

namespace DalroVio.Audio.Models.PhysicalControls;

public class CanControlSubZonesEntityHelper : DisposableBase, ICanControlSubZones
{
	/// <summary>
	/// Optional filter used by CanControlSubZone, where null accepts any non-null sub-zone.
	/// Sub-zones restored from status bypass it.
	/// </summary>
	private readonly Func<ISubZone, bool>? m_canControlSubZone;
	private readonly ThreadSafeObservableCollection<ISubZone> m_controlledSubZones;
	/// <summary>
	/// Keyed by zone Id, it holds sub-zone numbers read from status whose sub-zone has not been
	/// found yet.
	/// </summary>
	private readonly ThreadSafeDictionary<Guid, ThreadSafeList<uint>> m_waitingSubZones;
	public IReadOnlyObservableList<ISubZone> ControlledSubZones { get; }
	public event EventHandler<ISubZone>? SubZoneAdded;
	public event EventHandler<ISubZone>? SubZoneRemoved;

	public CanControlSubZonesEntityHelper(Func<ISubZone, bool>? canControlSubZone = null)
	{
		this.m_canControlSubZone = canControlSubZone;
		m_waitingSubZones = new ThreadSafeDictionary<Guid, ThreadSafeList<uint>>();
		m_controlledSubZones = new ThreadSafeObservableCollection<ISubZone>();
		ControlledSubZones = m_controlledSubZones.AsReadOnlyObservable();

		// Stays attached until DisposeManagedResources detaches it.
		var audioSystem = PIoC.Get<IAudioPluginHost>().AudioSystem;
		audioSystem.EntityRemoved += AudioSystem_EntityRemoved;
	}

	private void AddSubzoneOnSubZones_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		if (e.NewItems == null)
		{
			return;
		}

		foreach (ISubZone subZone in e.NewItems.OfType<ISubZone>())
		{
			// Only zones that still have pending numbers are of interest.
			if (!m_waitingSubZones.TryGetValue(subZone.RootEntity.Id, out ThreadSafeList<uint>? subZoneNumbers))
			{
				continue;
			}

			if (subZoneNumbers.Contains(subZone.SubZoneNumber))
			{
				AddControlledSubZone(subZone, true);
				subZoneNumbers.Remove(subZone.SubZoneNumber);
			}

			// Once a zone has nothing pending, the helper stops listening to it and drops its
			// entry.
			if (subZoneNumbers.Count == 0)
			{
				subZone.RootEntity.SubZones.CollectionChanged -= AddSubzoneOnSubZones_CollectionChanged;
				m_waitingSubZones.Remove(subZone.RootEntity.Id);
			}
		}

		// With nothing left waiting, the helper no longer needs to watch for new zones.
		if (m_waitingSubZones is {Count: 0})
		{
			var audioSystem = PIoC.Get<IAudioPluginHost>().AudioSystem;
			audioSystem.EntityAdded -= audioZoneAdded;
		}
	}

	private void AudioSystem_EntityRemoved(object sender, EntityRemovedEventArgs e)
	{
		if (e.Entity is IZone audioZone)
		{
			foreach (ISubZone subZone in audioZone.SubZones)
			{
				RemoveControlledSubZone(subZone);
			}

			// Detaches both handlers so the removed zone no longer calls back into this helper.
			audioZone.SubZones.CollectionChanged -= SubZones_CollectionChanged;
			audioZone.SubZones.CollectionChanged -= AddSubzoneOnSubZones_CollectionChanged;
		}
	}

	private void audioZoneAdded(object sender, EntityAddedEventArgs e)
	{
		// A zone that arrives with pending numbers is matched against the sub-zones it already
		// has.
		if (m_waitingSubZones.TryGetValue(e.Entity.Id, out ThreadSafeList<uint>? subZoneNumbers))
		{
			if (e.Entity is IZone audioZone)
			{
				foreach (ISubZone subZone in audioZone.SubZones)
				{
					if (subZoneNumbers.Contains(subZone.SubZoneNumber))
					{
						AddControlledSubZone(subZone, true);
						subZoneNumbers.Remove(subZone.SubZoneNumber);
					}
				}

				if (subZoneNumbers.Count == 0)
				{
					audioZone.SubZones.CollectionChanged -= AddSubzoneOnSubZones_CollectionChanged;
					m_waitingSubZones.Remove(audioZone.Id);
				}
				else
				{
					// Some numbers are still missing, so the helper listens for them on this zone;
					// the removal first keeps the handler to a single subscription.
					audioZone.SubZones.CollectionChanged -= AddSubzoneOnSubZones_CollectionChanged;
					audioZone.SubZones.CollectionChanged += AddSubzoneOnSubZones_CollectionChanged;
				}
			}
		}

		if (m_waitingSubZones is {Count: 0})
		{
			var audioSystem = PIoC.Get<IAudioPluginHost>().AudioSystem;
			audioSystem.EntityAdded -= audioZoneAdded;
		}
	}

	private void SubZones_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		// Only removals matter here; additions are handled by the waiting logic.
		if (e.OldItems == null)
		{
			return;
		}

		foreach (ISubZone subZone in e.OldItems.OfType<ISubZone>())
		{
			RemoveControlledSubZone(subZone);
		}
	}

	private void restoreControlledZones(BaseStatus status, IReadOnlyDictionary<string, string>? newGuidsMap = null)
	{
		// With no saved entry, the current list is left untouched. FillStatus writes the entry even
		// when the list is empty.
		if (!status.Registry.TryGetValue("ControlledSubZones", out IList<string>? controlledZonesGuids))
		{
			return;
		}

		AudioSystem audioSystem = PIoC.Get<IAudioPluginHost>().AudioSystem;
		// Raises SubZoneRemoved for every current entry before the saved set is loaded.
		ClearControlledSubZones();

		var foundSubZones = new List<ISubZone>();

		// Holds the waiting table's write lock while entries are queued and handlers attached.
		using (var token = m_waitingSubZones.Lock.CreateWriteToken())
		{
			token.Acquire();

			// Attached up front so zones that are not present yet can be resolved on arrival. It
			// is dropped again below if nothing ends up waiting.
			audioSystem.EntityAdded -= audioZoneAdded;
			audioSystem.EntityAdded += audioZoneAdded;
			foreach (string item in controlledZonesGuids)
			{
				// For example, "3_abc…" gives sub-zone 3 of zone "abc…". An entry with no
				// underscore is skipped, while a malformed number or guid makes Parse throw out of
				// the restore.
				string[] subZoneGuidSplit = item.Split('_');
				if (subZoneGuidSplit.Length < 2)
				{
					continue;
				}

				var subZoneNumber = uint.Parse(subZoneGuidSplit[0]);
				// newGuidsMap translates a saved zone id into the id of the newly created zone.
				var zoneGuid = Guid.Parse(newGuidsMap == null ? subZoneGuidSplit[1] : newGuidsMap[subZoneGuidSplit[1]]);
				IEntity? zone = audioSystem.Entities.FirstOrDefault(x => x.Id == zoneGuid);
				if (zone != null)
				{
					// An entity with that id that is not a zone is skipped and never queued.
					if (zone is not IZone aminZone)
					{
						continue;
					}

					ISubZone? subZone = aminZone.SubZones.FirstOrDefault(x => x.SubZoneNumber == subZoneNumber);

					if (subZone != null)
					{
						foundSubZones.Add(subZone);
						continue;
					}

					// The zone exists but lacks the sub-zone, so the helper waits for it to be
					// added and then falls through to queue the number.
					aminZone.SubZones.CollectionChanged -= AddSubzoneOnSubZones_CollectionChanged;
					aminZone.SubZones.CollectionChanged += AddSubzoneOnSubZones_CollectionChanged;
				}

				// Also reached when no entity has the id yet, and audioZoneAdded resolves that
				// case.
				if (!m_waitingSubZones.TryGetValue(zoneGuid, out ThreadSafeList<uint>? subZoneNumbers))
				{
					subZoneNumbers = new ThreadSafeList<uint>();
					m_waitingSubZones[zoneGuid] = subZoneNumbers;
				}

				subZoneNumbers.Add(subZoneNumber);
			}

			if (m_waitingSubZones.Count == 0)
			{
				audioSystem.EntityAdded -= audioZoneAdded;
			}
		}

		// Added after the lock is released, so SubZoneAdded handlers do not run under it.
		foreach (ISubZone subZone in foundSubZones)
		{
			AddControlledSubZone(subZone, true);
		}
	}

	/// <summary>
	/// With ignoreCanControlCheck set, only null is rejected; otherwise CanControlSubZone also
	/// applies the filter.
	/// </summary>
	protected bool AddControlledSubZone(ISubZone? subZone, bool ignoreCanControlCheck)
	{
		if (ignoreCanControlCheck)
		{
			if (subZone == null)
			{
				return false;
			}
		}
		else if (!CanControlSubZone(subZone))
		{
			return false;
		}

		// Watching the root zone lets the sub-zone's removal drop it from the list.
		subZone!.RootEntity.SubZones.CollectionChanged -= SubZones_CollectionChanged;
		subZone.RootEntity.SubZones.CollectionChanged += SubZones_CollectionChanged;

		// A duplicate returns false and raises no event.
		bool added = m_controlledSubZones.AddIfNotExist(subZone);
		if (added)
		{
			SubZoneAdded?.Invoke(this, subZone);
		}

		return added;
	}

	protected override void DisposeManagedResources()
	{
		AudioSystem audioSystem = PIoC.Get<IAudioPluginHost>().AudioSystem;
		audioSystem.EntityAdded -= audioZoneAdded;
		audioSystem.EntityRemoved -= AudioSystem_EntityRemoved;

		// The waiting table holds only ids, so the handler is detached from every zone in the
		// system.
		foreach (IZone zone in audioSystem.Entities.OfType<IZone>())
		{
			zone.SubZones.CollectionChanged -= AddSubzoneOnSubZones_CollectionChanged;
		}

		m_waitingSubZones.Clear();

		ClearControlledSubZones();

		base.DisposeManagedResources();
	}

	public void FillStatus(BaseStatus status)
	{
		// For example, sub-zone 2 of a zone with id X is saved as "2_X".
		var controlledSubZones = m_controlledSubZones.Select(sz => $"{sz.SubZoneNumber}_{sz.RootEntity.Id}").ToList();

		// Written even when empty, so a restore then clears the current list.
		status.Registry.Add("ControlledSubZones", controlledSubZones);
	}

	public void HandleTemplatePostOperation(BaseStatus status, IReadOnlyDictionary<string, string>? newGuidsMap)
	{
		// SetStatus skips this clear, so the numbers it restores join any that are already
		// waiting.
		m_waitingSubZones.Clear();
		restoreControlledZones(status, newGuidsMap);
	}

	public void SetStatus(BaseStatus status)
	{
		restoreControlledZones(status);
	}

	public bool AddControlledSubZone(ISubZone? subZone)
	{
		return AddControlledSubZone(subZone, false);
	}

	public bool AddControlledSubZone(IEnumerable<ISubZone> subZones)
	{
		// A failure does not stop the loop; the result is false if any single add failed.
		bool success = true;
		foreach (ISubZone subZone in subZones)
		{
			if (!AddControlledSubZone(subZone))
			{
				success = false;
			}
		}

		return success;
	}
	
	public bool CanControlSubZone(ISubZone? subZone)
	{
		return subZone != null && (m_canControlSubZone == null || m_canControlSubZone(subZone));
	}
	
	public void ClearControlledSubZones()
	{
		List<ISubZone> oldControlledSubZones;
		using (var token = m_controlledSubZones.Lock.CreateWriteToken())
		{
			token.Acquire();

			// Each zone that owns a controlled sub-zone loses both handlers, and the list is
			// copied before it is cleared.
			var controlledZones = m_controlledSubZones.Select(x => x.RootEntity).Distinct();
			foreach (IZone zone in controlledZones)
			{
				zone.SubZones.CollectionChanged -= SubZones_CollectionChanged;
				zone.SubZones.CollectionChanged -= AddSubzoneOnSubZones_CollectionChanged;
			}

			oldControlledSubZones = m_controlledSubZones.ToList();
			m_controlledSubZones.Clear();
		}

		// Events are raised from the copy after the lock is released, one for each former entry.
		var subZoneRemoved = SubZoneRemoved;
		if (subZoneRemoved != null)
		{
			foreach (ISubZone subZone in oldControlledSubZones)
			{
				subZoneRemoved.Invoke(this, subZone);
			}
		}
	}
	
	public void RemoveControlledSubZone(ISubZone subZone)
	{
		if (m_controlledSubZones.Remove(subZone))
		{
			SubZoneRemoved?.Invoke(this, subZone);
		}

		// The handler is detached only when none of the zone's sub-zones stay controlled. The
		// waiting handler stays while the zone still has pending numbers.
		if (!m_controlledSubZones.Any(x => x.RootEntity == subZone.RootEntity))
		{
			subZone.RootEntity.SubZones.CollectionChanged -= SubZones_CollectionChanged;
			if (!m_waitingSubZones.TryGetValue(subZone.RootEntity.Id, out _))
			{
				subZone.RootEntity.SubZones.CollectionChanged -= AddSubzoneOnSubZones_CollectionChanged;
			}
		}
	}
}
