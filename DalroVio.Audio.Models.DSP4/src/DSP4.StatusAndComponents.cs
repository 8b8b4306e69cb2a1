/*
 * Keeps a DSP4 device's status and its component tree in step. When a status arrives, the base
 * class applies it first, an import flag is set for some operations, and three registry byte
 * entries are decoded into lock settings. The global lock is applied only when all three entries
 * are present. The two enumerators expose the base components and then this device's own
 * components and child containers, each in a fixed order.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.DSP4.Locking;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    ///     Models.DSP4.DSP4 is the root component for DSP4 devices.
    /// </summary>
    public partial class DSP4 : SynchronizableEntity
    {
        /// <summary>
        ///     Whether the paw file import is in progress.
        /// </summary>
        private bool m_isImportingPaw;

        /// <summary>
        ///     Sets the status and extracts all global locks if available.
        /// </summary>
        protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            base.InnerSetStatus(status, operation);
            // Only Import, Move and Remove set the import flag to true; every other operation
            // leaves the flag as it was.
            switch (operation)
            {
                case StatusOperation.Import:
                case StatusOperation.Move:
                case StatusOperation.Remove:
                    m_isImportingPaw = true;
                    break;
            }

            // Load each global lock container, these bytes are an encoded container of values
            object registryValue;
            // Defaults are created first so that SetGlobalLock always gets a value. An entry that
            // is missing or is not a byte array leaves its default in place.
            var sourceLockingParametersCollection = new SourceLockingParametersCollection();
            var outputEqParametersCollection = new OutputEqParametersCollection();
            var channelLockingBytes = new byte[6];
            if (status.Registry.TryGetValue("SourceCollection", out registryValue) && registryValue is byte[] sourceBytes)
            {
                sourceLockingParametersCollection = sourceLockingParametersCollection.DecodeBytes(sourceBytes);
            }
            if (status.Registry.TryGetValue("OutputCollection", out registryValue) && registryValue is byte[] outputBytes)
            {
                outputEqParametersCollection = outputEqParametersCollection.DecodeBytes(outputBytes);
            }
            if (status.Registry.TryGetValue("ChannelCollection", out registryValue) && registryValue is byte[] channelBytes)
            {
                channelLockingBytes = channelBytes;
            }

            // This check looks only at whether each key exists. For example, a "ChannelCollection"
            // entry holding something other than a byte array still leads to SetGlobalLock, which
            // then gets the empty six-byte default array.
            if (status.Registry.ContainsKey("SourceCollection") && status.Registry.ContainsKey("OutputCollection") && status.Registry.ContainsKey("ChannelCollection"))
            {
                SetGlobalLock(sourceLockingParametersCollection, outputEqParametersCollection, channelLockingBytes);
            }
        }

        /// <summary>
        ///     Get the root base components.
        /// </summary>
        private IEnumerable<IComponent> GetBaseComponents()
        {
            // Returns the base class's components, so that the GetComponents override below can
            // yield them ahead of its own.
            return base.GetComponents();
        }

        /// <inheritdoc />
        protected override IEnumerable<IComponent> GetComponents()
        {
            // Base components come first, followed by this device's own components in the fixed
            // order below.
            foreach (var component in GetBaseComponents())
            {
                yield return component;
            }

            yield return CurrentPresetNumber;
            yield return CurrentPresetModified;
            yield return ExternalInputGain;
            yield return InputRouting;
            yield return DigitalMode;
            yield return DigitalGainTrim;
            yield return DSPLoad;
            yield return DSPLoadPeak;
            yield return SelectedInput;
            yield return Touched;
            yield return DigitalBackup;
            yield return ARoutingMode;
            yield return BRoutingMode;
            yield return V12Positive;
            yield return V12Negative;
            yield return VExt;
            yield return Ready;
            yield return Mute;
            yield return CurrentInputPlaying;
            yield return CurrentPresetName;
            yield return SourceLockCode;
            yield return OutputEqLockCode;
            yield return ChannelLockCode;
            yield return SlotLockingCode;
        }

        /// <inheritdoc />
        protected override IEnumerable<IComponentContainer> GetChildren()
        {
            // Children are yielded lazily in this order: GPS, accelerometer, each module, network,
            // each analog input, and then the two equalizers.
            yield return GPS;
            yield return Accelerometer;

            foreach (var module in Modules)
            {
                yield return module;
            }

            yield return Network;

            foreach (var input in AnalogInputs)
            {
                yield return input;
            }

            yield return InputEqualizer;
            yield return PreOutputEqualizer;
        }
    }
}
