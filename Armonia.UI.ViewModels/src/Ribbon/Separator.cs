/*
 * Represents a divider placed among ribbon items. It has an identity, a priority for ordering, and
 * a parent that must be a ribbon group, an item container or null. Display name, description,
 * image and size hint are exposed only through explicit interface members that return fixed empty
 * values and ignore writes.
 */
using System;
using Armonia.UI.Ribbon;
using Caliburn.Micro;
using DalroVio.MVVM;
using DalroVio.MVVM.Interfaces;

namespace Armonia.UI.ViewModels.Ribbon
{
    public class Separator : PropertyChangedBase, ISeparator
    {
        private object m_Parent;
        private IComparable m_Priority;

        #region PROPERTIES

        public IComparable Priority
        {
            get { return m_Priority; }
            set
            {
                if (m_Priority != value)
                {
                    m_Priority = value;
                    NotifyOfPropertyChange(() => Priority);
                }
            }
        }

        #region IUnique

        public Guid Guid { get; private set; }

        #endregion

        #region IChild

        public object Parent { get { return GetParent(); } set { SetParent(value); } }

        protected object GetParent()
        {
            return m_Parent;
        }

        protected virtual bool SetParent(object value)
        {
            // A disallowed parent throws before the field is touched, so the previous parent stays
            // in place; null is accepted to detach.
            if (value != null && !(value is IRibbonItemContainer) && !(value is IRibbonGroup))
                throw new InvalidOperationException(String.Format("The parent of a {0} can only be a {1} or {2}", GetType(), typeof(IRibbonGroup), typeof(IRibbonItemContainer)));

            // Returns true and raises the Parent notification only when the reference actually
            // changes; setting the same parent again does nothing and returns false.
            if (m_Parent != value)
            {
                m_Parent = value;
                NotifyOfPropertyChange(() => Parent);
                return true;
            }

            return false;
        }

        #endregion

        #region IHaveDisplayName

        string IHaveDisplayName.DisplayName
        {
            get { return string.Empty; }
            set { }
        }

        #endregion

        #region IHaveDescription

        string IHaveDescription.Description
        {
            get { return string.Empty; }
            set { }
        }

        #endregion

        #region IHaveImageResource

        Uri IHaveImageResource.ImageUri
        {
            get { return null; }
            set { }
        }

        #endregion

        #region IHaveImageSizeHint

        SizeHint IHaveImageSizeHint.ImageSizeHint
        {
            get { return default(SizeHint); }
            set { }
        }

        #endregion

        #endregion

        #region CONSTRUCTOR

        public Separator(Guid? guid = null)
        {
            // Without a guid argument each separator gets a new random Guid, so two separators
            // differ unless the same Guid is passed in.
            Guid = guid ?? Guid.NewGuid();
        }

        #endregion
    }
}
