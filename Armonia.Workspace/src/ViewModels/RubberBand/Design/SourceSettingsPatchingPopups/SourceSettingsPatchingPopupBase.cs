using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.MVVM;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.SourceSettingsPatchingPopups
{
	/// <summary>
	/// Represents a popup view model for Source Settings patching
	/// </summary>
	public abstract class SourceSettingsPatchingPopupBase : BasePopup
	{
		private ISourceEntity m_selectedSource;
		private string m_searchFilter;
		private DalroVio.MVVM.Windows.Collections.ReadOnlyBindableCollection<ISourceChannel> m_selectedSourceChannels;
		private bool m_hideSourceChannelsIfMono;

		/// <summary>
		/// Gets or sets the selected source
		/// </summary>
		public ISourceEntity SelectedSource
		{
			get => m_selectedSource;
			set
			{
				if (m_selectedSource == value)
					return;

				m_selectedSource = value;
				// Setting a new source replaces the channel view, and the setter disposes the
				// previous one. Clearing the source disposes it and leaves null.
				SelectedSourceChannels = m_selectedSource?.Channels.AsBindable();

				NotifyOfPropertyChange(() => SelectedSource);
			}
		}

		/// <summary>
		/// Gets or sets the channels of the selected source
		/// </summary>
		public DalroVio.MVVM.Windows.Collections.ReadOnlyBindableCollection<ISourceChannel> SelectedSourceChannels
		{
			get => m_selectedSourceChannels;
			set
			{
				if (m_selectedSourceChannels == value)
					return;

				// This object owns the bindable view, so the old one is disposed before it is
				// replaced to release it. The same instance is never disposed, thanks to the
				// equality check above.
				m_selectedSourceChannels?.Dispose();
				m_selectedSourceChannels = value;
				NotifyOfPropertyChange(() => SelectedSourceChannels);
			}
		}

		/// <summary>
		/// Gets or sets the selected source channel
		/// </summary>
		public virtual ISourceChannel SelectedSourceChannel { get; set; }

		/// <summary>
		/// Gets or sets the search filter
		/// </summary>
		public string SearchFilter
		{
			get => m_searchFilter;
			set
			{
				if (m_searchFilter == value)
					return;

				m_searchFilter = value;
				NotifyOfPropertyChange(() => SearchFilter);
			}
		}

		/// <summary>
		/// Gets or sets the value that defines whether to hide source channels if mono.
		/// </summary>
		public bool HideSourceChannelsIfMono
		{
			get => m_hideSourceChannelsIfMono;
			set
			{
				if (m_hideSourceChannelsIfMono == value)
					return;

				m_hideSourceChannelsIfMono = value;
				NotifyOfPropertyChange(() => HideSourceChannelsIfMono);
			}
		}

		/// <summary>
		/// Initializes a new instance of <see cref="SourceSettingsPatchingPopupBase"/>.
		/// </summary>
		/// <param name="currentWorkspace">The current workspace.</param>
		protected SourceSettingsPatchingPopupBase(Workspace currentWorkspace) : base(currentWorkspace)
		{
		}

		/// <summary>Clears the current selection.</summary>
		public virtual void ClearSelection()
		{
			// The source is cleared first, which also disposes its channel view. The channel and
			// filter are then reset, with the filter set to empty rather than null.
			SelectedSource = null;
			SelectedSourceChannel = null;
			SearchFilter = string.Empty;
		}
	}
}
