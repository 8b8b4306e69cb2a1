/*
 * Flattens a page folder tree into a single lazy sequence that holds both folders and their
 * contents.
 */
using System.Collections;
using System.Collections.Generic;
using DalroVio.Audio.Extensions.InstallationViews.Interfaces;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;

namespace DalroVio.Audio.Extensions.InstallationViews.Extensions
{
    public static class Pages
    {
        /// <summary>
        /// Pre-order, depth first: each folder is yielded before its contents. Items [A(x, y), z]
        /// give A, x, y, z. The sequence is non-generic, so callers cast its elements.
        /// </summary>
        public static IEnumerable GetDeepEnumerable<T>(this T current) where T : PagesFolder
        {
            foreach (ICanBeInFolder item in current.Items)
            {
                yield return item;

                if (item is PagesFolder folder)
                {
                    // The recursive call infers T as PagesFolder, so any nesting depth is walked.
                    foreach (object childItems in folder.GetDeepEnumerable())
                        yield return childItems;
                }
            }
        }
    }
}
