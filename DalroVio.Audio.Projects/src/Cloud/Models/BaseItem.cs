/*
 * Abstract base for the entries of the cloud project tree, folders and projects, each with a
 * Folder parent. It holds identity and timestamps, a drag-target flag with change notification,
 * and a Name whose setter renames locally at once and then confirms the change through
 * UpdateCloudName in a background task. If that confirmation fails, the old name comes back.
 * Subclasses supply conversion to and from JSON through ToSerializableObject and Load.
 */
using System;
using System.Threading.Tasks;

using DalroVio.BaseImplementations;
using DalroVio.WebSDK.CloudProjects;

namespace DalroVio.Audio.Projects.Cloud.Models
{
    public abstract class BaseItem : ChildBase<Folder>
    {
        #region [Private members]

        private string m_name;
        private bool m_isDragTarget;

        #endregion

        #region [Public properties]

        public Guid ID { get; set; }

        public string Name
        {
            get => m_name;
            // Setting Name from outside always asks for a cloud update; constructors and loaders
            // call SetName with false instead.
            set => SetName(value, updateCloudInfo: true);
        }

        public DateTime Creation { get; set; }

        public virtual DateTime LastModifiedDateTime { get; set; }

        public bool IsDeleted { get; set; }

        public virtual bool IsOffline
        {
            get;
            internal set;
        }

        public virtual bool CanBeMoved => true;

        public virtual bool AcceptMoveIn => true;

        public bool IsDragTarget
        {
            get => m_isDragTarget;
            set
            {
                // Raises PropertyChanged only when the value actually changes.
                if (m_isDragTarget == value)
                {
                    return;
                }

                m_isDragTarget = value;
                OnPropertyChanged();
            }
        }

        protected BaseItem(Folder parent)
        {
            Parent = parent;
        }


        #endregion

        #region [Public Methods]
        /// <summary>
        /// Applies the new name and notifies first, so bindings update at once. The cloud call then
        /// runs in the background, and its result decides whether the name is kept.
        /// </summary>
        protected internal void SetName(string newName, bool updateCloudInfo)
        {
            // A repeated name, or a null, empty or blank one, is ignored without any notification
            // or cloud call.
            if (m_name == newName || string.IsNullOrWhiteSpace(newName))
            {
                return;
            }

            // Captured before overwriting, so the background task can roll back to it.
            var oldName = m_name;
            m_name = newName;
            OnPropertyChanged(nameof(Name));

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
                    // A false result and a thrown exception are handled alike. The rollback passes
                    // false, so it starts no second cloud call and cannot loop.
                    if (!oldNameSet)
                    {
                        //If the update fails, restore the old name
                        SetName(oldName, updateCloudInfo: false);
                    }
                });
            }
        }

        /// <summary>
        /// The base returns false, so in any subclass that does not override this a Name change is
        /// rolled back; Folder overrides it.
        /// </summary>
        protected internal virtual async Task<bool> UpdateCloudName(string oldName, string newName) => 
            await Task.FromResult(false);

        public abstract Serializable.BaseItemJson ToSerializableObject();

        public abstract void Load(Serializable.BaseItemJson source, Folder parent);
        #endregion
    }
}
