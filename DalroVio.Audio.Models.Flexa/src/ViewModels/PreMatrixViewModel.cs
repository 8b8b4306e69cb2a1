namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    //No additional view is required for this virtual matrix.
    public class PreMatrixViewModel : Common.Windows.ViewModels.GenericProcessingBlockViewModel<InputMatrix>
    {
    }
}
