/*
 * Typed equalizer view model for a manufacturer equalizer. It exposes one layer view model per
 * category A, B and C, each resolved from the view model manager on every access.
 */
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.Blocks.ManufacturerEq;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class ManufacturerEqualizerViewModel : EqualizerViewModel
    {
        public new ManufacturerEqualizer Model
        {
            // This casts the base model, so reading it throws if the model is of another type.
            get => (ManufacturerEqualizer)base.Model;
            set => base.Model = value;
        }

        public ManufacturerLayerViewModel CategoryA => MVVM.ViewModelManager.GetViewModel<ManufacturerLayerViewModel>(Model.CategoryA);

        public ManufacturerLayerViewModel CategoryB => MVVM.ViewModelManager.GetViewModel<ManufacturerLayerViewModel>(Model.CategoryB);

        public ManufacturerLayerViewModel CategoryC => MVVM.ViewModelManager.GetViewModel<ManufacturerLayerViewModel>(Model.CategoryC);
    }
}
