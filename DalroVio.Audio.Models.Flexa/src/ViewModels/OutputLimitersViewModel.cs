/*
 * Presents a way's limiters as a single WayLimitersViewModel item described by the way's
 * user-facing index.
 */
using System.ComponentModel.Composition;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.ViewModels;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public class OutputLimitersViewModel : GenericProcessingBlockViewModel<Way>
    {
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            var way = Model;
            // For example, a GlobalIndexForUser of 2 gives the description "Way 2".
            Items.Add(new Item<WayLimitersViewModel>()
            {
                Description = "Way " + way.GlobalIndexForUser,
                Model = way
            });

        }
    }
}
