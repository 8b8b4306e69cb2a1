/*
 * Turns high-level audio commands into request messages against a memory map, and turns the
 * replies back into operations. Command ids are resolved through Map into read, write or CRC
 * parameter collections. ConvertToMessages packs these into groups limited by MaxRequestSize and
 * MaxCollectionsPerRequest, and each group becomes one outgoing message with a fresh id from the
 * conversion context. Replies go the other way: derived classes pull collections out of the
 * incoming message, and each address and size pair is mapped back to an area or key.
 * HiddenSpareArea fills in when a read resolves to nothing, and the abstract members decide how
 * messages are built and parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common._Amplifier.Commands;
using DalroVio.Audio.Common._Amplifier.Interfaces;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Commands.Raw;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.Raw;
using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using DalroVio.Network;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols;

/// <summary>
/// Base for protocol-specific helpers, where TOutgoing and TIncoming are the concrete request and
/// reply message types.
/// </summary>
public abstract class MemoryMappedProtocolHelper<TOutgoing, TIncoming>
    where TOutgoing : OutgoingMessage
    where TIncoming : IncomingMessage
{
    /// <summary>
    /// Signature for turning a byte range of a received buffer into a parsed incoming message.
    /// </summary>
    public delegate TIncoming IncomingDataHandlerCallback(byte[] buffer, int offset, int count);

    public delegate IEnumerable<Operation> IncomingMessageHandlerCallback(
        RemoteEntity entity,
        TOutgoing outgoingMessage,
        TIncoming incomingMessage);

    public delegate IEnumerable<Operation> MultiIncomingMessageHandlerCallback(
        RemoteEntity entity,
        params ConversionEntry[] entries);

    /// <summary>
    /// Maps raw command keys to map keys; RawKeyToArmonia uses it for commands that implement
    /// IRawCommand.
    /// </summary>
    private readonly Func<string, string> m_rawToArmoniaKey;

    protected MemoryMappedProtocolHelper(
        MemoryAreaMain mainArea,
        MemoryAreaAdv hiddenSpareArea,
        int maxRequestSize,
        int maxCollectionsPerRequest,
        Func<string, string> rawToArmoniaKey)
    {
        Map = mainArea;
        HiddenSpareArea = hiddenSpareArea;
        MaxRequestSize = maxRequestSize;
        MaxCollectionsPerRequest = maxCollectionsPerRequest;
        m_rawToArmoniaKey = rawToArmoniaKey;
    }

    protected abstract TOutgoing CreateCrcRequest(
        int messageId,
        IEnumerable<RCPAdvReadCRCParametersCollection> collections);

    protected abstract TOutgoing CreateOutgoingMessage(
        int messageId,
        BaseRCPAdvParametersCollection[] collections);

    protected abstract TOutgoing CreateReadRawAreaMessage(
        int messageId,
        IEnumerable<RCPAdvReadParametersCollection> collections);

    protected abstract IEnumerable<RCPAdvReadCRCParametersCollection> GetMultiCRCResponseCollections(
        TIncoming incomingMessage);

    protected abstract IEnumerable<RCPAdvReadParametersCollection> GetMultiReadResponseCollections(
        TIncoming incomingMessage);

    protected abstract bool IsReadRawArea(TOutgoing outgoingMessage);

    public MemoryAreaAdv HiddenSpareArea { get; }
    public MemoryAreaMain Map { get; }
    public int MaxCollectionsPerRequest { get; }
    public int MaxRequestSize { get; }

    /// <summary>
    /// Lazy iterator that resolves each id to a read of its area; ids with no area go to
    /// HandleMemoryAreaNotFoundRead. If nothing at all was yielded, one read of HiddenSpareArea is
    /// added so the request is never empty. For example, two ids that both miss and match no prefix
    /// produce exactly one spare read.
    /// </summary>
    private IEnumerable<BaseRCPAdvParametersCollection> getReadCollection(ConversionContext context,
        params string[] valueIds)
    {
        var any = false;
        foreach (var voiceId in valueIds) {
            var element = Map.ToMemoryArea(voiceId);

            if (element == null) {
                foreach (var parameter in HandleMemoryAreaNotFoundRead(context, voiceId)) {
                    any = true;
                    yield return parameter;
                }

                continue;
            }

            any = true;
            yield return new RCPAdvReadParametersCollection(element);
        }

        if (!any) {
            yield return new RCPAdvReadParametersCollection(HiddenSpareArea);
        }
    }

    /// <summary>
    /// Expands each area into its field tree for the entity's firmware and reads only the
    /// sub-fields that have a key. An area with no fields is read whole. Unknown ids and areas
    /// newer than the firmware each become a spare read but do not set any, so a list of only such
    /// ids yields one spare read per id plus one final one.
    /// </summary>
    private IEnumerable<BaseRCPAdvParametersCollection> getReadSubAreasCollection(ConversionContext context,
        params string[] valueIds)
    {
        var any = false;
        // Parsed once, this version both gates areas by MinimumFirmwareVersion and filters the
        // field tree.
        var entityVersion = FirmwareVersion.Parse(context.RemoteEntity.FirmwareVersionString);

        foreach (var voiceId in valueIds) {
            var element = Map.ToMemoryArea(voiceId);

            if (element is null || element.MinimumFirmwareVersion > entityVersion) {
                yield return new RCPAdvReadParametersCollection(HiddenSpareArea);
                continue;
            }

            var hasChild = false;
            foreach (var subElement in element.GetFieldsTree(entityVersion)) {
                hasChild = true;
                if (Map.ToArmoniaKey(subElement) != null)
                {
                    any = true;
                    yield return new RCPAdvReadParametersCollection(subElement);
                }
            }

            if (!hasChild) {
                any = true;
                yield return new RCPAdvReadParametersCollection(element);
            }
        }

        if (!any) {
            yield return new RCPAdvReadParametersCollection(HiddenSpareArea);
        }
    }

    /// <summary>
    /// Yields at most one write collection per command. Non-set commands yield nothing, raw area
    /// commands bring their own area, and other commands resolve their id after raw keys are
    /// translated. A null translated key yields nothing, and an unmapped id yields whatever
    /// HandleMemoryAreaNotFoundWrite returns.
    /// </summary>
    private IEnumerable<BaseRCPAdvParametersCollection> getWriteCollections(Entities.Command command)
    {
        if (command is not IBaseSetCommand setCommand) yield break;

        MemoryAreaDetailed memoryArea;
        if (command is IRawAreaCommand rawAreaCommand) {
            memoryArea = rawAreaCommand.Area;
        }
        else {
            var voiceId = command is IRawCommand
                ? RawKeyToArmonia(command.CommandId)
                : command.CommandId;

            if (voiceId != null) {
                memoryArea = Map.ToMemoryArea(voiceId);
                if (memoryArea == null) {
                    yield return HandleMemoryAreaNotFoundWrite(voiceId, setCommand);
                    yield break;
                }
            }
            else {
                yield break;
            }
        }

        // The area's GetBytes encodes the value into the byte layout of that area.
        yield return new RCPAdvWriteParametersCollection(memoryArea,
            memoryArea.GetBytes(setCommand.Value));
    }

    /// <summary>
    /// Flattens the per-command collections in command order, so one message may carry writes from
    /// several commands.
    /// </summary>
    private IEnumerable<BaseRCPAdvParametersCollection> getWriteCollections(IEnumerable<Entities.Command> commands) =>
        commands.SelectMany(getWriteCollections);

    /// <summary>
    /// Returning true makes HandleMultiReadResponse skip storing the value and emit
    /// additionalOperation if it is set. By default this happens only when the key is null, so
    /// areas without a key are dropped. NotNullWhen(false) lets callers use the key as non-null
    /// after a false result.
    /// </summary>
    protected virtual bool HandleArmoniaKeyReadOverride(
        GetValueOperation response,
        RCPAdvReadParametersCollection collection,
        MemoryAreaDetailed memoryArea,
        [System.Diagnostics.CodeAnalysis.NotNullWhen(false)] string? armoniaKey,
        out Operation? additionalOperation
    )
    {
        additionalOperation = null;

        return armoniaKey == null;
    }

    /// <summary>
    /// Default fallback reads every area in the firmware's key tree whose key starts with the
    /// requested one, so a group key pulls in all of its children. The query is lazy and runs when
    /// it is enumerated.
    /// </summary>
    protected virtual IEnumerable<RCPAdvReadParametersCollection> HandleMemoryAreaNotFoundRead(
        ConversionContext context,
        string armoniaKey)
    {
        var res = Map
            .GetArmoniaTree(FirmwareVersion.Parse(context.RemoteEntity.FirmwareVersionString))
            .Where(x => x.Key.StartsWith(armoniaKey))
            .Select(mainBaseArea => new RCPAdvReadParametersCollection(mainBaseArea.Value));

        return res;
    }

    /// <summary>
    /// Default fallback writes a zero-filled buffer the size of HiddenSpareArea to that area
    /// instead of the requested one; the key and value are not used.
    /// </summary>
    protected virtual RCPAdvWriteParametersCollection HandleMemoryAreaNotFoundWrite(string armoniaKey,
        IBaseSetCommand setCommand)
    {
        var memoryArea = HiddenSpareArea;
        return new RCPAdvWriteParametersCollection(memoryArea, new byte[(int)memoryArea.Size]);
    }

    protected string RawKeyToArmonia(string rawKey) => m_rawToArmoniaKey(rawKey);

    /// <summary>
    /// Each group gets its own message id, taken from the context when the lazy sequence is
    /// enumerated rather than when this method is called.
    /// </summary>
    public IEnumerable<TOutgoing>
        ConvertToMessages(ConversionContext context, IEnumerable<BaseRCPAdvParametersCollection> collections)
        => ConvertToMessages(
            collections,
            group => CreateOutgoingMessage(ConversionContext.GetUniqueMessageId(context), group.ToArray()));

    /// <summary>
    /// SplitBySize groups the collections under both limits, and initMessageFromGroup is called
    /// once per group.
    /// </summary>
    public IEnumerable<TOutgoing> ConvertToMessages<T>(IEnumerable<T> collections,
        Func<List<T>, TOutgoing> initMessageFromGroup) where T : BaseRCPAdvParametersCollection
        => collections.SplitBySize(MaxRequestSize, MaxCollectionsPerRequest)
            .Select(initMessageFromGroup);

    /// <summary>
    /// Ignores the command and sends a single read of HiddenSpareArea.
    /// </summary>
    public IEnumerable<OutgoingMessage> HandleFakeCommand(ConversionContext context, Entities.Command command)
    {
        yield return CreateOutgoingMessage(ConversionContext.GetUniqueMessageId(context),
            new BaseRCPAdvParametersCollection[] { new RCPAdvReadParametersCollection(HiddenSpareArea) });
    }

    public IEnumerable<OutgoingMessage> HandleGetValueCommand(ConversionContext context, Entities.Command command)
    {
        if (command is not GetValueCommand getValueCommand) {
            yield break;
        }

        // Raw ids are translated first. A null result is replaced with the literal "nullKey" so
        // the lookup still receives a string.
        var valueId = getValueCommand is IRawCommand ? RawKeyToArmonia(getValueCommand.ValueId) : getValueCommand.ValueId;
        var collections = getReadCollection(context, valueId ?? "nullKey");

        foreach (var message in ConvertToMessages(context, collections))
            yield return message;
    }

    public IEnumerable<OutgoingMessage> HandleGetValuesCommand(ConversionContext context, Entities.Command command)
    {
        if (command is not GetValuesCommand getValuesCommand) {
            yield break;
        }

        // Unlike the single-value path, these ids are passed as given, with no raw-key
        // translation.
        var collections = getReadCollection(context, getValuesCommand.ValueIds);

        foreach (var message in ConvertToMessages(context, collections))
            yield return message;
    }

    /// <summary>
    /// Builds one ReadCrcOperation from the reply by mapping each address and size back to a key.
    /// Entries without a key are skipped. If the derived class returns null, no operation is
    /// produced.
    /// </summary>
    public IEnumerable<Operation> HandleMultiReadCrcResponse(
        RemoteEntity entity,
        TOutgoing outgoingMessage,
        TIncoming incomingMessage)
    {
        var collections = GetMultiCRCResponseCollections(incomingMessage);
        if (collections == null)
            yield break;

        var operation = new ReadCrcOperation();
        foreach (var collection in collections)
        {
            var armoniaKey = Map.ToArmoniaKey(collection.Address, collection.Size);
            if (armoniaKey != null)
                operation.Crc[armoniaKey] = collection.CRC;
        }

        yield return operation;
    }

    public IEnumerable<Operation> HandleMultiReadResponse(
        RemoteEntity entity,
        TOutgoing outgoingMessage,
        TIncoming incomingMessage)
    {
        var collections = GetMultiReadResponseCollections(incomingMessage);
        if (collections == null)
            yield break;

        // Raw area reads are keyed by the area object itself, not by a key, and skip the override
        // hook.
        if (IsReadRawArea(outgoingMessage)) {
            var readRawArea = new ReadRawAreaOperation();

            foreach (var collection in collections) {
                var memoryArea = Map.ToMemoryArea(collection.Address, collection.Size);
                if (memoryArea != null)
                    readRawArea.Values[memoryArea] = memoryArea.GetValue(collection.Data);
            }

            yield return readRawArea;
            yield break;
        }

        // Values accumulate into a single operation. Operations from the override hook are yielded
        // as they come, so they arrive before this response.
        var response = new GetValueOperation { ActionRead = true };

        foreach (var collection in collections) {
            var memoryArea = Map.ToMemoryArea(collection.Address, collection.Size);
            if (memoryArea == null)
                continue;

            var armoniaKey = Map.ToArmoniaKey(memoryArea);
            if (HandleArmoniaKeyReadOverride(response, collection, memoryArea, armoniaKey, out var operation))
            {
                if (operation!= null)
                    yield return operation;

                continue;
            }

            // The indexer overwrites, so if two collections map to the same key the later one
            // wins.
            response.Values[armoniaKey] = memoryArea.GetValue(collection.Data);
        }

        yield return response;
    }

    public IEnumerable<OutgoingMessage> HandleReadCrcCommand(ConversionContext context, Entities.Command command)
    {
        // A direct cast, so any other command type throws InvalidCastException at once; this
        // method is not an iterator, unlike its siblings. Block ids without an area are silently
        // dropped.
        var readCrcCommand = (ReadCrcCommand)command;
        var collections = new List<RCPAdvReadCRCParametersCollection>();
        foreach (var blockId in readCrcCommand.BlockIds)
        {
            var memoryArea = Map.ToMemoryArea(blockId);
            if (memoryArea != null)
                collections.Add(new RCPAdvReadCRCParametersCollection(memoryArea));
        }

        return ConvertToMessages(collections,
            m => CreateCrcRequest(ConversionContext.GetUniqueMessageId(context), m));
    }

    public IEnumerable<OutgoingMessage> HandleReadRawAreaCommandCommand(ConversionContext context,
        Entities.Command command)
    {
        if(command is not ReadRawAreaCommand readAreaCommand){
            yield break;
        }

        // Areas are used as given, with no map lookup or firmware check.
        var collections =
            readAreaCommand.Areas.Select(x => new RCPAdvReadParametersCollection(x));

        foreach (var message in ConvertToMessages(collections,
                     group => CreateReadRawAreaMessage(ConversionContext.GetUniqueMessageId(context), group)))
            yield return message;
    }

    public IEnumerable<OutgoingMessage> HandleReadSubAreasValuesCommand(ConversionContext context,
        Entities.Command command)
    {
        if(command is not ReadSubAreasValuesCommand readSubAreasValuesCommand){
            yield break;
        }

        var collections = getReadSubAreasCollection(context, readSubAreasValuesCommand.BlockIds);

        foreach (var message in ConvertToMessages(context, collections))
            yield return message;
    }

    public IEnumerable<OutgoingMessage> HandleSetValueCommand(ConversionContext context, Entities.Command command)
    {
        // Lazy: nothing is resolved until the returned messages are enumerated.
        var collections = getWriteCollections(command);

        foreach (var message in ConvertToMessages(context, collections))
            yield return message;
    }

    public IEnumerable<OutgoingMessage> HandleSetValuesCommand(ConversionContext context, Entities.Command command)
    {
        // The cast sits inside an iterator, so a non-MultiCommand throws only when the result is
        // first enumerated.
        var collections = getWriteCollections(((MultiCommand)command).GetCommands());

        foreach (var message in ConvertToMessages(context, collections))
            yield return message;
    }
}
