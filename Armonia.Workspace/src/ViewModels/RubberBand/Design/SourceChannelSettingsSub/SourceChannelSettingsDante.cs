/*
 * Lets the user choose a Dante transmitter channel name for the selected source channel through a
 * finder dialog, and writes the name back only when the dialog returns one.
 */
using System.Linq;
using System.Windows;
using Armonia.Workspace.States.Design;
using Armonia.UI;

using Caliburn.Micro;
using DalroVio.MVVM;
using DalroVio.Entities.Interfaces;
using System.Diagnostics.CodeAnalysis;
using DalroVio.MVVM.Windows.Interfaces;
namespace Armonia.Workspace.ViewModels.RubberBand.Design.SourceChannelSettingsSub
{
    public class SourceChannelSettingsDante : SourceChannelSettingsBaseSub
    {
        public SourceChannelSettingsDante(SourceChannelSettings channelSetting, States.BaseWorkspaceState parent) : base(channelSetting, parent)
        {
        }

        public void OnTrasmitterChSearchButtonClick(object sender, RoutedEventArgs e)
        {
            // The finder gets the current name, the names of every channel on the same root entity
            // and that entity's name; a null, empty or whitespace result counts as no choice and
            // leaves the name as it was.
            var newChannelName = IoC.Get<IWindowManagerEx>().ShowEntitySourceFinder(
                EntitySourceFinderMode.DanteSource,
                SelectedChannel.Name,
                from c in SelectedChannel.RootEntity.Channels select c.Name,
                SelectedChannel.RootEntity.Name
                );

            if(string.IsNullOrWhiteSpace(newChannelName))
                return;

            SelectedChannel.Name = newChannelName;
        }   
    }
}
