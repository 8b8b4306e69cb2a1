using Caliburn.Micro;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Globalization;
using DalroVio.Collections;
using System;
using System.Linq;
using System.Windows;
using DalroVio.Graphics;
using DalroVio.Collections.Threading;
using DalroVio.Audio.Entities;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;

namespace Armonia.UI.OfflineObjectsFinder
{
    /// <summary>
    /// Base tree node of the offline finder model. It is comparable so siblings can be sorted, and
    /// a node with a null Parent is a root.
    /// </summary>
    public interface IModelComponent : IComparable<IModelComponent>
    {
        /// <summary>
        /// Gets the parent of this tree node item. Component without a parent are considered tree roots
        /// </summary>
        IModelComponent Parent { get; }

        /// <summary>
        /// Gets the name of this tree node item
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Sets this item's parent
        /// </summary>
        /// <param name="parent">The tree node item to set as parent</param>
        /// <returns>A bool value indicating if the parent was set</returns>
        bool SetParent(IModelComponent parent);

        /// <summary>
        /// A flag property that a filter can use to hide an item from polluting its results
        /// </summary>
        bool HiddenByFilter { get; set; }
    }
}
