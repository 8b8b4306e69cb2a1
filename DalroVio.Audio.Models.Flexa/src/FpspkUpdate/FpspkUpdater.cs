/*
 * Keeps, for each loaded model, the newest valid library-update zip found in a set of folders, and
 * uploads those files to Flexa units. Model add and remove events call QueueRefresh, whose
 * one-shot timer later calls Refresh to rebuild the map keyed by model UniqueId.
 * GetLastLibraryVersion reads that map, and TryUpdateLibrary uploads from it and then reboots the
 * units. The m_isRefreshing and IsUpdating flags keep a scan and an update from starting while the
 * other runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.Diagnostics.Logging;
using DalroVio.Interfaces;
using DalroVio.PrivateSecurity;
using DalroVio.Utilities;

namespace DalroVio.Audio.Models.Flexa.FpspkUpdate
{
	public class FpspkUpdater : PropertyChangedBase, IFpspkUpdater
	{
		private class FpspkUpdateFile
		{
			public string FilePath
			{
				get;
				set;
			}

			public int Version
			{
				get;
				set;
			}

			public string ModelId
			{
				get;
				set;
			}
		}

		public const string FPSPK_UPDATE_FOLDER = "FPSPKUpdates";

		private readonly ThreadSafeList<string>           m_directories;

		private readonly Timer                            m_queueRefresh;

		private readonly ThreadSafeDictionary<string, FpspkUpdateFile> m_updateable;

		/// <summary>
		/// Set only for the duration of Refresh; TryUpdateLibrary refuses to start while it is
		/// true.
		/// </summary>
		private          bool                             m_isRefreshing;

		private static   FpspkUpdater          m_istance;

		private          bool                  m_isUpdating;

		public bool IsUpdating
		{
			get
			{
				return m_isUpdating;
			}
			private set
			{
				if (m_isUpdating == value)
				{
					return;
				}
				m_isUpdating = value;
				OnPropertyChanged("IsUpdating");
			}
		}

		/// <summary>
		/// Lazily created single instance. The first access registers the model-manager handlers
		/// and the default folders.
		/// </summary>
		public static FpspkUpdater Istance => m_istance ?? (m_istance = new FpspkUpdater());

		public event EventHandler Refreshed;

		private FpspkUpdater()
		{
			m_updateable = new ThreadSafeDictionary<string, FpspkUpdateFile>();
			m_directories = new ThreadSafeList<string>();
			// The folder under the base path is used only if it already exists, while the folder
			// under AppDataDirectory is created when missing and always added.
			var folder = Path.Combine(PIoC.Get<IApplicationInfo>().BasePath, FPSPK_UPDATE_FOLDER);
			if (Directory.Exists(folder))
			{
				m_directories.Add(folder);
			}

			folder = Path.Combine(PIoC.Get<IApplicationInfo>().AppDataDirectory, FPSPK_UPDATE_FOLDER);
			DalroVio.IO.Directory.Ensure(folder);
			m_directories.Add(folder);

			m_queueRefresh = new Timer(onDequeueRefresh);

			PIoC.Get<DalroVio.Audio.Windows.IAudioPluginHost>().AudioSystem.ModelManager.ModelAdded   +=  ModelManager_ModelAdded;
			PIoC.Get<DalroVio.Audio.Windows.IAudioPluginHost>().AudioSystem.ModelManager.ModelRemoved +=  ModelManager_ModelRemoved;
		}

		private void ModelManager_ModelRemoved(Object sender, EntityModelRemovedEventArgs e)
		{
			QueueRefresh();
		}

		private void ModelManager_ModelAdded(Object sender, EntityModelAddedEventArgs e)
		{
			QueueRefresh();
		}

		private FpspkUpdateFile getLibraryInfo(IEntityModel model)
		{
			if (m_updateable.ContainsKey(model.UniqueId))
			{
				return m_updateable[model.UniqueId];
			}

			return null;
		}

		private void onDequeueRefresh(Object state)
		{
			Refresh();
		}

		private void onRefreshed()
		{
			var refreshed = Refreshed;
			if (refreshed != null)
			{
				refreshed(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns true for a folder already listed, even one deleted since; a missing new folder
		/// is rejected. Adding a folder does not start a refresh.
		/// </summary>
		public Boolean AddUpdatesFolder(String folderPath)
		{
			if (m_directories.Contains(folderPath))
			{
				return true;
			}

			if (!Directory.Exists(folderPath))
			{
				return false;
			}

			m_directories.Add(folderPath);

			return true;
		}

		public void QueueRefresh()
		{
			// Each call restarts the 500 ms one-shot timer, so a burst of model events spaced
			// under 500 ms apart leads to a single Refresh.
			m_queueRefresh.Change(500, Timeout.Infinite);
		}

		/// <summary>
		/// Returns -1 when no update file is known for the model, including while a Refresh is
		/// partway through rebuilding the map.
		/// </summary>
		public Int32 GetLastLibraryVersion(IEntityModel model)
		{
			var info = getLibraryInfo(model);
			if (info == null)
				return -1;

			return info.Version;
		}

		public void Refresh()
		{
			if (m_isRefreshing || IsUpdating)
				return;

			m_isRefreshing = true;

			try
			{
        LogManager.WriteTrace("FPSPKUPDATER ---> Refresh started");

        // The map is cleared first, so files removed from disk disappear from it after the rescan.
        m_updateable.Clear();

        LogManager.WriteTrace("FPSPKUPDATER ---> Directories to search ({0}): \n\t{1}", m_directories.Count, String.Join("\n\t", m_directories));
				foreach (String directory in m_directories)
				{
					// Listed folders deleted after being added are skipped.
					if (Directory.Exists(directory))
            {
              LogManager.WriteTrace("FPSPKUPDATER ---> Checking directory {0}", directory);

						List<String> files = Directory.EnumerateFiles(directory, "*.zip", SearchOption.AllDirectories)
						                              .ToList();

              LogManager.WriteTrace("FPSPKUPDATER ---> {0} files found", files.Count);

						foreach (String file in files)
						{
              LogManager.WriteTrace("FPSPKUPDATER ---> Checking file {0}", file);
              // The zip's file name, without its extension, must match a model name known to the
              // ModelManager; otherwise the file is ignored.
              var modelName = Path.GetFileNameWithoutExtension(file);
              if (modelName == null)
                continue;

              IEntityModel model;
              if (!PIoC.Get<DalroVio.Audio.Windows.IAudioPluginHost>().AudioSystem.ModelManager.TryGetModel(modelName, out model))
              {
                LogManager.WriteTrace("FPSPKUPDATER ---> Model {0} not found", modelName);
                continue;
              }

              var origModel = model as IProvideOriginalModelId;
              // The version check uses OriginalModelId when the model provides one, but the result
              // is still stored under the model's own UniqueId.
              var origModelId = origModel != null ? origModel.OriginalModelId : model.UniqueId;

              var version = 0;
              if (!file.TryGetLotoLibraryUpdateVersion(model.ManufacturerId, origModelId, out version))
              {
                LogManager.WriteWarning("FPSPKUPDATER ---> Library update file {0} not valid. \n\t\tCant' get the file version.\n\t\tManufacturer: {1}\n\t\tModelId: {2}",
                                        file,
                                        model.ManufacturerId,
                                        origModelId);
                continue;
              }

              LogManager.WriteTrace("FPSPKUPDATER ---> File {0} Version {1}", modelName, version);
								
							FpspkUpdateFile info;
							if (m_updateable.TryGetValue(model.UniqueId, out info))
							{
								LogManager.WriteTrace("FPSPKUPDATER ---> Library update for {0} already exist", model.UniqueId);
								// Only a strictly higher stored version is kept. A version 3 file
								// followed by version 2 keeps 3, while two version 3 files leave
								// the one scanned later.
								if (info.Version > version)
								{
									LogManager.WriteTrace("FPSPKUPDATER ---> Library update for {0} will not be replaced", model.UniqueId);
									continue;
								}
							}

							var newInfo = new FpspkUpdateFile
							              {
								              FilePath = file,
								              ModelId = model.UniqueId,
								              Version = version
							              };

							m_updateable[newInfo.ModelId] = newInfo;
              LogManager.WriteTrace("FPSPKUPDATER ---> Library update for {0} added", model.UniqueId);
						}
					}
				}
        LogManager.WriteTrace("FPSPKUPDATER ---> Refresh completed");
				// Refreshed is raised only after a scan that finishes without an exception. An
				// exception is logged and rethrown, and the finally block clears the refreshing
				// flag either way.
				onRefreshed();
			}
			catch (Exception ex)
			{
        LogManager.WriteWarning(ex.GetLogMessage());
				throw;
			}
			finally
			{
				m_isRefreshing = false;
			}
		}

		/// <summary>
		/// Returns false without doing anything if a refresh or an update is running. Otherwise it
		/// returns true only if every entity had update info, was a Flexa, accepted the upload and
		/// rebooted. An empty list returns true after the 5 s wait.
		/// </summary>
		public Boolean TryUpdateLibrary(IEnumerable<IRemoteableEntity> entities)
		{
			if (IsUpdating || m_isRefreshing)
			{
				return false;
			}

			IsUpdating = true;

			try
			{
				Boolean result = true;
				var updatedFlexas = new List<Flexa>();
				foreach (IRemoteableEntity entity in entities.ToList())
				{
					FpspkUpdateFile info = getLibraryInfo(entity.Model);
					if (info == null)
					{
						result = false;
						continue;
					}

					var flexa = entity as Flexa;
					if (flexa == null)
					{
						result = false;
						continue;
					}

					// Each Flexa that accepts the upload has its link forced down and is queued
					// for reboot. The other entities only set the result to false.
					if (!FaspkHelper.UploadFpspkLibraryUpdate(flexa, info.FilePath))
					{
						result = false;
						continue;
					}

					flexa.ForceLinkDown();
					updatedFlexas.Add(flexa);
				}

				//devo aspettare un po' prima di riavviare tutti i flexa
				Thread.Sleep(TimeSpan.FromSeconds(5));

				foreach (Flexa flexa in updatedFlexas)
				{
					// Every reboot request receives the number of updated units. A failed reboot
					// brings the link back up through ForceLinkUp(false), and a successful one
					// forces the link down again.
					if (!HttpHelper.HttpReboot(flexa, (uint)updatedFlexas.Count))
					{
						result = false;
						flexa.ForceLinkUp(false);
					}
					else
					{
						flexa.ForceLinkDown();
					}
				}

				return result;
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				IsUpdating = false;
			}
		}

		public Boolean TryUpdateLibrary(IRemoteableEntity entity)
		{
			return TryUpdateLibrary(new[] {entity});
		}
	}
}
