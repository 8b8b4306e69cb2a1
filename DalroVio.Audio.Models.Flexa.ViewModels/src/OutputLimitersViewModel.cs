/*
 * Adds a single limiter item for the assigned way, labelled "Way " plus its user-facing global
 * index, so index 2 reads "Way 2".
 */
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.MVVM;
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	[Export]
	public class OutputLimitersViewModel : GenericProcessingBlockViewModel<Way>
	{
		protected override void OnModelAssigned()
		{
			base.OnModelAssigned();

			var way = Model;
			Items.Add(new BaseViewModel.Item<WayLimitersViewModel>() { Description = "Way " + way.GlobalIndexForUser, Model  = way });
		}
	}
}
