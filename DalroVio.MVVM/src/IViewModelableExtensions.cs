using DalroVio.Entities;

namespace DalroVio.MVVM {
    /// <summary>
    /// The view model of a model, asked from the model itself.
    /// </summary>
    public static class IViewModelableExtensions {
        /// <summary>
        /// The cached view model of type T of the model (created on first use); see
        /// ViewModelManager.GetViewModel.
        /// </summary>
        public static T? GetViewModel<T>(this IViewModelable model) where T : IViewModel {
            return ViewModelManager.GetViewModel<T>(model);
        }
    }
}
