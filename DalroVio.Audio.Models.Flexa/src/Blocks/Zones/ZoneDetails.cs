using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Enums;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.Flexa.Blocks.Zones
{
    /// <summary>
    /// This partially implements details of the zone node.
    /// </summary>
    public class ZoneDetails : BlockBase, ISkipOnImportPam
    {
        #region Constants

        /// <summary>
        /// The number of filters of the zone equalizer.
        /// </summary>
        public const int ZONE_EQ_FILTERS = 4;

        /// <summary>
        /// The number of filters of the active source equalizer.
        /// </summary>
        public const int SOURCE_EQ_FILTERS = 2;

        #endregion

        #region Private members

        /// <summary>
        /// The state details register per type.
        /// </summary>
        private static readonly Dictionary<System.Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<System.Enum, IStateDetails>()
        {
            [StateDetailsEnum.Enable] = new BooleanStateDetails(false)
        };

        /// <summary>
        /// Is ActivateSource in progress
        /// </summary>
        private bool m_activatingSource;

        /// <summary>
        /// The active source manager
        /// </summary>
        private readonly ActiveSourceManager m_activeSourceManager;

        /// <summary>
        /// The last source
        /// </summary>
        private ISourceEntity m_lastSource;

        /// <summary>
        /// The last source filter synch
        /// </summary>
        private List<FilterSynch> m_lastSourceFiltersSynch;

        #endregion

        #region Properties
        
        /// <summary>
        /// Gets this component mute processing block.
        /// </summary>
        public MuteProcessingBlock Mute { get; }


        /// <summary>
        /// Gets the unsigned integer identifier related to this zone.
        /// </summary>
        public UIntComponent ZoneId { get; }

        /// <summary>
        /// Gets this component enable.
        /// </summary>
        public Enable Enable { get; }

        /// <summary>
        /// Gets this component gain processing block.
        /// </summary>
        public GainProcessingBlock Gain { get; }

        /// <summary>
        /// Gets the user equalizer.
        /// </summary>
        public UserEQ Equalizer { get; }

        /// <summary>
        /// Gets the active source equalizer
        /// </summary>
        public UserEQ ActiveSourceEq { get; }

        /// <summary>
        /// Gets the unsigned integer identifier related to the source used for this zone.
        /// </summary>
        public UIntComponent ActiveSourceId { get; }

        /// <summary>
        /// Gets the component sub zone
        /// </summary>
        public SubZoneDetails SubZone { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoneDetails" /> class.
        /// </summary>
        /// <param name="blockId">The node's unique identifier.</param>
        /// <param name="parent">The node's parent.</param>
        public ZoneDetails(string blockId, IComponentContainer parent) :
            base(blockId, parent)
        {
            Mute = new MuteProcessingBlock("Mute", this);
            AddBlock(Mute);

            // this gain shall be controller by the zone gain object
            Gain = new GainProcessingBlock("Gain", this);
            AddBlock(Gain);

            SubZone = new SubZoneDetails("SubZone", this);
            AddBlock(SubZone);

            // Enable enabled state bag 
            var cStateDetails = this.GetStateDetails<bool>(StateDetailsEnum.Enable);
            // The setter sends a SetEnable command on the ".Enable" path. IsNotInitializing is
            // passed as well, presumably to gate that send during initialization.
            Enable = new Enable(this, cStateDetails, (bool x) => { InvokeCommand(new SetEnable(x, GetBlockPath() + ".Enable")); }, IsNotInitializing, "Enable");
            AddComponent(Enable);

            // State bag
            
            ZoneId = new UIntComponent(this, new StateDetails<uint>(0),
            (uint x) =>
            {
                // The command path is lowercase "zoneid", matching the component name, not the
                // property name.
                InvokeCommand(new SetUIntValue(x, GetBlockPath() + ".zoneid"));
            }, IsNotInitializing, "zoneid", true);
            AddComponent(ZoneId);

            // The equalizer of the zone
            Equalizer = new UserEQ("Eq", this,
                Gain.Gain, null, null, null, 4)
            {
                GlobalIndex = GlobalIndex
            };
            AddBlock(Equalizer);
            

            // State bag
            ActiveSourceId = new UIntComponent(this, new StateDetails<uint>(0)
            , (uint x) =>
            {
                InvokeCommand(new SetUIntValue(x, GetBlockPath() + ".activesourceid"));
            }, IsNotInitializing, "activesourceid", true);
            AddComponent(ActiveSourceId);
            
            // Hooked after AddComponent so that external writes to the active source id are seen.
            // ActivateSource's own writes are filtered out by m_activatingSource.
            ActiveSourceId.PropertyChanged += ActiveSourceId_PropertyChanged;

            // The active source equalizer of the zone
            ActiveSourceEq = new UserEQ("activesourceeq", this,
                null, null, null, null, 2)
            {
                GlobalIndex = GlobalIndex
            };
            AddBlock(ActiveSourceEq);

            m_activeSourceManager = new ActiveSourceManager(this);
        }

        /// <summary>
        /// An active source id set from outside, while ActivateSource is not running, means the
        /// zone no longer tracks m_lastSource. The filter links are therefore dropped, and the
        /// manager is told of the change.
        /// </summary>
        private void ActiveSourceId_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EditableState")
            {
                // If the source has changed from a 4221 initated change
                if (!m_activatingSource) 
                {
                    // Clear the filter synch
                    var filtersSynch = m_lastSourceFiltersSynch;
                    if (filtersSynch != null)
                    {
                        m_lastSourceFiltersSynch = null;
                        filtersSynch.DisposeAllThenClear();
                    }
                    m_lastSource = null;
                    m_activeSourceManager.OnSourceChangedFromExternal();
                }
            }
        }

        #endregion

        #region Methods metadata & services

        /// <summary>
        /// Cleanup everything we have.
        /// </summary>
        protected override void DisposeComponents()
        {
            // Release the reference
            m_lastSource = null;

            // Cleanup the previous filter synch
            var filtersSynch = m_lastSourceFiltersSynch;
            if (filtersSynch != null)
            {
                m_lastSourceFiltersSynch = null;
                filtersSynch.DisposeAllThenClear();
            }
            
            base.DisposeComponents();
        }


        /// <summary>
        /// Enable uses the shared static BooleanStateDetails, default false. All other ids fall
        /// through to the base. A type mismatch in the cast gives null, not an exception.
        /// </summary>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(System.Enum objectId)
        {
            IStateDetails<T> retVal = null;

            if (m_stateDetailsRegister.ContainsKey(objectId) == true)
            {
                retVal = m_stateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                retVal = base.GetStateDetailsInternal<T>(objectId);
            }

            return retVal;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Activate a source and create a link between our layer and the active source layer
        /// </summary>
        public void ActivateSource(ISourceEntity source)
        {
            // Cleanup the previous filter synch
            var previousFiltersSynch = m_lastSourceFiltersSynch;
            if (previousFiltersSynch != null)
            {
                m_lastSourceFiltersSynch = null;
                previousFiltersSynch.DisposeAllThenClear();
            }

            // Stops the previous source only if one was recorded. A failed stop is logged, and
            // activation goes on anyway.
            if (m_lastSource != null)
            {
                // Try to stop the old playing source
                var isStopped = m_activeSourceManager.StopSource();
                if (isStopped == false)
                {
                    LogManager.WriteError("{0}: Can't stop current source", (RootEntity as DalroVio.Entities.IProvideUniqueId)?.UniqueId ?? "Disposed Entity");
                }
            }
            m_lastSource = source;

            
            // Now start or stop the source
            m_activatingSource = true;
            if (source != null)
            {
                // Create the synch filters
                List<FilterSynch> filtersSynch = new List<FilterSynch>();
                // One link per active source EQ filter, matched by index: source filter i drives
                // zone filter i.
                for (int i = 0; i < ActiveSourceEq.Layers[0].Filters.Count; i++)
                {
                    IParametricFilter sourceFilter = (IParametricFilter)source.Equalizer.Layers[0].Filters[i];
                    IParametricFilter zoneFilter = (IParametricFilter)ActiveSourceEq.Layers[0].Filters[i];
                    filtersSynch.Add(new FilterSynch(sourceFilter, zoneFilter, source));
                }
                // Links are stored before PlaySource, so they remain even when starting the source
                // fails.
                m_lastSourceFiltersSynch = filtersSynch;

                // We have to force the initialization mode in order to forward the commands
                if (m_activeSourceManager.PlaySource(source) == false)
                {
                    LogManager.WriteError("{0}: Can't start current source", (RootEntity as DalroVio.Entities.IProvideUniqueId)?.UniqueId ?? "Disposed Entity");

                    // Try to stop the old playing source
                    var isStopped = m_activeSourceManager.StopSource();
                    if (isStopped == false)
                    {
                        LogManager.WriteError("{0}: Can't stop the current playing source", (RootEntity as DalroVio.Entities.IProvideUniqueId)?.UniqueId ?? "Disposed Entity");
                    }
                }

                ActiveSourceId.EditableState = source.SourceId;
            }
            else
            {
                // No source: the id goes to 0 and the source EQ returns to defaults. No stop is
                // attempted here beyond the one above.
                ActiveSourceId.EditableState = 0;
                ActiveSourceEq.ResetAllLayers();
            }
            m_activatingSource = false;
        }

        /// <summary>
        /// On speaker mono (no electrical summing) source id changed notification
        /// </summary>
        /// <param name="value"></param>
        public void OnSpeakerMonoSourceChanged(DalroVio.Entities.Enums.SpeakerMonoSourceEnum value)
        {
            // Re-activates only when the last source's channel type is a mono type. A null last
            // source matches no case, so nothing happens.
            switch (m_lastSource?.SourceChannelsType.EditableState)
            {
                // Center Mono or L+R
                case SourceChannelsTypeEnum.Mono1Ch:
                case SourceChannelsTypeEnum.MonoL_MonoRSumL:
                    {
                        ActivateSource(m_lastSource);
                    }
                    break;
            }
        }

        /// <summary>
        /// Re-activates only for a multichannel source; value is not used.
        /// </summary>
        public void OnSpeakerMultiChSourceChanged(int value)
        {
            switch (m_lastSource?.SourceChannelsType.EditableState)
            {
                // Multi channel
                case SourceChannelsTypeEnum.MultichannelMaxCh:
                    {
                        ActivateSource(m_lastSource);
                    }
                    break;
            }
        }

        /// <summary>
        /// Re-activates only for a stereo source; value is not used.
        /// </summary>
        public void OnSpeakerStereoSourceChanged(SpeakerStereoSourceEnum value)
        {
            switch (m_lastSource?.SourceChannelsType.EditableState)
            {
                // Stereo
                case SourceChannelsTypeEnum.Stereo2Ch:
                    {
                        ActivateSource(m_lastSource);
                    }
                    break;
            }
        }


        /// <summary>
        /// Reset the state details this block to their filterDefaultValue
        /// </summary>
        /// <remarks>This method shall be asynchronous in the future. The Id's reset to default values are not directly sent to the amplifier.
        /// They shall be reset to default values on each appliance save.</remarks>
        public void Reset()
        {
            Enable.EditableState = false;
            ZoneId.EditableState = 0;
            Mute.Mute.EditableState = false;
            Gain.Gain.EditableState = 0;

            // Runs after the zone's own values. ActivateSource(null) goes last, so it also clears
            // the source links and the source EQ.
            SubZone.Reset();

            Equalizer.ResetAllLayers();

            // do not send command, this will be send once, when importing
            ActivateSource(null);
        }

        #endregion
    }
}
