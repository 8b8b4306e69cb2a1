/*
 * Holds an ordered, bindable list of menu items under one identifier and exposes that list as the
 * menu's children through both the untyped and the typed parent interfaces.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Caliburn.Micro;
using DalroVio.Audio.Common.Localization;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using Armonia.UI.Menu;

namespace Armonia.UI.ViewModels.Menu
{
    /// <summary>
    /// Represents a menu.
    /// </summary>
    public class Menu : LocalizableChild, IMenu
    {
        /// <summary>
        /// Instance a <see cref="Menu"/>.
        /// </summary>
        /// <param name="guid">Guid instance</param>
        public Menu(Guid? guid = null)
        {
            // A null guid gets a freshly generated identifier, so each menu built without one has
            // its own id.
            Guid = guid ?? Guid.NewGuid();

            Items = new BindableCollection<IMenuItem>();
            this.SyncParent(Items);
        }

        /// <summary>
        /// The menu items.
        /// </summary>
        public BindableCollection<IMenuItem> Items { get; private set; }

        /// <summary>
        /// The menu unique identifier.
        /// </summary>
        public Guid Guid { get; private set; }

        /// <summary>
        /// Both GetChildren versions walk the live Items collection lazily, so callers see the
        /// items present at enumeration time; adding or removing items while enumerating makes the
        /// collection throw.
        /// </summary>
        IEnumerable IParent.GetChildren()
        {
            foreach (var item in Items)
                yield return item;
        }

        IEnumerable<IMenuItem> IParent<IMenuItem>.GetChildren()
        {
            foreach (var item in Items)
                yield return item;
        }
    }
}
