#region Using Directives

using System.Collections.Generic;
using System.Linq;

using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.MVVM;

#endregion Using Directives

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	/// <summary>
	/// A speaker of the speakers screen: the view models of the ways the internal routing gives it,
	/// its rows in the ways grid (first row and count of visible ways) and its equalizers.
	/// SpeakersViewModel sets Parent, assigns the ways and the rows each time it rebuilds its lists.
	/// </summary>
	public class SpeakerViewModel : GenericProcessingBlockViewModel<Speaker>
	{
		#region Fields

		private readonly List<WayViewModel> m_ways = new List<WayViewModel>();

		private int m_firstWayIndex;

		private int m_wayCount;

		private int m_bridgedWayCount;

		private int m_selectedItem;

		#endregion Fields

		#region Public Properties

		public SpeakersViewModel Parent { get; set; }

		/// <summary>
		/// The view models of the speaker's ways, in the order AssignWays last found them.
		/// </summary>
		public IReadOnlyList<WayViewModel> Ways
		{
			get { return m_ways; }
		}

		/// <summary>
		/// The ways whose state is visible: the rows the speaker takes in the ways grid.
		/// </summary>
		public IEnumerable<WayViewModel> VisibleWays
		{
			get { return m_ways.Where(x => x.State != null && x.State.IsVisible); }
		}

		public int FirstWayIndex
		{
			get { return m_firstWayIndex; }
			set
			{
				if (m_firstWayIndex == value)
				{
					return;
				}

				m_firstWayIndex = value;
				OnPropertyChanged(nameof(FirstWayIndex));
			}
		}

		public int WayCount
		{
			get { return m_wayCount; }
			set
			{
				if (m_wayCount == value)
				{
					return;
				}

				m_wayCount = value;
				OnPropertyChanged(nameof(WayCount));
			}
		}

		public int BridgedWayCount
		{
			get { return m_bridgedWayCount; }
			set
			{
				if (m_bridgedWayCount == value)
				{
					return;
				}

				m_bridgedWayCount = value;
				OnPropertyChanged(nameof(BridgedWayCount));
			}
		}

		/// <summary>
		/// The selected tab of the speaker; kept when the selection moves to another speaker.
		/// </summary>
		public int SelectedItem
		{
			get { return m_selectedItem; }
			set
			{
				if (m_selectedItem == value)
				{
					return;
				}

				m_selectedItem = value;
				OnPropertyChanged(nameof(SelectedItem));
			}
		}

		public ManufacturerEqualizerViewModel ManufacturerEqualizer
		{
			get { return ViewModelManager.GetViewModel<ManufacturerEqualizerViewModel>(Model.ManufacturerEqualizer); }
		}

		/// <summary>
		/// Null on models without the speaker raised-cosine equalizer.
		/// </summary>
		public EqualizerViewModel RaisedCosineEqualizer
		{
			get { return ViewModelManager.GetViewModel<EqualizerViewModel>(Model.RaisedCosineEqualizer); }
		}

		/// <summary>
		/// The speaker's pre-output line, whose equalizer is the speaker's pre-output EQ panel.
		/// </summary>
		public PreOutputProcessingLineViewModel PreoutEQ
		{
			get { return ViewModelManager.GetViewModel<PreOutputProcessingLineViewModel>(Model.PreoutProcessing); }
		}

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Takes the view models of the ways the speaker holds now.
		/// </summary>
		public void AssignWays()
		{
			m_ways.Clear();

			foreach (var way in Model.Ways.ToList())
			{
				var vm = ViewModelManager.GetViewModel<WayViewModel>(way);
				if (vm != null)
				{
					m_ways.Add(vm);
				}
			}

			OnPropertyChanged(nameof(Ways));
			OnPropertyChanged(nameof(VisibleWays));
		}

		/// <summary>
		/// Each way of the speaker counts its row again once every speaker is placed.
		/// </summary>
		public void UpdateRelativeIndex()
		{
			foreach (var way in m_ways)
			{
				way.UpdateRelativeIndex();
			}
		}

		#endregion Public Methods

		#region Protected Methods

		protected override void DisposeReferences()
		{
			m_ways.Clear();
			Parent = null;

			base.DisposeReferences();
		}

		#endregion Protected Methods
	}
}
