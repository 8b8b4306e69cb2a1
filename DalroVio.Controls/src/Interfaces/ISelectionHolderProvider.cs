/*
 * Exposes the current ISelectionHolder, together with an event that carries ValueChangedEventArgs
 * when the holder changes.
 */
using System;
using DalroVio.ComponentModel;

namespace DalroVio.Controls.Interfaces
{
    public interface ISelectionHolderProvider
    {
        #region Events

        event EventHandler<ValueChangedEventArgs<ISelectionHolder>> SelectionHolderChanged;
        #endregion

        #region Properties

        ISelectionHolder SelectionHolder
        {
            get;
        }
        #endregion
    }
}
