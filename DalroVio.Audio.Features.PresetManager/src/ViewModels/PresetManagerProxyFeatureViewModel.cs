using DalroVio.Audio.Windows;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Windows.ViewModels;
using System;

namespace DalroVio.Audio.Features.PresetManager.ViewModels
{
    /// <summary>
    /// Class targeted for defining feature welcomed in a device
    /// </summary>
    public class PresetManagerProxyFeatureViewModel : BaseFeatureViewModel
    {
        /// <summary>
        /// Ties this view model to the proxy feature model type.
        /// </summary>
        public override Type ModelType { get { return typeof(PresetManagerProxyFeature); } }

        public PresetManagerProxyFeatureViewModel(Feature feature) : base(feature) { }
    }
}
