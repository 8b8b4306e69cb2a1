/*
 * Source navigator for an input slot that keeps a reference to its ChannelSettings owner.
 * Selection is passed unchanged to the base view model.
 */
using DalroVio.Audio.Common.Windows.ViewModels.Sources;
using DalroVio.Audio.Common.Wrappers;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.InputSub
{
    public class InputSourcesWrappersViewModel : SourcesWrappersViewModel
    {
        public ChannelSettings Parent { get; private set; }

        public InputSourcesWrappersViewModel(ChannelSettings parent)
        {
            Parent = parent;
        }

        public override void SelectSource(SourceWrapper toSelect)
        {
            base.SelectSource(toSelect);
        }
    }
}
