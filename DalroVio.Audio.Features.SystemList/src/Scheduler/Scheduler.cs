using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Interfaces;
using DalroVio.Serialization;

namespace DalroVio.Audio.Features.SystemList.Scheduler
{
    /// <summary>
    /// The scheduled power tasks of the system list, one per device, kept in an XML file in the
    /// application data directory.
    /// </summary>
    [Serializable]
    public class Scheduler
    {
        private const string FILENAME = "AudioSuiteEventScheduler.xml";

        private readonly List<Task> m_TaskList = new List<Task>();

        public List<Task> TaskList
        {
            get { return m_TaskList; }
        }

        private static string FilePath
        {
            get { return System.IO.Path.Combine(IoC.Get<IApplicationInfo>().AppDataDirectory, FILENAME); }
        }

        /// <summary>
        /// A missing or unreadable file gives an empty scheduler (overwritten by the next save).
        /// </summary>
        public static Scheduler Load()
        {
            Scheduler scheduler = null;
            try
            {
                var filename = FilePath;
                if (System.IO.File.Exists(filename))
                    scheduler = Serializer<Scheduler>.LoadXml(filename);
            }
            catch
            {
            }
            return scheduler ?? new Scheduler();
        }

        /// <summary>
        /// Each new task replaces the task of the same device; a task whose mode is None only removes it.
        /// </summary>
        public void MergeTaskList(List<Task> taskList)
        {
            foreach (var newTask in taskList)
            {
                var old = m_TaskList.FirstOrDefault(t => t.UniqueId == newTask.UniqueId);
                if (old != null)
                    m_TaskList.Remove(old);

                if (newTask.GetMode() != TaskMode.None)
                    m_TaskList.Add(newTask);
            }
        }

        public void Save()
        {
            Serializer<Scheduler>.SaveXml(this, FilePath);
        }
    }
}
