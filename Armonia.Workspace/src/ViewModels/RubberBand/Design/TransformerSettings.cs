/*
 * Keeps the transformer tap settings of the workspace's selected amplifiers and speakers in one
 * view model. While active, it listens to both selection collections and rebuilds its state
 * through selectionChanged: whether to show the panel, the taps every selected speaker offers, the
 * shared global tap and one ParallelPart per transformer index. ApplyGlobalTap and
 * ApplyParallelTap write user choices back to the speakers' TransformerSettings.
 * m_selectionChanging stops those writes while the state is being rebuilt.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Extensions;

namespace Armonia.Workspace.ViewModels.RubberBand.Design
{
	public class TransformerSettings : BaseRubberBand
	{
		private List<BaseTransformerPowerTap> m_availableTapses;
		private List<BaseTransformerPowerTap> m_availableTapsesParallelSpeakers;

		private BaseTransformerPowerTap m_globalTap;
		private bool m_globalTapMismatch;

		private List<ParallelPart> m_parallelSpeakers;

		/// <summary>
		/// True only while selectionChanged runs. ParallelPart setters call ApplyParallelTap during
		/// the rebuild, and this flag makes that call return without writing to any speaker.
		/// </summary>
		private bool m_selectionChanging;

		private bool m_selectionMismatch;

		private bool m_showTransformer;

		public bool ShowTransformer
		{
			get => m_showTransformer;
			private set
			{
				if (value == m_showTransformer)
				{
					return;
				}

				m_showTransformer = value;
				NotifyOfPropertyChange();
			}
		}

		public BaseTransformerPowerTap GlobalTap
		{
			get => m_globalTap;
			set
			{
				if (m_globalTap == value)
				{
					return;
				}

				m_globalTap = value;
				NotifyOfPropertyChange();
			}
		}

		public List<BaseTransformerPowerTap> AvailableTapses
		{
			get => m_availableTapses;
			set
			{
				if (m_availableTapses == value)
				{
					return;
				}

				m_availableTapses = value;
				NotifyOfPropertyChange();
			}
		}

		public List<BaseTransformerPowerTap> AvailableTapsesParallelSpeakers
		{
			get => m_availableTapsesParallelSpeakers;
			set
			{
				if (m_availableTapsesParallelSpeakers == value)
				{
					return;
				}

				m_availableTapsesParallelSpeakers = value;
				NotifyOfPropertyChange();
			}
		}

		public List<ParallelPart> ParallelSpeakers
		{
			get => m_parallelSpeakers;
			set
			{
				if (m_parallelSpeakers == value)
				{
					return;
				}

				m_parallelSpeakers = value;
				NotifyOfPropertyChange();
			}
		}

		public bool GlobalTapMismatch
		{
			get => m_globalTapMismatch;
			private set
			{
				if (m_globalTapMismatch == value)
				{
					return;
				}

				m_globalTapMismatch = value;
				NotifyOfPropertyChange();
				// The overall mismatch is refreshed after every change of this flag;
				// EvaluateOverallMismatch ORs it with SelectionMismatch.
				UpdateOverallMismatch();
			}
		}

		public bool SelectionMismatch
		{
			get => m_selectionMismatch;
			private set
			{
				if (m_selectionMismatch == value)
				{
					return;
				}

				m_selectionMismatch = value;
				NotifyOfPropertyChange();
				UpdateOverallMismatch();
			}
		}

		public TransformerSettings(Armonia.Workspace.States.BaseWorkspaceState parent) : base(parent)
		{
		}

		private void SelectedSpeakers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			selectionChanged();
		}

		private void SelectedAmplifiers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			selectionChanged();
		}

		/// <summary>
		/// Each handler is removed before it is added, so activating twice leaves one subscription,
		/// not two.
		/// </summary>
		private void attachEvents()
		{
			CurrentWorkspace.SelectedAmplifiers.CollectionChanged -= SelectedAmplifiers_CollectionChanged;
			CurrentWorkspace.SelectedAmplifiers.CollectionChanged += SelectedAmplifiers_CollectionChanged;
			CurrentWorkspace.SelectedSpeakers.CollectionChanged -= SelectedSpeakers_CollectionChanged;
			CurrentWorkspace.SelectedSpeakers.CollectionChanged += SelectedSpeakers_CollectionChanged;
		}

		private void detachEvents()
		{
			CurrentWorkspace.SelectedAmplifiers.CollectionChanged -= SelectedAmplifiers_CollectionChanged;
			CurrentWorkspace.SelectedSpeakers.CollectionChanged -= SelectedSpeakers_CollectionChanged;
		}

		private void selectionChanged()
		{
			m_selectionChanging = true;

			// Reset first, so any early return below leaves no stale taps or parts from the
			// previous selection.
			AvailableTapses = null;
			GlobalTap = null;
			ParallelSpeakers = null;

			var list = CurrentWorkspace.SelectedAmplifiers
				.Merge(CurrentWorkspace.SelectedSpeakers)
				.ToList();

			if (!(CurrentWorkspace.SelectedAmplifiers.Count > 0 || CurrentWorkspace.SelectedSpeakers.Count > 0))
			{
				ShowTransformer = false;
				m_selectionChanging = false;
				return;
			}

			// ShowTransformer takes the first out value; a false second value means a single
			// speaker tap set cannot be built, and this is reported as a selection mismatch.
			list.AnyAllOfType<ISpeaker>(out var show, out var type, x => x.TransformerSettings.AvailablePowerTaps.Count > 0);
			ShowTransformer = show;

			if (!ShowTransformer)
			{
				m_selectionChanging = false;
				return;
			}

			if (!type)
			{
				SelectionMismatch = true;
				m_selectionChanging = false;
				return;
			}

			var items = list.OfType<ISpeaker>().Select(x => x.TransformerSettings).ToList();
			var dic = new Dictionary<BaseTransformerPowerTap, int>();

			BaseTransformerPowerTap pwr = null;
			var pwrMismatch = false;
			var dicParallels = new Dictionary<int, ParallelPart>();

			foreach (var item in items)
			{
				// The first non-null GlobalSelectedPowerTap becomes the reference, and any later
				// speaker with a different one sets pwrMismatch.
				if (pwr == null)
				{
					pwr = item.GlobalSelectedPowerTap;
				}
				else if (pwr != item.GlobalSelectedPowerTap)
				{
					pwrMismatch = true;
				}

				foreach (var t in item.Transformers)
				{
					// One ParallelPart per transformer index, shared by all speakers that have
					// that index.
					if (!dicParallels.TryGetValue(t.Key, out var part))
					{
						part = new ParallelPart(this, t.Key);
						dicParallels.Add(t.Key, part);
					}

					// Once a part is mismatched, the later speakers' values for it are ignored.
					if (part.SelectedTapMismatch)
					{
						continue;
					}

					if (part.SelectedTap == null)
					{
						part.SelectedTap = t.Value;
					}
					else if (part.SelectedTap != t.Value)
					{
						// Setting SelectedTap to null calls ApplyParallelTap, which returns early
						// because m_selectionChanging is true, so no speaker is changed here.
						part.SelectedTapMismatch = true;
						part.SelectedTap = null;
					}
				}

				// Distinct counts a tap at most once per speaker. This makes a count equal to
				// items.Count mean that every speaker offers the tap.
				foreach (var tap in item.AvailablePowerTaps.Distinct())
				{
					if (dic.ContainsKey(tap))
					{
						dic[tap]++;
					}
					else
					{
						dic.Add(tap, 1);
					}
				}
			}

			GlobalTapMismatch = pwrMismatch;

			// With three speakers, a tap counted 3 is kept and a tap counted 2 is dropped. An
			// empty result means no tap is common, so the selection is flagged as a mismatch.
			var keys = dic.Where(x => x.Value == items.Count).Select(x => x.Key).ToList();
			if (keys.Count == 0)
			{
				SelectionMismatch = true;
				m_selectionChanging = false;
				return;
			}

			AvailableTapses = keys;
			SelectionMismatch = false;

			// Parallel options and parts are set only when every speaker agrees on a non-null
			// global tap.
			if (!pwrMismatch && pwr != null)
			{
				if (pwr is TransformerPowerTap transf)
				{
					// Only transformer taps with the global tap's Voltage are kept. For example, a
					// 70 V global tap keeps only the 70 V taps.
					AvailableTapsesParallelSpeakers = keys.WhereOfType<BaseTransformerPowerTap, TransformerPowerTap>(x => x.Voltage == transf.Voltage).ToList();
				}
				else if (pwr is BypassPowerTap)
				{
					AvailableTapsesParallelSpeakers = keys.WhereOfType<BaseTransformerPowerTap, BypassPowerTap>().ToList();
				}

				ParallelSpeakers = dicParallels.Select(x => x.Value).ToList();

				updateGlobal(pwr);
			}
			else
			{
				GlobalTap = null;
			}

			m_selectionChanging = false;
		}

		private void updateGlobal(BaseTransformerPowerTap global)
		{
			if (global == null)
			{
				GlobalTap = null;
				return;
			}

			// If any part holds a different tap or none, GlobalTap becomes a MixedTransformerTap
			// wrapper. An empty ParallelSpeakers list makes All true, so the plain tap is used.
			// ParallelSpeakers must be non-null here.
			var all = ParallelSpeakers.Select(x => x.SelectedTap).All(x => x == global);
			GlobalTap = all ? global : new MixedTransformerTap(global);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				detachEvents();

				// Fields are cleared directly, so no change notifications are raised while
				// disposing.
				m_globalTap = null;
				m_availableTapses = null;
				m_parallelSpeakers = null;
			}

			base.Dispose(disposing);
		}

		public void ApplyGlobalTap()
		{
			if (m_selectionChanging)
			{
				return;
			}

			var items = CurrentWorkspace.SelectedAmplifiers
				.Merge(CurrentWorkspace.SelectedSpeakers)
				.OfType<ISpeaker>()
				.Select(x => x.TransformerSettings)
				.ToList();

			var tap = GlobalTap as MixedTransformerTap;
			// The wrapper is unwrapped so speakers get a real tap. selectionChanged then rebuilds
			// every part from the new values.
			var globl = tap != null ? tap.MainTap : GlobalTap;
			foreach (var item in items)
			{
				item.SetGlobalSelected(globl);
			}

			selectionChanged();
		}

		public void ApplyParallelTap(ParallelPart part)
		{
			if (m_selectionChanging)
			{
				return;
			}

			var items = CurrentWorkspace.SelectedAmplifiers
				.Merge(CurrentWorkspace.SelectedSpeakers)
				.OfType<ISpeaker>()
				.Select(x => x.TransformerSettings)
				.ToList();

			foreach (var item in items)
			{
				// A speaker that has no transformer at this index is left unchanged.
				if (item.Transformers.ContainsKey(part.Index))
				{
					item.Transformers[part.Index] = part.SelectedTap;
				}
			}

			// Only GlobalTap is refreshed, with the unwrapped tap, so a mixed state can be entered
			// or left without a full rebuild.
			updateGlobal((GlobalTap as MixedTransformerTap)?.MainTap ?? GlobalTap);
		}

		/// <inheritdoc cref="BaseRubberBand.EvaluateOverallMismatch()" />
		protected override bool EvaluateOverallMismatch()
		{
			return SelectionMismatch || GlobalTapMismatch;
		}

		/// <summary>
		/// Wraps a global tap that not every parallel transformer uses. Equals and GetHashCode
		/// delegate to MainTap.
		/// </summary>
		private class MixedTransformerTap : BaseTransformerPowerTap
		{
			public BaseTransformerPowerTap MainTap { get; }

			public MixedTransformerTap(BaseTransformerPowerTap tap) : base(tap.Power)
			{
				MainTap = tap;
			}

			public override bool Equals(BaseTransformerPowerTap other)
			{
				return MainTap.Equals(other);
			}

			public override int GetHashCode()
			{
				return MainTap.GetHashCode();
			}

			public override string ToString()
			{
				// The text after the last '@' is kept, so "X@Y" shows as "Mix @ Y". A string
				// without '@' keeps its whole text. An empty or whitespace tail falls back to
				// MainTap's own text.
				var arr = MainTap.ToString().Split('@');
				var value = arr.LastOrDefault();
				if (string.IsNullOrWhiteSpace(value))
				{
					return MainTap.ToString();
				}

				return "Mix @ " + value;
			}
		}

		/// <summary>
		/// Index is the transformer key in each speaker's Transformers dictionary.
		/// </summary>
		public class ParallelPart : Caliburn.Micro.PropertyChangedBase
		{
			private BaseTransformerPowerTap m_selectedTap;
			private bool m_selectedTapMismatch;

			public int Index { get; private set; }

			public TransformerSettings Parent { get; private set; }

			public BaseTransformerPowerTap SelectedTap
			{
				get => m_selectedTap;
				set
				{
					if (m_selectedTap == value)
					{
						return;
					}

					m_selectedTap = value;
					NotifyOfPropertyChange();
					// Each change is pushed to the parent, which writes it to every selected
					// speaker at this Index unless a rebuild is running.
					Parent.ApplyParallelTap(this);
				}
			}

			public bool SelectedTapMismatch
			{
				get => m_selectedTapMismatch;
				set
				{
					if (m_selectedTapMismatch == value)
					{
						return;
					}

					m_selectedTapMismatch = value;
					NotifyOfPropertyChange();
				}
			}

			public ParallelPart(TransformerSettings parent, int index)
			{
				Parent = parent;
				Index = index;
			}
		}

		/// <inheritdoc cref="BaseRubberBand.IsWorkspaceStateSupported(Armonia.Workspace.States.BaseWorkspaceState)" />
		protected override bool IsWorkspaceStateSupported(Armonia.Workspace.States.BaseWorkspaceState state)
		{
			// The panel is supported only in these three design states.
			return state is Armonia.Workspace.States.Design.DesignAdd ||
				   state is Armonia.Workspace.States.Design.DesignZones ||
				   state is Armonia.Workspace.States.Design.DesignControls;
		}

		protected override void OnActivate()
		{
			base.OnActivate();

			attachEvents();
		}

		protected override void OnDeactivate(bool close)
		{
			// Handlers are detached before the base deactivation runs, so selection changes after
			// this point do not rebuild the state.
			detachEvents();

			base.OnDeactivate(close);
		}
	}
}
