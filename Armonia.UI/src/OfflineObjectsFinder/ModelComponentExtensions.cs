using Caliburn.Micro;
using P = DalroVio;
using DalroVio.Audio.Entities;
using DalroVio.Collections;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Globalization;
using DalroVio.Graphics;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using DalroVio.Collections.Threading;

namespace Armonia.UI.OfflineObjectsFinder
{
    /// <summary>
    /// Tree helpers for the offline finder model.
    /// </summary>
    public static class ModelComponentExtensions
    {
        /// <summary>
        /// Enumerates and yields the model details in this obj recursively
        /// </summary>
        public static IEnumerable<IModelDetail> EnumerateModelDetails(this IEnumerable<IModelComponent> container)
        {
            // Depth-first, lazy traversal. Details come out in container order, and a category's
            // nested details are yielded in place of that category. The enumeration is deferred,
            // so changes to the tree during iteration affect the results. An empty container
            // yields nothing.
            foreach (var obj in container)
            {
                //Checks if the eumerated obj is a detail and yields it
                if (obj is IModelDetail detail)
                {
                    // A node that is both a detail and a category is yielded itself and then
                    // recursed into as well.
                    yield return detail;
                }

                //Checks if the eumerated obj is a category and goes in recursion for that category children
                if (obj is IModelCategory cat)
                {
                    // Recursion depth equals the tree depth. A cycle among parents and children
                    // would never terminate.
                    foreach (var nestedObj in EnumerateModelDetails(cat.Children))
                        yield return nestedObj;
                }
            }
        }
    }
}
