/*
 * Details tab for advanced groups; all behavior comes from the shared base.
 */
namespace DalroVio.Audio.Models.Groups.ViewModels
{
    public class AdvancedGroupDetailsViewModel : BaseGroupDetailsViewModel
    {

    }
}
