/*
 * Base for popup view models that can be activated and that keep the workspace given at
 * construction for their whole life.
 */
using DalroVio.MVVM.Windows;

namespace Armonia.Workspace.ViewModels.RubberBand
{
    public abstract class BasePopup : ActivablePropertyChangedBase
    {
        #region Properties

        public Workspace CurrentWorkspace { get; }

        #endregion Properties

        #region Constructors

        protected BasePopup(Workspace currentWorkspace)
        {
            CurrentWorkspace = currentWorkspace;
        }

        #endregion Constructors
    }
}
