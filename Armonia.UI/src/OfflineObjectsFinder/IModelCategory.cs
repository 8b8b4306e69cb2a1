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
    /// A tree node of the offline finder that holds children. Details are the leaves, and
    /// EnumerateModelDetails walks through categories.
    /// </summary>
    public interface IModelCategory : IModelComponent
    {
        /// <summary>
        /// Gets the children of this category
        /// </summary>
        IThreadSafeReadOnlyObservableList<IModelComponent> Children { get; }

        /// <summary>
        /// Adds a child to this category
        /// </summary>
        /// <param name="component">The component to add</param>
        /// <returns>Returns a bool rappresenting if the child was added or not</returns>
        /// <exception cref="InvalidOperationException">Thrown if the child was not added as expected</exception>
        bool AddChild(IModelComponent component);

        /// <summary>
        /// Removes a child from this category
        /// </summary>
        /// <param name="component">The component to remove</param>
        /// <returns>Returns a bool rappresenting if the child was removed or not</returns>
        /// <exception cref="InvalidOperationException">Thrown if the child was not removed as expected</exception>
        bool RemoveChild(IModelComponent component);
    }
}
