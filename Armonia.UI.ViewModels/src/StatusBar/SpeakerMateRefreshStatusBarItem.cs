/*
 * A status bar item that refreshes the meters of every speaker mate in the audio system, either on
 * demand or automatically in Static mode. The interval and mode are read from the host on
 * initialization and written back to it whenever they change. In Static mode a one-minute timer
 * updates the minutes-to-refresh countdown and starts a refresh once the planned time has passed.
 * Each refresh plans the next one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Armonia.UI.ViewModels.OfflineObjectsFinder;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows.Extensions;

namespace Armonia.UI.ViewModels.StatusBar;

/// <summary>
/// A status bar item for controlling the refresh of SpeakerMate data.
/// </summary>
public class SpeakerMateRefreshStatusBarItem : StatusBarItem
{
	/// <summary>
	/// Created without a due time, so it stays idle until Static mode is selected.
	/// </summary>
	private readonly Timer m_automaticRefreshTimer;

	private bool m_isRefreshing;

	private int m_minutesToNextRefresh;

	private DateTime m_nextPlannedRefresh;

	private int m_refreshInterval;

	private SpeakerMateRefreshMode m_selectedRefreshMode;

	/// <summary>
	/// Lists every value of the enum, in a new array on each read.
	/// </summary>
	public SpeakerMateRefreshMode[] AvailableRefreshModes => System.Enum.GetValues<SpeakerMateRefreshMode>();

	public OfflineObjectsFinder.OfflineObjectsFinder Finder { get; private set; }

	public bool IsRefreshing
	{
		get
		{
			return m_isRefreshing;
		}
		private set
		{
			this.SetPropertyValueWithPropertyEvents(value, ref m_isRefreshing, "IsRefreshing");
		}
	}

	public int MinutesToNextRefresh
	{
		get
		{
			return m_minutesToNextRefresh;
		}
		private set
		{
			this.SetPropertyValueWithPropertyEvents(value, ref m_minutesToNextRefresh, "MinutesToNextRefresh");
		}
	}

	public int RefreshInterval
	{
		get
		{
			return m_refreshInterval;
		}
		set
		{
			if (this.SetPropertyValueWithPropertyEvents(value, ref m_refreshInterval, "RefreshInterval"))
			{
				Caliburn.Micro.IoC.Get<IArmoniaHostApplication>().SpeakerMateRefreshInterval = value;
				// Changing the interval restarts the countdown from now, not from the last
				// refresh.
				planNextRefresh(value);
			}
		}
	}

	public SpeakerMateRefreshMode SelectedRefreshMode
	{
		get
		{
			return m_selectedRefreshMode;
		}
		set
		{
			if (this.SetPropertyValueWithPropertyEvents(value, ref m_selectedRefreshMode, "SelectedRefreshMode"))
			{
				Caliburn.Micro.IoC.Get<IArmoniaHostApplication>().SpeakerMateRefreshMode = value;
				// Static mode starts a timer that fires one minute from now and then every minute.
				// Any other mode stops it with an infinite due time and period.
				if (value == SpeakerMateRefreshMode.Static)
				{
					planNextRefresh(RefreshInterval);
					m_automaticRefreshTimer.Change(TimeSpan.FromMinutes(1.0), TimeSpan.FromMinutes(1.0));
				}
				else
				{
					m_automaticRefreshTimer.Change(-1, -1);
				}
			}
		}
	}

	public SpeakerMateRefreshStatusBarItem(System.Guid? guid = null)
		: base(guid)
	{
		m_automaticRefreshTimer = new Timer(OnTimerTimeout);
	}

	private void OnTimerTimeout(object state)
	{
		updateMinutesToNextRefresh();
		if (SelectedRefreshMode == SpeakerMateRefreshMode.Static && DateTime.Now > m_nextPlannedRefresh)
		{
			// Runs on the thread pool so the timer callback does not wait for the refresh.
			// ManualRefresh replans at once, so the next tick does not start another.
			Task.Run(new Func<Task>(ManualRefresh));
		}
	}

	private void planNextRefresh(int minutesFromNow)
	{
		m_nextPlannedRefresh = DateTime.Now.AddMinutes(minutesFromNow);
		updateMinutesToNextRefresh();
	}

	private void updateMinutesToNextRefresh()
	{
		// Adds one minute, truncates and floors at zero. For example, 4.5 minutes left gives 5,
		// 0.2 minutes overdue gives 0, and 2 minutes overdue gives -1 and then 0.
		MinutesToNextRefresh = Math.Max(0, (int)((m_nextPlannedRefresh - DateTime.Now).TotalMinutes + 1.0));
	}

	protected override void OnInitialize()
	{
		// Throws ArgumentException unless the registered finder is the concrete
		// OfflineObjectsFinder type.
		Finder = (Caliburn.Micro.IoC.Get<Armonia.UI.OfflineObjFinder.IOfflineObjectFinder>() as OfflineObjectsFinder.OfflineObjectsFinder) ?? throw new ArgumentException("Can't find offline object finder");
		// The interval, at least 1 minute, is set before the mode, because the Static path plans
		// the next refresh from RefreshInterval. Both setters write back to the host only when the
		// value changes.
		RefreshInterval = Math.Max(1, Caliburn.Micro.IoC.Get<IArmoniaHostApplication>().SpeakerMateRefreshInterval);
		SelectedRefreshMode = Caliburn.Micro.IoC.Get<IArmoniaHostApplication>().SpeakerMateRefreshMode;
		base.OnInitialize();
	}

	public async Task ManualRefresh()
	{
		// A call made while a refresh runs returns at once without waiting.
		if (IsRefreshing)
		{
			return;
		}
		try
		{
			List<ISpeakerMate> speakerMates;
			try
			{
				IsRefreshing = true;
				// The next refresh is planned when this one starts, whatever its outcome.
				planNextRefresh(RefreshInterval);
				speakerMates = Caliburn.Micro.IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<ISpeaker>().SelectMany((ISpeaker x) => x.SpeakerMates)
					.ToList();
				// With no mates, the finally block still clears IsRefreshing.
				if (speakerMates.Count == 0)
				{
					return;
				}
				bool hasErrors = false;
				await Parallel.ForEachAsync(speakerMates, async delegate(ISpeakerMate mate, CancellationToken ct)
				{
					// Mates that are uninitialized, initializing or already updating are skipped.
					// The rest update concurrently, each given the loop's cancellation token.
					if (mate.IsInitialized && !mate.IsInitializing && !mate.IsUpdating)
					{
						if (!(await mate.UpdateMeters(ct)))
						{
							hasErrors = true;
						}
					}
					else
					{
						hasErrors = true;
					}
				});
			}
			catch (Exception exception)
			{
				// Failures are logged and not rethrown, so a timer-started run never faults its
				// task.
				exception.LogAsError();
			}
		}
		finally
		{
			IsRefreshing = false;
		}
	}
}
