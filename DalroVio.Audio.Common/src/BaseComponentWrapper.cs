/*
 * Base for wrappers of indexed components. It keeps a zero-based index, a visibility flag and a
 * description, and the flag and description raise change notifications. Derived classes supply the
 * snapshot logic by overriding the three protected hooks. The public store, restore and
 * change-check methods guard those hooks with a single stored flag. A snapshot is taken once and
 * kept until it is restored, invalidated or overwritten by a forced store. Restoring and checking
 * for changes do nothing while no snapshot is held.
 */
using DalroVio.BaseImplementations;
using DalroVio.Entities;

namespace DalroVio.Audio.Common
{
    public abstract class BaseComponentWrapper : DisposablePropertyChangedBase
    {
        private string m_description;
        private bool m_steteStored;
        private bool m_isVisible;

        /// <summary>
        /// Fixed at construction. RealGlobalIndex and DisplayIndex start equal to it but can be
        /// reassigned separately.
        /// </summary>
        public int GlobalIndex { get; private set; }

        public int DisplayIndex { get; set; }

        public int RealGlobalIndex { get; set; } 

        public bool IsVisible
        {
            get
            {
                return m_isVisible;
            }
            set
            {
                if (m_isVisible == value)
                {
                    return;
                }
                m_isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        public int Size { get; private set; }

        /// <summary>
        /// One-based form for users, e.g. a GlobalIndex of 0 gives 1.
        /// </summary>
        public int GlobalIndexForUser { get { return GlobalIndex + 1; } }

        public string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                if (m_description == value)
                {
                    return;
                }
                m_description = value;
                OnPropertyChanged("Description");
            }
        }

        protected BaseComponentWrapper(int globalIndex, bool isVisible, int size)
        {
            GlobalIndex = globalIndex;
            // Assigned through the property so the equality check runs. Passing true raises a
            // change notification from the constructor; passing false does not, because the field
            // already holds false.
            IsVisible = isVisible;
            Size = size;
            // The default description is the one-based index as text, so a globalIndex of 4 yields
            // "5".
            Description = GlobalIndexForUser.ToString();
            RealGlobalIndex = globalIndex;
            DisplayIndex = globalIndex;
        }

        protected BaseComponentWrapper(int globalIndex) : this(globalIndex, true, 1)
        {
        }

        protected virtual bool InternalChangedFromStored()
        {
            return false;
        }

        protected virtual void InternalRestoreComponentSate()
        {
        }

        protected virtual void InternalStoreComponentSate()
        {
        }

        public bool ChangedFromStored()
        {
            // Without a stored snapshot this returns false and the hook is never called.
            return m_steteStored && InternalChangedFromStored();
        }

        public void InvalidateStoredComponentState()
        {
            m_steteStored = false;
        }

        public void RestoreComponentState(bool keepStored = false)
        {
            // Restores only when a snapshot exists. With keepStored true the flag stays set, so
            // the same snapshot can be restored again; otherwise the flag is cleared after one
            // restore.
            if (!m_steteStored)
            {
                return;
            }
            InternalRestoreComponentSate();
            m_steteStored = keepStored;
        }

        public void StoreComponentState(bool forceStore = false)
        {
            // A second store without forceStore is ignored. The first snapshot survives repeated
            // calls until it is restored without keepStored, invalidated, or overwritten with
            // forceStore.
            if (m_steteStored && !forceStore)
            {
                return;
            }
            InternalStoreComponentSate();
            m_steteStored = true;
        }
    }
}
