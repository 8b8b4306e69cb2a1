/*
 * Keeps one SingleSpeakerable per assigned member of a speaker's ways and groups them by their
 * SpeakerableEntity into LinkedAmplifierInfo entries, exposing both lists as read-only bindable
 * collections. It listens for ways being added or removed and for a way's Member changing; either
 * event schedules updateSpeakerables, which reconciles the wrappers with the current ways.
 * IsFiltered changes on a wrapper are forwarded to UpdateIsFiltered. Disposal unhooks all handlers
 * and disposes the wrappers and groups.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.BaseImplementations;
using DalroVio.Collections;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows.Collections;

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart
{
	public class SingleSpeaker: DiagnosableItemContainer
	{
		private readonly ThreadSafeObservableCollection<LinkedAmplifierInfo> m_linkedAmplifiers = new();
		private readonly ThreadSafeObservableCollection<SingleSpeakerable> m_speakerables = new();

		public IReadOnlyBindableCollection<LinkedAmplifierInfo> LinkedAmplifiers { get; }
		public ISpeaker Speaker { get; }

		public IReadOnlyBindableCollection<SingleSpeakerable> Speakerables { get; }

		public SingleSpeaker(Diagnostics diagnostics, ISpeaker speaker): base(diagnostics)
		{
			Speaker = speaker;

			speaker.Ways.CollectionChanged += ways_CollectionChanged;

			foreach(var way in speaker.Ways)
			{
				way.PropertyChanged += speakerWay_PropertyChanged;
			}

			// The first reconciliation runs synchronously, so the collections are already filled
			// when exposed.
			updateSpeakerables();

			Speakerables = m_speakerables.AsReadOnlyBindable();
			LinkedAmplifiers = m_linkedAmplifiers.AsReadOnlyBindable();
		}

		private void singleSpeakerable_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if(e.PropertyName == nameof(DiagnosableItem.IsFiltered))
			{
				UpdateIsFiltered();
			}
		}

		private void speakerWay_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if(e.PropertyName == nameof(ISpeakerWay.Member))
			{
				// Reconciliation runs as a task instead of inside the property-change handler.
				Task.Factory.StartNewRecursive(updateSpeakerables);
			}
		}

		/// <summary>
		/// Moves the Member handler from removed ways to added ways, then reconciles, since
		/// wrappers depend on which ways exist.
		/// </summary>
		private void ways_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			var oldWays = e.OldItems?.OfType<ISpeakerWay>().ToList();
			if(oldWays != null)
			{
				foreach(var way in oldWays)
				{
					way.PropertyChanged -= speakerWay_PropertyChanged;
				}
			}

			var newWays = e.NewItems?.OfType<ISpeakerWay>().ToList();
			if(newWays != null)
			{
				foreach(var way in newWays)
				{
					way.PropertyChanged += speakerWay_PropertyChanged;
				}
			}

			Task.Factory.StartNewRecursive(updateSpeakerables);
		}

		/// <summary>
		/// Reconciles in two passes under an upgradeable read lock on the wrapper list: the first
		/// reuses or creates a wrapper for each way's member and collects those in use, and the
		/// second removes every wrapper no longer referenced. Two ways sharing one member reuse the
		/// same wrapper.
		/// </summary>
		private void updateSpeakerables()
		{
			var checks = new List<SingleSpeakerable>();

			using var speakerablesToken = ((IThreadSafeList<SingleSpeakerable>)m_speakerables).Lock.CreateUpgradeableReadToken();

			speakerablesToken.Acquire();

			foreach(var way in Speaker.Ways)
			{
				var sp = way.Member;
				if(sp == null)
				{
					continue;
				}

				var speakerable = m_speakerables.FirstOrDefault(x => x.Speakerable == sp);
				if(speakerable == null)
				{
					speakerable = new SingleSpeakerable(Diagnostics, sp);
					speakerable.PropertyChanged += singleSpeakerable_PropertyChanged;

					// A new wrapper joins the amplifier group for its entity, creating the group
					// on first use.
					using(var amplifiersToken = ((IThreadSafeList<LinkedAmplifierInfo>)m_linkedAmplifiers).Lock.CreateUpgradeableReadToken())
					{
						amplifiersToken.Acquire();

						var linkedAmpInfo = m_linkedAmplifiers.FirstOrDefault(x => x.Amplifier == speakerable.SpeakerableEntity);
						if(linkedAmpInfo == null)
						{
							linkedAmpInfo = new LinkedAmplifierInfo(speakerable.SpeakerableEntity);
							m_linkedAmplifiers.Add(linkedAmpInfo);
						}

						linkedAmpInfo.Channels.Add(speakerable);
					}

					// Inserted in GlobalIndex order, e.g. members with indexes 3 then 1 end up
					// listed as 1, 3.
					m_speakerables.AddSorted(speakerable, Comparer<SingleSpeakerable>.Create((x, y) => x.Speakerable.GlobalIndex.CompareTo(y.Speakerable.GlobalIndex)));
				}

				checks.Add(speakerable);
			}

			// ToList snapshots the stale wrappers so the collection can be modified while
			// iterating.
			foreach(var singleSpeakerable in m_speakerables.Where(x => !checks.Contains(x)).ToList())
			{
				using(var amplifiersToken = ((IThreadSafeList<LinkedAmplifierInfo>)m_linkedAmplifiers).Lock.CreateUpgradeableReadToken())
				{
					amplifiersToken.Acquire();

					var linkedAmpInfo = m_linkedAmplifiers.FirstOrDefault(x => x.Amplifier == singleSpeakerable.SpeakerableEntity);
					if(linkedAmpInfo != null)
					{
						linkedAmpInfo.Channels.Remove(singleSpeakerable);

						// A group is disposed and removed once its last channel leaves.
						if(linkedAmpInfo.Channels.Count == 0)
						{
							linkedAmpInfo.Dispose();
							m_linkedAmplifiers.Remove(linkedAmpInfo);
						}
					}
				}

				singleSpeakerable.PropertyChanged -= singleSpeakerable_PropertyChanged;
				singleSpeakerable.Dispose();

				m_speakerables.Remove(singleSpeakerable);
			}
		}

		/// <summary>
		/// Unhooks the speaker events first so no reconciliation starts while wrappers are being
		/// disposed.
		/// </summary>
		protected override void DisposeManagedResources()
		{
			Speaker.Ways.CollectionChanged -= ways_CollectionChanged;

			foreach(var way in Speaker.Ways)
			{
				way.PropertyChanged -= speakerWay_PropertyChanged;
			}

			m_linkedAmplifiers.DisposeAllThenClear();

			foreach(var singleSpeakerable in m_speakerables)
			{
				singleSpeakerable.PropertyChanged -= singleSpeakerable_PropertyChanged;
				singleSpeakerable.Dispose();
			}

			m_speakerables.Clear();

			Speakerables?.TryDisposeIfPossible();

			base.DisposeManagedResources();
		}

		/// <summary>
		/// Enumerates the live wrapper list lazily, one item per assigned member.
		/// </summary>
		public override IEnumerable<DiagnosableItem> GetDiagnosableItems()
		{
			foreach(var speakerable in m_speakerables)
			{
				yield return speakerable;
			}
		}
	}
}
