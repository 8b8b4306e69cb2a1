/*
 * Looks up an input matrix view model for this entity's model, then a pre-matrix view model for
 * that input matrix's own model, so PreMatrix depends on InputMatrix being resolved first.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class AdvancedMatrixViewModel : EntityViewModelBase
    {
        #region Properties
        public InputMatrixViewModel InputMatrix
        {
            get { return MVVM.ViewModelManager.GetViewModel<InputMatrixViewModel>(Model); }
        }

        public PreMatrixViewModel PreMatrix
        {
            // Reads InputMatrix again on every access, so each get performs two lookups.
            get { return MVVM.ViewModelManager.GetViewModel<PreMatrixViewModel>(InputMatrix.InputMatrixModel); }
        }
        #endregion

        #region Constructors
        public AdvancedMatrixViewModel()
        {
        }

        #endregion
        #region Representation


        public string DisplayName { get => "Input Levels"; }
        #endregion
    }
}
