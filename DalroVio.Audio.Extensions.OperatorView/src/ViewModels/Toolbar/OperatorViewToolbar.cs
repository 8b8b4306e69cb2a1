/*
 * Toolbar actions for an operator view, holding the parent passed in at construction; deleting
 * selected items is forwarded to that parent.
 */
using System.Windows;
using DalroVio.Audio.Extensions.OperatorView.Localization;
using Caliburn.Micro;
using static DalroVio.Extensions.DoubleExtensions;
using DalroVio.MVVM;
using DalroVio.Windows.Dialogs;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels.Toolbar
{
    public class OperatorViewToolbar 
    {
        public OperatorView Parent { get; private set; }

        public OperatorViewToolbar(OperatorView parent)
        {
            Parent = parent;
        }

        public void DeleteSelectedItems()
        {
            Parent.RemoveSelectedItems();
        }
    }
}
