/*
 * Maps each command type to the static handler that turns it into outgoing Adau protocol messages,
 * and implements some of those handlers. InitializeCommandsRegistry fills m_CommandsRegistry with
 * pairs of a command Type and a handler delegate. Each handler shown takes an
 * AdauConversionContext and a Command and checks that the command has the expected type and that
 * the context is not null. When both checks pass, it yields one request stamped with the remote
 * entity's ProtocolId and an id from context.GetUniqueMessageId(). The handlers are iterator
 * methods, so none of this work runs until the caller enumerates the result.
 */
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Messages;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands;
using DalroVio.Audio.Common.Adau.Commands.Base;
using DalroVio.Audio.Common.Adau.Commands.DSP;
using DalroVio.Audio.Common.Adau.Commands.UI;
using DalroVio.Audio.Protocols.Adau.Messages;
using DalroVio.Audio.Protocols.Adau.Messages.Incoming;
using DalroVio.Audio.Protocols.Adau.Messages.Outgoing;
using System.Collections.Generic;
using System;
using DalroVio.Audio.Common;
using DalroVio.Adau;
using BaseCommand = DalroVio.Audio.Common.Adau.Commands.BaseCommand;

namespace DalroVio.Audio.Protocols.Adau;

public partial class AdauProtocolHandler : IProtocolHandler
{
    #region Commands Registry

