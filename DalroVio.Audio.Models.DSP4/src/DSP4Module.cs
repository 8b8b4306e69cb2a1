using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    /// One of the two power modules of a DSP4 board: it holds two output channels and the
    /// module's temperature. The board addresses its four output channels 0 to 3, so module n
    /// holds channels 2n and 2n + 1.
    /// </summary>
    public class DSP4Module : FeatureableComponentContainer, IModule
    {
        /// <summary>
        /// Output channels of one module.
        /// </summary>
        private const int CHANNELS_PER_MODULE = 2;

        public DSP4Module(DSP4 amplifier, int index)
        {
            if (amplifier == null)
                throw new ArgumentNullException("amplifier");

            Amplifier = amplifier;
            Index = index;
            // The temperature comes first: the channels look their entity up through this module,
            // which must already be attached to the board.
            InitializeComponents();
            Channels = new DSP4Channel[CHANNELS_PER_MODULE];
            for (int i = 0; i < CHANNELS_PER_MODULE; i++)
            {
                Channels[i] = new DSP4Channel(this, index * CHANNELS_PER_MODULE + i);
            }
        }

        /// <summary>
        /// The board the module belongs to.
        /// </summary>
        public DSP4 Amplifier { get; private set; }

        public int Index { get; private set; }

        public DSP4Channel[] Channels { get; private set; }

        /// <summary>
        /// Temperature of the module in degrees, as the status report gives it.
        /// </summary>
        public RemoteComponent<double> Temperature { get; private set; }

        private void InitializeComponents()
        {
            var model = Amplifier.Model as IComponentAwareEntityModel;
            if (model == null)
                throw new InvalidOperationException("The model does not support components");

            Temperature = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(ModuleTemperatureStateDescriptor.Instance), nameof(Temperature));
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return Temperature;
        }

        protected override IEnumerable<IComponentContainer> GetChildren()
        {
            foreach (var channel in Channels)
            {
                yield return channel;
            }
        }

        protected override string GetContainerDescription()
        {
            return "DSP4 Module";
        }

        protected override string GetContainerName()
        {
            return "Module " + Index;
        }

        protected override IComponentContainer GetParent()
        {
            return Amplifier;
        }

        public void _OnLinkDown()
        {
            Temperature.InvalidateRemoteState();
            foreach (var channel in Channels)
            {
                channel._OnLinkDown();
            }
        }

        public void ResetRemoteState()
        {
            Temperature.ResetRemoteState();
            foreach (var channel in Channels)
            {
                channel.ResetRemoteState();
            }
        }
    }
}
