using Newtonsoft.Json;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.Generic;
using DalroVio.Network;
using DalroVio.SpeakerPreset;
using DalroVio.Versioning;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// Represents the Internal Routing module of the output SDK - THE OUTPUT MATRIX
    /// which routes the processing prior to the PostOutputProcessing lines.
    /// It also provides the <see cref="Speaker"/> instances.
    /// It should manage channel routing, speaker routing - EACH with its own processing - including mono configuration
    /// </summary>
    public partial class InternalRouting : LockableBlockBase
    {
        /// <summary>
        /// Complete register of IStateDetails.
        /// </summary>
        static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister =
                new Dictionary<Enum, IStateDetails>
                {
                    { StateDetailsEnum.Configuration, new StateDetails<string>(SpeakerV2Common.MAX_DEFAULT_SPK_CONFIG) },
                };
        

        #region StateDetailsEnum

        /// <summary>
        /// Keys of this block's state-details register.
        /// </summary>
        public enum StateDetailsEnum
        {
            // InternalRouting
            Configuration
        }

        #endregion StateDetailsEnum
        

        #region Properties

        #region Public



        /// <summary>
        /// Gets or sets the configuration componente
        /// </summary>
        /// <value>The configuration.</value>
        public StringComponent Configuration { get; }


        /// <summary>
        /// The last configuration applied to Speakers. UpdateSpeakersToWayConfig compares it
        /// against the new configuration to move only the ways that changed.
        /// </summary>
        public string OldConfigurationString { get; private set; }

        /// <summary>
        /// Gets the speakers.
        /// </summary>
        /// <value>The speakers.</value>
        public ObservableCollection<Speaker> Speakers { get; }

        #endregion
        

        #endregion
        

        #region Methods

        #region Private


        /// <summary>
        /// When the configuration is trimmed, the change is written back. That write raises this
        /// handler again, and only the already-clean value then updates the speakers.
        /// </summary>
        private void OnConfigurationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(EditableComponent<bool>.EditableState))
            {
                string cleanConfiguration = clampConfigurationValue(Configuration.RawEditableState);
                if (Configuration.EditableState != cleanConfiguration)
                {
                    Configuration.EditableState = cleanConfiguration;
                }
                else
                {
                    UpdateSpeakersToWayConfig();
                }
            }
        }


        /// <summary>
        /// Keeps at most one space-separated entry per PreOutputProcessing line. For example, "0 0
        /// 1 1 2" with 4 lines becomes "0 0 1 1". With 0 lines, the value comes back unchanged
        /// unless VersionHandler.Type is non-default, in which case it throws.
        /// </summary>
        private string clampConfigurationValue(string value)
        {
            string[] values    = value.Split(' ');
            int nReceivedWays  = values.Length;
            int nAvailableWays = ((FlexaWrapper)Parent).PreOutputProcessing.ProcessingLines.Count;

            int nAllowedWays;

            if (nAvailableWays > 0)
            {
                nAllowedWays = Math.Min(nReceivedWays, nAvailableWays);
            }
            else
            {
                if (VersionHandler.Type != default(VersionType))
                {
                    throw new Exception("((FlexaWrapper)Parent).PreOutputProcessing.ProcessingLines.Count è uguale a 0!");
                }
                return value;
            }
            return String.Join(" ", values.Take(nAllowedWays));
        }
        

        /// <summary>
        /// Speakers are generated before the inner initialization runs.
        /// </summary>
        protected override void BeforeInnerInitialize()
        {
            base.BeforeInnerInitialize();
            generateSpeakers();
        }

        /// <summary>
        /// Return a IStateDetails for the given type and group identified by <paramref name="objectId"/>.
        /// Resolution value is specified here to return a new istance and not a reference to an other object.
        /// </summary>
        /// <typeparam name="T">Data type you want to use for the value(s).</typeparam>
        /// <param name="objectId">The enumeration value that identifies the group of state detail.</param>
        /// <returns>Related state details instance.</returns>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            // Returns base details when the key is missing or its value is not an IStateDetails of
            // T.
            return m_stateDetailsRegister.TryGetValue(objectId, out IStateDetails<T> ret) ? ret : base.GetStateDetailsInternal<T>(objectId);
        }


        public override void OnInitializationSucceeding(Operation operation)
        {
            // clean-up the state following the received state
            string cleanConfiguration = clampConfigurationValue(Configuration.RemoteState);
            // The received remote state is trimmed to the available ways before base
            // initialization completes.
            Configuration.UpdateRemoteState(cleanConfiguration);
            base.OnInitializationSucceeding(operation);
        }

        /// <summary>
        /// Sets the status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="operation">The operation.</param>
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Set)
        {
            // special case for the configuration (it will be subset of the actual configuration)
            if (status.Registry.TryGetValue("configuration", out string statusConfiguration) && statusConfiguration != null)
            {
                // An incoming configuration of a different length is fitted to the current one.
                // Extra entries are dropped, and missing ones are filled from the current value.
                // For example, status "2 3" with current "0 0 1 1" becomes "2 3 1 1".
                string[] statusConfigurationArray = statusConfiguration.Split(' ');
                string[] actualConfigurationArray = Configuration.EditableState.Split(' ');

                if (statusConfigurationArray.Length != actualConfigurationArray.Length)
                {
                    var returningArray = statusConfigurationArray.Concat(actualConfigurationArray.Skip(statusConfigurationArray.Length)).Take(actualConfigurationArray.Length);
                    status.Registry["configuration"] = string.Join<string>(' ', returningArray);


                }

            }
            base.SetStatus(status, operation);
        }

        /// <summary>
        /// This method updates the speaker; it should be done within lock scope (Configuration)
        /// </summary>
        public void UpdateSpeakersToWayConfig()
        {
            // Locks the Configuration instance so concurrent updates cannot interleave their
            // old/new comparisons.
            lock (Configuration)
            {
                string newConfiguration = Configuration.RawEditableState;
                string oldConfiguration = OldConfigurationString;
                var newws = newConfiguration.Split(' ');

                // A value without spaces is treated as one digit per way. For example, "0011"
                // becomes {"0","0","1","1"}.
                if (newws.Length == 1 && !newConfiguration.Contains(' '))
                {
                    newws = new string[newConfiguration.Length];
                    for (var i = 0; i < newConfiguration.Length; i++)
                    {
                        newws[i] = newConfiguration[i].ToString();
                    }
                }
                // Falls back to 8 ways when the PreOutputProcessing lines are unavailable.
                int length = Math.Min(newws.Length, ((FlexaWrapper)Parent).PreOutputProcessing?.ProcessingLines?.Count ?? 8);
                string[] oldws = oldConfiguration.Split(' ');
                if (oldws.Length == 1 && !oldConfiguration.Contains(' '))
                {
                    oldws = new string[oldConfiguration.Length];
                    for (var i = 0; i < oldConfiguration.Length; i++)
                    {
                        oldws[i] = oldConfiguration[i].ToString();
                    }
                }
                for (var i = 0; i < length; i++)
                {
                    // Only changed positions move a way. Each one moves from the old speaker index
                    // to the new one, both parsed as integers.
                    if (i < oldws.Length && newws[i] == oldws[i]) continue;

                    var wayIndex = int.Parse(newws[i]);

                    var mappedWay = ((FlexaWrapper)Parent).Ways[i];
                    if (i < oldws.Length)
                    {
                        var oldwayIndex = int.Parse(oldws[i]);
                        Speakers[oldwayIndex].RemoveWay(mappedWay);
                    }
                    else
                    {
                        mappedWay.Speaker?.RemoveWay(mappedWay);
                    }
                    Speakers[wayIndex].AddWay(mappedWay);
                }

                // Records the applied configuration for the next comparison.
                OldConfigurationString = newConfiguration;
            }

            // Raised outside the lock.
            OnPropertyChanged(nameof(Speakers));
        }

        #endregion

        #endregion
    }
}
