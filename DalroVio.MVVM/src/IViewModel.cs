using DalroVio.Entities;

namespace DalroVio.MVVM
{
    /// <summary>
    /// A view model built for a model; ViewModelManager sets Model once when it creates it.
    /// </summary>
    public interface IViewModel
    {
        IViewModelable Model { get; set; }
    }
}
