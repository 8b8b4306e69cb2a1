#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Windows;

#endregion Using Directives

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	/// <summary>
	/// The live impedance tab of a way: keeps the last impedance sample the device sent for the
	/// channel and shows it on the graph when RefreshGraph runs, by hand or every second while the
	/// way's live impedance tab is the selected one (SpeakersViewModel starts and stops the timer).
	/// </summary>
	public class LiveImpedanceChannelViewModel : GenericProcessingBlockViewModel<LiveImpedanceBlock>
	{
		#region Fields

		private static readonly TimeSpan GRAPH_REFRESH_PERIOD = TimeSpan.FromSeconds(1);

		private readonly object m_sampleLock = new object();

		private LiveImpedanceEventArgs m_lastSample;

		private Timer m_graphRefreshTimer;

		private IReadOnlyList<float> m_frequency = Array.Empty<float>();

		private IReadOnlyList<float> m_magnitude = Array.Empty<float>();

		private IReadOnlyList<float> m_phase = Array.Empty<float>();

		#endregion Fields

		#region Public Properties

		/// <summary>
		/// The channel the load test runs on: the index of the way that holds the block.
		/// </summary>
		public int Channel
		{
			get { return Model.Parent is Way way ? way.GlobalIndex : GlobalIndex; }
		}

		public IReadOnlyList<float> Frequency
		{
			get { return m_frequency; }
		}

		public IReadOnlyList<float> Magnitude
		{
			get { return m_magnitude; }
		}

		public IReadOnlyList<float> Phase
		{
			get { return m_phase; }
		}

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Shows the last sample received; does nothing until the device has sent one.
		/// </summary>
		public void RefreshGraph()
		{
			LiveImpedanceEventArgs sample;
			lock (m_sampleLock)
			{
				sample = m_lastSample;
			}

			if (sample == null)
			{
				return;
			}

			m_frequency = sample.Frequency.ToList();
			m_magnitude = sample.Magnitude.ToList();
			m_phase = sample.Phase.ToList();

			OnPropertyChanged(nameof(Frequency));
			OnPropertyChanged(nameof(Magnitude));
			OnPropertyChanged(nameof(Phase));
		}

		public void StartTimerForGraphRefresh()
		{
			lock (m_sampleLock)
			{
				if (m_graphRefreshTimer == null)
				{
					m_graphRefreshTimer = new Timer(graphRefreshTimer_Elapsed);
				}

				m_graphRefreshTimer.Change(GRAPH_REFRESH_PERIOD, GRAPH_REFRESH_PERIOD);
			}
		}

		public void StopTimerForGraphRefresh()
		{
			lock (m_sampleLock)
			{
				m_graphRefreshTimer?.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
			}
		}

		#endregion Public Methods

		#region Protected Methods

		protected override void OnModelAssigned()
		{
			base.OnModelAssigned();

			Model.LiveImpedanceDataAvailable -= onLiveImpedanceDataAvailable;
			Model.LiveImpedanceDataAvailable += onLiveImpedanceDataAvailable;
		}

		protected override void DisposeComponents()
		{
			if (Model != null)
			{
				Model.LiveImpedanceDataAvailable -= onLiveImpedanceDataAvailable;
			}

			lock (m_sampleLock)
			{
				m_graphRefreshTimer?.Dispose();
				m_graphRefreshTimer = null;
			}

			base.DisposeComponents();
		}

		#endregion Protected Methods

		#region Private Methods

		private void onLiveImpedanceDataAvailable(object sender, LiveImpedanceEventArgs e)
		{
			lock (m_sampleLock)
			{
				m_lastSample = e;
			}
		}

		private void graphRefreshTimer_Elapsed(object state)
		{
			RefreshGraph();
		}

		#endregion Private Methods
	}
}
