/*
 * Keeps the set of zones an owner controls, raises ZoneAdded and ZoneRemoved as the set changes,
 * and can limit additions with an optional predicate. FillStatus saves the set as zone ids in a
 * status registry, and SetStatus or HandleTemplatePostOperation rebuilds it from those ids. Ids
 * whose entity the audio system doesn't hold yet are parked in a waiting list and added when the
 * audio system reports them. Zones the audio system removes leave the set, and disposing
 * unsubscribes both audio system handlers and clears the set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Common.Windows.PhysicalEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Utilities;


namespace DalroVio.Audio.Models.PhysicalControls
{
	public class CanControlZonesEntityHelper : DisposableBase, ICanControlZones
	{
		private readonly Func<IZone, bool>? m_canControlZone;
		private readonly ThreadSafeObservableCollection<IZone> m_controlledZones;
		/// <summary>
		/// Ids from the last restore that had no entity yet; filled under its write lock and
		/// drained by audioZoneAdded.
		/// </summary>
		private readonly IThreadSafeCollection<Guid> m_waitingZones;

		public event EventHandler<IZone>? ZoneAdded;
		public event EventHandler<IZone>? ZoneRemoved;

		public IReadOnlyObservableList<IZone> ControlledZones { get; }

		public CanControlZonesEntityHelper(Func<IZone, bool>? canControlZone = null)
		{
			m_canControlZone = canControlZone;
			m_waitingZones = new ThreadSafeList<Guid>();
			m_controlledZones = new ThreadSafeObservableCollection<IZone>();
			ControlledZones = m_controlledZones.AsReadOnlyObservable();
			// This subscription lasts for the helper's lifetime and is undone in
			// DisposeManagedResources.
			PIoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved += AudioSystem_EntityRemoved;
		}

		private void AudioSystem_EntityRemoved(object? sender, EntityRemovedEventArgs e)
		{
			if (e.Entity is not IZone zone)
			{
				return;
			}

			RemoveControlledZone(zone);
		}

		private void audioZoneAdded(object? sender, EntityAddedEventArgs e)
		{
			// Only parked ids are added, bypassing the predicate because they were saved as
			// controlled; a non-zone entity arrives as null and is rejected.
			if (m_waitingZones.Remove(e.Entity.Id))
			{
				AddControlledZone(e.Entity as IZone, true);
			}

			// Once every parked id has arrived, the handler unsubscribes itself so later additions
			// cost nothing.
			if (m_waitingZones.Count == 0)
			{
				PIoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded -= audioZoneAdded;
			}
		}

		private void restoreControlledZones(BaseStatus status, IReadOnlyDictionary<string, string>? newGuidsMap = null)
		{
			if (!status.Registry.TryGetValue("ControlledZones", out IList<Guid> controlledZoneGuids))
			{
				return;
			}

			AudioSystem audioSystem = PIoC.Get<IAudioPluginHost>().AudioSystem;

			// Each previously controlled zone is dropped first, raising ZoneRemoved, so the result
			// matches the saved ids exactly.
			ClearControlledZones();
			List<IZone> zonesToAdd = new List<IZone>();
			using (WriteLockToken _ = m_waitingZones.Lock.CreateWriteToken())
			{
				_.Acquire();
				// Removing before adding leaves exactly one subscription even when restores
				// repeat.
				audioSystem.EntityAdded -= audioZoneAdded;
				audioSystem.EntityAdded += audioZoneAdded;
				m_waitingZones.Clear();
				foreach (Guid zoneGuid in controlledZoneGuids)
				{
					Guid _zoneGuid = zoneGuid;

					if (newGuidsMap != null)
					{
						// Each saved id's string form must be a key of newGuidsMap; its value is
						// parsed as the new id.
						_zoneGuid = Guid.Parse(newGuidsMap[_zoneGuid.ToString()]);
					}

					IEntity? entity = audioSystem.Entities.FirstOrDefault(x => x.Id == _zoneGuid);
					// An entity that exists but is not a zone is skipped; only an absent one is
					// parked.
					if (entity is IZone zone)
					{
						zonesToAdd.Add(zone);
					}
					else if (entity == null)
					{
						m_waitingZones.Add(_zoneGuid);
					}
				}

				if (m_waitingZones.Count == 0)
				{
					audioSystem.EntityAdded -= audioZoneAdded;
				}
			}

			// Zones are added after the lock is released, so ZoneAdded handlers run outside it.
			foreach (IZone zone in zonesToAdd)
			{
				AddControlledZone(zone, true);
			}
		}

		/// <summary>
		/// With ignoreCanControlCheck the predicate is skipped and only null is refused; a zone
		/// already in the set returns false and raises no event.
		/// </summary>
		protected bool AddControlledZone(IZone? zone, bool ignoreCanControlCheck)
		{
			if (ignoreCanControlCheck)
			{
				if (zone == null)
				{
					return false; // Zone will be added to the controlled zones list once the audio system adds it.
				}
			}
			else if (!CanControlZone(zone))
			{
				return false;
			}

			bool zoneAdded = m_controlledZones.AddIfNotExist(zone);
			if (zoneAdded)
			{
				ZoneAdded?.Invoke(this, zone);
			}

			return zoneAdded;
		}

		protected override void DisposeManagedResources()
		{
			AudioSystem audioSystem = PIoC.Get<IAudioPluginHost>().AudioSystem;
			audioSystem.EntityAdded -= audioZoneAdded;
			audioSystem.EntityRemoved -= AudioSystem_EntityRemoved;
			ClearControlledZones();
			base.DisposeManagedResources();
		}

		public void FillStatus(BaseStatus status)
		{
			List<Guid> zoneGuids = m_controlledZones.Select(z => z.Id).ToList();
			// The entry is written even when nothing is controlled, so a restore then clears the
			// current zones.
			status.Registry.Add("ControlledZones", zoneGuids);
		}

		public void HandleTemplatePostOperation(BaseStatus status, IReadOnlyDictionary<string, string> newGuidsMap)
		{
			m_waitingZones.Clear();
			restoreControlledZones(status, newGuidsMap);
		}

		public void SetStatus(BaseStatus status)
		{
			restoreControlledZones(status);
		}

		public bool AddControlledZone(IZone zone)
		{
			return AddControlledZone(zone, false);
		}

		public bool AddControlledZone(IEnumerable<IZone> zones)
		{
			// The loop keeps going past a refused zone, so every acceptable one is still added;
			// the result is false if any was refused or already present.
			bool allZonesAdded = true;
			foreach (IZone zone in zones)
			{
				if (!AddControlledZone(zone))
				{
					allZonesAdded = false;
				}
			}
			return allZonesAdded;
		}

		public bool CanControlZone(IZone? zone)
		{
			if (zone is null)
			{
				return false;
			}

			// Without a predicate every non-null zone is accepted.
			return m_canControlZone?.Invoke(zone) ?? true;
		}

		public void ClearControlledZones()
		{
			List<IZone> zonesToRemove;
			// The snapshot and the clear happen under one write lock, and ZoneRemoved fires
			// afterwards on a local copy of the handler.
			using (WriteLockToken _ = m_controlledZones.Lock.CreateWriteToken())
			{
				_.Acquire();
				zonesToRemove = m_controlledZones.ToList();
				m_controlledZones.Clear();
			}

			EventHandler<IZone>? zoneRemoved = ZoneRemoved;
			if (zoneRemoved != null)
			{
				foreach (IZone zone in zonesToRemove)
				{
					zoneRemoved.Invoke(this, zone);
				}
			}
		}

		public void RemoveControlledZone(IZone? zone)
		{
			if (zone == null)
			{
				return;
			}

			// The event fires only when the zone was actually in the set.
			if (m_controlledZones.Remove(zone))
			{
				ZoneRemoved?.Invoke(this, zone);
			}
		}
	}
}
