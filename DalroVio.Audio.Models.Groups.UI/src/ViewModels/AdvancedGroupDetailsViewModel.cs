/*
 * Declares a group details view model whose state and behaviour come from
 * BaseGroupDetailsViewModel, since it declares no members besides a public parameterless
 * constructor.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Models.Groups.UI.Views.Selectors;
using DalroVio.Entities.Grouping;
using DalroVio.Graphics;
using static DalroVio.Audio.Common.Extensions.IEntityExtensions;

namespace DalroVio.Audio.Models.Groups.UI.ViewModels
{
    /// <summary>
    /// Adds nothing to the base details view model.
    /// </summary>
    public class AdvancedGroupDetailsViewModel : BaseGroupDetailsViewModel
    {
        #region Public Constructors

        /// <summary>
        /// The empty body implicitly calls the base class's parameterless constructor, so creating
        /// this view model needs no arguments.
        /// </summary>
        public AdvancedGroupDetailsViewModel()
        {
        }

        #endregion Public Constructors
    }
}
