using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Wrapper.Audinate.Models;
using System;
using System.Linq;
using DalroVio.Wrapper.Audinate.Enums;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components
{
    /// <summary>
    /// <seealso cref="PatchingData"/> that represents a patching component.
    /// </summary>
    public class PatchingComponent : StandardComponentWithCommandBase<PatchingData>, IStatusAware
    {
        /// <summary>
        /// Initialized a new instance of the <see cref="PatchingComponent"/> class.
        /// </summary>
        /// <param name="container">The <see cref="IComponentContainer"/> containing the current component.</param>
        /// <param name="stateDetails">The current component's <see cref="IStateDetails{T}"/>.</param>
        /// <param name="setCommandCallback">The callback invoked every time a command needs to be sent.</param>
        /// <param name="name">The name of the current component.</param>
        public PatchingComponent(IComponentContainer container,
                                 IStateDetails<PatchingData> stateDetails,
                                 InvokeCommandCallback<PatchingData> setCommandCallback,
                                 String name)
            : base(container, stateDetails, setCommandCallback, name) { }

        /// <summary>
        /// Initialized a new instance of the <see cref="PatchingComponent"/> class.
        /// </summary>
        /// <param name="container">The <see cref="IComponentContainer"/> containing the current component.</param>
        /// <param name="stateDetails">The current component's <see cref="IStateDetails{T}"/>.</param>
        /// <param name="setCommandCallback">The callback invoked every time a command needs to be sent.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">A condition that may avoid the component's <see cref="Component{T}.CurrentValue"/> from being updated based on the current statuses.</param>
        /// <param name="name">The name of the current component. The name can be specified at this level because normally is <see cref="string.Empty"/> for base commands.</param>
        /// <param name="autoAdd"><see cref="bool"/> value indicating whether the <see cref="IComponent"/> must be added to the <paramref name="container"/> or not.</param>
        /// <remarks>The parameter <paramref name="conditionForSynchronizeOnEditableStateChanging"/> takes the form of a function that should return true if the component can update its firmware state, following and changes on the UI to its associated component (static loops), or false otherwise (in this case the component will "discard" any parameter coming from the UI).</remarks>
        public PatchingComponent(IComponentContainer container,
                                 IStateDetails<PatchingData> stateDetails,
                                 InvokeCommandCallback<PatchingData> setCommandCallback,
                                 Func<Boolean> conditionForSynchronizeOnEditableStateChanging,
                                 String name,
                                 Boolean autoAdd = true)
            : base(container, stateDetails, setCommandCallback, conditionForSynchronizeOnEditableStateChanging, name, autoAdd) { }

        /// <summary>
        /// Retrieves the status of the component based on the specified <paramref name="operation"/> for a mixer API component.
        /// </summary>
        /// <param name="operation">The type of <see cref="StatusOperation" /> to perform on the component.</param>
        /// <returns>Returns the created <see cref="BaseStatus" />.</returns>
        /// <remarks>The status holds the <see cref="PatchingData.Channel"/> and <see cref="PatchingData.Device"/> under the "Channel" and "Device" keys and,
        /// when present, the <see cref="PatchingData.RawData"/> as a nested <see cref="BaseStatus"/> under the "RawData" key.</remarks>
        public BaseStatus GetStatus(StatusOperation operation = StatusOperation.Get)
        {
            // The status id is the component name lower-cased, so a component named "Output"
            // reports under "output". Callers that look the status up by id must use the
            // lower-case form.
            var status = new BaseStatus { Id = Name.ToLower() };
            // The status is built from EditableState, the value being edited, and not from
            // CurrentValue.
            var data = EditableState;

            // These keys are the same ones that SetStatus reads, so a status produced here can be
            // fed back into SetStatus unchanged.
            status.Registry["Channel"] = data.Channel;
            status.Registry["Device"] = data.Device;

            // The nested "RawData" entry is written only when RawData is a RawPatchingData.
            // Otherwise the status carries just Channel and Device.
            if (data.RawData is RawPatchingData rawData)
            {
                var rawStatus = new BaseStatus { Id = "RawData" };

                // EncodingType is stored as UInt32 rather than as the enum. SetStatus turns it
                // back into the enum through TryGetValueAndConvert.
                rawStatus.Registry["EncodingType"] = (UInt32)rawData.EncodingType;
                rawStatus.Registry["Ip"] = rawData.Ip;
                rawStatus.Registry["Port"] = rawData.Port;
                rawStatus.Registry["SampleRate"] = rawData.SampleRate;
                rawStatus.Registry["NumTx"] = rawData.NumTx;
                rawStatus.Registry["MediaClockOffset"] = rawData.MediaClockOffset;

                // The nested status is stored under its own id, which is "RawData", the key
                // SetStatus looks for.
                status.Registry[rawStatus.Id] = rawStatus;
            }
            
            return status;
        }

        /// <summary>
        /// Sets the <paramref name="status"/> based on the specified <paramref name="operation"/> for a mixer API component.
        /// </summary>
        /// <param name="status">A <see cref="BaseStatus"/> representing the state coming from the mixer API server.</param>
        /// <param name="operation">The type of <see cref="StatusOperation" /> to perform on the component.</param>
        /// <remarks>The component status can be set through this method several ways:
        /// <para>1 - From the direct value in the "channel@device" form: <c>status.Registry["direct-value"] = "default@default";</c>.</para>
        /// <para>2 - From the <see cref="PatchingData.Channel"/> and <see cref="PatchingData.Device"/> properties: <c>status.Registry["Channel"] = "default";</c>
        /// <c>status.Registry["Device"] = "default";</c>.</para>
        /// <para>3 - Together with 2, from the <see cref="PatchingData.RawData"/> as a nested <see cref="BaseStatus"/>: <c>status.Registry["RawData"] = rawStatus;</c>.</para></remarks>
        /// <seealso cref="BaseStatus"/>
        public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Get)
        {
            // Every branch below assigns state, and EditableState is written only once, at the
            // end. As a result, each SetStatus call changes the editable state exactly once.
            PatchingData state;

            // Setting PatchingData from its direct value.
            if (status.Registry.TryGetValue("direct-value", out string? channelDeviceString))
            {
                // A "direct-value" key that is present but null or empty clears the patch to
                // PatchingData.None. It does not fall through to the Channel and Device keys.
                if (String.IsNullOrEmpty(channelDeviceString))
                {
                    state = PatchingData.None;
                }
                else
                {
                    // Splitting on '@' turns "ch1@dev1" into channel "ch1" and device "dev1". A
                    // side left empty still counts: "@dev1" gives an empty channel and device
                    // "dev1".
                    var channelDevice = channelDeviceString.Split('@');

                    // Exactly two parts are required. A string with no '@', such as "ch1", or with
                    // more than one, such as "a@b@c", yields PatchingData.None.
                    state = channelDevice.Length == 2 ? new PatchingData(channelDevice.First(), channelDevice.Last()) : PatchingData.None;
                }
            }
            // Setting PatchingData from its Channel and Device keys.
            else if (status.Registry.TryGetValue("Channel", out String? outputChannel) &&
                     status.Registry.TryGetValue("Device", out String? outputDevice))
            {
                // Raw patching data.
                RawPatchingData? rawPatchingData;
                // This starts at the enum default and is passed by ref, so it holds a usable value
                // even when the conversion fails.
                EncodingType encodingType = default;

                // Tries to retrieve the "RawData" status.
                if (status.Registry.TryGetValue("RawData", out BaseStatus? rawStatus) &&
                    rawStatus.Registry.TryGetValueAndConvert("EncodingType", ref encodingType) &&
                    rawStatus.Registry.TryGetValue("Ip", out String? ip) &&
                    rawStatus.Registry.TryGetValue("Port", out UInt32 port) &&
                    rawStatus.Registry.TryGetValue("SampleRate", out UInt32 sampleRate) &&
                    rawStatus.Registry.TryGetValue("NumTx", out UInt32 numTx) &&
                    rawStatus.Registry.TryGetValue("MediaClockOffset", out UInt32 mediaClockOffset))
                {
                    // Raw data is all or nothing. If any of the six keys is missing or has the
                    // wrong type, the whole raw part becomes null. Channel and Device are still
                    // applied in that case.
                    rawPatchingData = new RawPatchingData(sampleRate, numTx, ip, port, mediaClockOffset, encodingType);
                }
                else rawPatchingData = null;

                // This branch is reached only when "direct-value" is absent and both "Channel" and
                // "Device" are present. A status with only one of them falls to PatchingData.None.
                state = new PatchingData(outputChannel, outputDevice, rawPatchingData);
            }
            else state = PatchingData.None;
                       
            // Sets the component's editable state.
            EditableState = state;
        }
    }
}
