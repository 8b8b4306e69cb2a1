/*
 * Keeps an in-memory map from model id to ModelInfo, built from lists of device families that come
 * either from a cached JSON file in the application data folder or from the cloud bridge.
 * Initialization uses the cached file when it yields families, and otherwise fetches them from the
 * cloud. It then builds the map and arms a one-shot timer. Each timer tick fetches fresh data from
 * the cloud; on success it rewrites the file, rebuilds the map and raises ModelsUpdated. It then
 * re-arms the timer unless the manager is being disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CloudMonitorGateway.Bridge;
using CloudMonitorGateway.Model;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Utilities;

namespace CloudMonitorGateway.Managers;

public class EntityModelsManager : ManagerBase
{
	private readonly CloudBridge m_cloudBridge;
	private readonly ThreadSafeDictionary<string, ModelInfo> m_modelsInfo;
	/// <summary>
	/// Timer delay in milliseconds between refreshes; because the timer is one-shot and re-armed
	/// only after a refresh finishes, timer-driven refreshes do not overlap.
	/// </summary>
	private readonly int m_modelsInfoUpdateInterval;
	private readonly Timer m_modelsInfoUpdateTimer;
	public const string MODELS_INFO_FILE = "entity_models.json";
	
	public EntityModelsManager(CloudBridge cloudBridge, int modelsInfoUpdateInterval)
	{
		m_cloudBridge = cloudBridge;
		m_modelsInfo = new ThreadSafeDictionary<string, ModelInfo>();
		// Created with no due time, so it stays idle until OnInitialize arms it.
		m_modelsInfoUpdateTimer = new Timer(OnModelsUpdateTimeout);
		m_modelsInfoUpdateInterval = modelsInfoUpdateInterval;
	}

	public event EventHandler ModelsUpdated;

	/// <summary>
	/// The list is written to disk first; if serialization or the write fails, the error is logged
	/// and rethrown, leaving the map unchanged and the event unraised.
	/// </summary>
	private void buildModelsDictionary(List<DeviceFamilyInfo> familyInfos)
	{
		try
		{
			var serializedInfos = Newtonsoft.Json.JsonConvert.SerializeObject(familyInfos);
			File.WriteAllText(Path.Combine(PIoC.Get<string>("ApplicationData"), MODELS_INFO_FILE), serializedInfos);
		}
		catch (Exception e)
		{
			LogManager.WriteError(e.GetLogMessage("Can't serialize models infos"));
			throw;
		}
		
		using (var token = m_modelsInfo.Lock.CreateWriteToken())
		{
			token.Acquire();
			m_modelsInfo.Clear();
			// Models of all families are flattened into one map; if two models share an id, the
			// later one wins.
			foreach (ModelInfo modelInfo in familyInfos.SelectMany(family => family.Models))
			{
				m_modelsInfo[modelInfo.Id] = modelInfo;
			}
		}

		// Raised after the write token is disposed, so handlers run outside the lock.
		ModelsUpdated?.Invoke(this, EventArgs.Empty);
	}
	
	private async void OnModelsUpdateTimeout(object state)
	{
		try
		{
			await UpdateModelsInfo();
		}
		catch (Exception e)
		{
			LogManager.WriteError(e.GetLogMessage("Exception while updating models infos"));
		}
		// Failures above are only logged, so the refresh schedule continues after an error; the
		// next tick is counted from the end of this one.
		if (Disposed || Disposing)
			return;
		m_modelsInfoUpdateTimer.Change(m_modelsInfoUpdateInterval, Timeout.Infinite);
	}

	protected override void DisposeManagedResources()
	{
		// Stops further ticks before disposal; a callback already running sees Disposed or
		// Disposing and does not re-arm.
		m_modelsInfoUpdateTimer.Change(Timeout.Infinite, Timeout.Infinite);
		m_modelsInfoUpdateTimer.Dispose();
		base.DisposeManagedResources();
	}

	protected override async Task OnInitialize()
	{
		var localFilePath = Path.Combine(PIoC.Get<string>("ApplicationData"), MODELS_INFO_FILE);
		List<DeviceFamilyInfo> familyInfos = null;
		if (File.Exists(localFilePath))
		{
			try
			{
				var jsonFile = await File.ReadAllTextAsync(localFilePath);
				familyInfos = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DeviceFamilyInfo>>(jsonFile);
			}
			catch (Exception e)
			{
				LogManager.WriteError(e.GetLogMessage("Exception while deserializing models file"));
			}
		}

		var justUpdated = false;
		try
		{
			// An empty cached list also triggers a cloud fetch; if that fetch fails, the empty
			// list is still used and an empty map is built.
			if (familyInfos == null || familyInfos.Count == 0)
			{
				var cloudClloudUpdatedInfo = await m_cloudBridge.GetFamilyModelsInfo();
				if (cloudClloudUpdatedInfo != null)
				{
					familyInfos = cloudClloudUpdatedInfo;
					justUpdated = true;
				}
			}
		}
		catch (Exception e)
		{
			LogManager.WriteError(e.GetLogMessage("Exception while getting models file from cloud"));
		}
		
		if (familyInfos == null)
			throw new NullReferenceException("Can't load models infos");

		buildModelsDictionary(familyInfos);
		// With a 600000 ms interval, data just fetched from the cloud waits 600000 ms for the next
		// refresh, while cached data triggers a cloud refresh immediately.
		var delay = justUpdated ? m_modelsInfoUpdateInterval : 0;
		m_modelsInfoUpdateTimer.Change(delay, Timeout.Infinite);
	}

	public bool TryGetModelInfo(string modelId, [MaybeNullWhen(false)] out ModelInfo modelInfo)
	{
		return m_modelsInfo.TryGetValue(modelId, out modelInfo);
	}

	public async Task UpdateModelsInfo()
	{
		// A null result keeps the current map and file; exceptions propagate to the caller.
		var updated = await m_cloudBridge.GetFamilyModelsInfo();
		if (updated != null)
			buildModelsDictionary(updated);
	}
}
