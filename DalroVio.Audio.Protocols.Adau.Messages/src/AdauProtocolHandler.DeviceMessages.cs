/*
 * Converts device replies into update operations and commands into outgoing requests for the
 * protocol handler. Each incoming handler reads fixed offsets from the reply's numbered
 * collections and yields one operation tagged with the reply's module id. One of them also casts
 * the original outgoing message to recover data the reply lacks. Each outgoing handler casts the
 * generic command to its concrete type and yields at most one request. That request carries the
 * remote entity's protocol id and a fresh message id from the context. Since these are iterators,
 * casts and reads run only when the caller enumerates the result.
 */
namespace DalroVio.Audio.Protocols.Adau
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using DalroVio;
    using DalroVio.Audio.Common;
    using DalroVio.Audio.Common.Adau;
    using DalroVio.Collections.ObjectModel;
    using DalroVio.Entities;
    using DalroVio.Network;
    using DalroVio.Network.Messages;
    using DalroVio.Audio.Common.Adau.Commands;
    using DalroVio.Audio.Common.Adau.Commands.Base;
    using DalroVio.Audio.Common.Adau.Commands.UI;
    using DalroVio.Audio.Common.Adau.Operations;
    using DalroVio.Audio.Protocols.Adau.Messages;
    using DalroVio.Audio.Protocols.Adau.Messages.Outgoing;

    public partial class AdauProtocolHandler : IProtocolHandler
    {
        /// <summary>
        /// Groups a collection id with a full address and a size, where the address's top byte is
        /// always forced to include 5.
        /// </summary>
        private struct KeyFields
        {
            public readonly byte Id;
            public readonly uint Address;
            public readonly ushort Size;

            /// <summary>
            /// The partial address is combined by OR, so any bits it already has above the low 24
            /// stay set alongside the 5 rather than being replaced.
            /// </summary>
            public KeyFields(byte id, uint partialAddress, ushort size)
            {
                this.Id = id;
                // Example: partialAddress 0x001234 becomes 0x05001234, because 5 shifted left 24
                // bits is 0x05000000.
                this.Address = (5 << 24) | partialAddress;
                this.Size = size;
            }

            // The registry names the collection kind by its letter ('R', 'W', 'C').
            public KeyFields(char id, uint partialAddress, ushort size)
                : this((byte)id, partialAddress, size)
            {
            }
        }

        #region Handle Messages

        #region Incoming
        /// <summary>
        /// Collections 0, 1 and 2 hold fixed-width text fields of 16, 50 and 50 characters. Each is
        /// trimmed of trailing NUL padding only, so a NUL in the middle of a field is kept.
        /// </summary>
        private static IEnumerable<Operation> HandleGetDeviceInfoOperation(
            ConversionContext context,
            OutgoingMessage outgoingmessage,
            BaseIncomingMessage incomingmessage)
        {
            var deviceName =
                incomingmessage.Collections[0].GetString(16).TrimEnd('\0');

            var firmwareVersion =
                incomingmessage.Collections[1].GetString(50).TrimEnd('\0');

            var bootVersion =
                incomingmessage.Collections[2].GetString(50).TrimEnd('\0');

            // The constructor takes boot version before firmware version and device name, which is
            // the reverse of the order the fields are read.
            yield return new UpdateDeviceInfoOperation(
                incomingmessage.ModuleId, bootVersion, firmwareVersion, deviceName);
        }

        /// <summary>
        /// The reply does not carry the channel, so it is taken from the request that produced it.
        /// The cast throws InvalidCastException if that request is not a GPIO parameter request.
        /// Only collection 1 is read, as raw bytes.
        /// </summary>
        private static IEnumerable<Operation> HandleGetGpioStatusOperation(
            ConversionContext context,
            OutgoingMessage outgoingmessage,
            BaseIncomingMessage incomingmessage)
        {
            var outgoingMessageHelper = (GetDspGpioParameterRequest)outgoingmessage;
            var invertParameter = incomingmessage.Collections[1].GetBytes();

            yield return new UpdateGpioStatusOperation(
                incomingmessage.ModuleId, outgoingMessageHelper.ChannelId, invertParameter);
        }

        /// <summary>
        /// Collection 0 holds nine Int16 values at offsets 0 to 16, a protection flag byte at 18,
        /// and two more Int16 values at 20 and 22. After those come four single bytes at 24 to 27.
        /// Offset 19 is not read.
        /// </summary>
        private static IEnumerable<Operation> HandleGetDeviceStatusOperation(
            ConversionContext context,
            OutgoingMessage outgoingMessage,
            BaseIncomingMessage msg)
        {
            var opParam = msg.Collections[0];
            // Bits 7, 6, 3, 2, 1 and 0 of this byte become single flags. The two-argument
            // GetBitFlag call starting at bit 4 yields a multi-bit value that is cast to
            // TempValueEnum.
            var byteParam = opParam.GetByte(18);

            // The three flags at 24 to 26 are true only for a byte equal to exactly 1, so a value
            // such as 2 reads as false.
            var info = new OperativeParameters()
            {
                IMeter1 = opParam.GetInt16(0),
                VMeter1 = opParam.GetInt16(2),
                IMeter2 = opParam.GetInt16(4),
                VMeter2 = opParam.GetInt16(6),
                Temp = opParam.GetInt16(8),
                Irms1 = opParam.GetInt16(10),
                Irms2 = opParam.GetInt16(12),
                Imp1 = opParam.GetInt16(14),
                Imp2 = opParam.GetInt16(16),

                Protection = new ProtectionData()
                {
                    HWP2 = byteParam.GetBitFlag(7),
                    HWP1 = byteParam.GetBitFlag(6),
                    Temp = (TempValueEnum)byteParam.GetBitFlag(4, 2),
                    Iavg2 = byteParam.GetBitFlag(3),
                    Iavg1 = byteParam.GetBitFlag(2),
                    VauxP = byteParam.GetBitFlag(1),
                    VauxN = byteParam.GetBitFlag(0)
                },

                VauxP = opParam.GetInt16(20),
                VauxN = opParam.GetInt16(22),
                IsMuteHwOn = opParam.GetByte(24) == 1,
                IsReady = opParam.GetByte(25) == 1,
                VExtState = opParam.GetByte(26) == 1,
                ActivePreset = opParam.GetByte(27)
            };

            // Unlike the flags above, any nonzero byte here counts as active.
            var phaseCorrActive = msg.Collections[1].GetByte() != 0;

            yield return new UpdateDeviceStatusOperation(msg.ModuleId, phaseCorrActive, info);
        }

        /// <summary>
        /// The whole reply is one boolean in collection 0, forwarded as the power supply state.
        /// </summary>
        private static IEnumerable<Operation> HandleGetCmdPowerSupplyControlOperation(
            ConversionContext context,
            OutgoingMessage outgoingMessage,
            BaseIncomingMessage msg)
        {
            var isOn = msg.Collections[0].GetBoolean();
            yield return new UpdatePowerSupplyStatusOperation(msg.ModuleId, isOn);
        }

        /// <summary>
        /// Collection 0 holds four Int16 values, peak then RMS, for the left channel at offsets 0
        /// and 2 and the right channel at 4 and 6.
        /// </summary>
        private static IEnumerable<Operation> HandleGetVUMeterOperation(
            ConversionContext context,
            OutgoingMessage outgoingMessage,
            BaseIncomingMessage msg)
        {
            var collection = msg.Collections[0];

            var peakLeft = collection.GetInt16(0);
            var rmsLeft = collection.GetInt16(2);
            var peakRight = collection.GetInt16(4);
            var rmsRight = collection.GetInt16(6);

            yield return new UpdateVUMeterOperation(msg.ModuleId, peakLeft, rmsLeft, peakRight, rmsRight);
        }

        private static IEnumerable<Operation> HandleGetFirmwareInfoOperation(
            ConversionContext context,
            OutgoingMessage outgoingMessage,
            BaseIncomingMessage msg)
        {
            // Unlike the device info strings, this 128-character field is not trimmed, so any
            // trailing NUL padding reaches the operation.
            var msgs = msg.Collections[0].GetString(128);
            yield return new UpdateFirmwareInfoOperation(msg.ModuleId, msgs);
        }

        /// <summary>
        /// The operation code sits 10 bytes past the frame start in the unescaped buffer. A buffer
        /// shorter than offset + 11 throws IndexOutOfRangeException.
        /// </summary>
        private static byte GetOperation(byte[] unescapedBuffer, int offset)
        {
            return unescapedBuffer[offset + 10];
        }

        /// <summary>
        /// Reads the four bytes just after the operation byte as a UInt32 and turns them back into
        /// bytes using the same machine byte order. The result is therefore a new array with bytes
        /// offset+11 to offset+14 in their original order.
        /// </summary>
        private static byte[] GetSubCommandID(byte[] unescapedBuffer, int offset, int count)
        {
            return BitConverter.GetBytes(BitConverter.ToUInt32(unescapedBuffer,
                                         offset + 10 + 1));
        }
        #endregion

        #region Outgoing

        /// <summary>
        /// The cast runs on first enumeration, so a command of the wrong type throws there rather
        /// than when this method is called.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetVendorStringCommand(
            AdauConversionContext context, Command command)
        {
            var concreteCommand = (SetVendorString)command;
            yield return new DalroVio.Audio.Protocols.Adau.Messages.Outgoing.SetVendorStringRequest(context.RemoteEntity.ProtocolId,
                                                                                      context.GetUniqueMessageId(),
                                                                                      concreteCommand.ModuleId,
                                                                                      concreteCommand.VendorString);
        }

        /// <summary>
        /// Same pattern as the vendor string handler, passing the preset load protection value
        /// through unchanged.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetPresetLoadProtectionCommand(
            AdauConversionContext context, Command command)
        {
            var concreteCommand = (SetPresetLoadProtection)command;
            yield return new DalroVio.Audio.Protocols.Adau.Messages.Outgoing.SetPresetLoadProtectionRequest(context.RemoteEntity.ProtocolId,
                                                                                              context.GetUniqueMessageId(),
                                                                                              concreteCommand.ModuleId,
                                                                                              concreteCommand.PresetLoadProtection);
        }

        /// <summary>
        /// Same pattern, forwarding the command's parameters object as given to the request.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetCustomParametersCommand(
            AdauConversionContext context, Command command)
        {
            var concreteCommand = (SetCustomParameters)command;
            yield return new DalroVio.Audio.Protocols.Adau.Messages.Outgoing.SetCustomParametersRequest(context.RemoteEntity.ProtocolId,
                                                                                          context.GetUniqueMessageId(),
                                                                                          concreteCommand.ModuleId,
                                                                                          concreteCommand.Parameters);
        }

        /// <summary>
        /// A null command passes the cast as null. That case, or a null context, ends with an empty
        /// sequence instead of throwing.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetDeviceNameCommand(
            AdauConversionContext context, Command command)
        {
            var concreteCommand = (GetDeviceNameCommand)command;

            if (concreteCommand == null || context == null)
                yield break;

            // This request identifies the target only by protocol id and message id, with no
            // module id.
            yield return new DalroVio.Audio.Protocols.Adau.Messages.Outgoing.GetNameRequest(context.RemoteEntity.ProtocolId,
                                                                                context.GetUniqueMessageId());
        }

        /// <summary>
        /// Same null handling as the device name handler, yielding an empty sequence when either
        /// input is null.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetSlotLockingCommand(
            AdauConversionContext context, Command command)
        {
            var concreteCommand = (GetSlotLockingCommand)command;

            if (concreteCommand == null || context == null)
                yield break;

            yield return new DalroVio.Audio.Protocols.Adau.Messages.Outgoing.GetSlotLockingRequest(context.RemoteEntity.ProtocolId,
                                                                                       context.GetUniqueMessageId());
        }

        /// <summary>
        /// Yields nothing when the context has no definition table for the command's module.
        /// Otherwise the helper writes the readback parameter list into a memory stream, and its
        /// bytes become the request payload. The channel identifier is stored on the request so the
        /// GPIO status reply handler can read it back later.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetDspGpioParameterCommand(
            AdauConversionContext context, Command command)
        {
            var concreteCommand = (BaseGetDspGpioParameters)command;
            IDictionary<DalroVio.Adau.DSPProcessingBlocks, IDictionary<ChannelIdentifier, DefinitionTableParameter>> deviceDefinitionTable;

            if (context.DefinitionTables.TryGetValue(concreteCommand.ModuleId,
                                                     out deviceDefinitionTable))
            {
                using (var readbackstream = new MemoryStream())
                {
                    AdauHelper.GetReadbackDspParameters(concreteCommand, readbackstream, deviceDefinitionTable);

                    // ToArray copies the bytes before the yield, so the payload stays valid after
                    // the stream is disposed. Disposal happens when enumeration moves on or the
                    // enumerator is disposed.
                    yield return new DalroVio.Audio.Protocols.Adau.Messages.Outgoing.GetDspGpioParameterRequest(context.RemoteEntity.ProtocolId,
                                                                                                context.GetUniqueMessageId(),
                                                                                                concreteCommand.ModuleId,
                                                                                                concreteCommand.ChannelIdentifier,
                                                                                                readbackstream.ToArray());
                }
            }
        }

        /// <summary>
        /// Encodes the damping factor and enabled flag into a byte block. It sends them as a
        /// generic UI parameter write at the command's parameter offset.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetDampingUiParametersCommand(
            AdauConversionContext context, Command command)
        {
            var concreteCommand = (SetDampingUiParameters)command;

            if (concreteCommand == null || context == null)
                yield break;

            var dampingControlParameters = new DampingControlParameters();
            dampingControlParameters.DampingFactor = concreteCommand.DampingFactor;
            dampingControlParameters.IsEnabled = concreteCommand.Enabled;

            using (var stream = new MemoryStream())
            {
                dampingControlParameters.Encode(stream);
                // The cast to ushort keeps only the low 16 bits of the offset, so for example
                // 65537 becomes 1.
                yield return new DalroVio.Audio.Protocols.Adau.Messages.Outgoing.SetUiParameterRequest(context.RemoteEntity.ProtocolId,
                                                                                   context.GetUniqueMessageId(),
                                                                                   concreteCommand.ModuleId,
                                                                                   stream.ToArray(),
                                                                                   (ushort)concreteCommand.ParameterOffset);
            }
        }

        #endregion

        #endregion
    }
}
