/*
 * A leaf node of the finder's model tree, of the kind that EnumerateModelDetails yields.
 */
using Caliburn.Micro;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Globalization;
using DalroVio.Collections;
using System.Windows;
using DalroVio.Graphics;
using DalroVio.Collections.Threading;
using DalroVio.Audio.Entities;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;

namespace Armonia.UI.OfflineObjectsFinder
{
    public interface IModelDetail : IModelComponent
    {
        /// <summary>
        /// Reports whether this leaf matches the given filter text.
        /// </summary>
        bool FilterMatch(string filter);
    }
}
