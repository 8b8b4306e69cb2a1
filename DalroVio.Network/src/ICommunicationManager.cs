using System;
using System.Collections.Generic;
using System.Net;
using DalroVio.Collections.Threading;
using DalroVio.Network.Abstraction;
using DalroVio.Network.EventArguments;

namespace DalroVio.Network{
    /// <summary>
    /// Communication manager public interface. This interface 
    /// allows the DAC to manage all of the communication resources for 
    /// all ethernet devices accross a network. Only the manager class should 
    /// implement this interface.
    /// </summary>
    public interface ICommunicationManager{
        /// <summary>
        /// This event is raised when a new link manager has been added.
        /// </summary>
        event EventHandler<LinkManagerAddedEventArgs> LinkManagerAdded;

        /// <summary>
        /// This event is raised when a link manager was removed.
        /// </summary>
        event EventHandler<LinkManagerRemovedEventArgs> LinkManagerRemoved;

        /// <summary>
        /// A thread safe collection of known socket addresses. This will include all addresses that have 
        /// been broadcast to the network.
        /// </summary>
        IThreadSafeList<IPAddress> KnownAddresses { get; }
        
        /// <summary>
        /// A thread safe collection of the link managers for all discovered devices on the network.
        /// </summary>
        IThreadSafeReadOnlyDictionary<string,LinkManager> LinkManagers { get; }

        /// <summary>
        /// Discovers any devices on the network. This method will begin a discovery if none is currently DiscoveryRunning
        /// </summary>
        void Discovery(IList<RemoteEntity> entitiesToDiscover);

        /// <summary>
        /// Broadcast on all interfaces the request for entity discovery.
        /// </summary>
        void Discovery();

        /// <summary>
        /// Tries to retreive the remote entity using the unique id.
        /// </summary>
        bool GetRemoteEntity(string uniqueId, out RemoteEntity entity);

        /// <summary>
        /// Tries to retrieve the link the remote entity is reached through; false while it has none or is not
        /// connected.
        /// </summary>
        bool TryGetEntityLink(RemoteEntity entity, out Link link);

        /// <summary>
        /// Returns true if the remote entity is reachable by the network in it's current configuration.
        /// </summary>
        bool IsRemoteEntityReachable(RemoteEntity entity);
    }
}
