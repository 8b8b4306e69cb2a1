/*
 * Resolves services for plugins from the emulator it wraps: type lookups go to its plugin manager,
 * and every generic lookup returns its network manager.
 */
using System;
using System.Collections.Generic;
using Armonia.PluginManagement;
using DalroVio;
using DalroVio.Network;
using DalroVio.Windows;

namespace Armonia.Presentation.Common.Test
{
    public class TestServiceLocator : IServiceLocator
    {
        private ViewModelsEmulatorScreen emulator;

        public TestServiceLocator(ViewModelsEmulatorScreen emulator)
        {
            this.emulator = emulator;
        }

        public IEnumerable<Type> GetServices(Type serviceType, string key)
        {
            // The key is ignored; only serviceType picks which exports are returned.
            return this.emulator.PluginManager.GetExportsInfo(serviceType);
        }

        public T GetService<T>(string key)
        {
            // Neither the key nor T picks the result, so every caller gets the network manager
            // cast to the requested type.
            INetworkManager service = this.emulator.NetworkManager;
            return (T) service;
        }
    }
}