    /// <summary>
    /// Pairs each command class with the handler that converts it. It adds to a static collection,
    /// so every call adds the full set of pairs again to the same registry. Several types point at
    /// one shared handler, and that handler then has to accept each of the types registered for it.
    /// </summary>
    private static void InitializeCommandsRegistry()
    {
        // The order of these calls only decides the order of insertion. Each entry stands on its
        // own, so one pair can be added or removed without touching the others.
        m_CommandsRegistry.Add(typeof(GetLockingParametersCommand), HandleGetLockingParametersCommand);
        m_CommandsRegistry.Add(typeof(SetLockingParametersCommand), HandleSetLockingParametersCommand);
        m_CommandsRegistry.Add(typeof(SetDiscoveryString), HandleSetDiscoveryStringCommand);
        m_CommandsRegistry.Add(typeof(SetCustomParameter), HandleSetCustomParameterCommand);
        m_CommandsRegistry.Add(typeof(GetMuteCommand), HandleGetMuteCommand);
        m_CommandsRegistry.Add(typeof(SetMuteCommand), HandleSetMuteCommand);
        m_CommandsRegistry.Add(typeof(SetCmdLedBlinkCommand), HandleSetCmdLedBlinkCommand);
        // The power supply status get and set commands map to handlers named with
        // PowerSupplyControl. The method names have to be kept exactly as they are.
        m_CommandsRegistry.Add(typeof(GetPowerSupplyStatusCommand), HandleGetCmdPowerSupplyControlCommand);
        m_CommandsRegistry.Add(typeof(SetPowerSupplyStatusCommand), HandleSetCmdPowerSupplyControlCommand);
        m_CommandsRegistry.Add(typeof(GetVUMeterCommand), HandleGetVUMeterCommand);
        m_CommandsRegistry.Add(typeof(GetDeviceStatusCommand), HandleGetStatusCommand);
        m_CommandsRegistry.Add(typeof(GetFirmwareInfoCommand), HandleGetFirmwareInfoCommand);
        m_CommandsRegistry.Add(typeof(GetCurrentPresetIdCommand), HandleGetCurrentPresetIdCommand);
        m_CommandsRegistry.Add(typeof(GetCurrentPresetNameCommand), HandleGetCurrentPresetNameCommand);
        m_CommandsRegistry.Add(typeof(GetCurrentPresetDTCommand), HandleGetCurrentPresetDTCommand);
        // SetActivePresetCommand is served by HandleSetCmdCambiaPresetCommand. A search by the
        // command's name will not find that handler.
        m_CommandsRegistry.Add(typeof(SetActivePresetCommand), HandleSetCmdCambiaPresetCommand);
        m_CommandsRegistry.Add(typeof(SetPresetAuxCommand), HandleSetPresetAuxCommand);
        m_CommandsRegistry.Add(typeof(CrcPresetCommand), HandleCRCPresetCommand);
        m_CommandsRegistry.Add(typeof(SetCmdScriviPresetCommand), HandleSetCmdScriviPresetCommand);
        m_CommandsRegistry.Add(typeof(SetFirmwareCommand), HandleSetFirmwareCommand);
        m_CommandsRegistry.Add(typeof(SetCmdScriviFirmwareCommand), HandleSetCmdScriviFirmwareCommand);
        m_CommandsRegistry.Add(typeof(CRCFirmwareCommand), HandleCRCFirmwareCommand);

        // Preset data reads have their own handler, separate from the current preset id, name and
        // DT getters above.
        m_CommandsRegistry.Add(typeof(GetPresetDataCommand), HandleGetPresetDataCommand);

        m_CommandsRegistry.Add(typeof(GetBoardSerial), HandleGetBoardSerialCommand);
        m_CommandsRegistry.Add(typeof(SetBoardSerial), HandleSetBoardSerialCommand);

        #region DSP parameters

        // DSP parameter setters. Each has a UI counterpart further down that is registered to a
        // separate handler.
        m_CommandsRegistry.Add(typeof(SetFdLimiterDspParameters), HandleSetFdLimiterDspParameters);
        m_CommandsRegistry.Add(typeof(SetFdLimiterFilterDspParameters), HandleSetFdLimiterFilterDspParameters);
        m_CommandsRegistry.Add(typeof(SetInputDelayDspParameters), HandleSetInputDelayDspParameters);
        m_CommandsRegistry.Add(typeof(SetInputEqFilterDspParameters), HandleSetInputEqFilterDspParameters);
        m_CommandsRegistry.Add(typeof(SetInputGainDspParameters), HandleSetInputGainDspParameters);
        m_CommandsRegistry.Add(typeof(SetMonoMixDspParameters), HandleSetMonoMixDspParameters);
        m_CommandsRegistry.Add(typeof(SetOutputDelayDspParameters), HandleSetOutputDelayDspParameters);
        m_CommandsRegistry.Add(typeof(SetOutputEqFilterDspParameters), HandleSetOutputEqFilterDspParameters);
        m_CommandsRegistry.Add(typeof(SetOutputGainDspParameters), HandleSetOutputGainDspParameters);
        m_CommandsRegistry.Add(typeof(SetPeakLimiterDspParameters), HandleSetPeakLimiterDspParameters);
        m_CommandsRegistry.Add(typeof(SetRmsLimiterDspParameters), HandleSetRmsLimiterDspParameters);
        m_CommandsRegistry.Add(typeof(SetXOverDspParameters), HandleSetXOverDspParameters);

        #endregion

        #region UI parameters

        // UI parameter setters. The handlers for the FdLimiter, FdLimiterFilter, PeakLimiter,
        // OutputMute and OutputPhaseReverse types appear at the end of this class.
        m_CommandsRegistry.Add(typeof(SetFdLimiterUiParameters), HandleSetFdLimiterUiParameters);
        m_CommandsRegistry.Add(typeof(SetFdLimiterFilterUiParameters), HandleSetFdLimiterFilterUiParameters);
        m_CommandsRegistry.Add(typeof(SetInputDelayUiParameters), HandleSetInputDelayUiParameters);
        m_CommandsRegistry.Add(typeof(SetInputEqFilterUiParameters), HandleSetInputEqFilterUiParameters);
        m_CommandsRegistry.Add(typeof(SetInputGainUiParameters), HandleSetInputGainUiParameters);
        m_CommandsRegistry.Add(typeof(SetInputMuteUiParameters), HandleSetInputMuteUiParameters);
        m_CommandsRegistry.Add(typeof(SetInputPhaseReverseUiParameters), HandleSetInputPhaseReverseUiParameters);
        m_CommandsRegistry.Add(typeof(SetMonoMixUiParameters), HandleSetMonoMixUiParameters);
        m_CommandsRegistry.Add(typeof(SetOutputDelayUiParameters), HandleSetOutputDelayUiParameters);
        m_CommandsRegistry.Add(typeof(SetOutputEqFilterUiParameters), HandleSetOutputEqFilterUiParameters);
        m_CommandsRegistry.Add(typeof(SetOutputGainUiParameters), HandleSetOutputGainUiParameters);
        m_CommandsRegistry.Add(typeof(SetOutputMuteUiParameters), HandleSetOutputMuteUiParameters);
        m_CommandsRegistry.Add(typeof(SetOutputPhaseReverseUiParameters), HandleSetOutputPhaseReverseUiParameters);
        m_CommandsRegistry.Add(typeof(SetPeakLimiterUiParameters), HandleSetPeakLimiterUiParameters);
        m_CommandsRegistry.Add(typeof(SetRmsLimiterUiParameters), HandleSetRmsLimiterUiParameters);
        m_CommandsRegistry.Add(typeof(SetXOverUiParameters), HandleSetXOverUiParameters);
        m_CommandsRegistry.Add(typeof(SetMuteLedUiParameters), HandleSetMuteLedUiParameters);
        m_CommandsRegistry.Add(typeof(SetInputRoutingUiParameters), HandleSetInputRoutingUiParameters);

        // These three threshold types share one handler, which must therefore accept all three
        // command classes. The tone generator UI type below has its own handler.
        m_CommandsRegistry.Add(typeof(SetPtDetectLoutThUiParameters), HandleSetPtDetectThresholdUiParameters);
        m_CommandsRegistry.Add(typeof(SetPtDetectVoutThUiParameters), HandleSetPtDetectThresholdUiParameters);
        m_CommandsRegistry.Add(typeof(SetPtDetectVinThUiParameters), HandleSetPtDetectThresholdUiParameters);
        m_CommandsRegistry.Add(typeof(SetPtDetectTgUiParameters), HandleSetPtDetectTgUiParameters);

        // GetAllUiParameters and SetAllUiParameters are the bulk forms of the per-block UI setters
        // above.
        m_CommandsRegistry.Add(typeof(GetAllUiParameters), HandleGetAllUiParametersCommand);
        m_CommandsRegistry.Add(typeof(SetAllUiParameters), HandleSetAllUiParametersCommand);

        //Aux preset
        m_CommandsRegistry.Add(typeof(SetAuxPresetDspParameters), HandleSetAuxPresetDspParameters);
        // The aux preset CRC write is implemented in HandleSetAuxPresetCrc further down.
        m_CommandsRegistry.Add(typeof(SetPresetAuxCRCCommand), HandleSetAuxPresetCrc);

        #endregion

        //Device name get/set
        m_CommandsRegistry.Add(typeof(GetDeviceNameCommand), HandleGetName);
        // Device name get and set use the short handler names HandleGetName and HandleSetName,
        // both implemented below.
        m_CommandsRegistry.Add(typeof(SetDeviceNameCommand), HandleSetName);

        //Device info
        m_CommandsRegistry.Add(typeof(GetDeviceInfoCommand), HandleGetDeviceInfoCommand);

        //Set vendor string
        m_CommandsRegistry.Add(typeof(SetVendorString), HandleSetVendorStringCommand);

        //Presets Load Protection
        m_CommandsRegistry.Add(typeof(SetPresetLoadProtection), HandleSetPresetLoadProtectionCommand);

        //Custom factory parameters
        m_CommandsRegistry.Add(typeof(SetCustomParameters), HandleSetCustomParametersCommand);

        //Preset name
        m_CommandsRegistry.Add(typeof(SetPresetName), HandleSetPresetNameCommand);

        //DSP common commands
        m_CommandsRegistry.Add(typeof(SetMuteDspParameters), HandleSetMuteDspParameters);
        // Mute and input source DSP commands each map to their own handler.
        m_CommandsRegistry.Add(typeof(SetInputSourceDspParameters), HandleSetInputSourceDspParameters);

        //DSP GPIO parameters
        m_CommandsRegistry.Add(typeof(GetTfAlarmDspParameters), HandleGetDspGpioParameterCommand);
        // All eight GPIO read types in this block share HandleGetDspGpioParameterCommand. A new
        // GPIO read type only needs a line here if that handler can serve it.
        m_CommandsRegistry.Add(typeof(GetClipAdcAlarmDspParameters), HandleGetDspGpioParameterCommand);
        m_CommandsRegistry.Add(typeof(GetPtDetectVoutAlarmDspParameters), HandleGetDspGpioParameterCommand);
        m_CommandsRegistry.Add(typeof(GetPtDetectIoutAlarmDspParameters), HandleGetDspGpioParameterCommand);
        m_CommandsRegistry.Add(typeof(GetPtDetectVinAlarmDspParameters), HandleGetDspGpioParameterCommand);
        m_CommandsRegistry.Add(typeof(GetPtDetectVoutMeasureDspParameters), HandleGetDspGpioParameterCommand);
        m_CommandsRegistry.Add(typeof(GetPtDetectIoutMeasureDspParameters), HandleGetDspGpioParameterCommand);
        m_CommandsRegistry.Add(typeof(GetPtDetectVinMeasureDspParameters), HandleGetDspGpioParameterCommand);

        // The three threshold DSP types share one handler, which must accept each of them.
        m_CommandsRegistry.Add(typeof(SetPtDetectVoutThDspParameters), HandleSetPtDetectThresholdParameters);
        m_CommandsRegistry.Add(typeof(SetPtDetectIoutThDspParameters), HandleSetPtDetectThresholdParameters);
        m_CommandsRegistry.Add(typeof(SetPtDetectVinThDspParameters), HandleSetPtDetectThresholdParameters);

        // The Vin, Vout and Iout filter types share one handler.
        m_CommandsRegistry.Add(typeof(SetPtDetectVinFilterDspParameters), HandleSetPtDetectFilterDspParameters);
        m_CommandsRegistry.Add(typeof(SetPtDetectVoutFilterDspParameters), HandleSetPtDetectFilterDspParameters);
        m_CommandsRegistry.Add(typeof(SetPtDetectIoutFilterDspParameters), HandleSetPtDetectFilterDspParameters);

        // Frequency, gain and enable for the tone generator all go through one handler.
        m_CommandsRegistry.Add(typeof(SetPtDetectTgFreqDspParameters), HandleSetPtDetectToneGeneratorParameters);
        m_CommandsRegistry.Add(typeof(SetPtDetectTgGainDspParameters), HandleSetPtDetectToneGeneratorParameters);
        m_CommandsRegistry.Add(typeof(SetPtDetectTgEnableDspParameters), HandleSetPtDetectToneGeneratorParameters);
        m_CommandsRegistry.Add(typeof(SetDampingDspParameters), HandleSetDampingDspParameters);

        // The damping UI type uses a handler whose name ends in Command, unlike the damping DSP
        // handler just above it.
        m_CommandsRegistry.Add(typeof(SetDampingUiParameters), HandleSetDampingUiParametersCommand);

        //Slot locking
        m_CommandsRegistry.Add(typeof(GetSlotLockingCommand), HandleGetSlotLockingCommand);
        // Slot locking get and set. The set handler is the first implementation shown below.
        m_CommandsRegistry.Add(typeof(SetSlotLockingCommand), HandleSetSlotLockingCommand);
    }

