/*
 * Folder node of the cloud project tree. It holds child folders and projects in a thread-safe
 * observable collection, exposed read-only both for binding and for locked enumeration. Several
 * members work recursively over the whole subtree: the last-modified time, the offline flag, the
 * current-project check, lookup by ID, typed enumeration and version removal. AddItem and
 * RemoveItem keep each child's Parent in step with the collection, and Load rebuilds a whole
 * subtree from FolderJson. Change notifications can be paused around bulk changes and resumed with
 * a refresh.
 */
using DalroVio.MVVM.Windows.Collections;
using System.Collections.Generic;
using System;
using DalroVio.Collections.Threading;
using System.Linq;
using DalroVio.WebSDK.CloudProjects;
using DalroVio.Extensions;
using DalroVio.Audio.Windows.CloudProjects.Models.Serializable;

namespace DalroVio.Audio.Windows.CloudProjects.Models
{
    public class Folder : BaseItem
    {
        private readonly ThreadSafeObservableCollection<BaseItem> m_items;
        /// <summary>
        /// The value is derived from the children: the latest LastModifiedDateTime among them, read
        /// under the collection's read lock. An empty folder returns its Creation time instead.
        /// Subfolders compute their value the same way, so an empty subfolder counts with its
        /// Creation time.
        /// </summary>
        public override DateTime LastModifiedDateTime
        {
            get
            {
                using (var xToken = m_items.Lock.CreateReadToken())
                {
                    xToken.Acquire();
                    return m_items.Count == 0 ? Creation : m_items.Max(i => i.LastModifiedDateTime);
                }
            }
            set
            {
                throw new InvalidOperationException("You cannot set last modified date for folder item");
            }
        }
        public IReadOnlyBindableCollection<BaseItem> ItemsBindable
        {
            get;
        }
        public IThreadSafeReadOnlyCollection<BaseItem> Items
        {
            get;
        }
        /// <summary>
        /// True when any project anywhere below this folder is offline. Assigning throws.
        /// </summary>
        public override bool IsOffline
        {
            get
            {
                return GetAll<Project>().FirstOrDefault(p => p.IsOffline) != null;
            }
            internal set
            {
                throw new InvalidOperationException("Cannot set IsOffline to folder");
            }
        }
        public bool IsSharedTree
        {
            get; set;
        }
        private bool m_isVisualExpanded;
        public bool IsVisualExpanded
        {
            get
            {
                return m_isVisualExpanded;
            }
            set
            {
                if (m_isVisualExpanded == value)
                    return;
                m_isVisualExpanded = value;
                OnPropertyChanged("IsVisualExpanded");
            }
        }
        /// <summary>
        /// Searches the whole subtree, checking this folder's own projects before descending into
        /// subfolders.
        /// </summary>
        public bool HasCurrentProjectInside
        {
            get
            {
                if (ItemsBindable.OfType<Project>().Any(x => x.IsCurrentlyOpened))
                    return true;
                return ItemsBindable.OfType<Folder>().Any(x => x.HasCurrentProjectInside);
            }
        }

        public Folder(Folder parent) : base(parent)
        {
            m_items = new ThreadSafeObservableCollection<BaseItem>();
            ItemsBindable = m_items.AsReadOnlyBindable();
            Items = m_items.AsReadOnly();
        }
        public Folder(Folder parent, global::DalroVio.WebSDK.CloudProjects.Models.Folder webFolder)
            : this(parent)
        {
            SetName(webFolder.Name, false);
            IsSharedTree = webFolder.IsSharedTree;
            IsDeleted = webFolder.IsDeleted;
            Creation = webFolder.Creation;
            ID = webFolder.Id;
        }

        /// <summary>
        /// Parent is set before the add, so anything reacting to the collection change already sees
        /// the item attached.
        /// </summary>
        internal void AddItem(BaseItem newItem)
        {
            newItem.Parent = this;
            m_items.Add(newItem);
        }

        internal void RemoveItem(BaseItem item)
        {
            item.Parent = null;
            m_items.Remove(item);
        }

        /// <summary>
        /// A folder with an empty ID is renamed locally only, with no cloud call. Otherwise the
        /// edit is sent with the parent's ID, and a non-null reply counts as success. A false
        /// result makes BaseItem restore the old name.
        /// </summary>
        protected internal override async System.Threading.Tasks.Task<bool> UpdateCloudName(string oldName, string newName)
        {
            if (ID == Guid.Empty)
                return true;
            return (await CloudProjectsClient.Istance.EditFolder(ID, newName, Parent.ID)) != null;
        }

