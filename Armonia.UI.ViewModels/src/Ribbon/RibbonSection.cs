/*
 * Models one ribbon section: a view model that holds an observable list of groups, exposes them as
 * its children, and accepts only an IRibbon or null as its parent. Its identity is a Guid fixed at
 * construction, and replacing Priority raises a property-change notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Armonia.UI.Ribbon;
using Caliburn.Micro;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;

namespace Armonia.UI.ViewModels.Ribbon
{
    public class RibbonSection : LocalizableChild, IRibbonSection
    {
        #region FIELDS

        private IComparable m_Priority;

        #endregion

        #region PROPERTIES

        public BindableCollection<IRibbonGroup> Groups { get; private set; }

        /// <summary>
        /// Hides the base Parent with a typed view. The cast cannot fail on a non-null parent
        /// because SetParent rejects anything that is not an IRibbon, and a null parent casts to
        /// null.
        /// </summary>
        public new IRibbon Parent
        {
            get { return (IRibbon)GetParent(); }
            set { SetParent(value); }
        }

        #region IUnique

        public Guid Guid { get; private set; }

        #endregion

        #region IHavePriority

        /// <seealso cref="IHavePriority"/>
        public IComparable Priority
        {
            get { return m_Priority; }
            set
            {
                // IComparable is an interface, so != compares references: two separately boxed
                // equal values still count as a change and notify.
                if (m_Priority != value)
                {
                    m_Priority = value;
                    NotifyOfPropertyChange(() => Priority);
                }
            }
        }

        #endregion

        #endregion

        #region CONSTRUCTOR

        public RibbonSection(Guid? guid = null)
        {
            Guid = guid ?? Guid.NewGuid();

            Groups = new BindableCollection<IRibbonGroup>();
            this.SyncParent(Groups);
        }

        #endregion

        #region IParent

        IEnumerable<IRibbonGroup> IParent<IRibbonGroup>.GetChildren()
        {
            foreach (var item in Groups)
                yield return item;
        }

        IEnumerable IParent.GetChildren()
        {
            return GetChildren();
        }

        /// <summary>
        /// Virtual so a derived section can change what the non-generic IParent view enumerates,
        /// while the generic view always walks Groups.
        /// </summary>
        protected virtual IEnumerable GetChildren()
        {
            foreach (var item in Groups)
                yield return item;
        }

        #endregion

        #region HELPERS

        protected override bool SetParent(object value)
        {
            if (value != null && !(value is IRibbon))
                throw new InvalidOperationException(String.Format("The parent of a {0} can only be a {1}", GetType(), typeof(IRibbon)));

            return base.SetParent(value);
        }

        #endregion
    }
}
