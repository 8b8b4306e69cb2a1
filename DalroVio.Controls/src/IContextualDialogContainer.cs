using Caliburn.Micro;

namespace DalroVio.Controls
{
    /// <summary>
    /// A view model whose view hosts dialogs as overlays: the dialogs are activated in
    /// <see cref="DialogsConductor"/> and drawn over the conductor's view (or, when the conductor has
    /// none, over this container's own view).
    /// </summary>
    public interface IContextualDialogContainer : IViewAware
    {
        IConductor DialogsConductor { get; }
    }
}
