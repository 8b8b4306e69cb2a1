using Caliburn.Micro;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups.Bases
{
    /// <summary>
    /// A patching popup for a physical control: it is activated with its rubber band and edits
    /// the selected control.
    /// </summary>
    public interface IPhysicalPopupBase<TEntity> : IActivate, IDeactivate where TEntity : class
    {
        TEntity SelectedPhysical { get; set; }
    }
}
