using System;
using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Network;

namespace DalroVio.Audio.Entities.Universo
{
    /// <summary>
    /// A device model whose devices can be monitored in a Universo (cloud) site: the site's devices are written into
    /// the device, which then reports to the site.
    /// </summary>
    public interface ISupportUniversoModel
    {
        /// <summary>
        /// Joins the device to the site; true when the device accepted it
        /// </summary>
        /// <param name="entity">The discovered device</param>
        /// <param name="remoteable">The project entity linked to it, if any (its link carries the command)</param>
        /// <param name="siteId">The site (the cloud project's id)</param>
        /// <param name="otherDevices">The site's other devices (model id, serial, easy-swap id)</param>
        bool EnableUniverso(RemoteEntity entity, RemoteableEntity remoteable, Guid siteId, List<(string modelId, string serial, string easyswapId)> otherDevices);

        /// <summary>
        /// Takes the device out of its site; true when the device accepted it
        /// </summary>
        bool DisableUniverso(RemoteEntity entity, RemoteableEntity remoteable);

        /// <summary>
        /// Whether the device has its cloud (Universo) protocol enabled
        /// </summary>
        bool HasUniversoProtocolEnabled(RemoteEntity entity);
    }
}
