using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Utilities;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// The entity's own helpers that its parts call: the source entities it plays, the virtual
    /// meters of an offline device, the line-out configuration, the values of an auto-test
    /// dictionary, the filters and description a preset load invalidates, and the forced link
    /// (a library update takes the device off the system while it reboots).
    /// </summary>
    public abstract partial class Flexa
    {
        #region Linked sources

        /// <summary>
        /// The source entities of the system with a channel associated to this amplifier.
        /// </summary>
        private List<ISourceEntity> findLinkedSources()
        {
            var audioSystem = PIoC.Get<IAudioPluginHost>()?.AudioSystem;
            if (audioSystem == null)
                return new List<ISourceEntity>();

            return audioSystem.Entities.OfType<ISourceEntity>()
                .Where(x => x.Channels.Any(c => c.AssociatedAmplifiersId.Contains(Id)))
                .ToList();
        }

        /// <summary>
        /// How many network transmit channels the shared sources need from this amplifier: the
        /// channels of the shared sources that are associated to it.
        /// </summary>
        private int getSharedSourcesWeight(IEnumerable<ISourceEntity> sources)
        {
            return sources.Where(x => x.Sharing)
                .Sum(x => x.Channels.Count(c => c.AssociatedAmplifiersId.Contains(Id)));
        }

        #endregion

        #region Dante latencies

        /// <summary>
        /// The latencies the model supports for the audio network in use (AES67 when it is on and
        /// the model has AES67 settings, else Dante); null when the model gives none.
        /// </summary>
        private List<int> getSupportedLatencies()
        {
            if (Dante?.CurrentAes67Status.RemoteState == true && Model is ISupportAES67Settings aes67)
                return aes67.GetAES67Latencies()?.ToList();

            return (Model as ISupportDanteSettings)?.GetDanteLatencies()?.ToList();
        }

        #endregion

        #region Virtual meters

        /// <summary>
        /// Feeds the meters with a virtual reading: no signal anywhere, and each source selector on
        /// the source its default priority points at (what the device would select without
        /// signal). With <paramref name="onlyWhenOffline"/> nothing is done while the device is linked.
        /// </summary>
        private void simulateVirtualFastMeter(bool onlyWhenOffline, bool synchronous)
        {
            if (onlyWhenOffline && IsLinkActive)
                return;

            var amplifierBlock = m_amplifierBlock;
            if (amplifierBlock?.InputSource == null)
                return;

            var operation = new ReadingsMetersOperation { IsVirtualOperation = true };
            foreach (var line in amplifierBlock.InputSource.ProcessingLines)
            {
                var value = new ReadingsMetersOperation.SourceSelectionValue();
                if (line is SourceSelectorSignalProcessingLine sourceSelectorLine && sourceSelectorLine.SourceSelector != null)
                {
                    var selector = sourceSelectorLine.SourceSelector;
                    int priority = selector.DefaultPriority.EditableState;
                    if (priority >= 0 && priority < selector.Priorities.Count)
                        value.SelectedBackup = selector.Priorities[priority].SourceIndex.EditableState;
                }
                operation.SourceSelection.Add(value);
            }

            if (synchronous)
                readingsMetersOperationHandler(operation);
            else
                Task.Run(() => readingsMetersOperationHandler(operation));
        }

        /// <summary>
        /// A speaker has signal while one of its ways has.
        /// </summary>
        private void updateSpeakerMeters()
        {
            var speakers = Speakers;
            if (speakers == null)
                return;

            foreach (var speaker in speakers.ToList())
                speaker.SignalPresence.UpdateRemoteState(speaker.Ways.ToList().Any(x => x.SignalPresence.RemoteState));
        }

        #endregion

        #region Line out

        /// <summary>
        /// The line-out mode and the level (dB) added on the line outputs; false when the model has
        /// no line-out ways.
        /// </summary>
        public bool TryGetLineOutConfig(out LineOutMode mode, out double level)
        {
            var general = m_amplifierBlock?.General;
            if (general?.LineOutMode == null || general.ConnectedAmplifierGain == null)
            {
                mode = default(LineOutMode);
                level = 0;
                return false;
            }

            mode = general.LineOutMode.RemoteState;
            level = general.ConnectedAmplifierGain.RemoteState;
            return true;
        }

        #endregion

        #region Auto-test values

        /// <summary>
        /// Converts a value of an auto-test dictionary (text, number or bool) to the value type of
        /// the component; false when it does not convert.
        /// </summary>
        private static bool tryConvertObjectToValidComponentValue(IComponent component, object value, out object convertedValue)
        {
            convertedValue = null;
            if (value == null)
                return false;

            var valueType = component.GetType().GetInterfaces()
                .FirstOrDefault(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IEditableComponent<>))
                ?.GetGenericArguments()[0];
            if (valueType == null)
                return false;

            valueType = Nullable.GetUnderlyingType(valueType) ?? valueType;
            try
            {
                if (valueType.IsInstanceOfType(value))
                    convertedValue = value;
                else if (valueType.IsEnum)
                    convertedValue = value is string text
                        ? Enum.Parse(valueType, text, true)
                        : Enum.ToObject(valueType, Convert.ChangeType(value, Enum.GetUnderlyingType(valueType), CultureInfo.InvariantCulture));
                else
                    convertedValue = Convert.ChangeType(value, valueType, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
            {
                convertedValue = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the editable state of the component to the auto-test value, when it converts.
        /// </summary>
        private static void updateComponentEditableState(IComponent component, object value)
        {
            if (component is IEditableComponent editable && tryConvertObjectToValidComponentValue(component, value, out var convertedValue))
                editable.EditableState = convertedValue;
        }

        #endregion

        #region Preset loading

        /// <summary>
        /// The device rewrites its filters while it loads a preset: the raised-cosine shelf filters
        /// drop the values they hold, so they take the ones read after the load.
        /// </summary>
        private void invalidateFilters()
        {
            var amplifierBlock = m_amplifierBlock;
            if (amplifierBlock == null)
                return;

            foreach (var filter in amplifierBlock.FindChildren<DalroVio.Audio.Common.Equalizers.Filters.DualRaisedCosineShelfFilter>(x => true).ToList())
                filter.InvalidateFilter();
        }

        /// <summary>
        /// The general description belongs to the preset being replaced: back to its default until
        /// the new one is read.
        /// </summary>
        private void clearGeneralDescription()
        {
            var description = m_amplifierBlock?.General?.Description;
            description?.UpdateRemoteState(description.StateDetails.Default);
        }

        #endregion

        #region Forced link

        private volatile bool m_isLinkForcedDown;

        /// <summary>
        /// The probe predicate registered for each Flexa: a Flexa whose link is forced down (it is
        /// rebooting after a library update) is not probed.
        /// </summary>
        public static bool CanProbe(IEntity entity, bool isConnectedOverNetwork)
        {
            return !(entity is Flexa flexa && flexa.m_isLinkForcedDown);
        }

        /// <summary>
        /// Takes the device off: no command is sent and it is not probed until ForceLinkUp.
        /// </summary>
        public void ForceLinkDown()
        {
            m_isLinkForcedDown = true;
            PauseCommunicationLink();
        }

        /// <summary>
        /// Puts the device back: it is probed again and, linked, initializes again.
        /// </summary>
        public void ForceLinkUp(bool ignoreNextDesynchronization)
        {
            m_isLinkForcedDown = false;
            ResumeCommunicationLink(ignoreNextDesynchronization, true);
        }

        #endregion

        #region PTE file

        /// <summary>
        /// The settings a PTE set-values file holds: the editable components that sit in a block.
        /// Models with a memory map narrow it to the components the map places.
        /// </summary>
        public virtual IEnumerable<IEditableComponent> GetPteFileValidComponents()
        {
            return FindComponents<IEditableComponent>(c => c.Container is IBlock);
        }

        #endregion

        #region Commands with retries

        /// <summary>
        /// Sends a command and waits for its answer, sending it again up to <paramref name="retries"/>
        /// more times while no answer comes within <paramref name="timeout"/> milliseconds. An answer,
        /// a reject included, ends the tries. Gives the answer, or null when none came.
        /// </summary>
        public Operation InvokeCommandSynchronousWithRetries(Command command, int retries, int timeout)
        {
            for (int attempt = 0; attempt <= retries; attempt++)
            {
                if (InvokeCommandSynchronous(command, out var operation, timeout))
                    return operation;
            }
            return null;
        }

        #endregion
    }
}
