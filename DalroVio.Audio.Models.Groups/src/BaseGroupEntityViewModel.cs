/*
 * Exports the view-model base through MEF without adding any behavior.
 */
namespace DalroVio.Audio.Models.Groups;

[System.ComponentModel.Composition.ExportAttribute()]
public class BaseGroupEntityViewModel : ViewModels.BaseGroupEntityViewModel
{
    public BaseGroupEntityViewModel()
        : base()
    {
    }
}