    #endregion

    #region Commands handlers implementation

    /// <summary>
    /// Yields one SetSlotLockingRequest that passes on the command's Password and LockingData
    /// unchanged, with the fixed value 1 as the third argument. A command of another type, or a
    /// null context, gives an empty sequence.
    /// </summary>
    private static IEnumerable<OutgoingMessage> HandleSetSlotLockingCommand(AdauConversionContext context, Command command)
    {
        SetSlotLockingCommand setSlotLockingCommand = command as SetSlotLockingCommand;
        // The as-cast gives null for any other type. A handler registered to the wrong type
        // therefore produces no message rather than throwing.
        if (setSlotLockingCommand != null && context != null)
        {
            // GetUniqueMessageId is called only when the sequence is enumerated. Enumerating the
            // result twice calls it twice and builds two separate requests.
            yield return new SetSlotLockingRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(),
                                                    1,
                                                    setSlotLockingCommand.Password,
                                                    setSlotLockingCommand.LockingData);
        }
    }

    /// <summary>
    /// Forwards the command's ModuleId so the request targets a single module. As in the other
    /// handlers, a type mismatch or a null context yields nothing.
    /// </summary>
    private static IEnumerable<OutgoingMessage> HandleGetDeviceInfoCommand(AdauConversionContext context, Command command)
    {
        GetDeviceInfoCommand getDeviceInfoCommand = command as GetDeviceInfoCommand;

        if (getDeviceInfoCommand != null && context != null)
        {
            yield return new GetDeviceInfoRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), getDeviceInfoCommand.ModuleId);
        }
    }

    /// <summary>
    /// Builds a SetNameRequest from the command's Name.
    /// </summary>
    private static IEnumerable<OutgoingMessage> HandleSetName(AdauConversionContext context, Command command)
    {
        // This is a direct cast, not an as-cast. A command of another type throws
        // InvalidCastException when the sequence is enumerated, and only a null command reaches
        // the check below as null.
        var request = (SetDeviceNameCommand)command;

        // The command test here only filters out a null command, because a wrong type has already
        // thrown at the cast.
        if (request != null && context != null)
        {
            yield return new SetNameRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(),
                                            request.Name);
        }
    }

    /// <summary>
    /// Name reads carry no payload, so only the protocol id and a message id go into the request.
    /// </summary>
    private static IEnumerable<OutgoingMessage> HandleGetName(AdauConversionContext context, Command command)
    {
        GetDeviceNameCommand getNameRequest = command as GetDeviceNameCommand;

        if (getNameRequest != null && context != null)
        {
            // The command object itself adds nothing to this request. It is checked only for its
            // type.
            yield return new GetNameRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId());
        }
    }

    /// <summary>
    /// Writes a preset CRC into the module's memory through a generic RCP write, with no dedicated
    /// CRC message.
    /// </summary>
    private static IEnumerable<OutgoingMessage> HandleSetAuxPresetCrc(AdauConversionContext context, Command command) 
    {
        SetPresetAuxCRCCommand setPresetAuxCRCCommand = command as SetPresetAuxCRCCommand;

        if (setPresetAuxCRCCommand != null && context != null)
        {
            // Base offset passed to Address.Compute together with the module id. The CRC sits a
            // further 11870 past the address that call returns.
            const uint AuxRamOffset = 53248u;

            // The payload is BitConverter.GetBytes of the Crc value. BitConverter follows the
            // host's byte order, so the bytes are little-endian on little-endian machines, and
            // their count follows the declared type of Crc.
            yield return new GenericRCPRequest(context.RemoteEntity.ProtocolId, 
                                                context.GetUniqueMessageId(), 
                                                setPresetAuxCRCCommand.ModuleId, 
                                                new RCPWriteParametersCollection(
                                                    Address.Compute(setPresetAuxCRCCommand.ModuleId, AuxRamOffset) + 
                                                        11870u,
                                                    BitConverter.GetBytes(setPresetAuxCRCCommand.Crc)));
        }
    }

    /// <summary>
    /// Shows the pattern the block UI setters here follow. The command serializes its own values
    /// through ConvertToCommandSpecificByte, and the handler only wraps those bytes with the module
    /// id and the parameter offset.
    /// </summary>
    private static IEnumerable<OutgoingMessage> HandleSetFdLimiterUiParameters(AdauConversionContext context, Command command)
    {
        SetFdLimiterUiParameters setFdLimiterUiParameters = command as SetFdLimiterUiParameters;

        if (setFdLimiterUiParameters != null && context != null)
        {
            // This handler does not build the byte layout itself. Any change to the payload format
            // belongs in the command's ConvertToCommandSpecificByte.
            byte[] moduleSpecific = setFdLimiterUiParameters.ConvertToCommandSpecificByte();

            // In the default unchecked context, the ushort cast keeps only the low 16 bits of
            // ParameterOffset. For example, 65537 would be sent as 1.
            yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(),
                                                    setFdLimiterUiParameters.ModuleId,
                                                    moduleSpecific,
                                                    (ushort)setFdLimiterUiParameters.ParameterOffset);
        }
    }

    /// <summary>
    /// Same wrapping as the FdLimiter setter, applied to the limiter's filter settings with that
    /// command's own module id and offset.
    /// </summary>
    private static IEnumerable<OutgoingMessage> HandleSetFdLimiterFilterUiParameters(AdauConversionContext context, Command command)
    {
        SetFdLimiterFilterUiParameters setFdLimiterFilterUiParameters = command as SetFdLimiterFilterUiParameters;

        if (setFdLimiterFilterUiParameters != null && context != null)
        {
            byte[] moduleSpecific = setFdLimiterFilterUiParameters.ConvertToCommandSpecificByte();

            yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(),
                                                    setFdLimiterFilterUiParameters.ModuleId,
                                                    moduleSpecific,
                                                    (ushort)setFdLimiterFilterUiParameters.ParameterOffset);
        }
    }

    /// <summary>
    /// Same wrapping for the peak limiter UI values. The bytes come from the command and the offset
    /// is narrowed to ushort.
    /// </summary>
    private static IEnumerable<OutgoingMessage> HandleSetPeakLimiterUiParameters(AdauConversionContext context, Command command)
    {
        SetPeakLimiterUiParameters setPeakLimiterUiParameters = command as SetPeakLimiterUiParameters;

        if (setPeakLimiterUiParameters != null && context != null)
        {
            byte[] moduleSpecific = setPeakLimiterUiParameters.ConvertToCommandSpecificByte();

            yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(),
                                                    setPeakLimiterUiParameters.ModuleId,
                                                    moduleSpecific,
                                                    (ushort)setPeakLimiterUiParameters.ParameterOffset);
        }
    }

    /// <summary>
    /// Sends a one-byte payload from Enable.ToByte() and does not call
    /// ConvertToCommandSpecificByte. The Enable flag alone makes up the data written at the offset.
    /// </summary>
    private static IEnumerable<OutgoingMessage> HandleSetOutputMuteUiParameters(AdauConversionContext context, Command command)
    {
        SetOutputMuteUiParameters setOutputMuteUiParameters = command as SetOutputMuteUiParameters;

        if (setOutputMuteUiParameters != null && context != null)
        {
            // The offset follows the same ushort narrowing as in the block UI setters above.
            yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(),
                                                    setOutputMuteUiParameters.ModuleId,
                                                    new byte[] 
                                                    {
                                                        setOutputMuteUiParameters.Enable.ToByte()
                                                    },                                                    
                                                    (ushort)setOutputMuteUiParameters.ParameterOffset);
        }
    }

    /// <summary>
    /// Mirrors the output mute handler: one byte from Enable.ToByte(), written at the command's
    /// ParameterOffset for its ModuleId.
    /// </summary>
    private static IEnumerable<OutgoingMessage> HandleSetOutputPhaseReverseUiParameters(AdauConversionContext context, Command command)
    {
        SetOutputPhaseReverseUiParameters setOutputPhaseReverseUiParameters = command as SetOutputPhaseReverseUiParameters;

        if (setOutputPhaseReverseUiParameters != null && context != null)
        {
            // A command of another type or a null context yields no request. A mismatch in the
            // registry therefore sends nothing to the device.
            yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(),
                                                    setOutputPhaseReverseUiParameters.ModuleId,
                                                    new byte[]
                                                    {
                                                        setOutputPhaseReverseUiParameters.Enable.ToByte()
                                                    },
                                                    (ushort)setOutputPhaseReverseUiParameters.ParameterOffset);
        }
    }

    #endregion
}
