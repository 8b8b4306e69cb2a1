using DalroVio.MVVM.Windows;
using System;
using Armonia.UI.Options;

namespace Armonia.UI.ViewModels.Options
{
    /// <summary>
    /// A single option entry of the options pane. Its parent must be an IOptionItemGroup.
    /// </summary>
    public class OptionItem : LocalizableChild, IOptionItem
    {
        public OptionItem(Guid? guid = null)
        {
            Guid = guid ?? Guid.NewGuid();
        }

        public new IOptionItemGroup Parent
        {
            get { return (IOptionItemGroup)GetParent(); }
            set { SetParent(value); }
        }

        public Guid Guid { get; private set; }

        /// <summary>
        /// Null detaches the item. A parent that is not an IOptionItemGroup throws
        /// InvalidOperationException.
        /// </summary>
        protected override bool SetParent(object value)
        {
            if (value != null && !(value is IOptionItemGroup))
            {
                throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1}", GetType(), typeof(IOptionItemGroup)));
            }

            return base.SetParent(value);
        }

        private IComparable m_Priority;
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

        /// <summary>
        /// Hook: stores the edited value into the settings it stands for. Subclasses override it.
        /// </summary>
        public virtual void ApplyOption() { /* Nothing to store here */ }

        /// <summary>
        /// Hook: reloads the stored value into the item when the options pane opens. Subclasses override it.
        /// </summary>
        public virtual void ReadOption() { /* Nothing to read here */ }
    }
}
