using Caliburn.Micro;
using DalroVio.MVVM.Windows;
using System;
using System.Collections.Generic;
using Armonia.UI.Options;

namespace Armonia.UI.ViewModels.Options
{
    /// <summary>
    /// A named group of option items shown in the options pane. Its parent must be an IOptionsPane,
    /// and Items is the only source of its children.
    /// </summary>
    public class OptionItemGroup : LocalizableScreen, IOptionItemGroup
    {
        private Uri m_ImageResource;
        private IComparable m_Priority;

        /// <summary>
        /// Items starts empty and is never replaced, so bindings to it stay valid.
        /// </summary>
        public OptionItemGroup(Guid? guid = null)
        {
            Guid = guid ?? Guid.NewGuid();
            Items = new BindableCollection<IOptionItem>();
        }

        public BindableCollection<IOptionItem> Items { get; private set; }

        public Guid Guid { get; private set; }

        public bool IsDisabledOnLock { get; set; }

        public new IOptionsPane Parent
        {
            get { return (IOptionsPane)GetParent(); }
            set { SetParent(value); }
        }

        public Uri ImageUri
        {
            get { return m_ImageResource; }
            set
            {
                if (m_ImageResource != value)
                {
                    m_ImageResource = value;
                    NotifyOfPropertyChange(() => ImageUri);
                }
            }
        }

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

        IEnumerable<IOptionItem> IParent<IOptionItem>.GetChildren()
        {
            return Items;
        }

        System.Collections.IEnumerable IParent.GetChildren()
        {
            return Items;
        }

        /// <summary>
        /// Null detaches the group. A parent that is not an IOptionsPane throws
        /// InvalidOperationException.
        /// </summary>
        protected override bool SetParent(object value)
        {
            if (value != null && !(value is IOptionsPane))
            {
                throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1}", GetType(), typeof(IOptionsPane)));
            }

            return base.SetParent(value);
        }
    }
}