        /// <summary>
        /// Drops only the direct children of this folder.
        /// </summary>
        public virtual void ClearAll()
        {
            m_items.Clear();
        }

        /// <summary>
        /// Children are serialized recursively. LastModifiedDateTime here is the value derived by
        /// the getter.
        /// </summary>
        public override BaseItemJson ToSerializableObject()
        {
            var json = new FolderJson
            {
                ID = ID,
                Creation = Creation,
                IsDeleted = IsDeleted,
                Name = Name,
                LastModifiedDateTime = LastModifiedDateTime,
                Items = Items.Select(i => i.ToSerializableObject()).ToList()
            };
            return json;
        }

        /// <summary>
        /// Any source other than FolderJson throws. The name is set without a cloud rename. Each
        /// child entry becomes a Folder or a Project, loaded recursively with this folder as
        /// parent, and entries of any other type are skipped.
        /// </summary>
        public override void Load(BaseItemJson source, Folder parent)
        {
            var folderSrc = source as FolderJson;
            if (!(source is FolderJson))
                throw new InvalidOperationException("Only folder can be deserialized as folder");
            ID = source.ID;
            Creation = source.Creation;
            IsDeleted = source.IsDeleted;
            SetName(source.Name, false);
            Parent = parent;
            foreach (var item in folderSrc.Items)
            {
                var folderSubSrc = item as FolderJson;
                if (folderSubSrc != null)
                {
                    var subFolder = new Folder(this);
                    subFolder.Load(folderSubSrc, this);
                    m_items.Add(subFolder);
                }
                var projectSubSrc = item as ProjectJson;
                if (projectSubSrc != null)
                {
                    var subProject = new Project(this);
                    subProject.Load(projectSubSrc, this);
                    m_items.Add(subProject);
                }
            }
        }

        public BaseItem Find(Guid id)
        {
            return Find<BaseItem>(id);
        }

        /// <summary>
        /// Searches depth-first in item order. Each item is tested against T and the ID before its
        /// own subtree is searched, so the first match wins and a folder can itself be returned.
        /// Returns null when nothing matches.
        /// </summary>
        public T Find<T>(Guid id) where T : BaseItem
        {
            foreach (var item in Items)
            {
                T tItem = item as T;
                if (tItem != null)
                {
                    if (tItem.ID == id)
                        return tItem;
                }
                var subFolder = item as Folder;
                if (subFolder != null)
                {
                    var foundInSubFolder = subFolder.Find<T>(id);
                    if (foundInSubFolder != null)
                        return foundInSubFolder;
                }
            }
            return null;
        }

        /// <summary>
        /// Lazy pre-order walk: a matching item is yielded before the contents of that item, if it
        /// is a folder.
        /// </summary>
        public IEnumerable<T> GetAll<T>() where T : BaseItem
        {
            foreach (var item in Items)
            {
                T tItem = item as T;
                if (tItem != null)
                {
                    yield return tItem;
                }
                var subFolder = item as Folder;
                if (subFolder != null)
                {
                    foreach (T subFolderItem in subFolder.GetAll<T>())
                    {
                        yield return subFolderItem;
                    }
                }
            }
        }

        /// <summary>
        /// Loops over copied lists, so removing from m_items inside the loop does not break the
        /// enumeration. A project left with no versions is dropped from the folder, and then every
        /// subfolder is processed the same way.
        /// </summary>
        public void RemoveProjectVersion(Guid projectVersionId)
        {
            foreach (var p in Items.OfType<Project>().ToList())
            {
                p.Versions.RemoveAll(v => v.ID == projectVersionId);
                if (p.Versions.Count == 0)
                {
                    m_items.Remove(p);
                }
            }
            foreach (var f in Items.OfType<Folder>().ToList())
            {
                f.RemoveProjectVersion(projectVersionId);
            }
        }

        /// <summary>
        /// Call this before bulk changes and ResumeItemsNotification afterwards. Refresh lets bound
        /// views catch up on the changes made while notifications were off.
        /// </summary>
        internal void PauseItemsNotification()
        {
            m_items.IsNotifying = false;
        }
        internal void ResumeItemsNotification()
        {
            m_items.IsNotifying = true;
            m_items.Refresh();
        }
    }
}
