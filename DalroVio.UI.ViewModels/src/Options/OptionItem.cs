/*
 * Option entry that can only sit under an IOptionItemGroup. It is identified by a Guid (the one
 * given or a new one) and ordered by a Priority that raises change notification.
 */
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.UI.Options;
using System;
using DalroVio.MVVM.Interfaces;

namespace DalroVio.UI.ViewModels.Options
{
    public class OptionItem : LocalizableChild, IOptionItem
    {
        public OptionItem(Guid? guid = null) 
        {
            Guid = guid ?? Guid.NewGuid();
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public new IOptionItemGroup Parent
        {
            // SetParent admits only an IOptionItemGroup or null, so this cast sees one of those
            // two.
            get { return (IOptionItemGroup)GetParent(); }
            set { SetParent(value); }
        }

        public Guid Guid { get; private set; }

        protected override bool SetParent(object value)
        {
            // Null passes so the item can be detached. Any other parent that is not a group throws
            // before the base class records it.
            if (value != null && !(value is IOptionItemGroup))
            {
                throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1}", GetType(), typeof(IOptionItemGroup)));
            }

            return base.SetParent(value);
        }

        private System.IComparable m_Priority;
        public System.IComparable Priority
        {
            get
            {
                return m_Priority;
            }
            set
            {
                // This is a reference comparison on IComparable: two separately boxed equal values
                // count as a change and notify.
                if (m_Priority != value)
                {
                    m_Priority = value;
                    NotifyOfPropertyChange(() => Priority);
                }
            }
        }
    }
}
