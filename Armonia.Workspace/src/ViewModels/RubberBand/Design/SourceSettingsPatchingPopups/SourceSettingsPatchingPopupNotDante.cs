/*
 * Drives a patching popup that links a source channel to one or more amplifiers and to one of
 * their analog, AES3 or USB input signal sources. Selecting a source channel reloads the amplifier
 * selection from the channel's AssociatedAmplifiersId, or borrows a sibling channel's amplifiers,
 * and amplifierSelectionChanged then rebuilds AmplifierChannels and reselects the stored source.
 * Picking an entry in that list writes AssociatedSignalSourceIndex and the linked amplifiers back
 * to the channel. m_lastSelectedAmplifiers keeps the last committed amplifier set, so a different
 * selection raises AmplifierMismatch, and ConfirmUnpatching lets the next pick unlink conflicting
 * siblings. Workspace amplifier removals are watched between OnActivate and OnDeactivate.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Windows.Rooms;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Enums;
using DalroVio.MVVM.Windows.Collections;
using Armonia.Workspace.ViewModels.Wrappers;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.SourceSettingsPatchingPopups
{

	public class SourceSettingsPatchingPopupNotDante : SourceSettingsPatchingPopupBase
	{

		private bool m_multiselect;

		private ISourceChannel m_selectedSourceChannel;

		private GenericSignalSourceWrapper m_seletedAmplifierChannel;

		private bool m_amplifierMismatch;

		/// <summary>
		/// Set only by ConfirmUnpatching and cleared by the next pick or amplifier click; while it
		/// is true, a pick unpatches conflicting sibling channels.
		/// </summary>
		private bool m_confirmedAmplifierMismatch;

		private readonly ThreadSafeObservableCollection<IEntity> m_selectedAmplifiers;

		/// <summary>
		/// Amplifier set as of the last signal source pick; it is the fallback selection for a
		/// channel with none, and the reference for AmplifierMismatch.
		/// </summary>
		private readonly ThreadSafeObservableCollection<IEntity> m_lastSelectedAmplifiers;

		private readonly ThreadSafeObservableCollection<GenericSignalSourceWrapper> m_amplifierChannels;

		public bool Multiselect
		{
			get
			{
				return m_multiselect;
			}
			set
			{
				if (!(m_multiselect == value))
				{
					m_multiselect = value;
					NotifyOfPropertyChange(() => Multiselect);
				}
			}
		}

		public RoomsNavigator AmpliRooms
		{
			get
			{
				return CurrentWorkspace.AmpliRooms;
			}
		}

		public override ISourceChannel SelectedSourceChannel
		{
			get
			{
				return m_selectedSourceChannel;
			}
			set
			{
				if (value == m_selectedSourceChannel)
				{
					return;
				}
				// The lists are rebuilt before the change notification, so bindings reacting to it
				// already see the new amplifier and channel lists.
				m_selectedSourceChannel = value;
				sourceChannelSelectionChanged();
				NotifyOfPropertyChange("SelectedSourceChannel");
			}
		}

		public ReadOnlyBindableCollection<IEntity> SelectedAmplifiers { get; private set; }

		public ReadOnlyBindableCollection<GenericSignalSourceWrapper> AmplifierChannels { get; private set; }

		public GenericSignalSourceWrapper SeletedAmplifierChannel
		{
			get
			{
				return m_seletedAmplifierChannel;
			}
			set
			{
				if (!(m_seletedAmplifierChannel == value))
				{
					// With a non-null value this commits the link to the source channel; with null
					// the channel's stored link is left unchanged.
					m_seletedAmplifierChannel = value;
					amplifierChannelSelectionChanged();
					NotifyOfPropertyChange(() => SeletedAmplifierChannel);
				}
			}
		}

		public bool AmplifierMismatch
		{
			get
			{
				return m_amplifierMismatch;
			}
			set
			{
				if (!(m_amplifierMismatch == value))
				{
					m_amplifierMismatch = value;
					NotifyOfPropertyChange(() => AmplifierMismatch);
				}
			}
		}

		public bool ConfirmedAmplifierMismatch
		{
			get
			{
				return m_confirmedAmplifierMismatch;
			}
			set
			{
				if (!(m_confirmedAmplifierMismatch == value))
				{
					m_confirmedAmplifierMismatch = value;
					NotifyOfPropertyChange(() => ConfirmedAmplifierMismatch);
				}
			}
		}

		public SourceSettingsPatchingPopupNotDante(Workspace currentWorkspace)
			: base(currentWorkspace)
		{
			m_selectedAmplifiers = new ThreadSafeObservableCollection<IEntity>();
			// Bindings get read-only views, while changes go through the private thread-safe
			// collections.
			SelectedAmplifiers = m_selectedAmplifiers.AsReadOnlyBindable();
			m_amplifierChannels = new ThreadSafeObservableCollection<GenericSignalSourceWrapper>();
			AmplifierChannels = m_amplifierChannels.AsReadOnlyBindable();
			m_lastSelectedAmplifiers = new ThreadSafeObservableCollection<IEntity>();
		}

		protected override void OnActivate()
		{
			base.OnActivate();
			attachEvents();
		}

		protected override void OnDeactivate(bool close)
		{
			detachEvents();
			base.OnDeactivate(close);
		}

		public override void ClearSelection()
		{
			base.ClearSelection();
			// Also forgets the committed set, so the next source channel with no amplifiers gets
			// no fallback selection.
			m_selectedAmplifiers.Clear();
			m_lastSelectedAmplifiers.Clear();
			SeletedAmplifierChannel = null;
		}

		private void attachEvents()
		{
			((INotifyCollectionChanged)CurrentWorkspace.AmplifiersEntities).CollectionChanged -= AmplifiersEntities_OnCollectionChanged;
			((INotifyCollectionChanged)CurrentWorkspace.AmplifiersEntities).CollectionChanged += AmplifiersEntities_OnCollectionChanged;
		}

		private void detachEvents()
		{
			((INotifyCollectionChanged)CurrentWorkspace.AmplifiersEntities).CollectionChanged -= AmplifiersEntities_OnCollectionChanged;
		}

		private void AmplifiersEntities_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Only notifications that carry OldItems, such as removals and replacements, matter
			// here: dropped amplifiers leave the selection and are unlinked from every channel.
			if (e.OldItems != null)
			{
				List<IEntity> amplifiersRemoved = e.OldItems.OfType<IEntity>().ToList();
				m_selectedAmplifiers.RemoveRange(amplifiersRemoved);
				disconnectFromSourceChannels(amplifiersRemoved);
			}
		}

		private void disconnectFromSourceChannels(IEnumerable<IEntity> amplifiersRemoved)
		{
			// Channels are gathered from the whole workspace, and a channel left with no
			// amplifiers gets index -1, the value this class treats as having no signal source.
			List<ISourceChannel> channels = getAllChannelConnectedToAmplifiers();
			List<System.Guid> amplifierIds = amplifiersRemoved.Select((IEntity a) => a.Id).ToList();
			foreach (ISourceChannel chanel in channels)
			{
				chanel.AssociatedAmplifiersId.RemoveRange(amplifierIds);
				if (chanel.AssociatedAmplifiersId.Count == 0)
				{
					chanel.AssociatedSignalSourceIndex = -1;
					chanel.UpdateLinkedAmplifiers(chanel.AssociatedAmplifiersId);
				}
			}
		}

		private void sourceChannelSelectionChanged()
		{
			if (m_selectedSourceChannel == null)
			{
				return;
			}
			// A channel whose root entity is shared forces single selection.
			if (m_selectedSourceChannel.RootEntity.Sharing)
			{
				Multiselect = false;
			}
			m_amplifierChannels.Clear();
			SeletedAmplifierChannel = null;
			m_selectedAmplifiers.Clear();
			ConfirmedAmplifierMismatch = false;
			if (m_selectedSourceChannel.AssociatedAmplifiersId.Count > 0)
			{
				foreach (IEntity amplifier in CurrentWorkspace.AmplifiersEntities)
				{
					if (m_selectedSourceChannel.AssociatedAmplifiersId.Contains(amplifier.Id))
					{
						m_selectedAmplifiers.Add(amplifier);
					}
				}
			}
			else
			{
				// A channel with no amplifiers of its own adopts those of the first sibling that
				// has some; for example, a sibling linked to A and B adds both ids here and
				// selects both, and the index reset makes the user pick a source again.
				m_selectedSourceChannel.AssociatedSignalSourceIndex = -1;
				ISourceChannel channelConnected = SelectedSource.Channels.FirstOrDefault((ISourceChannel c) => c.AssociatedAmplifiersId.Count > 0);
				if (channelConnected != null)
				{
					foreach (IEntity amplifier in CurrentWorkspace.AmplifiersEntities)
					{
						if (channelConnected.AssociatedAmplifiersId.Contains(amplifier.Id))
						{
							m_selectedSourceChannel.AssociatedAmplifiersId.Add(amplifier.Id);
							m_selectedAmplifiers.Add(amplifier);
						}
					}
				}
			}
			// When neither the channel nor a sibling yields amplifiers, the last committed set is
			// offered again.
			if (m_selectedAmplifiers.Count == 0)
			{
				m_selectedAmplifiers.AddRange(m_lastSelectedAmplifiers);
			}
			amplifierSelectionChanged();
		}

		private void amplifierChannelSelectionChanged()
		{
			if (m_seletedAmplifierChannel != null)
			{
				// The pick stores the source's AbsoluteId on the channel and records the current
				// amplifiers as the committed set.
				SelectedSourceChannel.AssociatedSignalSourceIndex = m_seletedAmplifierChannel.SignalSource.AbsoluteId;
				SelectedSourceChannel.UpdateLinkedAmplifiers(m_selectedAmplifiers.Select((IEntity a) => a.Id).ToList());
				m_lastSelectedAmplifiers.Clear();
				m_lastSelectedAmplifiers.AddRange(m_selectedAmplifiers);
			}
			if (!ConfirmedAmplifierMismatch)
			{
				return;
			}
			// A sibling missing any selected amplifier is unlinked: with {A,B} selected, a sibling
			// on {A} is cleared to -1, while one on {A,B,C} is kept. Its old ids are passed to
			// UpdateLinkedAmplifiers before the list is cleared.
			foreach (ISourceChannel channel in SelectedSourceChannel.RootEntity.Channels)
			{
				if (channel != SelectedSourceChannel)
				{
					// A sibling whose amplifiers already cover the current selection is skipped,
					// and the loop goes on with the later siblings.
					if (!m_selectedAmplifiers.Select((IEntity a) => a.Id).Except(channel.AssociatedAmplifiersId).Any())
					{
						continue;
					}
					channel.UpdateLinkedAmplifiers(channel.AssociatedAmplifiersId);
					channel.AssociatedAmplifiersId.Clear();
					channel.AssociatedSignalSourceIndex = -1;
				}
			}
			// The confirmation is used once.
			ConfirmedAmplifierMismatch = false;
		}

		public void None_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Only a single click on the room whose name is empty acts as the "none" choice, which
			// fully unpatches the selected channel.
			if (e.ClickCount != 1 || !(sender is Border border) || !(border.DataContext is BaseRoom room) || !string.IsNullOrEmpty(room.Name))
			{
				return;
			}
			m_amplifierChannels.Clear();
			m_selectedAmplifiers.Clear();
			SeletedAmplifierChannel = null;
			SelectedSourceChannel.AssociatedSignalSourceIndex = -1;
			SelectedSourceChannel.UpdateLinkedAmplifiers(SelectedSourceChannel.AssociatedAmplifiersId);
			SelectedSourceChannel.AssociatedAmplifiersId.Clear();
			AmplifierMismatch = false;
			ConfirmedAmplifierMismatch = false;
			// The remembered set is forgotten only once no channel of the selected source is
			// linked to any amplifier.
			if (SelectedSource.Channels.All((ISourceChannel c) => c.AssociatedAmplifiersId.Count == 0))
			{
				m_lastSelectedAmplifiers.Clear();
			}
		}

		public void Ampli_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ClickCount == 1 && sender is Border)
			{
				Border amp = sender as Border;
				// In single mode, clicking the amplifier that is already selected does nothing and
				// clicking another one replaces the selection; in multiselect mode a click toggles
				// the amplifier.
				if (!(amp.DataContext is IEntity amplifier) || !Multiselect && m_selectedAmplifiers.Contains(amplifier))
				{
					return;
				}
				if (m_selectedAmplifiers.Contains(amplifier))
				{
					m_selectedAmplifiers.Remove(amplifier);
				}
				else
				{
					if (!Multiselect)
					{
						m_selectedAmplifiers.Clear();
					}
					m_selectedAmplifiers.Add(amplifier);
				}
				amplifierSelectionChanged();
				ConfirmedAmplifierMismatch = false;
			}
		}

		private void amplifierSelectionChanged()
		{
			// A mismatch needs both sets to be non-empty and different: last {A,B} against
			// selected {A} differs in count, and selected {A,C} contains C, which is not in the
			// last set.
			AmplifierMismatch = m_selectedAmplifiers.Count > 0 && m_lastSelectedAmplifiers.Count > 0 && (m_selectedAmplifiers.Except(m_lastSelectedAmplifiers).Any() || m_selectedAmplifiers.Count != m_lastSelectedAmplifiers.Count);
			// Selecting more than one amplifier switches multiselect on; this method never
			// switches it off.
			if (m_selectedAmplifiers.Count > 1)
			{
				Multiselect = true;
			}
			m_amplifierChannels.Clear();
			m_amplifierChannels.AddRange(getSelectionSignalSources());
			// While there is a mismatch the stored index stays untouched. Otherwise the entry with
			// the stored AbsoluteId is reselected through the property, which commits the link
			// again, and if no entry matches, the index falls back to -1.
			if (!AmplifierMismatch)
			{
				if (m_selectedSourceChannel.AssociatedSignalSourceIndex >= 0)
				{
					SeletedAmplifierChannel = m_amplifierChannels.FirstOrDefault((GenericSignalSourceWrapper c) => c.SignalSource.AbsoluteId == SelectedSourceChannel.AssociatedSignalSourceIndex);
				}
				if (SeletedAmplifierChannel == null && SelectedSourceChannel != null)
				{
					m_selectedSourceChannel.AssociatedSignalSourceIndex = -1;
					m_selectedSourceChannel.UpdateLinkedAmplifiers(m_selectedSourceChannel.AssociatedAmplifiersId);
				}
			}
		}

		private IEnumerable<GenericSignalSourceWrapper> getSelectionSignalSources()
		{
			if (m_selectedAmplifiers.Count == 0)
			{
				return new List<GenericSignalSourceWrapper>();
			}
			System.Type signalType = typeof(AnalogSignalSource);
			// The signal type follows the source format: AES3 for Digital, USB for USB, and analog
			// otherwise.
			switch (m_selectedSourceChannel.RootEntity.SourceFormat.EditableState)
			{
			case SourceFormat.Digital:
				signalType = typeof(AES3SignalSource);
				break;
			case SourceFormat.USB:
				signalType = typeof(USBSignalSource);
				break;
			}
			int count = 0;
			List<GenericSignalSource> sources = new List<GenericSignalSource>();
			foreach (IEntity amplifier in m_selectedAmplifiers)
			{
				List<ISignalSource> signalSources = getSignalSources(amplifier, signalType).ToList();
				// The amplifier with the fewest matching sources supplies the list; for example,
				// amplifiers with 4 and 2 analog inputs yield the 2-entry list. An amplifier with
				// none sets count back to 0, so the next amplifier's list replaces the empty one.
				if (count == 0 || signalSources.Count < count)
				{
					count = signalSources.Count;
					sources = signalSources.Cast<GenericSignalSource>().ToList();
				}
			}
			List<ISourceChannel> connectedChannels = getAllChannelConnectedToAmplifiers();
			List<GenericSignalSourceWrapper> wrappedSources = new List<GenericSignalSourceWrapper>();
			foreach (GenericSignalSource item in sources)
			{
				GenericSignalSourceWrapper wrapper = new GenericSignalSourceWrapper(item, false);
				foreach (ISourceChannel chan in connectedChannels)
				{
					// A source is marked patched when another channel already uses its AbsoluteId
					// and shares at least one selected amplifier.
					if (chan.AssociatedSignalSourceIndex == item.AbsoluteId && !chan.Equals(SelectedSourceChannel) && chan.AssociatedAmplifiersId.Any((System.Guid guid) => m_selectedAmplifiers.Select((IEntity s) => s.Id).Contains(guid)))
					{
						wrapper.IsPatched = true;
						break;
					}
				}
				wrappedSources.Add(wrapper);
			}
			return wrappedSources;
		}

		private IEnumerable<ISignalSource> getSignalSources(IEntity amplifier, System.Type type)
		{
			// Uses the amplifier itself when it provides input sources, otherwise its first such
			// child. The match is on the exact type, so subclasses of the requested type are left
			// out.
			IProvideInputSources source = amplifier as IProvideInputSources ?? amplifier.FindChildren<IProvideInputSources>().FirstOrDefault();
			if (source == null)
			{
				yield break;
			}
			foreach (ISignalSource signalSource in source.Sources)
			{
				if (signalSource.GetType() == type)
				{
					yield return signalSource;
				}
			}
		}

		private List<ISourceChannel> getAllChannelConnectedToAmplifiers()
		{
			// Every source entity in the workspace is scanned, not only the selected source.
			return CurrentWorkspace.GetAllEntities().OfType<ISourceEntity>().SelectMany((ISourceEntity source) => source.Channels)
				.Where(delegate(ISourceChannel channel)
				{
					return channel.AssociatedAmplifiersId.Count > 0;
				})
				.ToList();
		}

		public void ConfirmUnpatching()
		{
			// Hides the mismatch warning and arms the next channel pick to unlink conflicting
			// sibling channels.
			AmplifierMismatch = false;
			ConfirmedAmplifierMismatch = true;
		}
	}
}
