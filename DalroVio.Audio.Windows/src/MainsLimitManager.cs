/*
 * A lazily created singleton that averages the mains voltage reported by
 * ISupportWorkspaceMainsControl entities, kept apart for single-phase and three-phase supplies,
 * and publishes both averages through property change notifications. A timer runs the sampling
 * every 10 seconds, but only while at least one such entity exists. It starts with no delay if
 * such entities exist at construction, restarts with a 5 second delay whenever an entity is added
 * and such entities exist, and stops when the last one is removed. The callback runs on a
 * thread-pool thread, so PropertyChanged is raised there.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Utilities;
using System;
using System.Linq;
using System.Threading;

namespace DalroVio.Audio.Windows
{
	public class MainsLimitManager : PropertyChangedBase
	{
		#region Public Properties

		public double AverageSinglePhase
		{
			get
			{
				return m_averageSinglePhase;
			}

			private set
			{
				// Changes below 0.0001 are dropped, so repeated samples of the same voltage do not
				// raise notifications.
				if(Math.Abs(m_averageSinglePhase - value) < 0.0001)
					return;

				m_averageSinglePhase = value;
				OnPropertyChanged(nameof(AverageSinglePhase));
			}
		}

		public double AverageTriPhase
		{
			get
			{
				return m_averageTriPhase;
			}

			private set
			{
				if (Math.Abs(m_averageTriPhase - value) < 0.0001)
					return;

				m_averageTriPhase = value;
				OnPropertyChanged(nameof(AverageTriPhase));
			}
		}

		#endregion Public Properties

		#region Static

		private static MainsLimitManager m_istance;

		/// <summary>
		/// The first access builds the instance, and that requires an IAudioPluginHost to be
		/// resolvable from PIoC.
		/// </summary>
		public static MainsLimitManager Istance => m_istance ?? (m_istance = new MainsLimitManager());

		#endregion Static

		private readonly AudioSystem m_audioSystem;

		private readonly Timer m_timer;

		double m_averageSinglePhase;
		double m_averageTriPhase;

		private MainsLimitManager()
		{
			m_timer = new Timer(OnUpdateTimerTimeout);

			m_audioSystem = PIoC.Get<IAudioPluginHost>().AudioSystem;

			m_audioSystem.EntityAdded += AudioSystem_EntityAdded;
			m_audioSystem.EntityRemoved += AudioSystem_EntityRemoved;

			if(m_audioSystem.Entities.OfType<ISupportWorkspaceMainsControl>().Any())
			{
				m_timer.Change(TimeSpan.Zero, TimeSpan.FromSeconds(10));
			}
		}

		private void AudioSystem_EntityAdded(object sender, EntityAddedEventArgs e)
		{
			if (m_audioSystem.Entities.OfType<ISupportWorkspaceMainsControl>().Any())
			{
				// Each addition resets the schedule, so the next sample comes 5 seconds after the
				// latest addition and then every 10 seconds.
				m_timer.Change(TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(10));
			}
		}

		private void AudioSystem_EntityRemoved(object sender, EntityRemovedEventArgs e)
		{
			if (!m_audioSystem.Entities.OfType<ISupportWorkspaceMainsControl>().Any())
				m_timer.Change(-1, -1);
		}

		private void OnUpdateTimerTimeout(object state)
		{
			var entities = m_audioSystem.Entities.OfType<ISupportWorkspaceMainsControl>().ToList();

			phaseData single = new phaseData();
			phaseData three = new phaseData();

			foreach (var entity in entities)
			{
				IRemoteComponent<double> mainsVoltage = entity.MainsVoltage;
				IRemoteComponent<int> mainsPhases = entity.MainsPhases;

				if (mainsVoltage != null && mainsPhases != null)
				{
					var value = mainsVoltage.RemoteState;
					var phases = mainsPhases.RemoteState;

					// Entities reporting any phase count other than 1 or 3 are ignored.
					switch (phases)
					{
						case 1:
						{
							single.Count++;
							// A negative voltage still counts toward Count but is kept out of the
							// total and marked invalid, so the divisor below excludes it.
							if (value < 0)
							{
								single.InvalidCount++;
							}
							else
							{
								single.TotalValue += value;
							}
							break;
						}
						case 3:
						{
							three.Count++;
							if (value < 0)
							{
								three.InvalidCount++;
							}
							else
							{
								three.TotalValue += value;
							}
							break;
						}
					}

				}
			}

			// Example: single-phase readings of 230, 220 and -1 give Count 3, InvalidCount 1 and a
			// total of 450, so the average is 450 / 2 = 225. With no valid readings the division
			// is 0.0 / 0, which yields NaN.
			AverageSinglePhase = single.TotalValue / (single.Count - single.InvalidCount);
			AverageTriPhase = three.TotalValue / (three.Count - three.InvalidCount);
		}

		/// <summary>
		/// Running tally for one phase type during a single timer tick.
		/// </summary>
		class phaseData
		{
			#region Public Properties

			public int Count { get; set; }
			public int InvalidCount { get; set; }
			public double TotalValue { get; set; }

			#endregion Public Properties
		}
	}
}
