/*
 * Keeps the saved list of scheduled power tasks in an XML file in the application data directory.
 * Load reads it, or falls back to an empty instance. MergeTaskList applies a batch of edited tasks
 * to TaskList, and Save writes the whole object back to the same path, so edits persist only once
 * Save runs.
 */
using Caliburn.Micro;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DalroVio.Audio.Extensions.SystemList.Scheduler
{
    [Serializable]
    public class Scheduler
    {
        private const string FILENAME = "AudioSuiteEventScheduler.xml";

        public List<Task> TaskList { get; } = new List<Task>();

        /// <summary>
        /// Never returns null. A missing file, a failed read or any exception from IoC or the path
        /// helpers leaves scheduler null, and the finally block replaces it with a fresh empty
        /// Scheduler.
        /// </summary>
        public static Scheduler Load()
        {
            Scheduler scheduler = null;
            try
            {
                var filename = System.IO.Path.Combine(IoC.Get<DalroVio.Interfaces.IApplicationInfo>().AppDataDirectory, DalroVio.IO.Path.EnsureFileName(FILENAME, FILENAME));
                if (System.IO.File.Exists(filename))
                    scheduler = Serializer<Scheduler>.LoadXml(filename);
            }
            catch { }
            finally { if (scheduler == null) scheduler = new Scheduler(); }
            return scheduler;
        }

        /// <summary>
        /// An incoming task replaces the first stored task with the same UniqueId and is appended
        /// at the end. A task in None mode is not re-added, so sending one deletes the stored
        /// entry. Example: stored [A daily, B weekly] merged with incoming [A none, C daily] gives
        /// [B, C].
        /// </summary>
        public void MergeTaskList(List<Task> taskList)
        {
            foreach (var newTask in taskList)
            {
                // remove old task
                var todel = TaskList.FirstOrDefault(t => t.UniqueId == newTask.UniqueId);
                if (todel != null) TaskList.Remove(todel);

                // if new task is NONE do not insert it
                if (newTask.GetMode() != TaskMode.None)
                    TaskList.Add(newTask);
            }
        }

        public void Save()
        {
            var filename = System.IO.Path.Combine(IoC.Get<DalroVio.Interfaces.IApplicationInfo>().AppDataDirectory, DalroVio.IO.Path.EnsureFileName(FILENAME, FILENAME));
            Serializer<Scheduler>.SaveXml(this, filename);
        }
    }
}
