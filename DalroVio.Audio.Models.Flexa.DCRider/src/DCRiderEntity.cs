/*
 * Adapts the Flexa rack amplifier to DC Rider hardware by overriding a few of its hooks. The
 * entity drops source selector priority and source entries from the desynchronization list, adds a
 * handler for GetValueOperation, writes each way's limiter threshold defaults into speaker preset
 * dictionaries, and limits PTE file components to those that DCRiderMemoryMap can place. Snapshot
 * generation is switched off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.DCRider;
using DalroVio.Audio.Common.Flexa.DCRider.MemoryMap;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.DCRider.Models;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Flexa.DCRider
{
    public class DCRiderEntity : FlexaRackAmplifier
    {
        /// <summary>
        /// Takes the channel counts from the model's NumberOfInputChannels and
        /// NumberOfOutputChannels, so DCRider08Model gives 8 in and 8 out.
        /// </summary>
        public DCRiderEntity(FlexaBasedModel model, Guid? id)
            : this(model, id, model.NumberOfInputChannels, model.NumberOfOutputChannels)
        {
          
            
        }


        public DCRiderEntity(FlexaBasedModel model, Guid? id, int inputChannels, int outputChannels)
            : base(model, id, inputChannels,outputChannels)
        {
            
            
        }

        /// <summary>
        /// Filters the list in place before the base class sees it, so removed entries never reach
        /// the base confirmation logic.
        /// </summary>
        protected override void DesynchronizedComponentConfirmation(ThreadSafeList<DesynchronizationEntry> desynchronizedEntries)
        {
            desynchronizedEntries.RemoveAll(x =>
            {
                string path = x.Component.GetComponentPath();
                // An entry whose component has a null or empty path is kept.
                if (String.IsNullOrEmpty(path))
                    return false;
                // The match is a case-insensitive substring test, so a path such as
                // "x.SourceSelector.Sources.3.name" is removed.
                return path.Contains(".sourceselector.priorities.", StringComparison.OrdinalIgnoreCase) ||
                       path.Contains(".sourceselector.sources.", StringComparison.OrdinalIgnoreCase);
            });
            base.DesynchronizedComponentConfirmation(desynchronizedEntries);
        }

        protected override void RegisterOperations()
        {
            base.RegisterOperations();
            // Runs after the base registrations, so this handler is added on top of them.
            Register(typeof(GetValueOperation), OperationHandler);
        }

        public override void EnsureSpeakerPresetDefaultValues(Dictionary<string, string> dictionary)
        {
            foreach(var way in Ways)
            {
                // Keys use the way's GlobalIndex, and the indexer assignment overwrites any value
                // already stored under that key.
                var idStr = $"speaker.0.WaysStauses.ways.{way.GlobalIndex}.peaklimiter.threshold";
                dictionary[idStr] = way.PeakLimiter.Threshold.StateDetails.Default.ToString();

                // The voltage limiter key takes its default from the way's RMSLimiter threshold.
                idStr = $"speaker.0.WaysStauses.ways.{way.GlobalIndex}.voltagelimiter.threshold";
                dictionary[idStr] = way.RMSLimiter.Threshold.StateDetails.Default.ToString();
            }
            // The base method runs after these entries are written and receives the same
            // dictionary.
            base.EnsureSpeakerPresetDefaultValues(dictionary);
        }

        public override IEnumerable<IEditableComponent> GetPteFileValidComponents()
        {
            // A component must pass both tests: its container is an IBlock, and its path maps to a
            // memory area that is not null.
            return this.FindComponents<IEditableComponent>(c => c.Container is IBlock && DCRiderMemoryMap.Map.ToMemoryArea(c.GetComponentPath()) != null);
        }

        public override bool TryGenerateSnapshot(System.IO.Stream stream, string snapshotName = "4221Status", bool includeGroups = false)
        {
            // Returns false without writing to the stream, whatever the name or the includeGroups
            // flag.
            return false;
        }
    }
}
