/*
 * Acts as a process-wide clipboard for a Way's limiter and dynamic EQ settings. Copy snapshots the
 * writeable status of each component present on the source Way into a new dictionary, replacing
 * any earlier snapshot, and raises Copied. Paste writes every snapshotted status into the matching
 * component of the target, but only when CanPaste passes. CanPaste needs a non-empty snapshot, and
 * the target must have every component that was copied. Five of the seven component kinds must
 * also accept the data without a Fault result; ClipLimiter and DynamicEq are not checked that way.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Models.Flexa.Components;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.Flexa.Helpers;

public class LimitersCopyPasteHelper
{
	/// <summary>
	/// Keys for the snapshot dictionary, one per copyable component of a Way.
	/// </summary>
	private enum LimitersKeys
	{
		RMSLimiter,
		PeakLimiter,
		ClipLimiter,
		PowerLimiter,
		CurrentLimiter,
		DynamicEq,
		ConstrainedPredictiveLimiter
	}

	private static LimitersCopyPasteHelper m_instance;

	private Dictionary<LimitersKeys, BaseStatus> m_copied;

	/// <summary>
	/// Created lazily on first access; every caller shares this one instance and its snapshot.
	/// </summary>
	public static LimitersCopyPasteHelper Instance => m_instance ?? (m_instance = new LimitersCopyPasteHelper());

	public event EventHandler<EventArgs> Copied;

	private LimitersCopyPasteHelper()
	{
	}

	public bool CanPaste(Way toWay)
	{
		// Nothing copied yet, an empty snapshot or a null target all block pasting.
		if (m_copied == null || m_copied.Count == 0 || toWay == null)
		{
			return false;
		}
		// Any single copied component the target lacks or rejects fails the whole check, so a
		// paste is all-or-nothing at this stage.
		foreach (var (limitersKeys, baseStatus) in m_copied)
		{
			switch (limitersKeys)
			{
				case LimitersKeys.RMSLimiter:
					if (toWay.RMSLimiter == null)
					{
						return false;
					}
					if (toWay.RMSLimiter.CheckBaseStatusData(baseStatus) == BaseStatusData.Fault)
					{
						return false;
					}
					break;
				case LimitersKeys.PeakLimiter:
					if (toWay.PeakLimiter == null)
					{
						return false;
					}
					if (toWay.PeakLimiter.CheckBaseStatusData(baseStatus) == BaseStatusData.Fault)
					{
						return false;
					}
					break;
				// ClipLimiter only needs to exist on the target; its data is not checked.
				case LimitersKeys.ClipLimiter:
					if (toWay.ClipLimiter == null)
					{
						return false;
					}
					break;
				case LimitersKeys.PowerLimiter:
					if (toWay.PowerLimiter == null)
					{
						return false;
					}
					if (toWay.PowerLimiter.CheckBaseStatusData(baseStatus) == BaseStatusData.Fault)
					{
						return false;
					}
					break;
				case LimitersKeys.CurrentLimiter:
					if (toWay.CurrentLimiter == null)
					{
						return false;
					}
					if (toWay.CurrentLimiter.CheckBaseStatusData(baseStatus) == BaseStatusData.Fault)
					{
						return false;
					}
					break;
				// DynamicEq, like ClipLimiter, only needs to exist on the target.
				case LimitersKeys.DynamicEq:
					if (toWay.DynamicEq == null)
					{
						return false;
					}
					break;
				case LimitersKeys.ConstrainedPredictiveLimiter:
					if (toWay.ConstrainedPredictiveLimiter == null)
					{
						return false;
					}
					if (toWay.ConstrainedPredictiveLimiter.CheckBaseStatusData(baseStatus) == BaseStatusData.Fault)
					{
						return false;
					}
					break;
				// Reached only for a key value outside the declared enum members.
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
		return true;
	}

	public void Copy(Way way)
	{
		// A null source leaves the previous snapshot in place and raises no event.
		if (way == null)
		{
			return;
		}

		const StatusOperation status = StatusOperation.Writeable;
		
		// A new dictionary is built and then swapped in whole, so a Way with no components still
		// replaces the old snapshot with an empty one. That empty snapshot makes CanPaste return
		// false, although Copied is still raised.
		Dictionary<LimitersKeys, BaseStatus> dictionary = new Dictionary<LimitersKeys, BaseStatus>();
		if (way.RMSLimiter != null)
		{
			dictionary[LimitersKeys.RMSLimiter] = way.RMSLimiter.GetStatus(status);
		}
		if (way.PeakLimiter != null)
		{
			dictionary[LimitersKeys.PeakLimiter] = way.PeakLimiter.GetStatus(status);
		}
		if (way.ClipLimiter != null)
		{
			dictionary[LimitersKeys.ClipLimiter] = way.ClipLimiter.GetStatus(status);
		}
		if (way.PowerLimiter != null)
		{
			dictionary[LimitersKeys.PowerLimiter] = way.PowerLimiter.GetStatus(status);
		}
		if (way.CurrentLimiter != null)
		{
			dictionary[LimitersKeys.CurrentLimiter] = way.CurrentLimiter.GetStatus(status);
		}
		if (way.DynamicEq != null)
		{
			dictionary[LimitersKeys.DynamicEq] = way.DynamicEq.GetStatus(status);
		}
		if (way.ConstrainedPredictiveLimiter != null)
		{
			dictionary[LimitersKeys.ConstrainedPredictiveLimiter] = way.ConstrainedPredictiveLimiter.GetStatus(status);
		}
		m_copied = dictionary;
		this.Copied?.Invoke(this, EventArgs.Empty);
	}

	
	public void Paste(Way toWay)
	{
		// This check guarantees that each component dereferenced below is non-null on the target.
		if (!CanPaste(toWay)) return;

		const StatusOperation status = StatusOperation.Writeable;
		
		// Statuses are written with the same Writeable operation used when they were read in Copy.
		foreach (var (limitersKeys, baseStatus) in m_copied)
		{
			switch (limitersKeys)
			{
				case LimitersKeys.RMSLimiter:
					toWay.RMSLimiter.SetStatus(baseStatus, status);
					break;
				case LimitersKeys.PeakLimiter:
					toWay.PeakLimiter.SetStatus(baseStatus, status);
					break;
				case LimitersKeys.ClipLimiter:
					toWay.ClipLimiter.SetStatus(baseStatus, status);
					break;
				case LimitersKeys.PowerLimiter:
					toWay.PowerLimiter.SetStatus(baseStatus, status);
					break;
				case LimitersKeys.CurrentLimiter:
					toWay.CurrentLimiter.SetStatus(baseStatus, status);
					break;
				case LimitersKeys.DynamicEq:
					toWay.DynamicEq.SetStatus(baseStatus, status);
					break;
				case LimitersKeys.ConstrainedPredictiveLimiter:
					toWay.ConstrainedPredictiveLimiter.SetStatus(baseStatus, status);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
