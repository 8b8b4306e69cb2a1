/*
 * Models an output equalizer layer made of a custom FIR filter, two crossovers and sixteen
 * parametric filters, and keeps them consistent. InitializeChildren builds the filter list in a
 * fixed order. The accessors, GetParametricFilter, the status methods and the two byte encoders
 * all depend on that order, because they address filters by position. Two change handlers link the
 * FIR filter to the crossovers: symmetrical crossover alignments make the FIR unavailable, and the
 * FIR enable state chooses which alignment details the crossovers offer. Most internal operations
 * go to every filter in list order, and the encoders pack saved settings into fixed 32-byte binary
 * records.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.FastSerialization;
using DalroVio.Extensions;
using DalroVio.Collections.ObjectModel;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Components.Details;
using DalroVio.ComponentModel;

namespace DalroVio.Audio.Models.DSP4.OutputEqualizer
{
    /// <summary>
    /// Represents a DSP4 output equalizer layer.
    /// </summary>
    public sealed class DSP4OutputEqualizerLayer : Layer
    {
        #region Private Static Methods

        /// <summary>
        /// Builds the status for the child at position id from a layer status, which may store
        /// children either nested under "id{n}" or flattened as "id{n}_Key" entries. The nested
        /// form wins when both exist. If neither form exists, an empty status is returned rather
        /// than null.
        /// </summary>
        private static BaseStatus ExtractChildStatus(BaseStatus layerStatus, int id)
        {
            if (layerStatus.Registry.TryGetValue($"id{id}", out BaseStatus childstatus))
                return childstatus;

            // Flattened form: each "id{n}_Key" entry is copied into a new status under "Key", so
            // the child sees the same keys it would have had when nested.
            childstatus = new BaseStatus();
            foreach (var reg in layerStatus.Registry)
            {
                // The trailing underscore keeps ids apart: for id 1 the prefix "id1_" does not
                // match "id18_Gain", because the character after "id1" is '8'.
                var prefix = $"id{id}_";
                if (reg.Key.StartsWith(prefix))
                {
                    // Example: for id 3, "id3_Gain" becomes "Gain" in the child registry.
                    var key = reg.Key.Remove(0, prefix.Length);
                    childstatus.Registry[key] = reg.Value;
                }
            }

            return childstatus;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a <see cref="CustomFIRFilter" /> object that represents the Custom FIR filter.
        /// </summary>
        public CustomFIRFilter CustomFIR
        {
            // Relies on the custom FIR filter being the first child, as added in
            // InitializeChildren.
            get { return Filters.First() as CustomFIRFilter; }
        }

        /// <summary>
        /// Gets a <see cref="CrossoverFilter" /> object that represents the crossover 2 filter.
        /// </summary>
        public CrossoverFilter XOver2
        {
            // Crossover 2 is added last in InitializeChildren, so it is read from the final
            // position.
            get { return Filters[Filters.Count - 1] as CrossoverFilter; }
        }

        /// <summary>
        /// Gets a <see cref="CrossoverFilter" /> object that represents the crossover 1 filter.
        /// </summary>
        public CrossoverFilter XOver1
        {
            // Crossover 1 is the second child, at index 1, right after the custom FIR filter.
            get { return Filters[1] as CrossoverFilter; }
        }

        /// <summary>
        /// Gets an <see cref="IEnumerable{T}" /> object, containing a sequence of <see cref="ParametricFilter" />.
        /// The type parameter <c>T</c> in <see cref="IEnumerable{T}" /> is <see cref="ParametricFilter" />.
        /// </summary>
        public IEnumerable<ParametricFilter> ParametricFilters
        {
            // The sequence is deferred and yields the parametric filters in list order, so the
            // filter created with index 0 comes first.
            get { return Filters.OfType<ParametricFilter>(); }
        }

        #endregion

        #region Internal Constructors

        internal DSP4OutputEqualizerLayer()
            : base(19)
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Determines whether this layer children status are collected and included in this layer status.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this layer children status are collected and included in this layer status; otherwise, <c>false</c>.
        /// </returns>
        protected override bool GetIsChildrenStatusHost()
        {
            return true;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Initializes this object children.
        /// </summary>
        protected override void InitializeChildren()
        {
            base.InitializeChildren();
            // instantiate and add CustomFIR first, then notify, otherwize when the Custom FIR filter is added,
            // it will realign the state of all crossovers filters that are not available yet.
            // This is faster, since during initialization this control the alignment stuff

            var customFIRFilter = new CustomFIRFilter();
            // The custom FIR filter gets position 0, which every Filters.First() cast in this
            // class assumes.
            Add(customFIRFilter);
            customFIRFilter.Enable.PropertyChanged += OnCustomFIREnablePropertyChanged;

            var crossover1 = new CrossoverFilter(CrossoverFilterKind.XOver1);
            // Crossover 1 takes position 1, which the XOver1 accessor and the "id1" key in
            // GetCrossoversData rely on.
            Add(crossover1);

            // The sixteen parametric filters are built with indices 0 to 15 and take positions 2
            // to 17. GetParametricFilter (p + 2) and the id2..id17 loop in
            // GetParametricFiltersData depend on this.
            for (int i = 0; i < 16; ++i)
                Add(new ParametricFilter(i));

            var crossover2 = new CrossoverFilter(CrossoverFilterKind.XOver2);
            // Crossover 2 is added last, so it is at position 18 when the base adds no children of
            // its own. GetCrossoversData reads it as "id18".
            Add(crossover2);

            // These subscriptions come after both crossovers are in Filters, so the alignment
            // handler's scan over all crossovers always finds both of them.
            crossover1.Alignment.PropertyChanged += this.OnCrossoverFilterAlignmentPropertyChanged;
            crossover2.Alignment.PropertyChanged += this.OnCrossoverFilterAlignmentPropertyChanged;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handles a change to a crossover's editable alignment. Symmetrical alignments exclude the
        /// custom FIR filter. Leaving a symmetrical alignment makes the FIR available again only
        /// when no crossover is still symmetrical.
        /// </summary>
        private void OnCrossoverFilterAlignmentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EditableState")
            {
                var ee = e as PropertyChangedEventArgs<CrossoverFilterAlignment>;
                // Moving into Symmetrical24 or Symmetrical48 always disables FIR availability,
                // whatever the other crossover holds.
                if (ee.NewValue == CrossoverFilterAlignment.Symmetrical24 || ee.NewValue == CrossoverFilterAlignment.Symmetrical48)
                {
                    (Filters.First() as CustomFIRFilter)._SetIsAvailable(false);
                }
                else
                {
                    // A change between two non-symmetrical alignments leaves FIR availability
                    // untouched, because only a change out of a symmetrical value can lift the
                    // restriction.
                    if (ee.OldValue == CrossoverFilterAlignment.Symmetrical24 || ee.OldValue == CrossoverFilterAlignment.Symmetrical48)
                    {
                        // Scans every crossover's current editable alignment. Example: crossover 1
                        // goes from Symmetrical24 to another value while crossover 2 is still
                        // Symmetrical48; the scan finds crossover 2, so the result is not null and
                        // the FIR stays unavailable.
                        var isAvailable = Filters.FirstOrDefault(filter =>
                        {
                            if (filter is CrossoverFilter crossoverFilter)
                            {
                                return crossoverFilter.Alignment.EditableState == CrossoverFilterAlignment.Symmetrical48
                                    || crossoverFilter.Alignment.EditableState == CrossoverFilterAlignment.Symmetrical24;
                            }

                            return false;
                        }) == null;

                        (Filters.First() as CustomFIRFilter)._SetIsAvailable(isAvailable);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the crossovers' alignment choices in step with the FIR enable state. Each
        /// crossover's alignment state details are replaced with the equalizer's details for one of
        /// two descriptors.
        /// </summary>
        private void OnCustomFIREnablePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EditableState")
            {
                // When the FIR is disabled, crossovers get the details for
                // CrossoverAlignmentStateDescriptor.
                if ((e as PropertyChangedEventArgs<bool>).NewValue == false)
                {
                    foreach (var filter in Filters.OfType<CrossoverFilter>())
                        filter.Alignment.UpdateStateDetails(Equalizer.GetStateDetails<EnumerableStateDetails<CrossoverFilterAlignment>>(CrossoverAlignmentStateDescriptor.Instance));
                }
                else
                {
                    // When the FIR is enabled, crossovers get the details for
                    // CrossoverNoFIRAlignmentStateDescriptor instead.
                    foreach (var filter in Filters.OfType<CrossoverFilter>())
                        filter.Alignment.UpdateStateDetails(Equalizer.GetStateDetails<EnumerableStateDetails<CrossoverFilterAlignment>>(CrossoverNoFIRAlignmentStateDescriptor.Instance));
                }
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Sends the channel status update to every filter and reports whether any of them changed.
        /// </summary>
        internal Boolean _UpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
        {
            var updated = false;
            foreach (DSP4OutputEqualizerFilter filter in Filters)
                updated |= filter._UpdateChannelStatusOperationHandler(operation);

            return updated;
        }

        internal Boolean _UpdateCustomFilterParametersOperationHandler(UpdateCustomFilterParameters operation)
        {
            // Custom filter parameters concern only the FIR filter at position 0, so the operation
            // is not given to the other filters.
            return (Filters.First() as CustomFIRFilter)._UpdateCustomFilterParameters(operation);
        }

        internal Boolean _UpdateCustomFilterTapsOperationHandler(UpdateCustomFilterTapsPortion operation)
        {
            // Tap portions likewise go only to the FIR filter. Its return value is passed straight
            // back to the caller.
            return (Filters.First() as CustomFIRFilter)._UpdateCustomFilterTapsPortion(operation);
        }

        internal void _OnLinkDown()
        {
            // Each foreach here casts every child to DSP4OutputEqualizerFilter, so every child
            // added to this layer must derive from it.
            foreach (DSP4OutputEqualizerFilter filter in Filters)
                filter._OnLinkdDown();
        }

        internal void _RealignRemoteStateFromEditableState()
        {
            // Goes through the filters in list order, so they realign in the same order in which
            // InitializeChildren created them.
            foreach (DSP4OutputEqualizerFilter filter in Filters)
                filter._RealignRemoteStateFromEditableState();
        }

        internal void _PopulatePresetParameters(ChannelParametersCollection collection)
        {
            // Every filter adds its own entries to the shared collection, in list order.
            foreach (DSP4OutputEqualizerFilter filter in Filters)
                filter._PopulatePresetParameters(collection);
        }

        internal void _PopulateLockingParameters(ChannelLockingParametersCollection collection)
        {
            foreach (DSP4OutputEqualizerFilter filter in Filters)
                filter._PopulateLockingParameters(collection);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Imports the parameters contained in the collection, and sets the layer's parameters values accordingly.
        /// <note type="note">
        /// The filter and parameter specified in the collection must exist in this layer.
        /// </note>
        /// </summary>
        /// <param name="collection">
        /// The collection containing the parameters to import.
        /// </param>
        public void ImportParameters(ChannelParametersCollection collection)
        {
            // Each filter reads its own entries from the collection. Per the note above, the
            // collection must contain entries for the filters and parameters of this layer.
            foreach (DSP4OutputEqualizerFilter filter in Filters)
                filter.ImportParameters(collection);
        }

        #endregion

        #region IStatusAware

        /// <summary>
        /// Gets the status of this object.
        /// </summary>
        /// <remarks>
        /// If the implementing object needs to change the kind of status it returns depending on the specified operation,
        /// it must return a status whose property <see cref="BaseStatus.Id" /> contains the same Id generated by <see cref="StatusHelper.GetContainerFullName(IComponentContainer)" />.
        /// </remarks>
        /// <param name="operation">One of the <see cref="StatusOperation" /> values that indicates for what operation is needed the status.</param>
        /// <returns>The status object.</returns>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            // The Id comes from the container's full name. The encoders below look up layer
            // statuses by ids of the form "LayerOutputEqualizerChannel{c}Module{m}...".
            var status = new BaseStatus
            {
                Id = StatusHelper.GetContainerFullName(this)
            };

            // Version 1 marks the nested, position-keyed layout written below. SetStatus treats a
            // status with no version as the legacy layout that leaves out the FIR filter.
            status.Registry["Version"] = 1;
            var i = 0;
            foreach (IStatusAware child in Filters)
            {
                var childstatus = child.GetStatus(operation);

                // Children are keyed by list position. Example: the custom FIR is saved as "id0",
                // crossover 1 as "id1", the parametric filters as "id2" to "id17" and crossover 2
                // as "id18".
                status.Registry.Add($"id{i}", childstatus);
                ++i;
            }

            return status;
        }

        /// <summary>
        /// Sets the status of this object.
        /// </summary>
        /// <param name="status">The object status.</param>
        /// <param name="operation">One of the <see cref="StatusOperation" /> values that indicates for what operation is needed the status.</param>
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            // A status that carries a DeviceFamilyId is only accepted when it matches the device
            // family of the amplifier model that owns this equalizer's channel. Otherwise an
            // InvalidOperationException is thrown before any child is changed.
            if (status.Registry.ContainsKey("DeviceFamilyId") &&
             Convert.ToInt32(status.Registry["DeviceFamilyId"]) != ((DSP4OutputEqualizer)Equalizer).Channel.Module.Amplifier.Model.DeviceFamily.ID)
            {
                throw new InvalidOperationException("CopyAndPaste_SourceAndDestinationDiffer");
            }

            var version = 0;
            // A missing "Version" key means version 0.
            if (status.Registry.TryGetValue("Version", out object obj))
            {
                // This unboxing cast needs the stored value to be a boxed int. A value boxed as
                // any other numeric type throws.
                version = (int)obj;
            }

            // Version 1 maps "id{n}" directly to the filter at position n, the custom FIR
            // included.
            if (version == 1)
            {
                var i = 0;
                foreach (IStatusAware child in Filters)
                {
                    var childstatus = ExtractChildStatus(status, i);
                    child.SetStatus(childstatus, operation);
                    ++i;
                }
            }
            else if (version == 0)
            {
                // In version 0 the custom FIR was not saved, so the counter advances only for the
                // other filters. Example: legacy "id0" is applied to crossover 1 at position 1,
                // and "id17" to crossover 2.
                var i = 0;
                foreach (IStatusAware child in Filters)
                {
                    // exclude custom FIR as it is parameterized with other parameters
                    var current = child as CustomFIRFilter;
                    if (current == null)
                    {
                        var childstatus = ExtractChildStatus(status, i);
                        child.SetStatus(childstatus, operation);
                        ++i;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Maps parametric index p (0 to 15) to its list position p + 2, so p = 0 gives Filters[2].
        /// For p = 16, position 18 holds crossover 2, so the cast yields null.
        /// </summary>
        internal ParametricFilter GetParametricFilter(Byte p)
        {
            return this.Filters[p + 2] as ParametricFilter;
        }

        /// <summary>
        /// Gets the parametric filters' data encoded for url operation.
        /// </summary>
        /// <param name="status">The PAM status we want to encode</param>
        /// <param name="channel">the AIN channel</param>
        /// <param name="module">the module</param>
        /// <param name="modelId">the model</param>
        /// <returns></returns>
        public byte[] GetParametricFiltersData(AudioSystemStatusEntity status, int channel, int module, string modelId)
        {
            // Encodes the sixteen parametric filters of one channel and module from a saved system
            // status into 32-byte records, one per filter, in filter order. A null status gives an
            // empty array.
            try
            {
                var dataList = new List<byte>();
                if (status != null)
                {
                    Dictionary<string, object> statusRegistry;

                    try
                    {
                        // First looks for the layer status whose id ends in "DSP4". If First finds
                        // no match it throws, and the catch below retries with the given model id
                        // as the suffix.
                        statusRegistry = status.ChildrenStatus.First(c => c.Id.Equals(string.Format("LayerOutputEqualizerChannel{0}Module{1}DSP4", channel, module))).Registry;

                    }
                    catch
                    {
                        statusRegistry = status.ChildrenStatus.First(c => c.Id.Equals(string.Format("LayerOutputEqualizerChannel{0}Module{1}{2}", channel, module, modelId))).Registry;
                    }
                    // Twelve zero bytes pad each record. With 2 + 2 + 4 × 4 + 12 bytes, each
                    // filter takes 32 bytes, so sixteen filters give 512 bytes.
                    var byteForEachParametricFilter = new Byte[12];
                    // Positions 2 to 17 are the parametric filters in the position-keyed layout
                    // that GetStatus writes.
                    for (int si = 2; si <= 17; si++)
                    {

                        string idi = $"id{si}";
                        if (statusRegistry.TryGetValue(idi, out BaseStatus fs))
                        {
                            var enable = (bool)(fs.Registry["Enable"]);
                            var freq = (double)(fs.Registry["Frequency"]);
                            var gain = (double)(fs.Registry["Gain"]);
                            var q = (double)(fs.Registry["Q"]);
                            var slope = (double)(fs.Registry["Slope"]);
                            // The "Type" value must be stored as a boxed short for this unboxing
                            // cast to work.
                            var filterType = (ParametricFilterType)((short)fs.Registry["Type"]);
                            List<byte> filterData = new List<byte>();
                            // Record layout: enable and type as 16-bit integers, then gain,
                            // normalized frequency, Q and slope as 32-bit floats. BitConverter
                            // writes them in the byte order of the machine running the code.
                            filterData.AddRange(BitConverter.GetBytes((short)(enable ? 1 : 0)));
                            filterData.AddRange(BitConverter.GetBytes((short)filterType));
                            filterData.AddRange(BitConverter.GetBytes((float)gain));
                            // Frequency is divided by 48000. Example: 1000 Hz is encoded as about
                            // 0.0208333.
                            filterData.AddRange(BitConverter.GetBytes(((float)freq / 48000f)));
                            filterData.AddRange(BitConverter.GetBytes((float)q));
                            filterData.AddRange(BitConverter.GetBytes((float)slope));
                            filterData.AddRange(byteForEachParametricFilter);
                            dataList.AddRange(filterData);

                        }
                        else
                        {
                            // A filter with no nested status may be stored as a serialized buffer
                            // under "id{n}_buf". When neither form exists, an exception naming the
                            // missing key is thrown.
                            if (statusRegistry.TryGetValue($"{idi}_buf", out object byteFilter))
                            {
                                var bytes = byteFilter as byte[];
                                // A "_buf" value that is not a byte array adds no record for that
                                // filter, so the output is 32 bytes shorter.
                                if (bytes != null)
                                {
                                    using (var buf = new SerializationReader(bytes))
                                    {
                                        var sVer = buf.ReadByte();
                                        bool enable;
                                        double freq;
                                        double gain;
                                        double q;
                                        double slope;
                                        ParametricFilterType filterType;
                                        // The first byte selects the field order. Version 2 reads
                                        // the type first and enable last. Version 1 reads enable
                                        // first and the type last as a 16-bit value. Any other
                                        // version stores the type as its enum name, parsed with
                                        // Enum.Parse.
                                        switch (sVer)
                                        {
                                            case 2:
                                                {
                                                    filterType = (ParametricFilterType)buf.ReadInt16();
                                                    freq = buf.ReadDouble();
                                                    gain = buf.ReadDouble();
                                                    q = buf.ReadDouble();
                                                    slope = buf.ReadDouble();
                                                    enable = buf.ReadBoolean();
                                                }
                                                break;
                                            case 1:
                                                {
                                                    enable = buf.ReadBoolean();
                                                    freq = buf.ReadDouble();
                                                    gain = buf.ReadDouble();
                                                    q = buf.ReadDouble();
                                                    slope = buf.ReadDouble();
                                                    filterType = (ParametricFilterType)buf.ReadInt16();
                                                }
                                                break;
                                            default:
                                                {
                                                    enable = buf.ReadBoolean();
                                                    freq = buf.ReadDouble();
                                                    gain = buf.ReadDouble();
                                                    q = buf.ReadDouble();
                                                    slope = buf.ReadDouble();
                                                    filterType = (ParametricFilterType)Enum.Parse(typeof(ParametricFilterType), buf.ReadString());
                                                }
                                                break;
                                        }
                                        // Builds the same 32-byte record as the nested-status
                                        // branch, so both storage forms encode the same way.
                                        List<byte> filterData = new List<byte>();
                                        filterData.AddRange(BitConverter.GetBytes((short)(enable ? 1 : 0)));
                                        filterData.AddRange(BitConverter.GetBytes((short)filterType));
                                        filterData.AddRange(BitConverter.GetBytes((float)gain));
                                        filterData.AddRange(BitConverter.GetBytes(((float)freq / 48000f)));
                                        filterData.AddRange(BitConverter.GetBytes((float)q));
                                        filterData.AddRange(BitConverter.GetBytes((float)slope));
                                        filterData.AddRange(byteForEachParametricFilter);
                                        dataList.AddRange(filterData);
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception(string.Format("TryGetValue {0} failed", idi));
                            }
                        }
                    }

                }
                return dataList.ToArray();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Gets the Crossover's data encoded for url operation.
        /// </summary>
        /// <param name="status">The PAM status we want to encode</param>
        /// <param name="channel">the AIN channel</param>
        /// <param name="module">the module</param>
        /// <param name="modelId">the model</param>
        /// <returns></returns>
        public byte[] GetCrossoversData(AudioSystemStatusEntity status, int channel, int module, string modelId)
        {
            // Encodes both crossovers of one channel and module from a saved system status into
            // 32-byte records.
            try
            {
                Dictionary<string, object> statusRegistry;
                try
                {
                    // Same layer lookup as in GetParametricFiltersData: the "DSP4" suffix first,
                    // then the model id suffix when First throws.
                    statusRegistry = status.ChildrenStatus.First(c => c.Id.Equals(string.Format("LayerOutputEqualizerChannel{0}Module{1}DSP4", channel, module))).Registry;

                }
                catch (Exception)
                {
                    statusRegistry = status.ChildrenStatus.First(c => c.Id.Equals(string.Format("LayerOutputEqualizerChannel{0}Module{1}{2}", channel, module, modelId))).Registry;
                }




                if (statusRegistry != null)
                {
                    var dataList = new List<byte>();
                    // Crossover 2 ("id18") is written first, then crossover 1 ("id1"), so the
                    // output is 64 bytes with crossover 2 in the first 32.
                    var map = new List<int>
                    {
                        18, 1
                    };
                    foreach (var si in map)
                    {
                        string idi = $"id{si}";
                        if (statusRegistry.TryGetValue(idi, out BaseStatus fs))
                        {
                            // "Alignment" must be a boxed short. Only its low byte goes into the
                            // record.
                            var alignment = (CrossoverFilterAlignment)((short)fs.Registry["Alignment"]);
                            var freq = (double)(fs.Registry["Frequency"]);
                            var slope = (double)(fs.Registry["Slope"]);
                            var enable = (bool)fs.Registry["Enable"];
                            var filterData = new List<byte>();
                            // Record layout: 16-bit enable, one alignment byte, one zero pad byte,
                            // float normalized frequency, 32-bit slope count, and 20 zero bytes,
                            // which is 32 bytes in all.
                            filterData.AddRange(BitConverter.GetBytes((short)(enable ? 1 : 0)));
                            filterData.AddRange(new byte[] { (byte)alignment });
                            filterData.AddRange(new byte[1]);
                            filterData.AddRange(BitConverter.GetBytes(((float)freq / 48000f)));
                            // The slope is divided by 6 and rounded up. Examples: 24 gives 4, 18
                            // gives 3, and 20 gives 4.
                            filterData.AddRange(BitConverter.GetBytes((int)Math.Ceiling(slope / 6.0)));
                            filterData.AddRange(new byte[20]);
                            dataList.AddRange(filterData.ToArray());
                        }
                        else
                        {

                            if (statusRegistry.TryGetValue($"{idi}_buf", out object byteFilter))
                            {
                                var bytes = byteFilter as byte[];
                                if (bytes != null)
                                {
                                    using (var buf = new SerializationReader(bytes))
                                    {
                                        CrossoverFilterAlignment alignment;
                                        double freq;
                                        double slope;
                                        bool enable;
                                        // Buffer version 1 reads alignment, frequency, slope, then
                                        // enable. Any other version reads enable, frequency,
                                        // alignment, then slope.
                                        var sVer = buf.ReadByte();
                                        if (sVer == 1)
                                        {
                                            alignment = (CrossoverFilterAlignment)buf.ReadInt16();
                                            freq = buf.ReadDouble();
                                            slope = buf.ReadDouble();
                                            enable = buf.ReadBoolean();
                                        }
                                        else
                                        {
                                            enable = buf.ReadBoolean();
                                            freq = buf.ReadDouble();
                                            alignment = (CrossoverFilterAlignment)buf.ReadInt16();
                                            slope = buf.ReadDouble();
                                        }
                                        // Builds the same 32-byte layout as the nested-status
                                        // branch above.
                                        var filterData = new List<byte>();
                                        filterData.AddRange(BitConverter.GetBytes((short)(enable ? 1 : 0)));
                                        filterData.AddRange(new byte[] { (byte)alignment });
                                        filterData.AddRange(new byte[1]);
                                        filterData.AddRange(BitConverter.GetBytes((float)freq / 48000f));
                                        filterData.AddRange(BitConverter.GetBytes((int)Math.Ceiling(slope / 6.0)));
                                        filterData.AddRange(new byte[20]);
                                        dataList.AddRange(filterData.ToArray());
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception(string.Format("TryGetValue {0} failed", idi));
                            }
                        }
                    }
                    return dataList.ToArray();
                }
                else
                {
                    // Thrown when the matched layer status has a null registry.
                    throw new Exception("Corrupted PAM");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
