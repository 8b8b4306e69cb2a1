using DalroVio.Globalization;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;
using DalroVio.Entities;
using Armonia.Workspace.Localization;

namespace Armonia.Workspace.States.Tune
{
    /// <summary>
    /// <see cref="BaseWorkspaceState"/> used to put the main <see cref="Speaker"/> and its <see cref="ISpeakerComponent"/>  in Impedance mode to show its <see cref="ISpeakerComponent.LiveData"/>.
    /// </summary>
    public sealed class TuneImpedance : BaseWorkspaceState
    {
        /// <summary>
        /// Gets the name of this <see cref="BaseWorkspaceState"/>.
        /// </summary>
        public override string Name => LocalizationManager.GetResource<string>(TextKeysWorkspace.Tune_Impedance);

        /// <summary>
        /// Initializes a new instance of this <see cref="TuneImpedance"/>.
        /// </summary>
        /// <param name="currentWorkspace">The current <see cref="Workspace"/>.</param>
        public TuneImpedance(Armonia.Workspace.ViewModels.Workspace currentWorkspace) 
            : base(currentWorkspace)
        {
        }

        /// <summary>
        /// While this state is active, determines whether right mouse down is enabled. 
        /// </summary>
        /// <returns><see langword="true"/> if a right mouse down should be enabled, <see langword="false"/> otherwise.</returns>
        public override bool IsRightMouseDownEnabled()
        {
            // Right mouse down is off while impedance is shown. The base rubber band and lock
            // behaviour are kept, since this class does not override them.
            return false;
        }
    }
}
