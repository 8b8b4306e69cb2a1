/*
 * Exports the application's options pane to MEF, passing a fixed GUID to the base pane.
 */
using System;
using System.ComponentModel.Composition;
using DalroVio.MVVM;
using DalroVio.UI.Options;
using DalroVio.UI.ViewModels.Options;

namespace ArmoniaProManager.Options
{
    [Export(typeof(IOptionsPane))]
    public class ViewModel : OptionsPane
    {
        public ViewModel() : base(new System.Guid("6C1A1F90-E403-4DDA-AF3E-0886AD5A169B"))
        {
        }
    }
}
