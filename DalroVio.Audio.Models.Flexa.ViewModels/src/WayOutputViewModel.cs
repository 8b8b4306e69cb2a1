/*
 * Fills the block's item list with one labelled entry per way of the assigned speaker once the
 * model is set.
 */
using DalroVio.Entities;
using DalroVio.Audio.Common.Windows.ViewModels;
using System;
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public class WayOutputViewModel : GenericProcessingBlockViewModel<Speaker>
    {
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            // Adding one to Index makes index 0 read "Way 1"; items are appended after the base
            // call, and the list is not cleared first.
            foreach (var way in Model.Ways)
                Items.Add(new Item<WayViewModel> { Description = "Way " + (way.Index + 1), Model = way });
        }
    }
}
