/*
 * Exports via MEF a BaseBlockViewModel subclass that adds only an empty parameterless constructor.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    using System.ComponentModel.Composition;
    using Audio.Common.ViewModels;
    using Common.Flexa;
    using MVVM;

    [Export]
    public class ItemViewModelBase : BaseBlockViewModel
    {
        public ItemViewModelBase()
	    {
            
	    }
    }
}
