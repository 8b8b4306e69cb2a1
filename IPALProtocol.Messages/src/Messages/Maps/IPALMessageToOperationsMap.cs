/*
 * Turns a reply received from the device into the Operation objects that report it, choosing the
 * conversion from the outgoing request that produced the reply. Each overload of map takes the
 * request and its reply, casts the reply to the get or set reply type, and looks up the request's
 * parameter-type byte in one of two static tables. The static constructor fills both tables once,
 * before any lookup can run. Get entries build one typed operation from the reply's Result bytes
 * and error flag, while set entries yield a single accept or reject. A byte with no table entry
 * makes map return null, and every caller shares the same tables through Default.
 */
using System.Collections.Generic;
using DalroVio.Network.Messages;
using DalroVio.Entities;
using IPALProtocol.Operations;
using IPALProtocol.Messages.Outgoing;
using IPALProtocol.Messages.Incoming;
using DalroVio.Audio.Common.Operations;

namespace IPALProtocol.Messages.Maps
{
    /// <summary>
    /// This class will be used by CommunicationProtocol in order to retrieve Operation given the reception of an IncomingMessage.
    /// This class uses a Visitor pattern.
    /// </summary>
    public class IPALMessageToOperationsMap : ParamMessageVisitor
    {
        //_getMap maps GetParamType (which describes the message reply type/contents) to the method sending back specific result content from an IncomingMessage.
        private delegate IEnumerable<Operation> GetOperationConstructor(byte[] bvalue, bool nack);

        /// <summary>
        /// Keyed by the byte form of a ControllableParameterType, each value wraps one
        /// get-operation factory. The key is the only thing a lookup uses, so the outgoing message
        /// class plays no part once it has produced that byte. After fillMaps it holds 59 entries.
        /// </summary>
        private static readonly Dictionary<byte, GetOperationConstructor> _getMap;

        //_setMap maps SetParamType (which describes the message reply type/empty contents) to the method sending back an ACK.
        private delegate IEnumerable<Operation> SetOperationConstructor(bool nack);

        /// <summary>
        /// Every entry added in fillMaps points at the same createSetOperationResult, so for set
        /// replies the key only decides whether a result is produced at all. The outcome itself
        /// depends solely on the reply's error flag. After fillMaps it holds 60 entries, one more
        /// than _getMap.
        /// </summary>
        private static readonly Dictionary<byte, SetOperationConstructor> _setMap;

        /// <summary>
        /// Holder for the shared instance. Its static field is set up by the runtime's
        /// initialization of Instancer, at the latest on the first read of Default, and not as part
        /// of the outer class's static constructor.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// The instance has no fields of its own and every lookup goes through the static maps,
            /// so handing the same object to all callers shares no per-call state.
            /// </summary>
            public static readonly IPALMessageToOperationsMap _Instance = new IPALMessageToOperationsMap();
        }

        /// <summary>
        /// Returns the same object on every call.
        /// </summary>
        public static IPALMessageToOperationsMap Default { get { return Instancer._Instance; } }

        /// <summary>
        /// Runs once, before the class is first used. Both dictionaries must exist before fillMaps
        /// is called, because fillMaps calls Add on them and would hit a null reference otherwise.
        /// Any exception thrown here, such as a duplicate key in fillMaps, leaves the type
        /// unusable: every later access to it throws TypeInitializationException.
        /// </summary>
        static IPALMessageToOperationsMap()
        {
            _getMap = new Dictionary<byte, GetOperationConstructor>();
            _setMap = new Dictionary<byte, SetOperationConstructor>();
            // Nothing in this class writes to the maps after this call, so the map overloads only
            // ever read them.
            fillMaps();
        }

        #region set operation maps

        /// <summary>
        /// Shared result for every set parameter. A nack of true yields a ReportReject with the
        /// text "Set failed", and false yields a ReportAccept. Because this is an iterator, nothing
        /// runs until the caller enumerates, and each enumeration builds a fresh operation object.
        /// </summary>
        private static IEnumerable<Operation> createSetOperationResult(bool nack)
        {
            // Exactly one operation comes out on either branch, so a caller can take the first
            // element without checking for an empty sequence.
            if (nack)
                yield return new ReportReject("Set failed");
            else
                yield return new ReportAccept();
        }

        #endregion

        #region get operation

