/*
 * Base for tool configuration objects: each assignment to SelectedTools stores the list and then
 * calls the subclass's Setup, so subclasses rebuild their state from the current selection.
 */
using System.Collections.Generic;
using DalroVio.Audio.Extensions.OperatorView.ViewModels;
using DalroVio.MVVM.Windows;
// ReSharper disable VirtualMemberNeverOverridden.Global


namespace DalroVio.Audio.Extensions.OperatorView
{
    public abstract class GenericToolProperties : LocalizableChild
    {
        private IList<GenericTool> _mGenericTools;
        public abstract void Setup();

        public IList<GenericTool> SelectedTools
        {
            get => _mGenericTools;
            set
            {
                _mGenericTools = value;
                Setup();
            }
        }
    }
}
