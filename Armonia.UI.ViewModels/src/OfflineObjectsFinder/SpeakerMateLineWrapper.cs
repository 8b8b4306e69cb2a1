/*
 * Wraps one speakerable line for the offline finder view. It mirrors the line's assigned flag and
 * its root entity's name into bindable properties, and wraps each speaker mate in a
 * SpeakerMateWrapper. When the mate collection changes, or a mate wrapper reports a position or
 * distance change through OnMatePositionChanged, it rebuilds the selectable positions and
 * reassigns each mate's SortedIndex. The constructor subscribes to the speakerable, its root
 * entity and the wrapped collection. DisposeManagedResources detaches those handlers and disposes
 * the mate wrappers.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Armonia.UI.OfflineObjectsFinder;
using Caliburn.Micro;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.BaseImplementations;
using DalroVio.Collections;
using DalroVio.Entities;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.MVVM.Windows.Collections.Advanced;
using DalroVio.Extensions;

namespace Armonia.UI.ViewModels.OfflineObjectsFinder
{
	public class SpeakerMateLineWrapper : DisposablePropertyChangedBase
	{
		private string m_amplifierName;

		private bool m_isAdded;

		public string AmplifierName
		{
			get { return m_amplifierName; }
			private set { SetPropertyValueWithPropertyEvents(value, ref m_amplifierName, "AmplifierName"); }
		}

		public BindableCollection<uint> AvailablePositions { get; }

		public bool IsAdded
		{
			get { return m_isAdded; }
			private set { SetPropertyValueWithPropertyEvents(value, ref m_isAdded, "IsAdded"); }
		}

		public SpeakerMateDiscoveryManager Manager { get; }

		public IReadOnlyBindableList<SpeakerMateWrapper> Mates { get; }

		public ISpeakerable Speakerable { get; }

		internal ISpeakerableEntity SpeakerableEntity { get; }

		public SpeakerMateLineWrapper(SpeakerMateDiscoveryManager manager, ISpeakerable speakerable)
		{
			// The root element must implement ISpeakerableEntity. The check runs before any
			// subscription, so a failed construction leaves no handlers attached.
			ISpeakerableEntity speakerableEntity = speakerable.RootElement() as ISpeakerableEntity;
			if (speakerableEntity == null)
			{
				throw new InvalidOperationException("Speakerable root element must be an ISpeakerableEntity");
			}

			// Manager must be set before Mates is built, because each SpeakerMateWrapper
			// constructor reads line.Manager to subscribe to it.
			Manager = manager;
			Speakerable = speakerable;
			SpeakerableEntity = speakerableEntity;

			AvailablePositions = new BindableCollection<uint>();
			// Mates follows speakerable.SpeakerMates and creates one wrapper per mate, with this
			// line as its parent.
			Mates = new WrappedBindableCollection<ISpeakerMate, SpeakerMateWrapper>(speakerable.SpeakerMates, (x) => new SpeakerMateWrapper(this, x));
			Mates.CollectionChanged += mates_CollectionChanged;

			speakerable.PropertyChanged += speakerable_PropertyChanged;
			speakerableEntity.PropertyChanged += speakerableEntity_PropertyChanged;

			// The backing fields are written directly, so no change notifications fire during
			// construction.
			m_isAdded = speakerable.IsAssigned;
			m_amplifierName = speakerableEntity.Name;

			// Computes the initial available positions and sort order once the mates exist.
			OnMatePositionChanged();
		}


		private void mates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			updateAvailablePositions();
			OnMatePositionChanged();
		}

		private void speakerable_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsAssigned")
			{
				IsAdded = Speakerable.IsAssigned;
			}
		}

		private void speakerableEntity_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Name")
			{
				AmplifierName = SpeakerableEntity.Name;
			}
		}

		private void updateAvailablePositions()
		{
			// The upper bound is the larger of the mate count and the highest position, or 0 when
			// there are no mates. For example, three mates at positions 0, 5 and 2 give max(3, 5)
			// = 5, so positions 0 through 5 are offered.
			long maxPosition = Mates.Count > 0 ? Math.Max(Mates.Count, Mates.Max(x => x.Position)) : 0;

			// 1) Remove positions beyond the maximum
			// IMPORTANT: we must do the ToList on the end result
			foreach (uint position in AvailablePositions.Where(x => x > maxPosition).ToList())
				AvailablePositions.Remove(position);

			// 2) Computes the list of available positions
			foreach (int position in Enumerable.Range(0, (int)(maxPosition + 1)))
				AvailablePositions.AddIfNotExist((uint)position);
		}

		/// <summary>
		/// A position of 0 marks a mate as fixed, and fixed mates are ordered by distance. Other
		/// mates are ordered by position, then by distance, and each mate receives a 1-based
		/// SortedIndex.
		/// </summary>
		internal void OnMatePositionChanged()
		{
			updateAvailablePositions();

			var orderedMates = Mates.ToList();
			var fixedPositionMates = orderedMates.Where(x => x.Position == 0).OrderBy(x => x.Distance).ToList();
			var mobilePositionMates = orderedMates.Where(x => x.Position != 0).OrderBy(x => x.Position).ThenBy(x => x.Distance).ToList();

			if (mobilePositionMates.Count == 0)
			{
				// With only fixed mates, they are simply numbered 1..n in distance order.
				for (int i = 0; i < fixedPositionMates.Count; i++)
				{
					fixedPositionMates[i].SortedIndex = (uint)(i + 1);
				}

				return;
			}

			if (fixedPositionMates.Count == 0)
			{
				for (int i = 0; i < mobilePositionMates.Count; i++)
				{
					// With only positioned mates, SortedIndex copies Position, so two mates
					// sharing a position share an index.
					mobilePositionMates[i].SortedIndex = mobilePositionMates[i].Position;
				}

				return;
			}

			// In the mixed case, each slot from 1 goes to the next positioned mate whose position
			// has been reached, and otherwise to the next fixed mate. Example: fixed A (distance
			// 1) and B (distance 2), plus C at position 2, give totalItems = max(2, 3) + 1 = 4.
			// The walk then gives A = 1, C = 2 and B = 3.
			long totalItems = Math.Max(mobilePositionMates.Max(x => x.Position), orderedMates.Count) + 1;
			int famI = 0, mpmI = 0;

			// The loop keeps running past totalItems while positioned mates remain, so mates with
			// equal positions get consecutive slots.
			for (uint i = 1; i < totalItems || mpmI < mobilePositionMates.Count; i++)
			{
				if (mpmI < mobilePositionMates.Count && mobilePositionMates[mpmI].Position <= i)
				{
					mobilePositionMates[mpmI].SortedIndex = i;
					mpmI++;
				}
				else if (famI < fixedPositionMates.Count)
				{
					fixedPositionMates[famI].SortedIndex = i;
					famI++;
				}
			}
		}

		/// <summary>
		/// Unsubscribes from every source before disposing the wrappers, which in turn drop their
		/// own mate and manager handlers.
		/// </summary>
		protected override void DisposeManagedResources()
		{
			SpeakerableEntity.PropertyChanged -= speakerableEntity_PropertyChanged;
			Speakerable.PropertyChanged -= speakerable_PropertyChanged;
			Mates.CollectionChanged -= mates_CollectionChanged;
			Mates.TryDisposeIfPossible();
			Mates.DisposeAll();
			base.DisposeManagedResources();
		}
	}
}
