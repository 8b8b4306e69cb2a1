using System;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Windows.ViewModels;

namespace DalroVio.Audio.Extensions.PresetManager
{
    /// <summary>
    /// View model of the preset manager's proxy feature, the one a device shows
    /// (PresetManagerProxyFeature.GetViewModel).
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
