/*
 * Abstract base for the items of the cloud project tree, which are folders and projects. It holds
 * the data both share and a rename that is pushed to the cloud and undone if the push fails.
 * Setting Name starts the cloud update in the background. Subclasses supply UpdateCloudName and
 * the conversion to and from the JSON models.
 */
using DalroVio.BaseImplementations;
using DalroVio.Audio.Windows.CloudProjects.Models.Serializable;
using System;
using System.Threading.Tasks;

namespace DalroVio.Audio.Windows.CloudProjects.Models
{
    public abstract class BaseItem : ChildBase<Folder>
    {
        private string m_name;
        public Guid ID
        {
            get;
            set;
        }
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                SetName(value, true);
            }
        }
        public DateTime Creation
        {
            get;
            set;
        }
        public virtual DateTime LastModifiedDateTime
        {
            get;
            set;
        }
        public bool IsDeleted
        {
            get;
            set;
        }
        public virtual bool IsOffline
        {
            get;
            internal set;
        }
        public virtual bool CanBeMoved
        {
            get { return true; }
        }
        public virtual bool AcceptMoveIn
        {
            get { return true; }
        }

        private bool m_isDragTarget;
        /// <summary>
        /// Raises a change notification only when the value actually changes.
        /// </summary>
        public bool IsDragTarget
        {
            get { return m_isDragTarget; }
            set
            {
                if (m_isDragTarget == value)
                    return;
                m_isDragTarget = value;
                OnPropertyChanged("IsDragTarget");
            }
        }

        protected BaseItem(Folder parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// Blank names, and names equal to the current one, are ignored. When updateCloudInfo is
        /// true, UpdateCloudName runs on a separate task. If it returns false or throws, the old
        /// name is restored with updateCloudInfo false, so the restore never calls the cloud again.
        /// If the old name was null or blank, the restore is ignored and the new name stays.
        /// </summary>
        protected internal void SetName(string newName, bool updateCloudInfo)
        {
            if (m_name == newName || String.IsNullOrWhiteSpace(newName))
                return;
            var oldName = m_name;
            m_name = newName;
            OnPropertyChanged("Name");
            if (updateCloudInfo)
            {
                Task.Factory.StartNew(async () =>
                {
                    bool oldNameSet;
                    try
                    {
                        oldNameSet = await UpdateCloudName(oldName, newName);
                    }
                    catch (Exception)
                    {
                        oldNameSet = false;
                    }
                    if (!oldNameSet)
                        SetName(oldName, false);
                });
            }
        }

        /// <summary>
        /// The base implementation reports failure, so a type that does not override it gets its
        /// old name back after a Name assignment.
        /// </summary>
        protected internal virtual async Task<bool> UpdateCloudName(string oldName, string newName)
        {
            return await Task.FromResult(false);
        }

        public abstract BaseItemJson ToSerializableObject();

        public abstract void Load(BaseItemJson source, Folder parent);
    }
}
