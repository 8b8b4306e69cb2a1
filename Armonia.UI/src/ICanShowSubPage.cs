using DalroVio.Audio.Entities;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using System.Linq;

namespace Armonia.UI
{
    /// <summary>
    /// Describes the interface implemented by that paged UserControl wich can open subpages
    /// </summary>
    public interface ICanShowSubPage
    {
        /// <summary>
        /// Shows the paged UserControl subpage
        /// </summary>
        /// <param name="subPage">The wanted subpage</param>
        /// <returns>A bool value indicating if the subpage is contained in this instance</returns>
        bool TryShowSubPage(SubPageCategory subPage);
    }

    /// <summary>
    /// Defines the subpage categories for speaker side process and line side process ModelEditors
    /// </summary>
    public enum SubPageCategory
    {
        /// <summary>
        /// The bracketed names are the panes that open each sub page. TryShowSubPage returns false
        /// when the instance has no such sub page.
        /// </summary>
        Scheme,         //Sub page created from [Define] or [Preview] pane
        Status,         //Sub page created from [Run] pane
        InputEqualizer, //Sub page from [Equalizer] settings pane
        PreOutputEqualizer, //Sub page from [Equalizer] settings pane
        OutputEqualizer, //Sub page from [Equalizer] settings pane
        Configuration,  //Sub page opened from an operator view widget
        // The group entity's tabs (DalroVio.Audio.Models.Groups.UI's BaseGroupEntityViewModel; values not given by the sources).
        Groups_Basic_Details,
        Groups_Advanced_Details,
        Groups_Advanced_Equalizer,
        Groups_Advanced_XOver,
        Groups_Advanced_Fir,
    }
}
