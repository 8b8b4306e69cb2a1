/*
 * Selects the signal source for one input item of a channel settings view model. Changes to the
 * source's editable state are passed to ChannelSettings.SelectSource, and the link status and the
 * available sources come from that same parent.
 */
using Armonia.Workspace.ViewModels.RubberBand.Config;
using Armonia.Workspace.ViewModels.RubberBand.Config.InputSub;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.InputSub
{
    public class SourceChannelSourceBlock : SourceBlock
    {
        public ChannelSettings VmParent { get; private set; }
        public InputItem InputItem { get; private set; }

        public SourceChannelSourceBlock(IComponentContainer parent, ChannelSettings vmParent, InputItem inputItem ,
                                     ISignalSource defaultSource = null) 
            : base("SrcChSrcBlk", parent, "none")
        {
            VmParent = vmParent;
            InputItem = inputItem;
            // The default source is set before the handler is attached, so this first value
            // doesn't call SelectSource.
            Source.EditableState = defaultSource;
            this.Source.PropertyChanged += Source_PropertyChanged;
        }

        private void Source_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Notifications for any other property are ignored.
            if (e.PropertyName == "EditableState")
                VmParent.SelectSource(Source.EditableState, InputItem);
        }
        public override bool IsLinked()
        {
            // The block counts as linked exactly when the parent supports a Dante patch.
            return VmParent.SupportsDantePatch;
        }

        public override IProvideAvailableSourcesWrappers GetAvailableSourcesProvider()
        {
            return VmParent;
        }
    }
}
