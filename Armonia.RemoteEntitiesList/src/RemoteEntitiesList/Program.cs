/*
 * Console entry point that runs the remote entities list plugin inside the view model emulator
 * with a new plugin manager and network manager, then writes a message to the console.
 */
using System;
using System.Threading;
using Armonia.PluginManagement;
using Armonia.Presentation.Common.Test;
using Armonia.Presentation.Common.ViewModels;
using Armonia.Presentation.Common.ViewModels.Plugin;
using Armonia.RemoteDevices;
using Armonia.RemoteDevices.Plugins;
using Armonia.RemoteEntitiesList;
using Armonia.RemoteEntitiesList.ViewModels;
using Armonia.RemoteEntitiesList.Views;
using Armonia.Workspace;
using Armonia.Workspace.Implementation;
using Caliburn.Micro;
using DalroVio;
using DalroVio.Common;
using DalroVio.Network;
using DalroVio.Windows;

namespace RemoteEntitiesList
{
    class Program
    {
        static void Main(string[] args)
        {
            PluginManager pluginManager = new PluginManager();
            INetworkManager networkManager = new NetworkManager();
            // Called with the same plugin manager that the emulator later uses for its service
            // type lookups, before the emulator is built.
            RemoteDevicesPlugin.GetNetworkPluginInfo(pluginManager);
            RemoteEntitiesListPlugin plugin = new RemoteEntitiesListPlugin();
            ViewModelsEmulatorScreen emulator = new ViewModelsEmulatorScreen(pluginManager, networkManager);
            Thread.Sleep(1000);
            // The emulator wraps the plugin in a test control context before the plugin creates
            // its view model.
            emulator.loadViewModelScreen(plugin);
            Console.WriteLine("TUTTO DIO MIRKO SIUUUUUUUUUUUUUUUUUUUUUUUUU DIO CENTO VOLTE!!!!");
        }
    }
}
