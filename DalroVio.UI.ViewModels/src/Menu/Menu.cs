/*
 * Top-level menu view model that holds a bindable list of menu items and is identified by a Guid.
 * It returns those items as its children through Caliburn's generic and non-generic parent
 * interfaces.
 */
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.UI.Menu;
using Caliburn.Micro;
using System;
using System.Collections.Generic;

namespace DalroVio.UI.ViewModels.Menu
{
    /// <summary>
    /// Defines a menu.
    /// </summary>
    public class Menu : LocalizableChild, IMenu
    {
        #region - Properties -

        public BindableCollection<IMenuItem> Items { get; private set; }

        #endregion

        #region - IUnique -

        public Guid Guid { get; private set; }

        #endregion

        #region - Constructors -

        public Menu(System.Guid? guid = null)
        {
            // A Guid supplied by the caller gives a stable identity; otherwise each instance gets
            // a new one.
            Guid = guid ?? System.Guid.NewGuid();
            Items = new BindableCollection<IMenuItem>();

            // Synchronize the items' parent.
            this.SyncParent(Items);
        }

        #endregion

        #region IParent implementation

        /// <summary>
        /// Both GetChildren versions read Items lazily, so they see the collection as it is when
        /// enumeration runs, not when the method is called.
        /// </summary>
        IEnumerable<IMenuItem> IParent<IMenuItem>.GetChildren()
        {
            foreach (var item in Items)
            {
                yield return item;
            }

            yield break;
        }

        System.Collections.IEnumerable IParent.GetChildren()
        {
            foreach (var item in Items)
            {
                yield return item;
            }

            yield break;
        }

        #endregion
    }
}
