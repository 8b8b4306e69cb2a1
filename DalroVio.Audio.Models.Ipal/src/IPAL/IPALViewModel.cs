/*
 * Makes the shared IPAL view model available through MEF composition by subclassing it under the
 * same name without adding any members.
 */
using DalroVio.Audio.Models.Ipal.IPAL.ViewModels;
using System.ComponentModel.Composition;
using DalroVio.Audio.Models.Ipal.Resources;
using DalroVio.Controls;
using System.Windows;
using DalroVio.Controls.Converters;
using DalroVio.Audio.Models.Ipal.IPAL.Views;
using DalroVio.Audio.Models.Ipal.IPAL.ViewModels.EditorsViewModels;
using DalroVio.Audio.Models.Ipal.IPAL.ViewModels.ItemViewModels;
using DalroVio.Audio.Models.Ipal.IPAL.ViewModels.ModulesViewModels;


namespace DalroVio.Audio.Models.Ipal.IPAL
{
    /// <summary>
    /// With no contract given, MEF exports this under its own type, so imports of the base view
    /// model type don't match it.
    /// </summary>
    [Export]
    public class IPALViewModel : Models.Ipal.IPAL.ViewModels.IPALViewModel
    {
        /// <summary>
        /// MEF can create the part through this public parameterless constructor.
        /// </summary>
        public IPALViewModel()
        {
        }
    }
}
