using DalroVio.ComponentModel;

namespace DalroVio.UI.ViewModels.Shell
{
    /// <summary>
    /// The wizard's moves: the active step names the step after it and the step before it; a step
    /// that is not necessary is passed over, and the step left is told before the shell moves.
    /// </summary>
    public partial class Shell
    {
        /// <summary>
        /// The description of the highlighted item. HighligtedItemChanged sets it and raises its
        /// change notification.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Moves to the step after the active one. Nothing happens when it names none.
        /// </summary>
        public void MoveNext()
        {
            var current = ActiveItem;
            if (current == null)
            {
                return;
            }

            var next = current.GetNextMoveWizardPane();
            while (next != null && !next.IsNecessary())
            {
                next = next.GetNextMoveWizardPane();
            }

            if (next == null)
            {
                return;
            }

            current.OnMovingNext();
            JumpToItem(next);
        }

        /// <summary>
        /// Moves back to the step before the active one. Nothing happens when it names none.
        /// </summary>
        public void MoveBack()
        {
            var current = ActiveItem;
            if (current == null)
            {
                return;
            }

            var back = current.GetBackMoveWizardPane();
            while (back != null && !back.IsNecessary())
            {
                back = back.GetBackMoveWizardPane();
            }

            if (back == null)
            {
                return;
            }

            current.OnMovingBack();
            JumpToItem(back);
        }

        /// <summary>
        /// The browser's step forward is the root selected in it.
        /// </summary>
        private void OnBrowserSelectedRootChanged(object sender, ValueChangedEventArgs<RootShellPane> e)
        {
            Browser.Childrens.Clear();
            if (e.NewValue != null)
            {
                Browser.Childrens.Add(e.NewValue);
            }
        }
    }
}
