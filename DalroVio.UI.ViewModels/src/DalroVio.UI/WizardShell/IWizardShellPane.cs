using System.Collections.Generic;
using DalroVio.UI.Shell;

namespace DalroVio.UI.WizardShell
{
    /// <summary>
    /// A step of the wizard shell: it names the step the shell moves to going next and going back,
    /// and is told before the shell leaves it either way. A step that is not necessary is passed over.
    /// </summary>
    public interface IWizardShellPane : IShellPane
    {
        /// <summary>
        /// Gets the steps that follow this one
        /// </summary>
        List<IWizardShellPane> Childrens { get; }

        /// <summary>
        /// Whether the shell stops on this step
        /// </summary>
        bool IsNecessary();

        /// <summary>
        /// Called before the shell moves from this step to the next one
        /// </summary>
        void OnMovingNext();

        /// <summary>
        /// Called before the shell moves from this step back
        /// </summary>
        void OnMovingBack();

        /// <summary>
        /// Gets the step after this one (null when there is none)
        /// </summary>
        IWizardShellPane GetNextMoveWizardPane();

        /// <summary>
        /// Gets the step before this one (null when there is none)
        /// </summary>
        IWizardShellPane GetBackMoveWizardPane();
    }
}
