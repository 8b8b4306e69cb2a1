/*
 * Hosts a screen plugin outside the full application. It holds the plugin manager and network
 * manager that its service locators read. It hands each plugin a new control context built on
 * itself.
 */
using DalroVio.Network;
using Armonia.PluginManagement;
using Armonia.Presentation.Common.ViewModels.Plugin;
using Armonia.Presentation.Common.ViewModels;
using DalroVio;
using DalroVio.Windows;
using System.Net.NetworkInformation;
using System.Windows;
using Armonia.RemoteDevices.Plugins;

namespace Armonia.Presentation.Common.Test
{
    public class ViewModelsEmulatorScreen
    {
        public PluginManager PluginManager { get;}

        public INetworkManager NetworkManager { get;}

        private TestServiceLocator locator;

        public ViewModelsEmulatorScreen(PluginManager pluginManager, INetworkManager networkManager)
        {
            this.PluginManager = pluginManager;
            this.NetworkManager = networkManager;
            this.locator = new TestServiceLocator(this);
        }

        public void loadViewModelScreen(IScreenViewModelPlugin plugin)
        {
            // Each call builds a new control context whose locator reads this emulator's managers,
            // and the plugin creates its view model from that context.
            var viewModel = plugin.CreateViewModel(new TestControlInfo(this));
        }
    }
}
