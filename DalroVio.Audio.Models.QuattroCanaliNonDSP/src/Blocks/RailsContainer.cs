using System.Collections.Generic;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Blocks
{
    /// <summary>
    /// Power rails of a channel pair: the minimum and maximum of the positive rail, the negative
    /// rail and their difference, as the rails read reports them.
    /// </summary>
    public class RailsContainer : ComponentContainer
    {
        private readonly QuattroCanaliNonDSP m_parent;

        /// <summary>
        /// Indices of the channels these rails feed.
        /// </summary>
        public int[] RailsChannelsIndex { get; }

        public RemoteComponent<double> RailPMin { get; }
        public RemoteComponent<double> RailPMax { get; }
        public RemoteComponent<double> RailNMin { get; }
        public RemoteComponent<double> RailNMax { get; }
        public RemoteComponent<double> DiffMin { get; }
        public RemoteComponent<double> DiffMax { get; }

        public RailsContainer(QuattroCanaliNonDSP parent, int[] railsChannelsIndex)
        {
            m_parent = parent;
            RailsChannelsIndex = railsChannelsIndex;

            var model = (IComponentAwareEntityModel)parent.Model;
            RailPMin = createRailComponent(model, nameof(RailPMin));
            RailPMax = createRailComponent(model, nameof(RailPMax));
            RailNMin = createRailComponent(model, nameof(RailNMin));
            RailNMax = createRailComponent(model, nameof(RailNMax));
            DiffMin = createRailComponent(model, nameof(DiffMin));
            DiffMax = createRailComponent(model, nameof(DiffMax));
        }

        private RemoteComponent<double> createRailComponent(IComponentAwareEntityModel model, string name)
        {
            return new RemoteComponent<double>(this,
                model.GetStateDetails<NumericalStateDetails>(ChannelRailsStateDescriptor.Instance), name);
        }

        /// <summary>
        /// Takes the rail values of a rails read for this channel pair.
        /// </summary>
        public void UpdateRailsState(UpdateRailsOperation operation)
        {
            RailPMin.UpdateRemoteState(operation.RailPMin);
            RailPMax.UpdateRemoteState(operation.RailPMax);
            RailNMin.UpdateRemoteState(operation.RailNMin);
            RailNMax.UpdateRemoteState(operation.RailNMax);
            DiffMin.UpdateRemoteState(operation.DiffMin);
            DiffMax.UpdateRemoteState(operation.DiffMax);
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return RailPMin;
            yield return RailPMax;
            yield return RailNMin;
            yield return RailNMax;
            yield return DiffMin;
            yield return DiffMax;
        }

        protected override string GetContainerName()
        {
            return "Rails " + string.Join("-", RailsChannelsIndex);
        }

        protected override IComponentContainer GetParent()
        {
            return m_parent;
        }
    }
}
