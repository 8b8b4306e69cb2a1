/*
 * Wraps one channel of a module and exposes whichever meters, mute, gain, gain reduction, signal
 * presence and index the channel provides. Capabilities the channel lacks leave their property
 * null, or zero for the index. Gain is a new RemoteableComponent linked in both directions with
 * the channel's own gain component. IsAssigned follows the channel's IAssignable flag, or for an
 * IGroupable channel whether it belongs to any group. Disposal removes these subscriptions and
 * unlinks the gain pair.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.BaseImplementations;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Grouping;
using IComponent = DalroVio.Entities.Components.IComponent;
using DalroVio.Entities.Interfaces;
using DalroVio.Entities.Windows;

namespace DalroVio.Audio.Rack
{
    public class EntityChannelWrapper : DisposablePropertyChangedBase
    {
        #region Properties

        public IRemoteComponent<double> OutputVoltage { get; private set; }
        public IRemoteComponent<double> OutputCurrent { get; private set; }
        public IRemoteComponent<bool> SignalPresence { get; private set; }
        public IEditableComponent<bool> Mute { get; private set; }
        public IRemoteableComponent<double> Gain { get; private set; }
        public IRemoteableComponent<double> MergedGain { get; private set; }
        public IRemoteComponent<double> GainReduction { get; private set; }
        /// <summary>
        /// Zero-based, taken from the channel's MyId. UserGlobalIndex adds one, so MyId 0 is shown
        /// as 1.
        /// </summary>
        public int GlobalIndex { get; private set; }
        public int UserGlobalIndex
        {
            get { return GlobalIndex + 1; }
        }

        public bool IsAssigned { get; private set; }
        public IComponentContainer Parent { get; private set; }
        public IComponentContainer Channel { get; private set; }

        #endregion

        /// <summary>
        /// Each capability interface is checked on its own, so a channel can supply any
        /// combination. Both arguments are required.
        /// </summary>
        internal EntityChannelWrapper(IComponentContainer module, IComponentContainer channel)
        {
            if (module == null || channel == null)
                throw new ArgumentNullException("Parents could not be Null.");

            Parent = module;
            Channel = channel;

            if (channel is IProvideOutputMute)
            {
                Mute = ((IProvideOutputMute)channel).ProvideOutMute;
                // The PropertyChanged subscription sits inside the mute branch, so IsAssigned
                // changes are followed this way only for channels that also provide output mute.
                if (channel is INotifyPropertyChanged)
                    ((INotifyPropertyChanged)channel).PropertyChanged += OnChannelPropertyChanged;
            }
            
            if (channel is IProvideGain)
            {
                var componentGain = ((IProvideGain)channel).ProvideGain;
                if (componentGain != null)
                {
                    // Built with no parent, the name "gain" and the channel gain's StateDetails,
                    // which must be a StateDetails<double> or the cast throws.
                    Gain = new RemoteableComponent<double>(null, (StateDetails<double>)componentGain.StateDetails, "gain");

                    // If the channel gain's type has a BaseEditableState property, that property
                    // is paired with EditableState in both directions. Otherwise EditableState is
                    // linked to EditableState.
                    if (componentGain.GetType().GetProperty("BaseEditableState") != null)
                    {
                        Gain.LinkComponent(componentGain, "BaseEditableState", "EditableState");
                        componentGain.LinkComponent(Gain, "EditableState", "BaseEditableState");
                    }
                    else
                    {
                        Gain.LinkComponent(componentGain, "EditableState");
                        componentGain.LinkComponent(Gain, "EditableState");
                    }
                }
            }

            if (channel is IProvideMeters)
            {
                OutputVoltage = ((IProvideMeters)channel).VoltageMeter;
                OutputCurrent  = ((IProvideMeters)channel).CurrentMeter;
            }

            if (channel is IProvideGainReduction)
                GainReduction = ((IProvideGainReduction)channel).GainReduction;

            if (channel is IProvideSignalPresence)
                SignalPresence = ((IProvideSignalPresence)channel).SignalPresence;

            if (channel is IProvideId)
                GlobalIndex = (int)((IProvideId)channel).MyId;

            // IAssignable is checked first, so a channel that is both IAssignable and IGroupable
            // is never subscribed to group changes.
            if (channel is IAssignable)
            {
                IsAssigned = ((IAssignable)channel).IsAssigned;
                OnPropertyChanged("IsAssigned");
            }
            else if(channel is IGroupable)
            {
                var entity = (IGroupable)channel;
                entity.Groups.CollectionChanged += OnGroupsCollectionChanged;
                IsAssigned = entity.Groups.Count != 0;
                OnPropertyChanged("IsAssigned");
            }
        }

        private void OnGroupsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change to the group collection recomputes the flag from the group count.
            IsAssigned = ((IGroupable)Channel).Groups.Count != 0;
            OnPropertyChanged("IsAssigned");
        }

        private void OnChannelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("IsAssigned") && sender is IAssignable)
            {
                IsAssigned = ((IAssignable)sender).IsAssigned;
                OnPropertyChanged("IsAssigned");
            }
        }

        protected override void DisposeManagedResources()
        {
            // Mirrors the constructor: handlers are removed, and the gain pair is unlinked on both
            // sides only if the channel still provides a gain component.
            var propertyChanged = Channel as INotifyPropertyChanged;
            if (propertyChanged != null)
                (propertyChanged).PropertyChanged -= OnChannelPropertyChanged;

            var gainable = Channel as IProvideGain;
            if (Gain != null && gainable != null && gainable.ProvideGain != null)
            {
                Gain.UnLinkComponent();
                gainable.ProvideGain.UnLinkComponent();
            }

            var assignable = Channel as IGroupable;
            if (assignable != null)
            {
                assignable.Groups.CollectionChanged -= OnGroupsCollectionChanged;
            }

            base.DisposeManagedResources();
        }
    }
}
