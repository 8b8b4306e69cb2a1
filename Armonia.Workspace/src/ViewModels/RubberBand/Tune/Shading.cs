/*
 * Supplies a shading control over a relative range of -10 to 10 with a tolerance of 0.1, reports
 * support only for TuneShading states, and wraps each selected item's shading provider for the
 * base class.
 */
using Armonia.Workspace.States.Tune;
using DalroVio.Audio.Common.Interfaces;
using System.Collections;
using System.Linq;
using Armonia.Workspace.ViewModels.RubberBand.Common;
using Armonia.Workspace.States;
using System.Collections.Generic;

namespace Armonia.Workspace.ViewModels.RubberBand.Tune
{
    public class Shading : RelativeDoubleViewModel
    {
        public Shading(BaseWorkspaceState parent) : base(parent)
        {
        }

        protected override double GetRelativeMax()
        {
           return 10;
        }

        protected override double GetRelativeMin()
        {
            return -10;
        }

        protected override double GetTollerance()
        {
            return 0.1;
        }

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state is TuneShading;
        }

        /// <summary>
        /// The list is rebuilt from the parent's current selection; items that do not implement
        /// IProvideRbShading are dropped by OfType, so a selection with none of them yields an
        /// empty list.
        /// </summary>
        protected override List<RelativeDoubleComponentWrapper> UpdateSelection(IList oldItems)
        {
            return Parent.SelectedItems.OfType<IProvideRbShading>().Select(s =>
            new RelativeDoubleComponentWrapper(s.ProvideShading)).ToList();
        }
    }
}
