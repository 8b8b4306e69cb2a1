/*
 * Builds read requests for regions of the amplifier's memory map. Each request passes its tag and
 * an array of RCPAdvReadParametersCollection, one per address set, to BaseOutgoingMessage.
 * Per-channel requests create one collection per channel in channel order, so collection i
 * addresses channel i. Several requests set MaxRetries to 0.
 */
namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Read;

using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;
using System.Collections.Generic;

#region Public Classes

public class GetModelRequest : BaseOutgoingMessage
{
    /// <summary>
    /// Requests one address set, the model string.
    /// </summary>
    public GetModelRequest(int tag32)
        : base(
            tag32,
            [
                new RCPAdvReadParametersCollection(
                    new ModelStringAddresses())
            ])
    {
    }
}

public class GetMuteRequest : BaseOutgoingMessage
{
    public GetMuteRequest(int tag32, int channels)
        : base(
            tag32,
            CreateCollections(channels))
    {
    }

    #region Private Methods

    /// <summary>
    /// Creates one mute read per channel from 0 to channels − 1; a count of zero or less yields an
    /// empty array.
    /// </summary>
    private static BaseRCPAdvParametersCollection[] CreateCollections(int channels)
    {
        List<BaseRCPAdvParametersCollection> collections = [];

        for (int channel = 0; channel < channels; channel++)
        {
            collections.Add(
                new RCPAdvReadParametersCollection(
                    new MuteAddresses(channel)));
        }

        return [.. collections];
    }

    #endregion Private Methods
}

public class GetNameRequest : BaseOutgoingMessage
{
    public GetNameRequest(int tag32)
        : base(
                 tag32,
                 [
                     new RCPAdvReadParametersCollection(
                         new NameAddresses())
                 ])
    {
    }
}

public class GetNetworkSettingsRequest : BaseOutgoingMessage
{
    public GetNetworkSettingsRequest(int tag32)
        : base(
                  tag32,
                 [
                     new RCPAdvReadParametersCollection(
                         new NetworkSettingsAddresses())
                 ])
    {
    }
}

public class GetOnOffRequest : BaseOutgoingMessage
{
    public GetOnOffRequest(int tag32)
        : base(
                 tag32,
                 [
                     new RCPAdvReadParametersCollection(
                         new OnOffAddress())
                 ])
    {
    }
}

public class GetPSUFirmwareInfoRequest : BaseOutgoingMessage
{
    public GetPSUFirmwareInfoRequest(int tag32)
        : base(
                 tag32,
                 [
                      new RCPAdvReadParametersCollection(
                         new PSUFirmwareInfoAddresses())
                 ])
    {
        // The PSU firmware read is sent with MaxRetries set to 0, as are the meter and status
        // polls.
        this.MaxRetries = 0;
    }
}

public class GetRailsValuesRequest : BaseOutgoingMessage
{
    /// <summary>
    /// The module number picks which address set RailsAddress reads.
    /// </summary>
    public GetRailsValuesRequest(int tag32, int module)
        : base(
                 tag32,
                 [
                     new RCPAdvReadParametersCollection(
                         new RailsAddress(module))
                 ])
    {
    }
}

public class MetersRequest : BaseOutgoingMessage
{
    #region Public Constructors

    public MetersRequest(int tag32, int channels)
        : base(
                          tag32,
                          CreateCollections(channels))
    {
        // Meter reads also use zero retries.
        this.MaxRetries = 0;

        // The channel count is kept in a private property that only this class can read.
        Channels = channels;
    }

    #endregion Public Constructors

    #region Private Properties

    private int Channels { get; set; }

    #endregion Private Properties

    #region Private Methods

    /// <summary>
    /// One meter read per channel, indexed from 0 in order.
    /// </summary>
    private static BaseRCPAdvParametersCollection[] CreateCollections(int channels)
    {
        List<BaseRCPAdvParametersCollection> collections = [];

        for (int channel = 0; channel < channels; channel++)
        {
            collections.Add(
                new RCPAdvReadParametersCollection(
                    new MetersAddresses(channel)));
        }

        return [.. collections];
    }

    #endregion Private Methods
}

public class StatusRequest : BaseOutgoingMessage
{
    #region Public Constructors

    public StatusRequest(int tag32, int channels)
        : base(
                          tag32,
                          CreateCollections(channels))
    {
        this.MaxRetries = 0;

        Channels = channels;
    }

    #endregion Public Constructors

    #region Private Properties

    private int Channels { get; set; }

    #endregion Private Properties

    #region Private Methods

    /// <summary>
    /// One status read per channel, indexed from 0 in order; a count of zero or less yields no
    /// collections.
    /// </summary>
    private static BaseRCPAdvParametersCollection[] CreateCollections(int channels)
    {
        List<BaseRCPAdvParametersCollection> collections = [];

        for (int channel = 0; channel < channels; channel++)
        {
            collections.Add(
                new RCPAdvReadParametersCollection(
                    new StatusAddresses(channel)));
        }

        return [.. collections];
    }

    #endregion Private Methods
}

#endregion Public Classes