        /// <summary>
        /// Each get factory from here down yields exactly one operation of the matching get type,
        /// passing the reply's raw bytes and error flag straight to its constructor. Decoding
        /// bvalue, and handling a nack, are left to that operation class.
        /// </summary>
        private static IEnumerable<Operation> createGetChannelPhaseReversedOperation(byte[] bvalue, bool nack)
        {
            // Because this is an iterator, the constructor call is deferred. A constructor that
            // throws on short or malformed bytes therefore throws when the sequence is enumerated,
            // not when map returns it. Enumerating twice constructs two separate operations.
            yield return new GetChannelPhaseReversedOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetChannelDelayOperation(byte[] bvalue, bool nack)
        {
            yield return new GetChannelDelayOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetChannelEnergySaveThresholdOperation(byte[] bvalue, bool nack)
        {
            yield return new GetChannelEnergySaveThresholdOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetChannelEnergySaveActivationTimeOperation(byte[] bvalue, bool nack)
        {
            yield return new GetChannelEnergySaveActivationTimeOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetChannelOverCurrentProtectionThresholdOperation(byte[] bvalue, bool nack)
        {
            yield return new GetChannelOverCurrentProtectionThresholdOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetChannelInternalGainOperation(byte[] bvalue, bool nack)
        {
            yield return new GetChannelInternalGainOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetChannelModeOperation(byte[] bvalue, bool nack)
        {
            yield return new GetChannelModeOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetChannelSafeModeOperation(byte[] bvalue, bool nack)
        {
            yield return new GetChannelSafeModeOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetChannelSafeModePowerLimiterSetOperation(byte[] bvalue, bool nack)
        {
            yield return new GetChannelSafeModePowerLimiterSetOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetChannelRpOperation(byte[] bvalue, bool nack)
        {
            yield return new GetChannelRpOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetChannelGateHoldTimeOperation(byte[] bvalue, bool nack)
        {
            yield return new GetChannelGateHoldTimeOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetChannelGateThresholdOperation(byte[] bvalue, bool nack)
        {
            yield return new GetChannelGateThresholdOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetChannelGateAttenuationOperation(byte[] bvalue, bool nack)
        {
            yield return new GetChannelGateAttenuationOperation(bvalue, nack);
        }

        /// <summary>
        /// The pressure-control factories start here. Like the channel factories, they only forward
        /// the bytes and the flag. They are reached from whichever get overload receives a matching
        /// byte, because the lookup never checks the message category.
        /// </summary>
        private static IEnumerable<Operation> createGetPressureImpedanceCtrlBandwidthOperation(byte[] bvalue, bool nack)
        {
            yield return new GetPressureImpedanceCtrlBandwidthOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetPressureImpedanceCtrlAddedReOperation(byte[] bvalue, bool nack)
        {
            yield return new GetPressureImpedanceCtrlAddedReOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetPressureCtrlBandwidthOperation(byte[] bvalue, bool nack)
        {
            yield return new GetPressureCtrlBandwidthOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetPressureCtrlSlopeOperation(byte[] bvalue, bool nack)
        {
            yield return new GetPressureCtrlSlopeOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetPressureCtrlGainOperation(byte[] bvalue, bool nack)
        {
            yield return new GetPressureCtrlGainOperation(bvalue, nack);
        }

        /// <summary>
        /// The virtual-speaker factories start here. Each has a physical-speaker twin further down
        /// that takes the same arguments but builds a different operation type. The twin is
        /// selected solely by its own enum key in fillMaps.
        /// </summary>
        private static IEnumerable<Operation> createGetVirtualSpeakerSoundSpeedOperation(byte[] bvalue, bool nack)
        {
            yield return new GetVirtualSpeakerSoundSpeedOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetVirtualSpeakerRoMediumOperation(byte[] bvalue, bool nack)
        {
            yield return new GetVirtualSpeakerRoMediumOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetVirtualSpeakerSPLOperation(byte[] bvalue, bool nack)
        {
            yield return new GetVirtualSpeakerSPLOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetVirtualSpeakerReOperation(byte[] bvalue, bool nack)
        {
            yield return new GetVirtualSpeakerReOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetVirtualSpeakerSdOperation(byte[] bvalue, bool nack)
        {
            yield return new GetVirtualSpeakerSdOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetVirtualSpeakerRefEffOperation(byte[] bvalue, bool nack)
        {
            yield return new GetVirtualSpeakerRefEffOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetVirtualSpeakerEmCMSOperation(byte[] bvalue, bool nack)
        {
            yield return new GetVirtualSpeakerEmCMSOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetVirtualSpeakerEmMMSOperation(byte[] bvalue, bool nack)
        {
            yield return new GetVirtualSpeakerEmMMSOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetVirtualSpeakerEmRMSOperation(byte[] bvalue, bool nack)
        {
            yield return new GetVirtualSpeakerEmRMSOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetVirtualSpeakerEmBLOperation(byte[] bvalue, bool nack)
        {
            yield return new GetVirtualSpeakerEmBLOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetVirtualSpeakerElCMESOperation(byte[] bvalue, bool nack)
        {
            yield return new GetVirtualSpeakerElCMESOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetVirtualSpeakerElLCESOperation(byte[] bvalue, bool nack)
        {
            yield return new GetVirtualSpeakerElLCESOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetVirtualSpeakerElReOperation(byte[] bvalue, bool nack)
        {
            yield return new GetVirtualSpeakerElReOperation(bvalue, nack);
        }

        /// <summary>
        /// Physical-speaker counterparts of the virtual-speaker factories above, in the same order.
        /// A mix-up between the two sets in fillMaps would silently produce the wrong operation
        /// type, since both signatures fit the same delegate.
        /// </summary>
        private static IEnumerable<Operation> createGetPhysicalSpeakerSoundSpeedOperation(byte[] bvalue, bool nack)
        {
            yield return new GetPhysicalSpeakerSoundSpeedOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetPhysicalSpeakerRoMediumOperation(byte[] bvalue, bool nack)
        {
            yield return new GetPhysicalSpeakerRoMediumOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetPhysicalSpeakerSPLOperation(byte[] bvalue, bool nack)
        {
            yield return new GetPhysicalSpeakerSPLOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetPhysicalSpeakerReOperation(byte[] bvalue, bool nack)
        {
            yield return new GetPhysicalSpeakerReOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetPhysicalSpeakerSdOperation(byte[] bvalue, bool nack)
        {
            yield return new GetPhysicalSpeakerSdOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetPhysicalSpeakerRefEffOperation(byte[] bvalue, bool nack)
        {
            yield return new GetPhysicalSpeakerRefEffOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetPhysicalSpeakerEmCMSOperation(byte[] bvalue, bool nack)
        {
            yield return new GetPhysicalSpeakerEmCMSOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetPhysicalSpeakerEmMMSOperation(byte[] bvalue, bool nack)
        {
            yield return new GetPhysicalSpeakerEmMMSOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetPhysicalSpeakerEmRMSOperation(byte[] bvalue, bool nack)
        {
            yield return new GetPhysicalSpeakerEmRMSOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetPhysicalSpeakerEmBLOperation(byte[] bvalue, bool nack)
        {
            yield return new GetPhysicalSpeakerEmBLOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetPhysicalSpeakerElCMESOperation(byte[] bvalue, bool nack)
        {
            yield return new GetPhysicalSpeakerElCMESOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetPhysicalSpeakerElLCESOperation(byte[] bvalue, bool nack)
        {
            yield return new GetPhysicalSpeakerElLCESOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetPhysicalSpeakerElReOperation(byte[] bvalue, bool nack)
        {
            yield return new GetPhysicalSpeakerElReOperation(bvalue, nack);
        }

        /// <summary>
        /// The limiter factories start here. As elsewhere on the get path, a nack still produces an
        /// operation, carrying nack = true, rather than an empty sequence or a ReportReject.
        /// </summary>
        private static IEnumerable<Operation> createGetLimiterEnabledOperation(byte[] bvalue, bool nack)
        {
            yield return new GetLimiterEnabledOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetLimiterThresholdOperation(byte[] bvalue, bool nack)
        {
            yield return new GetLimiterThresholdOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetLimiterGainOperation(byte[] bvalue, bool nack)
        {
            yield return new GetLimiterGainOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetLimiterAttackTimeOperation(byte[] bvalue, bool nack)
        {
            yield return new GetLimiterAttackTimeOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetLimiterDecayTimeOperation(byte[] bvalue, bool nack)
        {
            yield return new GetLimiterDecayTimeOperation(bvalue, nack);
        }

        /// <summary>
        /// The crossover factories start here. They have the same one-operation shape, and
        /// enumerating the sequence is what builds the object.
        /// </summary>
        private static IEnumerable<Operation> createGetCrossOverEnabledOperation(byte[] bvalue, bool nack)
        {
            yield return new GetCrossOverEnabledOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetCrossOverAlignOperation(byte[] bvalue, bool nack)
        {
            yield return new GetCrossOverAlignOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetCrossOverSlopeOperation(byte[] bvalue, bool nack)
        {
            yield return new GetCrossOverSlopeOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetCrossOverFrequencyOperation(byte[] bvalue, bool nack)
        {
            yield return new GetCrossOverFrequencyOperation(bvalue, nack);
        }

        /// <summary>
        /// The parametric-filter factories start here. They are the last group, mirrored by the
        /// last group of entries in fillMaps.
        /// </summary>
        private static IEnumerable<Operation> createGetParametricFilterEnabledOperation(byte[] bvalue, bool nack)
        {
            yield return new GetParametricFilterEnabledOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetParametricFilterTypeOperation(byte[] bvalue, bool nack)
        {
            yield return new GetParametricFilterTypeOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetParametricFilterFrequencyOperation(byte[] bvalue, bool nack)
        {
            yield return new GetParametricFilterFrequencyOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetParametricFilterQOperation(byte[] bvalue, bool nack)
        {
            yield return new GetParametricFilterQOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetParametricFilterGainOperation(byte[] bvalue, bool nack)
        {
            yield return new GetParametricFilterGainOperation(bvalue, nack);
        }

        private static IEnumerable<Operation> createGetParametricFilterSlopeOperation(byte[] bvalue, bool nack)
        {
            yield return new GetParametricFilterSlopeOperation(bvalue, nack);
        }

        #endregion

        /// <summary>
        /// Method filling the get map and set map for all parameters.
        /// </summary>
        private static void fillMaps()
        {
            // CHANNEL_OUTPUT_GAIN goes only into _setMap. A set reply for it yields an accept or a
            // reject, while a get request for it finds no _getMap entry, and its map overload
            // returns null.
            _setMap.Add((byte)ControllableParameterType.CHANNEL_OUTPUT_GAIN, createSetOperationResult);
            // From here on, each parameter is registered in both maps, with the get entry first
            // and then the set entry. Dictionary.Add throws on a key already present, so
            // registering a parameter twice, or two enum members that cast to the same byte, makes
            // the static constructor fail.
            _getMap.Add((byte)ControllableParameterType.CHANNEL_PHASE_REVERSED, createGetChannelPhaseReversedOperation);
            _setMap.Add((byte)ControllableParameterType.CHANNEL_PHASE_REVERSED, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.CHANNEL_DELAY, createGetChannelDelayOperation);
            _setMap.Add((byte)ControllableParameterType.CHANNEL_DELAY, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.CHANNEL_ENERGY_SAVE_THRESHOLD, createGetChannelEnergySaveThresholdOperation);
            _setMap.Add((byte)ControllableParameterType.CHANNEL_ENERGY_SAVE_THRESHOLD, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.CHANNEL_ENERGY_SAVE_ACTIVATION_TIME, createGetChannelEnergySaveActivationTimeOperation);
            _setMap.Add((byte)ControllableParameterType.CHANNEL_ENERGY_SAVE_ACTIVATION_TIME, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.CHANNEL_OVER_CURRENT_PROTECTION_THRESHOLD, createGetChannelOverCurrentProtectionThresholdOperation);
            _setMap.Add((byte)ControllableParameterType.CHANNEL_OVER_CURRENT_PROTECTION_THRESHOLD, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.CHANNEL_INTERNAL_GAIN, createGetChannelInternalGainOperation);
            _setMap.Add((byte)ControllableParameterType.CHANNEL_INTERNAL_GAIN, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.CHANNEL_MODE, createGetChannelModeOperation);
            _setMap.Add((byte)ControllableParameterType.CHANNEL_MODE, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.CHANNEL_SAFE_MODE, createGetChannelSafeModeOperation);
            _setMap.Add((byte)ControllableParameterType.CHANNEL_SAFE_MODE, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.CHANNEL_SAFE_MODE_POWER_LIMITER_SET, createGetChannelSafeModePowerLimiterSetOperation);
            _setMap.Add((byte)ControllableParameterType.CHANNEL_SAFE_MODE_POWER_LIMITER_SET, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.CHANNEL_RP, createGetChannelRpOperation);
            _setMap.Add((byte)ControllableParameterType.CHANNEL_RP, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.CHANNEL_GATE_HOLD_TIME, createGetChannelGateHoldTimeOperation);
            _setMap.Add((byte)ControllableParameterType.CHANNEL_GATE_HOLD_TIME, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.CHANNEL_GATE_THRESHOLD, createGetChannelGateThresholdOperation);
            _setMap.Add((byte)ControllableParameterType.CHANNEL_GATE_THRESHOLD, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.CHANNEL_GATE_ATTENUATION, createGetChannelGateAttenuationOperation);
            _setMap.Add((byte)ControllableParameterType.CHANNEL_GATE_ATTENUATION, createSetOperationResult);
            // These byte keys must equal what GetParamType returns on the outgoing messages for a
            // lookup to hit. The cast here is the only link between the enum and those bytes.
            _getMap.Add((byte)ControllableParameterType.PRESSURE_IMPEDANCE_CTRL_BANDWIDTH, createGetPressureImpedanceCtrlBandwidthOperation);
            _setMap.Add((byte)ControllableParameterType.PRESSURE_IMPEDANCE_CTRL_BANDWIDTH, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PRESSURE_IMPEDANCE_CTRL_ADDED_RE, createGetPressureImpedanceCtrlAddedReOperation);
            _setMap.Add((byte)ControllableParameterType.PRESSURE_IMPEDANCE_CTRL_ADDED_RE, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PRESSURE_CTRL_BANDWIDTH, createGetPressureCtrlBandwidthOperation);
            _setMap.Add((byte)ControllableParameterType.PRESSURE_CTRL_BANDWIDTH, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PRESSURE_CTRL_SLOPE, createGetPressureCtrlSlopeOperation);
            _setMap.Add((byte)ControllableParameterType.PRESSURE_CTRL_SLOPE, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PRESSURE_CTRL_GAIN, createGetPressureCtrlGainOperation);
            _setMap.Add((byte)ControllableParameterType.PRESSURE_CTRL_GAIN, createSetOperationResult);
            // Virtual and physical speaker entries use distinct enum members. Replies for the two
            // speaker models therefore reach different operation types, even though their
            // factories take identical arguments.
            _getMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_SOUND_SPEED, createGetVirtualSpeakerSoundSpeedOperation);
            _setMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_SOUND_SPEED, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_RO_MEDIUM, createGetVirtualSpeakerRoMediumOperation);
            _setMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_RO_MEDIUM, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_SPL, createGetVirtualSpeakerSPLOperation);
            _setMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_SPL, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_RE, createGetVirtualSpeakerReOperation);
            _setMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_RE, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_SD, createGetVirtualSpeakerSdOperation);
            _setMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_SD, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_REF_EFF, createGetVirtualSpeakerRefEffOperation);
            _setMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_REF_EFF, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_EM_CMS, createGetVirtualSpeakerEmCMSOperation);
            _setMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_EM_CMS, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_EM_MMS, createGetVirtualSpeakerEmMMSOperation);
            _setMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_EM_MMS, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_EM_RMS, createGetVirtualSpeakerEmRMSOperation);
            _setMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_EM_RMS, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_EM_BL, createGetVirtualSpeakerEmBLOperation);
            _setMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_EM_BL, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_EL_CMES, createGetVirtualSpeakerElCMESOperation);
            _setMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_EL_CMES, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_EL_LCES, createGetVirtualSpeakerElLCESOperation);
            _setMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_EL_LCES, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_EL_RE, createGetVirtualSpeakerElReOperation);
            _setMap.Add((byte)ControllableParameterType.VIRTUAL_SPEAKER_EL_RE, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_SOUND_SPEED, createGetPhysicalSpeakerSoundSpeedOperation);
            _setMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_SOUND_SPEED, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_RO_MEDIUM, createGetPhysicalSpeakerRoMediumOperation);
            _setMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_RO_MEDIUM, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_SPL, createGetPhysicalSpeakerSPLOperation);
            _setMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_SPL, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_RE, createGetPhysicalSpeakerReOperation);
            _setMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_RE, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_SD, createGetPhysicalSpeakerSdOperation);
            _setMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_SD, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_REF_EFF, createGetPhysicalSpeakerRefEffOperation);
            _setMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_REF_EFF, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_EM_CMS, createGetPhysicalSpeakerEmCMSOperation);
            _setMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_EM_CMS, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_EM_MMS, createGetPhysicalSpeakerEmMMSOperation);
            _setMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_EM_MMS, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_EM_RMS, createGetPhysicalSpeakerEmRMSOperation);
            _setMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_EM_RMS, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_EM_BL, createGetPhysicalSpeakerEmBLOperation);
            _setMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_EM_BL, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_EL_CMES, createGetPhysicalSpeakerElCMESOperation);
            _setMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_EL_CMES, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_EL_LCES, createGetPhysicalSpeakerElLCESOperation);
            _setMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_EL_LCES, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_EL_RE, createGetPhysicalSpeakerElReOperation);
            _setMap.Add((byte)ControllableParameterType.PHYSICAL_SPEAKER_EL_RE, createSetOperationResult);
            // Limiter, crossover and parametric-filter entries follow the same pairing. A
            // parameter left out of _getMap makes its get reply map to null, and one left out of
            // _setMap does the same for its set reply.
            _getMap.Add((byte)ControllableParameterType.LIMITER_ENABLED, createGetLimiterEnabledOperation);
            _setMap.Add((byte)ControllableParameterType.LIMITER_ENABLED, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.LIMITER_THRESHOLD, createGetLimiterThresholdOperation);
            _setMap.Add((byte)ControllableParameterType.LIMITER_THRESHOLD, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.LIMITER_GAIN, createGetLimiterGainOperation);
            _setMap.Add((byte)ControllableParameterType.LIMITER_GAIN, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.LIMITER_ATTACK_TIME, createGetLimiterAttackTimeOperation);
            _setMap.Add((byte)ControllableParameterType.LIMITER_ATTACK_TIME, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.LIMITER_DECAY_TIME, createGetLimiterDecayTimeOperation);
            _setMap.Add((byte)ControllableParameterType.LIMITER_DECAY_TIME, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.CROSSOVER_ENABLED, createGetCrossOverEnabledOperation);
            _setMap.Add((byte)ControllableParameterType.CROSSOVER_ENABLED, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.CROSSOVER_ALIGN, createGetCrossOverAlignOperation);
            _setMap.Add((byte)ControllableParameterType.CROSSOVER_ALIGN, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.CROSSOVER_SLOPE, createGetCrossOverSlopeOperation);
            _setMap.Add((byte)ControllableParameterType.CROSSOVER_SLOPE, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.CROSSOVER_FREQUENCY, createGetCrossOverFrequencyOperation);
            _setMap.Add((byte)ControllableParameterType.CROSSOVER_FREQUENCY, createSetOperationResult);
            // The parametric-filter entries close the table. With CHANNEL_OUTPUT_GAIN as the only
            // set-only key, this leaves 59 get entries and 60 set entries, matching the 59 get
            // factories above.
            _getMap.Add((byte)ControllableParameterType.PARAMETRIC_FILTER_ENABLED, createGetParametricFilterEnabledOperation);
            _setMap.Add((byte)ControllableParameterType.PARAMETRIC_FILTER_ENABLED, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PARAMETRIC_FILTER_TYPE, createGetParametricFilterTypeOperation);
            _setMap.Add((byte)ControllableParameterType.PARAMETRIC_FILTER_TYPE, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PARAMETRIC_FILTER_FREQUENCY, createGetParametricFilterFrequencyOperation);
            _setMap.Add((byte)ControllableParameterType.PARAMETRIC_FILTER_FREQUENCY, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PARAMETRIC_FILTER_Q, createGetParametricFilterQOperation);
            _setMap.Add((byte)ControllableParameterType.PARAMETRIC_FILTER_Q, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PARAMETRIC_FILTER_GAIN, createGetParametricFilterGainOperation);
            _setMap.Add((byte)ControllableParameterType.PARAMETRIC_FILTER_GAIN, createSetOperationResult);
            _getMap.Add((byte)ControllableParameterType.PARAMETRIC_FILTER_SLOPE, createGetParametricFilterSlopeOperation);
            _setMap.Add((byte)ControllableParameterType.PARAMETRIC_FILTER_SLOPE, createSetOperationResult);
        }

        /// <summary>
        /// Method visiting the Outgoing message DSPGetParamChannel.
        /// The content returned depends on the content sent already known by the DSPGetParamChannel.
        /// </summary>
        /// <param name="msgout"></param>
        /// <param name="gMsgin"></param>
        /// <returns></returns>
        public IEnumerable<Operation> map(DSPGetParamChannel msgout, IncomingMessage gMsgin)
        {
            // The explicit cast throws InvalidCastException if the caller passes a reply of any
            // other type. This overload therefore relies on the caller pairing each get request
            // with a DSPGetParamReply.
            DSPGetParamReply msgin = (DSPGetParamReply)gMsgin;

            GetOperationConstructor op;
            // The lookup uses only the parameter byte from the request, and the reply's content
            // plays no part in the choice. For example, a request whose GetParamType is the byte
            // of CHANNEL_DELAY selects createGetChannelDelayOperation. That factory receives
            // Result and GetError and yields one GetChannelDelayOperation.
            if (_getMap.TryGetValue(msgout.GetParamType(), out op))
                return op(msgin.Result, msgin.GetError);
            // An unregistered byte returns null, not an empty sequence, so callers must test for
            // null before enumerating.
            return null;
        }

        /// <summary>
        /// Method visiting the Outgoing message DSPSetParamChannel.
        /// The content returned is the result a the set operation.
        /// </summary>
        /// <param name="msgout"></param>
        /// <param name="gMsgin"></param>
        /// <returns></returns>
        public IEnumerable<Operation> map(DSPSetParamChannel msgout, IncomingMessage gMsgin)
        {
            // Casts to the set reply type. A get reply passed here throws InvalidCastException
            // before any lookup.
            DSPSetParamReply msgin = (DSPSetParamReply)gMsgin;

            SetOperationConstructor op;
            // Only GetError is read from the reply. Any payload the set reply may hold is not
            // passed on.
            if (_setMap.TryGetValue(msgout.GetParamType(), out op))
                return op(msgin.GetError);
            // Returns null for a byte not in _setMap, the same contract as the get overloads.
            return null;
        }

        /// <summary>
        /// Method visiting the Outgoing message DSPGetParamPressure.
        /// The content returned depends on the content sent already known by the DSPGetParamPressure.
        /// </summary>
        /// <param name="msgout"></param>
        /// <param name="gMsgin"></param>
        /// <returns></returns>
        public IEnumerable<Operation> map(DSPGetParamPressure msgout, IncomingMessage gMsgin)
        {
            // Same body as the channel overload. Because _getMap is shared, a pressure request
            // carrying a channel parameter byte would still produce the channel operation.
            DSPGetParamReply msgin = (DSPGetParamReply)gMsgin;

            GetOperationConstructor op;
            // For example, a request with PRESSURE_CTRL_GAIN and a reply whose GetError is false
            // yields, once enumerated, one GetPressureCtrlGainOperation built from Result and
            // false.
            if (_getMap.TryGetValue(msgout.GetParamType(), out op))
                return op(msgin.Result, msgin.GetError);
            return null;
        }

        /// <summary>
        /// Method visiting the Outgoing message DSPSetParamPressure.
        /// The content returned is the result a the set operation.
        /// </summary>
        /// <param name="msgout"></param>
        /// <param name="gMsgin"></param>
        /// <returns></returns>
        public IEnumerable<Operation> map(DSPSetParamPressure msgout, IncomingMessage gMsgin)
        {
            // Set reply cast, as in the other set overloads. A mismatched reply type fails here.
            DSPSetParamReply msgin = (DSPSetParamReply)gMsgin;

            SetOperationConstructor op;
            // For example, GetError true for any registered byte yields a single ReportReject("Set
            // failed"), and false yields a single ReportAccept. The specific pressure parameter
            // does not change which one comes back.
            if (_setMap.TryGetValue(msgout.GetParamType(), out op))
                return op(msgin.GetError);
            // A byte absent from _setMap, for instance one never registered in fillMaps, reaches
            // this null.
            return null;
        }

        /// <summary>
        /// Method visiting the Outgoing message DSPGetParamSpeaker.
        /// The content returned depends on the content sent already known by the DSPGetParamSpeaker.
        /// </summary>
        /// <param name="msgout"></param>
        /// <param name="gMsgin"></param>
        /// <returns></returns>
        public IEnumerable<Operation> map(DSPGetParamSpeaker msgout, IncomingMessage gMsgin)
        {
            // Speaker requests resolve to virtual- or physical-speaker operations purely by the
            // byte. This overload does nothing to tell the two apart itself.
            DSPGetParamReply msgin = (DSPGetParamReply)gMsgin;

            GetOperationConstructor op;
            // The returned sequence is lazy, so the speaker operation object is only built when
            // the caller enumerates it. Any error the constructor raises on Result appears at that
            // point.
            if (_getMap.TryGetValue(msgout.GetParamType(), out op))
                return op(msgin.Result, msgin.GetError);
            // There is no fallback lookup in _setMap or anywhere else, so a miss ends here with
            // null.
            return null;
        }

        /// <summary>
        /// Method visiting the Outgoing message DSPSetParamSpeaker.
        /// The content returned is the result a the set operation.
        /// </summary>
        /// <param name="msgout"></param>
        /// <param name="gMsgin"></param>
        /// <returns></returns>
        public IEnumerable<Operation> map(DSPSetParamSpeaker msgout, IncomingMessage gMsgin)
        {
            // A get reply sent here instead of a set reply fails at this cast before any lookup.
            DSPSetParamReply msgin = (DSPSetParamReply)gMsgin;

            SetOperationConstructor op;
            // The enumerable handed back is the iterator from createSetOperationResult, so nothing
            // is built until the caller iterates.
            if (_setMap.TryGetValue(msgout.GetParamType(), out op))
                return op(msgin.GetError);
            return null;
        }

        /// <summary>
        /// Method visiting the Outgoing message DSPGetParamLimiter.
        /// The content returned depends on the content sent already known by the DSPGetParamLimiter.
        /// </summary>
        /// <param name="msgout"></param>
        /// <param name="gMsgin"></param>
        /// <returns></returns>
        public IEnumerable<Operation> map(DSPGetParamLimiter msgout, IncomingMessage gMsgin)
        {
            // Limiter get replies take the same cast as every other get overload and share its
            // failure on a wrong reply type.
            DSPGetParamReply msgin = (DSPGetParamReply)gMsgin;

            GetOperationConstructor op;
            // For example, a request for LIMITER_ATTACK_TIME with a reply whose GetError is true
            // still yields one GetLimiterAttackTimeOperation, constructed with nack true. The get
            // path never turns a nack into a ReportReject.
            if (_getMap.TryGetValue(msgout.GetParamType(), out op))
                return op(msgin.Result, msgin.GetError);
            // Returns null when the limiter request's byte has no get entry.
            return null;
        }

        /// <summary>
        /// Method visiting the Outgoing message DSPSetParamLimiter.
        /// The content returned is the result a the set operation.
        /// </summary>
        /// <param name="msgout"></param>
        /// <param name="gMsgin"></param>
        /// <returns></returns>
        public IEnumerable<Operation> map(DSPSetParamLimiter msgout, IncomingMessage gMsgin)
        {
            // Set reply cast for limiter requests.
            DSPSetParamReply msgin = (DSPSetParamReply)gMsgin;

            SetOperationConstructor op;
            // Set results carry no parameter identity: ReportAccept and ReportReject are the same
            // whichever limiter parameter was set. The caller must keep its own link to the
            // request if it needs one.
            if (_setMap.TryGetValue(msgout.GetParamType(), out op))
                return op(msgin.GetError);
            // Returns null for an unregistered byte, as in the other set overloads.
            return null;
        }

        /// <summary>
        /// Method visiting the Outgoing message DSPGetParamCrossoverFilter.
        /// The content returned depends on the content sent already known by the DSPGetParamCrossoverFilter.
        /// </summary>
        /// <param name="msgout"></param>
        /// <param name="gMsgin"></param>
        /// <returns></returns>
        public IEnumerable<Operation> map(DSPGetParamCrossoverFilter msgout, IncomingMessage gMsgin)
        {
            // Crossover get replies take the same cast as the other get overloads.
            DSPGetParamReply msgin = (DSPGetParamReply)gMsgin;

            GetOperationConstructor op;
            // Any registered byte matches here, including one registered for another category, and
            // the operation type then follows that byte, not this overload. An unregistered byte
            // returns null.
            if (_getMap.TryGetValue(msgout.GetParamType(), out op))
                return op(msgin.Result, msgin.GetError);
            // Returns null on a miss, with no default crossover operation.
            return null;
        }

        /// <summary>
        /// Method visiting the Outgoing message DSPSetParamCrossoverFilter.
        /// The content returned is the result a the set operation.
        /// </summary>
        /// <param name="msgout"></param>
        /// <param name="gMsgin"></param>
        /// <returns></returns>
        public IEnumerable<Operation> map(DSPSetParamCrossoverFilter msgout, IncomingMessage gMsgin)
        {
            // Set reply cast for crossover requests.
            DSPSetParamReply msgin = (DSPSetParamReply)gMsgin;

            SetOperationConstructor op;
            // Yields a lone accept or reject driven only by GetError.
            if (_setMap.TryGetValue(msgout.GetParamType(), out op))
                return op(msgin.GetError);
            // Returns null when the byte is missing from _setMap.
            return null;
        }

        /// <summary>
        /// Method visiting the Outgoing message DSPGetParamParametricFilter.
        /// The content returned depends on the content sent already known by the DSPGetParamParametricFilter.
        /// </summary>
        /// <param name="msgout"></param>
        /// <param name="gMsgin"></param>
        /// <returns></returns>
        public IEnumerable<Operation> map(DSPGetParamParametricFilter msgout, IncomingMessage gMsgin)
        {
            // Parametric-filter get replies take the same cast and fail the same way on a set
            // reply.
            DSPGetParamReply msgin = (DSPGetParamReply)gMsgin;

            GetOperationConstructor op;
            // For example, a PARAMETRIC_FILTER_Q request selects
            // createGetParametricFilterQOperation, which hands Result and GetError to
            // GetParametricFilterQOperation when enumerated.
            if (_getMap.TryGetValue(msgout.GetParamType(), out op))
                return op(msgin.Result, msgin.GetError);
            // Returns null on a miss, so callers must check for it as with every other overload.
            return null;
        }

        /// <summary>
        /// Method visiting the Outgoing message DSPSetParamParametricFilter.
        /// The content returned is the result a the set operation.
        /// </summary>
        /// <param name="msgout"></param>
        /// <param name="gMsgin"></param>
        /// <returns></returns>
        public IEnumerable<Operation> map(DSPSetParamParametricFilter msgout, IncomingMessage gMsgin)
        {
            // Set reply cast for parametric-filter requests, the last of the set overloads.
            DSPSetParamReply msgin = (DSPSetParamReply)gMsgin;

            SetOperationConstructor op;
            // Returns one ReportAccept or ReportReject from the flag, and the parameter byte only
            // gates whether anything is returned.
            if (_setMap.TryGetValue(msgout.GetParamType(), out op))
                return op(msgin.GetError);
            // Returns null for a byte with no _setMap entry.
            return null;
        }
    }
}
