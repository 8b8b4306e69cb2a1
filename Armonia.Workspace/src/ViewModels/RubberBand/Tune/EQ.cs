using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Show;
using Armonia.Workspace.States.Tune;
using Armonia.Workspace.ViewModels.RubberBand.Tune.Controllers;
using IEqualizer = DalroVio.Audio.Common.Equalizers.Interfaces.IEqualizer;

namespace Armonia.Workspace.ViewModels.RubberBand.Tune
{
    /// <summary>
    /// Equalizer band of the EQ tune and show modes: the selected equalizers, whether they can be edited together,
    /// and the editor that opens them (one equalizer, or several linked), as the channel strip's EQ section does.
    /// </summary>
    public class EQ : BaseRubberBand
    {
        public EQController EQController { get; }

        public EQ(BaseWorkspaceState parent) : base(parent)
        {
            EQController = new EQController(Parent);
        }

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state is TuneEQ || state is ShowEQ;
        }

        protected override void OnActivate()
        {
            EQController.Activate();
            base.OnActivate();
        }

        protected override void OnDeactivate(bool close)
        {
            EQController.Deactivate(close);
            base.OnDeactivate(close);
        }

        /// <summary>
        /// A double click on a selection holding an equalizer opens the editor.
        /// </summary>
        public override void OnEntityPreviewMouseLeftButtonDown(ContentControl entityControl, MouseButtonEventArgs args)
        {
            if (args.ClickCount == 2 && Parent.SelectedItems.OfType<IEqualizer>().Any())
            {
                EQController.EditEqualizers();
                args.Handled = true;
            }

            base.OnEntityPreviewMouseLeftButtonDown(entityControl, args);
        }
    }
}
