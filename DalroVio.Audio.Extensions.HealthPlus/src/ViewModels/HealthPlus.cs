using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels
{
    /// <summary>
    /// The health shell: its menu lists the health pages (<see cref="HealthMenuItems"/>) and shows the
    /// one picked (<see cref="ShowItem"/>) as its active item. The plug-in opens it from the shell's
    /// menu.
    /// </summary>
    [Export]
    public class HealthPlus : Conductor<HealthPlusModel>.Collection.OneActive
    {
        /// <summary>The health pages, in menu order.</summary>
        public List<HealthPlusModel> HealthMenuItems { get; }

        [ImportingConstructor]
        public HealthPlus(Diagnostics diagnostics, Amplifiers amplifiers, Inputs inputs,
            SpeakerDashboardViewModel speakerDashboard, MainsViewModel mains, Measurements measurements, EventHistory eventHistory)
        {
            HealthMenuItems = new List<HealthPlusModel> { diagnostics, amplifiers, inputs, speakerDashboard, mains, measurements, eventHistory };
            Items.AddRange(HealthMenuItems);
        }

        /// <summary>Shows a page of the menu; null or a page not in the menu is ignored.</summary>
        public void ShowItem(HealthPlusModel item)
        {
            if (item == null || !HealthMenuItems.Contains(item))
            {
                return;
            }

            ActivateItem(item);
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            if (ActiveItem == null)
            {
                ShowItem(HealthMenuItems.FirstOrDefault());
            }
        }
    }
}
