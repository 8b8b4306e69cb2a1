/*
 * Wraps one module of an entity for display. The constructor reads the module's ready and
 * temperature data and builds channel wrappers for its available rackable channels. It then
 * listens to the module: temperature-state names refresh the two temperature fields, and
 * "Speakers" rebuilds the whole channel list. Disposal unhooks the module and disposes every
 * channel wrapper.
 */
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.BaseImplementations;
using System;
using System.Linq;
using System.ComponentModel;
using Caliburn.Micro;

namespace DalroVio.Audio.Rack
{
    public class EntityModuleWrapper : DisposablePropertyChangedBase
    {
        public IRemoteComponent<bool> Ready { get; private set; }
        public IRemoteComponent<double> Temperature { get; private set; }
        public bool TemperatureProtection { get; private set; }
        public TemperatureState TemperatureState { get; private set; }
        public BindableCollection<EntityChannelWrapper> Channels { get; private set; }
        public IComponentContainer Parent { get; private set; }
        public IProvideMains MainsProvider { get; private set; }
        public IComponentContainer Module { get; private set; }

        /// <summary>
        /// Both containers are required; entity becomes Parent and, if it supplies mains data,
        /// MainsProvider.
        /// </summary>
        public EntityModuleWrapper(IComponentContainer entity, IComponentContainer module)
        {
            if (module == null || entity == null)
                throw new ArgumentNullException("Parents could not be Null.");
            
            Channels = new BindableCollection<EntityChannelWrapper>();
            Parent = entity;

            if (entity is IProvideMains)
                MainsProvider = (IProvideMains)entity;

            Module = module;

            // Temperature values are copied once here; later changes only arrive through the
            // property-changed handler.
            if (module is IProvideTemperature)
            {
                var tmp = (IProvideTemperature)module;
                Temperature = tmp.Temperature;
                TemperatureProtection = tmp.TempProtection;
                TemperatureState = tmp.TempState;
            }

            if (module is IProvideReady)
                Ready = ((IProvideReady)module).Ready;

            //Hook prop
            if (module is INotifyPropertyChanged)
                ((INotifyPropertyChanged)Module).PropertyChanged += OnEntityModuleWrapperPropertyChanged;

            // Only children whose IsAvailable is true at this moment get a channel wrapper;
            // unavailable channels are left out.
            foreach (var child in module.FindChildren<IComponentContainer>(x => x is IRackableChannel))
            {
                var rp = (IRackableChannel)child;
                if (rp.IsAvailable)
                    Channels.Add(new EntityChannelWrapper(module, child));
            }
        }

        private void OnEntityModuleWrapperPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //Temp prot change
            if (e.PropertyName.Equals("TemperatureProtection") || e.PropertyName.Equals("TemperatureState"))
            {
                // The direct cast requires a module that raises these names to implement
                // IProvideTemperature, or InvalidCastException is thrown.
                var provider = (IProvideTemperature)Module;
                TemperatureProtection = provider.TempProtection;
                TemperatureState = provider.TempState;

                OnPropertyChanged(e.PropertyName);
            }
            else if (e.PropertyName.Equals("Speakers"))
            {
                //clear collection
                foreach (var item in Channels)
                    item.Dispose();
                // Old wrappers are disposed before the clear so none stays subscribed after
                // leaving the list.
                Channels.Clear();
                //repopulate
                foreach (var child in Module.FindChildren<IComponentContainer>(x => x is IRackableChannel).ToArray())
                {
                    var rp = (IRackableChannel)child;
                    if (rp.IsAvailable)
                        Channels.Add(new EntityChannelWrapper(Module, child));

                }
                OnPropertyChanged("Channels");

                //why repopulate?
                //because the channels location might change and the gui has to be refreshed to
                //remember the graphcal location
            }
        }

        /// <summary>
        /// Unhooks from the module before disposing channels, so a "Speakers" change cannot rebuild
        /// the list during disposal.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            if (Module is INotifyPropertyChanged)
                ((INotifyPropertyChanged)Module).PropertyChanged -= OnEntityModuleWrapperPropertyChanged;

            foreach (var item in Channels)
                item.Dispose();

            Channels.Clear();

            base.DisposeManagedResources();
        }
    }
}
