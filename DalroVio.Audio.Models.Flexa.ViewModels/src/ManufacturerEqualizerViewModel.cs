/*
 * Wraps a manufacturer equalizer for the view layer by narrowing the inherited Model to
 * ManufacturerEqualizer and exposing its three category layers. Each layer view model is resolved
 * through ViewModelManager on every read rather than stored.
 */
#region Using Directives

using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.Blocks.ManufacturerEq;
using DalroVio.MVVM;

#endregion Using Directives

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	public class ManufacturerEqualizerViewModel : EqualizerViewModel
	{
		#region Public Properties

		public new ManufacturerEqualizer Model
		{
			// The cast assumes the base model was assigned a ManufacturerEqualizer; any other type
			// throws InvalidCastException.
			get { return (ManufacturerEqualizer) base.Model; }
			set { base.Model = value; }
		}

		public ManufacturerLayerViewModel CategoryA
		{
			get { return ViewModelManager.GetViewModel<ManufacturerLayerViewModel>(Model.CategoryA); }
		}

		public ManufacturerLayerViewModel CategoryB
		{
			get { return ViewModelManager.GetViewModel<ManufacturerLayerViewModel>(Model.CategoryB); }
		}

		public ManufacturerLayerViewModel CategoryC
		{
			get { return ViewModelManager.GetViewModel<ManufacturerLayerViewModel>(Model.CategoryC); }
		}

		#endregion Public Properties
	}
}
