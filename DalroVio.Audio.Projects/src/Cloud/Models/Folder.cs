/*
 * Models a folder in the cloud project tree. It keeps child folders and projects in a thread-safe
 * observable collection, exposed read-only through Items, and works out its last-modified time and
 * offline state from those children. AddItem and RemoveItem keep each child's Parent in step.
 * Find, GetAll and RemoveProjectVersion walk the tree recursively. A folder is built either from a
 * web SDK folder or from FolderJson through Load, and ToSerializableObject returns the matching
 * JSON tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.Utilities;
using DalroVio.WebSDK.CloudProjects;
using DalroVio.WebSDK.CloudProjects.Models;

using Project = DalroVio.Audio.Projects.Cloud.Models.Project;
using CloudModelsFolder = DalroVio.WebSDK.CloudProjects.Models.Folder;

namespace DalroVio.Audio.Projects.Cloud.Models
{
    public class Folder : BaseItem
    {
        #region [Private fields]

        private readonly ThreadSafeObservableCollection<BaseItem> m_items;
        private bool m_isVisualExpanded;

        #endregion

        #region [Public properties]

        public override DateTime LastModifiedDateTime
        {
            get
            {
                // The count and the maximum are read under one read lock, so they come from the
                // same state of the collection.
                using (var readToken = m_items.Lock.CreateReadToken())
                {
                    readToken.Acquire();

                    // An empty folder reports its own Creation. Otherwise it reports the latest
                    // child value, and a child folder computes its own value the same way, so the
                    // result is the newest item anywhere below. For example, children at 10:00 and
                    // 12:00 give 12:00.
                    return m_items.Count == 0
                        ? Creation
                        : m_items.Max(i => i.LastModifiedDateTime);
                }
            }
            // Always computed, so loaders and constructors never assign it.
            set => throw new InvalidOperationException("You cannot set last modified date for folder item");
        }

        public IThreadSafeReadOnlyObservableList<BaseItem> Items { get; }

        public override bool IsOffline
        {
            // True when any project anywhere in the subtree is offline.
            get => GetAll<Models.Project>().FirstOrDefault(p => p.IsOffline) != null;

            internal set => throw new InvalidOperationException("Cannot set IsOffline to folder");
        }

        public bool IsSharedTree { get; set; }

        public bool IsVisualExpanded
        {
            get => m_isVisualExpanded;
            set
            {
                if (m_isVisualExpanded == value)
                {
                    return;
                }

                m_isVisualExpanded = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region [Constructor]
        public Folder(Folder parent) : base(parent)
        {
            m_items = new ThreadSafeObservableCollection<BaseItem>();
            // Outside code sees only this read-only view; changes go through the internal methods.
            Items = m_items.AsReadOnly();
        }

        public Folder(Folder parent, CloudModelsFolder webFolder) : this(parent)
        {
            // Uses false so that building from cloud data sends no rename back to the cloud.
            SetName(webFolder.Name, false);

            IsSharedTree = webFolder.IsSharedTree;
            IsDeleted = webFolder.IsDeleted;
            Creation = webFolder.Creation;

            ID = webFolder.Id;
        }

        #endregion

        #region [Pubilc Methods]

        internal void AddItem(BaseItem newItem)
        {
            // The parent is set before the add, so observers of the collection see the child
            // already attached.
            newItem.Parent = this;
            m_items.Add(newItem);
        }

        internal void RemoveItem(BaseItem item)
        {
            item.Parent = null;
            m_items.Remove(item);
        }

        public virtual void ClearAll()
        {
            m_items.Clear();
        }
        /// <summary>
        /// Confirms a rename made through Name; a true result keeps the new name.
        /// </summary>
        protected internal override async Task<bool> UpdateCloudName(string oldName, string newName)
        {
            // RootFolder has an empty ID and no cloud counterpart, so its rename succeeds locally.
            if (ID == Guid.Empty)
            {
                //It's the root folder
                return true;
            }

            // Sends the new name together with the parent's ID; a non-null reply counts as
            // success. For a folder directly under the root, the parent ID is Guid.Empty.
            return (await CloudProjectsClient.Istance.EditFolder(ID, newName, Parent.ID)) != null;
        }

        public override Serializable.BaseItemJson ToSerializableObject() => new Serializable.FolderJson()
        {
            ID = ID,
            Creation = Creation,
            IsDeleted = IsDeleted,
            Name = Name,
            LastModifiedDateTime = LastModifiedDateTime,
            Items = Items.Select(i => i.ToSerializableObject()).ToList()
        };

        public override void Load(Serializable.BaseItemJson source, Folder parent)
        {
            // Only FolderJson is accepted; any other entry throws InvalidOperationException.
            if (!(source is Serializable.FolderJson folderJson))
            {
                throw new InvalidOperationException("Only folder can be deserialized as folder");
            }

            ID = source.ID;
            Creation = source.Creation;
            IsDeleted = source.IsDeleted;
            SetName(source.Name, false);

            Parent = parent;

            // Children are appended to any existing items, which are not cleared first. Entries
            // that are neither folder nor project JSON are skipped, and nested folders load
            // recursively.
            foreach (var item in folderJson.Items)
            {
                if (item is Serializable.FolderJson json)
                {
                    var folder = new Folder(this);
                    folder.Load(json, this);
                    m_items.Add(folder);
                }

                if (item is Serializable.ProjectJson projectJson)
                {
                    var project = new Models.Project(this);
                    project.Load(projectJson, this);
                    m_items.Add(project);
                }
            }
        }

        public BaseItem Find(Guid id) => Find<BaseItem>(id);

        /// <summary>
        /// Depth-first: each child is tested before its subtree is searched, and the first match is
        /// returned. Returns null when nothing matches, and this folder itself is never tested.
        /// </summary>
        public T Find<T>(Guid id) where T : BaseItem
        {
            foreach (var item in Items)
            {
                if (item is T typedItem && typedItem.ID == id)
                {
                    return typedItem;
                }

                if (item is Folder folder)
                {
                    var searchIn = folder.Find<T>(id);

                    if (searchIn != null)
                    {
                        return searchIn;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Lazy pre-order walk: each matching child is yielded, then the matches inside it if it is
        /// a folder.
        /// </summary>
        public IEnumerable<T> GetAll<T>() where T : BaseItem
        {
            foreach (var item in Items)
            {
                if (item is T correctItem)
                {
                    yield return correctItem;
                }


                if (item is Folder folder)
                {
                    foreach (var innerItem in folder.GetAll<T>())
                    {
                        yield return innerItem;
                    }
                }
            }
        }

        public void RemoveProjectVersion(Guid projectVersionId)
        {
            // Works on a snapshot, because projects may be removed from m_items during the loop.
            foreach (var project in Items.OfType<Project>().ToList())
            {
                project.Versions.RemoveAll(v => v.ID == projectVersionId);

                // A project left with no versions is removed from this folder.
                if (project.Versions.Count == 0)
                {
                    m_items.Remove(project);
                }
            }

            // Subfolders are handled after this folder's own projects, again over a snapshot.
            foreach (var folder in Items.OfType<Folder>().ToList())
            {
                folder.RemoveProjectVersion(projectVersionId);
            }
        }

        internal void PauseItemsNotification()
        {
            m_items.IsNotifying = false;
        }

        /// <summary>
        /// Pair this with PauseItemsNotification around bulk changes; notifications come back on
        /// here, and Refresh is then called on the collection.
        /// </summary>
        internal void ResumeItemsNotification()
        {
            m_items.IsNotifying = true;
            m_items.Refresh();
        }

        #endregion
    }
}
