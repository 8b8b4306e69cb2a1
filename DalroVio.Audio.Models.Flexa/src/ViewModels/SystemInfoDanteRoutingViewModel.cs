/*
 * Gives a view the Dante output routes that belong to the root entity's input source, and
 * publishes a request to reset the knob visualization.
 */
using System.Windows;
using Caliburn.Micro;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.MVVM;
using System.ComponentModel.Composition;
using DalroVio.Audio.Models.Flexa.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	[Export]
	public class SystemInfoDanteRoutingViewModel : EntityViewModelBase
	{
		#region Fields

		private readonly IEventAggregator m_eventAggregator;
		#endregion
		#region Properties

		/// <summary>
		/// Looked up on every get through ViewModelManager, so the collection belongs to the input
		/// source's view model, not to this one.
		/// </summary>
		public BindableCollection<DanteRouteViewModel> DanteOuts => ViewModelManager.
			GetViewModel<InputSourceViewModel>(RootEntity.InputSource).DanteOuts;
		#endregion
		#region Constructors

		public SystemInfoDanteRoutingViewModel()
		{
			m_eventAggregator = IoC.Get<IEventAggregator>();
		}
		#endregion
		public void ResetKnobVisualization()
		{
			// The message published is the string itself, so subscribers have to match on this
			// text.
			m_eventAggregator.Publish("ResetKnobVisualization");
		}
	}
}
