/*
 * Pairs one item of type T with the PatchingSelectionAction applied to it, for selection-change
 * events; both are fixed at construction.
 */
using System;

namespace DalroVio.Audio.Controls.ViewModels
{
    public class BasePatchingSelectionEventArgs<T> : EventArgs
    {
        public T Item { get; }
        public PatchingSelectionAction Action { get; }

        public BasePatchingSelectionEventArgs(T item,
                                              PatchingSelectionAction action)
        {
            Item = item;
            Action = action;
        }
    }
}
