namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups.Bases
{
    /// <summary>
    /// A patching popup for a selector control, editing one of its positions at a time.
    /// </summary>
    public interface ISelectorPopupBase<TSelector, TPosition> : IPhysicalPopupBase<TSelector>
        where TSelector : class
        where TPosition : class
    {
        TPosition SelectedPosition { get; set; }

        /// <summary>
        /// Resets the selected position.
        /// </summary>
        void Clear();
    }
}
