/*
 * Implements a filter layer whose dual raised cosine shelf filters are added and removed at run
 * time rather than fixed in slots. SetStatus first makes the set of filters match the keys in a
 * status registry, then lets the base class apply the values. CustomImport replaces all filters
 * with those read from an XML file and converts the imported types through a private mapping. The
 * explicit interface members forward to the layer's own Add and Remove.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.XMLImport;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Extensions;

namespace DalroVio.Audio.Common.Equalizers
{
    /// <summary>
    /// Represents a dynamic layer, i.e. a layer in which it is possible to Add and Remove arbitrarily different kind of filters
    /// </summary>
    public class DynamicLayer : Layer, IDynamicLayer, IDualRaisedCosineLayer, ISupportCustomImport
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicLayer"/> class.
        /// </summary>
        /// <param name="blockDesc">The block description</param>
        /// <param name="blockId">The block id</param>
        /// <param name="id">The level identifier</param>
        /// <param name="components">The components container</param>
        /// <param name="filterPerLayer">Maximum filters per layer</param>
        /// <param name="parent">The owner of the layer</param>
        public DynamicLayer(string blockDesc, string blockId, int? id, IEnumerable<IComponent> components, int filterPerLayer, IComponentContainer parent) : base(blockDesc, blockId, id, components, filterPerLayer, parent)
        {
        }

        /// <summary>
        /// Passes null components to the main constructor.
        /// </summary>
        public DynamicLayer(string blockDesc, string blockId, int? id, int filterPerLayer, IComponentContainer parent) : this(blockDesc, blockId, id, null, filterPerLayer, parent)
        {
        }

        #endregion

        #region Public Properties

        public string CustomImportDialogFilter
        {
            get
            {
                // Produces the file-dialog filter "xml import file (*.xml)|*.xml", a description
                // and a pattern separated by a bar.
                return string.Format("{0} (*{1})|*{1}", "xml import file", ".xml");
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Maps the six known imported types one to one. Any other value returns the enum default
        /// with success set to false, and the caller must then ignore the returned value.
        /// </summary>
        private DualRaisedCosineShelfType convertImportedFilterType(XMLImport.DualRaisedCosineType importedType, out bool success)
        {
            success = true;
            switch (importedType)
            {
                case XMLImport.DualRaisedCosineType.LP12:
                    return DualRaisedCosineShelfType.LP12;
                case XMLImport.DualRaisedCosineType.LP24:
                    return DualRaisedCosineShelfType.LP24;
                case XMLImport.DualRaisedCosineType.HP12:
                    return DualRaisedCosineShelfType.HP12;
                case XMLImport.DualRaisedCosineType.HP24:
                    return DualRaisedCosineShelfType.HP24;
                case XMLImport.DualRaisedCosineType.Shelf24:
                    return DualRaisedCosineShelfType.Shelf24;
                case XMLImport.DualRaisedCosineType.Shelf12:
                    return DualRaisedCosineShelfType.Shelf12;
                default:
                    success = false;
                    return default;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Gets a value indicating whether this layer can sync from another layer
        /// </summary>
        /// <param name="layer">The other layer</param>
        /// <returns></returns>
        protected override bool CanSyncFrom(ILayer layer) => layer is IDynamicLayer;

        #endregion

        #region IDualRaisedCosineLayer Explicit Implementation

        IDualRaisedCosineShelfFilter IDualRaisedCosineLayer.Add(DualRaisedCosineShelfType type) => this.Add(type);

        /// <summary>
        /// The cast throws InvalidCastException for a filter of another class implementing the
        /// interface.
        /// </summary>
        bool IDualRaisedCosineLayer.Remove(IDualRaisedCosineShelfFilter filter) => this.Remove((DualRaisedCosineShelfFilter)filter);

        #endregion

        #region Public Methods

        /// <inheritdoc />
        public override void Reset() => this.RemoveAllFilters();

        /// <inheritdoc />
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Initialize)                                 
        {
            // remove all other dynamic filters
            foreach (var filter in this.Filters.Cast<Filter>().Where(x => !status.Registry.ContainsKey(x.Id)).ToList())
            {
                // The filters to drop are copied into a list first so that removing them does not
                // change the collection being enumerated. A failed removal is only logged and the
                // loop goes on.
                if (!this.Remove(filter))
                {
                    LogManager.WriteError($"Error while removing filter {filter.Id}");
                }
            }

            // add missing ones
            foreach (string key in status.Registry.Keys)
            {
                // Only registry keys starting with "filters" count as filters. For each such key
                // with no filter of that Id, GetDefaultSubItem is called.
                if (key.StartsWith("filters"))
                {
                    if (!this.Filters.Cast<Filter>().Any(x => x.Id == key))
                    {
                        GetDefaultSubItem(key);
                    }
                }
            }

            // Called last, so that removed and added filters are in place before the base class
            // applies the status.
            base.SetStatus(status, operation);
        }

        /// <summary>
        /// Returns false with validFormat false when the file cannot be deserialized or has no
        /// filter list. Any other exception, including a missing file, returns false with
        /// validFormat still true.
        /// </summary>
        public bool CustomImport(string path, out bool validFormat, out string errorMessage)
        {
            AdvancedEqLayer result = null;
            validFormat = true;
            errorMessage = string.Empty;

            try
            {
                try
                {
                    XmlSerializer s = new XmlSerializer(typeof(AdvancedEqLayer));
                    using (var sr = new StreamReader(path))
                    {
                        result = (AdvancedEqLayer)s.Deserialize(sr);
                        sr.Close();
                    }
                }
                catch (InvalidOperationException)
                {
                    validFormat = false;
                    return false;
                }

                if (result == null || result.Filters == null)
                {
                    validFormat = false;
                    return false;
                }

                // All existing filters are removed before the new ones are added. A failure later
                // in the loop therefore leaves the layer partly imported.
                this.RemoveAllFilters();

                foreach (XMLImport.DualRaisedCosineFilter filter in result.Filters)
                {
                    // Entries with an unknown type are skipped without an error.
                    DualRaisedCosineShelfType newType = this.convertImportedFilterType(filter.Type, out bool converted);
                    if (!converted)
                    {
                        continue;
                    }

                    // If Add returns null the entry is skipped, and the import still succeeds.
                    var newFilter = this.Add(newType);
                    if (newFilter != null)
                    {
                        double tempFrequency = filter.Frequency;
                        double tempGain = filter.Gain; 
                        // For shelf filters the file's gain is ignored and the new filter's
                        // current GainA is kept. The imported frequency is converted with that
                        // gain, the file's slope and the type through CutFreqToShelfFreq.
                        if (newType == DualRaisedCosineShelfType.Shelf12 || newType == DualRaisedCosineShelfType.Shelf24)
                        {
                            tempGain = newFilter.GainA.EditableState;
                            tempFrequency = DualRaisedCosineShelf.CutFreqToShelfFreq(tempFrequency, tempGain, filter.Slope, newType);
                        }
                        
                        newFilter.FrequencyA.EditableState = tempFrequency;
                        // The second frequency and second slope are copied from the file as they
                        // are, with no conversion.
                        newFilter.FrequencyB.EditableState = filter.FrequencyB;
                        newFilter.SlopeA.EditableState = filter.Slope;
                        newFilter.SlopeB.EditableState = filter.SlopeB;
                        newFilter.GainA.EditableState = tempGain;
                        newFilter.Enable.EditableState = filter.Enable;
                    }
                }

                // True means the file was read and processed. Some entries may still have been
                // skipped.
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion
    }
}
