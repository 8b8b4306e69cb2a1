/*
 * Exposes a power module's two ways and its two auxiliary current meters as child view models,
 * each resolved through ViewModelManager from the module entity on every property read.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	using System.Reflection;
	using System.ComponentModel.Composition;
	using Caliburn.Micro;

	using DalroVio.Entities;
	using DalroVio.MVVM;
	using Audio.Common;
	using Audio.Common.Commands;
	using Audio.Common.ViewModels;


	[Export]
	public class ModuleViewModel : GenericProcessingBlockViewModel<Module>
	{
		/// <summary>
		/// Way1 and Way2 index Ways[0] and Ways[1] directly, so the module must have at least two
		/// ways before either is bound.
		/// </summary>
		public WayViewModel Way1
		{
			get { return ViewModelManager.GetViewModel<WayViewModel>(Model.Ways[0]); }
		}

		public WayViewModel Way2
		{
			get { return ViewModelManager.GetViewModel<WayViewModel>(Model.Ways[1]); }
		}

		public MeterViewModel AuxCurrentP
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(Model.AuxCurrentP); }
		}

		public MeterViewModel AuxCurrentN
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(Model.AuxCurrentN); }
		}


		#region Constructors
		/// <summary>
		/// ModuleViewModel.
		/// </summary>
		public ModuleViewModel()
		{
		}
		#endregion
	}
}
