/*
 * Re-exports the UI base group entity view model through MEF and adds no members.
 */
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Models.Groups
{
    [Export]
    public class BaseGroupEntityViewModel : Groups.UI.ViewModels.BaseGroupEntityViewModel
    {
    }
}
