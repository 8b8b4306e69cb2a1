/*
 * Builds a NonVolatileParameters preset from the settings held in a Flexa device model. One static
 * method walks a fixed list of dotted keys, calls ProtobufHelper.TryGetNotaValueForComponent for
 * each, and copies a value only when its read succeeds. The work runs in sections: name, matrix
 * arrays, speaker routing, four input source sections, two line sections covering user, speaker,
 * way and zone settings, then routing and the client area. Fixed arrays are sized before any
 * writes, and each list entry is appended just before its fields are set, so the order of those
 * steps fixes every index. GenerateClientSpareArea sees the finished object just before it is
 * returned.
 */
using DalroVio.Audio.Models.Flexa.Nota.Helpers;
using DalroVio.Audio.Models.Flexa;


namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// The class has no fields of its own, so one call leaves nothing in it for the next. Each
    /// result depends only on the flexa argument and on what ProtobufHelper returns for each key.
    /// Every key is written out by hand, with no loop over inputs, lines, ways or filters. A change
    /// to one input's keys therefore has to be repeated in each matching section.
    /// </summary>
    public static class NotaProtobufPresetHelper
    {
        /// <summary>
        /// Builds the stored preset from the device model. Each setting is read with a Try call,
        /// and a setting whose read fails keeps the default of its freshly made object or array:
        /// zero, false or null. The method never throws for a missing key. Lists are filled by Add
        /// and then written by index, so every Add must come before the writes to that index.
        /// </summary>
        public static NonVolatileParameters GetNotaPreset(DalroVio.Audio.Models.Flexa.Flexa flexa)
        {

            // A new object is built on every call, so one call's results never affect another's.
            NonVolatileParameters nonVolatileParameters = new NonVolatileParameters();

            // The name object is created before the read, so the preset always carries a Name even
            // when the read fails and its text stays null.
            nonVolatileParameters.name = new Name();
            // The local must exist before the call because it is passed as out. When the read
            // returns false, whatever text the helper assigned to it is dropped, and name.name
            // keeps the value it had when Name was constructed.
            string name;
            // Each setting in this method has the same shape: declare a typed local, call
            // TryGetNotaValueForComponent with a dotted key, and copy only on true. The local's
            // declared type decides which overload or type argument the call resolves to. Changing
            // a local's type therefore changes how the value is read, not just how it is stored.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.name", out name))
            {
                nonVolatileParameters.name.name = name;
            }

            // All four matrix arrays are sized here, before any input section runs. The sections
            // for inputs 0 to 3 further down write into them by fixed index. Shrinking these sizes
            // would throw IndexOutOfRange there.
            nonVolatileParameters.matrix = new Matrix();
            // Input mute and gain hold one slot per input source, four in all, indexed by input
            // number.
            nonVolatileParameters.matrix.preMute = new uint[4];
            // preGain follows the same numbering as preMute. Slot n is written only by the section
            // for input n further down, so input 2's gain lands in preGain[2], and a failed read
            // leaves that slot at 0.0f.
            nonVolatileParameters.matrix.preGain = new float[4];
            // Matrix node mute and gain are flattened to eight slots, two nodes per input, at
            // index input * 2 + node. For example, node 2.1 lands in slot 2 * 2 + 1 = 5.
            nonVolatileParameters.matrix.sourceMute = new uint[8];
            // sourceGain has the same layout as sourceMute, so a node's mute and gain always sit
            // at the same slot. For example, node 3.0 is slot 6 in both arrays and node 1.1 is
            // slot 3 in both.
            nonVolatileParameters.matrix.sourceGain = new float[8];
                        
            // Declared as uint, so the helper is asked for a number rather than a bool. A model
            // value of 1 is stored as type 1. A stored 0 can come either from the model or from a
            // failed read, because both leave the same value.
            uint advancedInputMatrix;
            // The matrix type comes from the advanced-mode flag as read. When the read fails, type
            // stays 0.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.advancedmodeenable", out advancedInputMatrix))
            {
                nonVolatileParameters.matrix.type = advancedInputMatrix;
            }

            // The speaker layout object always exists. Its routing array stays null unless the
            // configuration read succeeds, and it is then the array returned by the read.
            nonVolatileParameters.speakerLayout = new SpeakerLayout();
            // The length of this array comes from the helper, unlike the fixed four- and
            // eight-slot arrays above. Code that reads speakerLayout.routing later has to allow
            // for null and must not assume any particular length.
            uint[] speakerConfiguration;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.configuration", out speakerConfiguration))
            {
                nonVolatileParameters.speakerLayout.routing = speakerConfiguration;
            }

            // Per-input lists in sourceSelection are appended in input order, 0 to 3. Their
            // position is the input number, so the four Add calls for sourceDetails must stay in
            // that order.
            nonVolatileParameters.sourceSelection = new SourceSelection();
            // Adding entry 0 here, before any sourceDetails[0] expression below, is what makes
            // those indexes valid. Moving this Add below the first sourceID write would make that
            // write fail at run time. Add is called directly on the list, so the code expects
            // SourceSelection to create sourceDetails when it is constructed.
            nonVolatileParameters.sourceSelection.sourceDetails.Add(new SourceDetails());
            // Each input has four source slots, matching sources.0 to sources.3 in the keys.
            nonVolatileParameters.sourceSelection.sourceDetails[0].sourceID = new int[4];

            {
                // A source id is read as sbyte and widened into the int array. Negative values
                // keep their sign.
                sbyte sourceId;
                // Slot k of sourceID takes the key sources.k.source, so sources.2.source goes to
                // sourceID[2]. If only this first read fails, the array ends up as [0, b, c, d],
                // where b, c and d are the values read for slots 1 to 3.
                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.sources.0.source", out sourceId))
                {
                    // The implicit conversion from sbyte to int keeps the sign. A read of -1 is
                    // stored as the int -1, and a read of 127 is stored as 127.
                    nonVolatileParameters.sourceSelection.sourceDetails[0].sourceID[0] = sourceId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.sources.1.source", out sourceId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[0].sourceID[1] = sourceId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.sources.2.source", out sourceId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[0].sourceID[2] = sourceId;
                }

                // This is the last of the four source slots. A key for sources.4 would have no
                // slot, because index 4 is outside new int[4] and the write would throw.
                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.sources.3.source", out sourceId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[0].sourceID[3] = sourceId;
                }
                
                // The priority array is created even when no priority read succeeds, so it is
                // always four entries long.
                nonVolatileParameters.sourceSelection.sourceDetails[0].prioritySourceIndex = new uint[4];

                // Priority indexes are read as byte and widened to uint. The same variable also
                // carries the default priority below.
                byte priorityId;
                // Priority slot k takes priorities.k.sourceindex. Because the local is a byte,
                // every stored priority lies between 0 and 255 after widening to uint. For
                // example, a read of 3 is stored as 3u.
                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.priorities.0.sourceindex", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[0].prioritySourceIndex[0] = priorityId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.priorities.1.sourceindex", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[0].prioritySourceIndex[1] = priorityId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.priorities.2.sourceindex", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[0].prioritySourceIndex[2] = priorityId;
                }

                // The four priority reads are independent. If only this last read succeeds with a
                // value of 2, prioritySourceIndex ends up as [0, 0, 0, 2].
                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.priorities.3.sourceindex", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[0].prioritySourceIndex[3] = priorityId;
                }

                // The default priority reuses priorityId. That is harmless because the out call
                // overwrites it before it is used.
                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.defaultpriority", out priorityId))
                {
                    // defaultPriorityIndex is a single field, not an array slot. When the read
                    // fails, it keeps whatever value it had when this SourceDetails was
                    // constructed.
                    nonVolatileParameters.sourceSelection.sourceDetails[0].defaultPriorityIndex = priorityId;
                }
            }
            {
                // The manual source is read as sbyte so that a negative value survives into the
                // field.
                sbyte manualSource;
                // The manual source read sits in its own block, so its sbyte exists only for this
                // one read. The sourceId and priorityId locals from the block above are already
                // out of scope at this point.
                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.manualsource", out manualSource))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[0].manualPhySourceSelection = manualSource;
                }
            }

            // This flag and the threshold-mode flag below are declared once here and reused for
            // inputs 1 to 3.
            byte enableBackupStrategy;
            // The backup strategy flag is read as a byte and passed on unchanged. Nothing here
            // limits it to 0 or 1, so any value from 0 to 255 that the helper returns is stored.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.backupstrategyenable", out enableBackupStrategy))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[0].backupStrategyEnable = enableBackupStrategy;
            }

            // The customthresholdsignaldetectenable key feeds backupThresholdMode. A search for
            // the field name will not find this key, and a search for the key will not find the
            // field.
            byte enableBackupThreshold;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.customthresholdsignaldetectenable", out enableBackupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[0].backupThresholdMode = enableBackupThreshold;
            }

            // The threshold array is allocated before the four reads, so thresholds whose reads
            // fail stay 0.
            nonVolatileParameters.sourceSelection.sourceDetails[0].backupThreshold = new float[4];
            // This one float local serves all four threshold reads for input 0 and all threshold
            // reads for inputs 1 to 3. Each out call overwrites it before any copy is made.
            float backupThreshold;
            // Threshold slot k takes sources.k.customthresholdsignaldetect. It therefore comes
            // from the same sources.k node as sourceID[k], so slot 1 of each array refers to the
            // same source entry.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.sources.0.customthresholdsignaldetect", out backupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[0].backupThreshold[0] = backupThreshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.sources.1.customthresholdsignaldetect", out backupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[0].backupThreshold[1] = backupThreshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.sources.2.customthresholdsignaldetect", out backupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[0].backupThreshold[2] = backupThreshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.sources.3.customthresholdsignaldetect", out backupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[0].backupThreshold[3] = backupThreshold;
            }
            
            // pilotTone gets one entry per input, added in the same order as sourceDetails, so
            // pilotTone[n] belongs to input n.
            nonVolatileParameters.sourceSelection.pilotTone.Add(new PilotTone());

            // The pilot tone variables declared here are reused by the later input sections.
            uint EnablePilotTone;
            // The pilot tone enable is read as uint, not as a byte like the backup flags. It is
            // stored unchanged, so a model value of 1 is stored as 1.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.pilottone.enable", out EnablePilotTone))
            {
                nonVolatileParameters.sourceSelection.pilotTone[0].pilotToneEnable = EnablePilotTone;
            }

            // The frequency and both thresholds are floats and keep any fraction: a read of 1000.5
            // is stored as 1000.5. The user EQ frequency further down is read as uint instead.
            float pilotToneFreq;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.pilottone.frequency", out pilotToneFreq))
            {
                nonVolatileParameters.sourceSelection.pilotTone[0].pilotToneFreq = pilotToneFreq;
            }

            // The high and low thresholds come from separate keys, highth and lowth, and each is
            // stored as read. The two values are not compared with each other here.
            float pilotToneHighThreshold;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.pilottone.highth", out pilotToneHighThreshold))
            {
                nonVolatileParameters.sourceSelection.pilotTone[0].pilotToneHighThreshold = pilotToneHighThreshold;
            }

            float pilotToneLowThreshold;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.pilottone.lowth", out pilotToneLowThreshold))
            {
                nonVolatileParameters.sourceSelection.pilotTone[0].pilotToneLowThreshold = pilotToneLowThreshold;
            }

            // The GPO enable is the last of five pilot tone reads for input 0. Inputs 1 to 3
            // repeat the same five reads, with only the input number changed in the key and in the
            // pilotTone index.
            uint pilotToneGPOEnable;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.0.sourceselector.pilottone.gpoenable", out pilotToneGPOEnable))
            {
                nonVolatileParameters.sourceSelection.pilotTone[0].pilotToneGPOEnable = pilotToneGPOEnable;
            }

            //Matrix

            uint preMute;
            // The matrix settings for input 0 are read inside the input 0 section, after its
            // source and pilot settings. The section order only decides which reads run first;
            // each value lands in a fixed slot.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.input.0.mute", out preMute))
            {
                // preMute[0] is written only when the input.0.mute read succeeds. Otherwise it
                // keeps the 0 from new uint[4].
                nonVolatileParameters.matrix.preMute[0] = preMute;
            }

            float preGain;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.input.0.gain", out preGain))
            {
                nonVolatileParameters.matrix.preGain[0] = preGain;
            }

            // This local and the sourceGain local below are declared once and reused by inputs 1
            // to 3. Every read overwrites them, so no value is carried from one node to the next.
            uint sourceMute;
            // Nodes 0.0 and 0.1 take slots 0 and 1 of the flattened node arrays.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.matrixnode.0.0.mute", out sourceMute))
            {
                // For node i.j the slot is i * 2 + j. Here that is 0 * 2 + 0 = 0.
                nonVolatileParameters.matrix.sourceMute[0] = sourceMute;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.matrixnode.0.1.mute", out sourceMute))
            {
                // Node 0.1 gives 0 * 2 + 1 = 1, the second slot belonging to input 0.
                nonVolatileParameters.matrix.sourceMute[1] = sourceMute;
            }

            // The node gains are read after both node mutes, but each value goes into its own
            // array. The read order within this group therefore does not change the result.
            float sourceGain;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.matrixnode.0.0.gain", out sourceGain))
            {
                nonVolatileParameters.matrix.sourceGain[0] = sourceGain;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.matrixnode.0.1.gain", out sourceGain))
            {
                nonVolatileParameters.matrix.sourceGain[1] = sourceGain;
            }

            // Input 1 repeats the input 0 layout. Its sourceDetails entry must be added here,
            // after entry 0, so that it sits at index 1.
            nonVolatileParameters.sourceSelection.sourceDetails.Add(new SourceDetails());
            // Each input allocates its own sourceID array, so the entries never share one. Writing
            // input 1's slot 2 leaves input 0's slot 2 as it was.
            nonVolatileParameters.sourceSelection.sourceDetails[1].sourceID = new int[4];
            {
                // This is a new sourceId, scoped to input 1's block. The input 0 variable of the
                // same name ended with its block, so the names do not clash.
                sbyte sourceId;
                // The slot rule matches input 0's: sources.0.source under inputsource.1 goes to
                // sourceDetails[1].sourceID[0].
                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.sources.0.source", out sourceId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[1].sourceID[0] = sourceId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.sources.1.source", out sourceId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[1].sourceID[1] = sourceId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.sources.2.source", out sourceId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[1].sourceID[2] = sourceId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.sources.3.source", out sourceId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[1].sourceID[3] = sourceId;
                }

                // As for input 0, the priority array is allocated after the source reads and
                // before the priority reads. All four slots therefore exist before the first
                // priority write.
                nonVolatileParameters.sourceSelection.sourceDetails[1].prioritySourceIndex = new uint[4];

                byte priorityId;
                // Priority slot k of input 1 takes priorities.k.sourceindex under inputsource.1. A
                // value of 0 means either that the read failed or that the model holds 0.
                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.priorities.0.sourceindex", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[1].prioritySourceIndex[0] = priorityId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.priorities.1.sourceindex", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[1].prioritySourceIndex[1] = priorityId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.priorities.2.sourceindex", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[1].prioritySourceIndex[2] = priorityId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.priorities.3.sourceindex", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[1].prioritySourceIndex[3] = priorityId;
                }


                // The default priority again reuses priorityId after the four slot reads. Its
                // value goes to the single defaultPriorityIndex field of entry 1.
                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.defaultpriority", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[1].defaultPriorityIndex = priorityId;
                }
            }

            {
                // Each input declares its own manualSource inside a separate block. The sbyte type
                // keeps negative model values negative when they are stored.
                sbyte manualSource;
                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.manualsource", out manualSource))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[1].manualPhySourceSelection = manualSource;
                }
            }

            // The backup flag locals were declared in the input 0 section, so input 1 only assigns
            // them. The out call replaces input 0's value before anything is copied into
            // sourceDetails[1].
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.backupstrategyenable", out enableBackupStrategy))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[1].backupStrategyEnable = enableBackupStrategy;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.customthresholdsignaldetectenable", out enableBackupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[1].backupThresholdMode = enableBackupThreshold;
            }

            // Input 1 gets its own four-slot threshold array, allocated before its first threshold
            // write. Index k follows sources.k, as it does for input 0.
            nonVolatileParameters.sourceSelection.sourceDetails[1].backupThreshold = new float[4];
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.sources.0.customthresholdsignaldetect", out backupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[1].backupThreshold[0] = backupThreshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.sources.1.customthresholdsignaldetect", out backupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[1].backupThreshold[1] = backupThreshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.sources.2.customthresholdsignaldetect", out backupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[1].backupThreshold[2] = backupThreshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.sources.3.customthresholdsignaldetect", out backupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[1].backupThreshold[3] = backupThreshold;
            }
            
            // The pilot tone entry for input 1 becomes index 1 only because the entry for input 0
            // was added first.
            nonVolatileParameters.sourceSelection.pilotTone.Add(new PilotTone());

            // The pilot tone locals from input 0 are reused here. Because every out call assigns
            // them and a copy happens only on success, no input 0 value can reach pilotTone[1].
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.pilottone.enable", out EnablePilotTone))
            {
                nonVolatileParameters.sourceSelection.pilotTone[1].pilotToneEnable = EnablePilotTone;
            }

            // Input 1's pilot frequency is a float and goes into pilotTone[1] only. It does not
            // affect the pilotToneFreq already stored for input 0.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.pilottone.frequency", out pilotToneFreq))
            {
                nonVolatileParameters.sourceSelection.pilotTone[1].pilotToneFreq = pilotToneFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.pilottone.highth", out pilotToneHighThreshold))
            {
                nonVolatileParameters.sourceSelection.pilotTone[1].pilotToneHighThreshold = pilotToneHighThreshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.pilottone.lowth", out pilotToneLowThreshold))
            {
                nonVolatileParameters.sourceSelection.pilotTone[1].pilotToneLowThreshold = pilotToneLowThreshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.1.sourceselector.pilottone.gpoenable", out pilotToneGPOEnable))
            {
                nonVolatileParameters.sourceSelection.pilotTone[1].pilotToneGPOEnable = pilotToneGPOEnable;
            }

            //Matrix

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.input.1.mute", out preMute))
            {
                // In preMute the slot is the input number itself, with no doubling as in the node
                // arrays. Input 1 therefore uses slot 1.
                nonVolatileParameters.matrix.preMute[1] = preMute;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.input.1.gain", out preGain))
            {
                // preGain[1] keeps 0.0f when input 1's gain read fails, even if input 0's gain
                // read succeeded.
                nonVolatileParameters.matrix.preGain[1] = preGain;
            }

            // Nodes 1.0 and 1.1 take slots 2 and 3, that is 1 * 2 + 0 and 1 * 2 + 1.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.matrixnode.1.0.mute", out sourceMute))
            {
                nonVolatileParameters.matrix.sourceMute[2] = sourceMute;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.matrixnode.1.1.mute", out sourceMute))
            {
                nonVolatileParameters.matrix.sourceMute[3] = sourceMute;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.matrixnode.1.0.gain", out sourceGain))
            {
                nonVolatileParameters.matrix.sourceGain[2] = sourceGain;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.matrixnode.1.1.gain", out sourceGain))
            {
                nonVolatileParameters.matrix.sourceGain[3] = sourceGain;
            }

            // Input 2 follows the same pattern, at list index 2.
            nonVolatileParameters.sourceSelection.sourceDetails.Add(new SourceDetails());
            // Input 2 allocates its own four-slot source id array before the first write to it.
            // This follows the same steps as inputs 0 and 1.
            nonVolatileParameters.sourceSelection.sourceDetails[2].sourceID = new int[4];
            {
                sbyte sourceId;
                // Key sources.0.source under inputsource.2 goes to sourceDetails[2].sourceID[0].
                // The list index 2 exists only because three Add calls have run by now.
                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.sources.0.source", out sourceId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[2].sourceID[0] = sourceId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.sources.1.source", out sourceId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[2].sourceID[1] = sourceId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.sources.2.source", out sourceId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[2].sourceID[2] = sourceId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.sources.3.source", out sourceId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[2].sourceID[3] = sourceId;
                }
                
                // Input 2's priority array is allocated after its source reads, as in the earlier
                // inputs, so the four priority writes below all have a slot.
                nonVolatileParameters.sourceSelection.sourceDetails[2].prioritySourceIndex = new uint[4];

                byte priorityId;
                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.priorities.0.sourceindex", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[2].prioritySourceIndex[0] = priorityId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.priorities.1.sourceindex", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[2].prioritySourceIndex[1] = priorityId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.priorities.2.sourceindex", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[2].prioritySourceIndex[2] = priorityId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.priorities.3.sourceindex", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[2].prioritySourceIndex[3] = priorityId;
                }


                // The default priority for input 2 is taken as a byte and widened into
                // defaultPriorityIndex of entry 2.
                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.defaultpriority", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[2].defaultPriorityIndex = priorityId;
                }
            }
            {
                // This is a block-scoped sbyte, one per input, so negative manual source values
                // keep their sign.
                sbyte manualSource;
                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.manualsource", out manualSource))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[2].manualPhySourceSelection = manualSource;
                }
            }

            // The reused byte local takes input 2's backup strategy value. That value is copied
            // into sourceDetails[2] only when this read succeeds.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.backupstrategyenable", out enableBackupStrategy))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[2].backupStrategyEnable = enableBackupStrategy;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.customthresholdsignaldetectenable", out enableBackupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[2].backupThresholdMode = enableBackupThreshold;
            }

            // Input 2's threshold array is allocated before its four reads. Any threshold whose
            // read fails stays 0.0f.
            nonVolatileParameters.sourceSelection.sourceDetails[2].backupThreshold = new float[4];
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.sources.0.customthresholdsignaldetect", out backupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[2].backupThreshold[0] = backupThreshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.sources.1.customthresholdsignaldetect", out backupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[2].backupThreshold[1] = backupThreshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.sources.2.customthresholdsignaldetect", out backupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[2].backupThreshold[2] = backupThreshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.sources.3.customthresholdsignaldetect", out backupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[2].backupThreshold[3] = backupThreshold;
            }
            
            // This is the third pilotTone Add, so the new entry is index 2. The five reads that
            // follow address it as pilotTone[2].
            nonVolatileParameters.sourceSelection.pilotTone.Add(new PilotTone());

            // The enable for input 2 goes through the shared uint local and is copied into
            // pilotTone[2] only when the read succeeds.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.pilottone.enable", out EnablePilotTone))
            {
                nonVolatileParameters.sourceSelection.pilotTone[2].pilotToneEnable = EnablePilotTone;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.pilottone.frequency", out pilotToneFreq))
            {
                nonVolatileParameters.sourceSelection.pilotTone[2].pilotToneFreq = pilotToneFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.pilottone.highth", out pilotToneHighThreshold))
            {
                nonVolatileParameters.sourceSelection.pilotTone[2].pilotToneHighThreshold = pilotToneHighThreshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.pilottone.lowth", out pilotToneLowThreshold))
            {
                nonVolatileParameters.sourceSelection.pilotTone[2].pilotToneLowThreshold = pilotToneLowThreshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.2.sourceselector.pilottone.gpoenable", out pilotToneGPOEnable))
            {
                nonVolatileParameters.sourceSelection.pilotTone[2].pilotToneGPOEnable = pilotToneGPOEnable;
            }

            //Matrix

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.input.2.mute", out preMute))
            {
                // preMute[2] is input 2's slot. The same index is used for preGain[2] just below.
                nonVolatileParameters.matrix.preMute[2] = preMute;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.input.2.gain", out preGain))
            {
                nonVolatileParameters.matrix.preGain[2] = preGain;
            }

            // Nodes 2.0 and 2.1 take slots 4 and 5.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.matrixnode.2.0.mute", out sourceMute))
            {
                nonVolatileParameters.matrix.sourceMute[4] = sourceMute;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.matrixnode.2.1.mute", out sourceMute))
            {
                nonVolatileParameters.matrix.sourceMute[5] = sourceMute;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.matrixnode.2.0.gain", out sourceGain))
            {
                nonVolatileParameters.matrix.sourceGain[4] = sourceGain;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.matrixnode.2.1.gain", out sourceGain))
            {
                // Node 2.1 gives 2 * 2 + 1 = 5, the same slot already used for that node's mute.
                nonVolatileParameters.matrix.sourceGain[5] = sourceGain;
            }

            // Input 3 is the last source section, at list index 3. A fifth input would also need
            // larger matrix arrays.
            nonVolatileParameters.sourceSelection.sourceDetails.Add(new SourceDetails());
            // Input 3 allocates its own source id array, the fourth and last in sourceDetails.
            nonVolatileParameters.sourceSelection.sourceDetails[3].sourceID = new int[4];
            {
                sbyte sourceId;
                // Key sources.0.source under inputsource.3 goes to sourceDetails[3].sourceID[0],
                // the last entry of the list.
                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.sources.0.source", out sourceId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[3].sourceID[0] = sourceId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.sources.1.source", out sourceId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[3].sourceID[1] = sourceId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.sources.2.source", out sourceId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[3].sourceID[2] = sourceId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.sources.3.source", out sourceId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[3].sourceID[3] = sourceId;
                }
                
                // The priority array for input 3 is created here, before the four priority writes
                // that use it.
                nonVolatileParameters.sourceSelection.sourceDetails[3].prioritySourceIndex = new uint[4];

                byte priorityId;
                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.priorities.0.sourceindex", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[3].prioritySourceIndex[0] = priorityId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.priorities.1.sourceindex", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[3].prioritySourceIndex[1] = priorityId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.priorities.2.sourceindex", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[3].prioritySourceIndex[2] = priorityId;
                }

                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.priorities.3.sourceindex", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[3].prioritySourceIndex[3] = priorityId;
                }


                // Input 3's default priority reuses the block's priorityId after the four slot
                // reads. The byte value is widened when it is stored.
                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.defaultpriority", out priorityId))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[3].defaultPriorityIndex = priorityId;
                }
            }
            {
                // The last of the four block-scoped manual source reads. Each read uses sbyte to
                // keep the sign.
                sbyte manualSource;
                if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.manualsource", out manualSource))
                {
                    nonVolatileParameters.sourceSelection.sourceDetails[3].manualPhySourceSelection = manualSource;
                }
            }

            // The byte locals from input 0 carry input 3's backup values here. A value is copied
            // only on a successful read.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.backupstrategyenable", out enableBackupStrategy))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[3].backupStrategyEnable = enableBackupStrategy;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.customthresholdsignaldetectenable", out enableBackupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[3].backupThresholdMode = enableBackupThreshold;
            }

            // Input 3's four threshold slots start at zero. Slot k is set from
            // sources.k.customthresholdsignaldetect.
            nonVolatileParameters.sourceSelection.sourceDetails[3].backupThreshold = new float[4];
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.sources.0.customthresholdsignaldetect", out backupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[3].backupThreshold[0] = backupThreshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.sources.1.customthresholdsignaldetect", out backupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[3].backupThreshold[1] = backupThreshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.sources.2.customthresholdsignaldetect", out backupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[3].backupThreshold[2] = backupThreshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.sources.3.customthresholdsignaldetect", out backupThreshold))
            {
                nonVolatileParameters.sourceSelection.sourceDetails[3].backupThreshold[3] = backupThreshold;
            }
            
            // The fourth pilotTone Add makes index 3, matching sourceDetails[3]. After this, both
            // per-input lists hold exactly four entries.
            nonVolatileParameters.sourceSelection.pilotTone.Add(new PilotTone());

            // The enable for input 3 is the first of the last five pilot tone reads for inputs.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.pilottone.enable", out EnablePilotTone))
            {
                nonVolatileParameters.sourceSelection.pilotTone[3].pilotToneEnable = EnablePilotTone;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.pilottone.frequency", out pilotToneFreq))
            {
                nonVolatileParameters.sourceSelection.pilotTone[3].pilotToneFreq = pilotToneFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.pilottone.highth", out pilotToneHighThreshold))
            {
                nonVolatileParameters.sourceSelection.pilotTone[3].pilotToneHighThreshold = pilotToneHighThreshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.pilottone.lowth", out pilotToneLowThreshold))
            {
                nonVolatileParameters.sourceSelection.pilotTone[3].pilotToneLowThreshold = pilotToneLowThreshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.3.sourceselector.pilottone.gpoenable", out pilotToneGPOEnable))
            {
                nonVolatileParameters.sourceSelection.pilotTone[3].pilotToneGPOEnable = pilotToneGPOEnable;
            }


            //Matrix

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.input.3.mute", out preMute))
            {
                // The last input mute slot. All four preMute slots have now had one read attempt
                // each.
                nonVolatileParameters.matrix.preMute[3] = preMute;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.input.3.gain", out preGain))
            {
                nonVolatileParameters.matrix.preGain[3] = preGain;
            }

            // Nodes 3.0 and 3.1 fill the last two slots, 6 and 7, of the eight allocated above.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.matrixnode.3.0.mute", out sourceMute))
            {
                // Node 3.0 gives 3 * 2 + 0 = 6.
                nonVolatileParameters.matrix.sourceMute[6] = sourceMute;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.matrixnode.3.1.mute", out sourceMute))
            {
                // Node 3.1 gives 3 * 2 + 1 = 7, the highest valid index of the eight-slot array.
                nonVolatileParameters.matrix.sourceMute[7] = sourceMute;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.matrixnode.3.0.gain", out sourceGain))
            {
                nonVolatileParameters.matrix.sourceGain[6] = sourceGain;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputmatrix.matrixnode.3.1.gain", out sourceGain))
            {
                // After this write, all eight node gain slots and all four input gain slots have
                // had one read attempt each. None of them is read twice.
                nonVolatileParameters.matrix.sourceGain[7] = sourceGain;
            }

            // These three blocks are created together, before any line, way or zone section. Each
            // later section appends to their lists.
            nonVolatileParameters.userBlock = new UserBlock();
            nonVolatileParameters.waysBlock = new WaysBlock();
            nonVolatileParameters.zoneBlock = new ZoneBlock();

            // In each block, entry 0 belongs to line or way 0 and entry 1 to line or way 1, added
            // in that order further down.
            nonVolatileParameters.userBlock.userCommonSettings.Add(new UserCommonSettings());
            // Gain is reused later to carry the dynamic EQ gain of each way. By then it holds that
            // read, not the line gain.
            float Gain;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.gain.gain", out Gain))
            {
                nonVolatileParameters.userBlock.userCommonSettings[0].gain = Gain;
            }

            // Delay and shading are floats stored as read. No units are converted here, so a model
            // value of 2.5 is stored as 2.5.
            float Delay;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.delay.delay", out Delay))
            {
                nonVolatileParameters.userBlock.userCommonSettings[0].delay = Delay;
            }

            // Shading is a separate key from gain. A failed shading read leaves only the shading
            // field untouched, not the gain already set.
            float Shading;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.shading.shading", out Shading))
            {
                nonVolatileParameters.userBlock.userCommonSettings[0].shading = Shading;
            }

            // Polarity is read as uint, like the matrix mutes, and is stored unchanged.
            uint Polarity;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.polarity.polarity", out Polarity))
            {
                nonVolatileParameters.userBlock.userCommonSettings[0].polarity = Polarity;
            }

            // The line mute is also uint. A stored 0 can mean either that the read failed or that
            // the model value was 0.
            uint Mute;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.mute.mute", out Mute))
            {
                nonVolatileParameters.userBlock.userCommonSettings[0].mute = Mute;
            }

            // User EQ for a line holds four biquads. Biquad i is read from filter i of layer 0;
            // only layer 0 is read.
            nonVolatileParameters.userBlock.userEq.Add(new UserEq());
            // Each biquad is added right before its reads, so biquad[k] exists when it is indexed.
            nonVolatileParameters.userBlock.userEq[0].biquad.Add(new Biquad());


            // The EQ variables declared here are shared by the user, way and zone-less EQ reads
            // below. Each read overwrites them.
            int EqEnable;
            // For each biquad, enable and type are int, q, slope and gain are float, and the
            // frequency is uint. The way EQ reads below use the same types through the same
            // locals.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.0.enable", out EqEnable))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[0].enable = EqEnable;
            }

            // The filter type is an int stored unchanged. No mapping between type codes happens
            // here.
            int EqType;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.0.type", out EqType))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[0].type = EqType;
            }

            // The Q read is a float and is copied into q as read.
            float EqQ;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.0.q", out EqQ))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[0].q = EqQ;
            }

            // Slope in the user EQ is a float, whereas the crossover slope further down is read as
            // uint.
            float EqSlope;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.0.slope", out EqSlope))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[0].slope = EqSlope;
            }

            // The filter frequency is read as uint into fc. Any fractional part of the model value
            // is not carried here.
            uint EqFreq;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.0.frequency", out EqFreq))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[0].fc = EqFreq;
            }

            // The gain of each user biquad is a float. This local is reused by every later biquad
            // gain read, in user and way EQ alike.
            float EqGain;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.0.gain", out EqGain))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[0].gain = EqGain;
            }

            // The second biquad, index 1, is filled from filters.1. Its Add comes before its six
            // reads for the same reason as the first.
            nonVolatileParameters.userBlock.userEq[0].biquad.Add(new Biquad());

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.1.enable", out EqEnable))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[1].enable = EqEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.1.type", out EqType))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[1].type = EqType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.1.q", out EqQ))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[1].q = EqQ;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.1.slope", out EqSlope))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[1].slope = EqSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.1.frequency", out EqFreq))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[1].fc = EqFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.1.gain", out EqGain))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[1].gain = EqGain;
            }

            // The third biquad is index 2 and takes the filters.2 keys.
            nonVolatileParameters.userBlock.userEq[0].biquad.Add(new Biquad());

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.2.enable", out EqEnable))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[2].enable = EqEnable;
            }
            // The type of filter 2 is read right after its enable. The blank lines around it do
            // not change the order of the reads.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.2.type", out EqType))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[2].type = EqType;
            }


            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.2.q", out EqQ))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[2].q = EqQ;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.2.slope", out EqSlope))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[2].slope = EqSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.2.frequency", out EqFreq))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[2].fc = EqFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.2.gain", out EqGain))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[2].gain = EqGain;
            }

            nonVolatileParameters.userBlock.userEq[0].biquad.Add(new Biquad());
            // The enable for filters.3 goes to biquad[3], which exists only because of the Add
            // just before this read.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.3.enable", out EqEnable))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[3].enable = EqEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.3.type", out EqType))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[3].type = EqType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.3.q", out EqQ))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[3].q = EqQ;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.3.slope", out EqSlope))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[3].slope = EqSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.3.frequency", out EqFreq))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[3].fc = EqFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.usereq.layers.0.filters.3.gain", out EqGain))
            {
                nonVolatileParameters.userBlock.userEq[0].biquad[3].gain = EqGain;
            }


            // Speaker settings are added per way, inside the line 0 and line 1 flow. Index 0 is
            // added here and index 1 later.
            nonVolatileParameters.speakerLayout.speakerSettings.Add(new SpeakerSettings());
            // Description, brand, family, model, application and note are strings. A failed read
            // leaves the field as constructed, and a successful read that returns null stores
            // null.
            string GetsystemEqDescription;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.speaker.0.speakerdescription", out GetsystemEqDescription))
            {
                nonVolatileParameters.speakerLayout.speakerSettings[0].speakerDescription = GetsystemEqDescription;
            }

            // The brand name key is brandname under internalrouting.speaker.0, a key tree separate
            // from the inputprocess keys used above.
            string GetSytemEqBrand;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.speaker.0.brandname", out GetSytemEqBrand))
            {
                nonVolatileParameters.speakerLayout.speakerSettings[0].brandName = GetSytemEqBrand;
            }

            string GetSytemEqFamily;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.speaker.0.familyname", out GetSytemEqFamily))
            {
                nonVolatileParameters.speakerLayout.speakerSettings[0].familyName = GetSytemEqFamily;
            }

            // The model name is copied only when its read succeeds. The other speaker strings do
            // not depend on it.
            string GetSystemEqModel;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.speaker.0.modelname", out GetSystemEqModel))
            {
                nonVolatileParameters.speakerLayout.speakerSettings[0].modelName = GetSystemEqModel;
            }

            string GetSystemeqAppliName;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.speaker.0.applicationname", out GetSystemeqAppliName))
            {
                nonVolatileParameters.speakerLayout.speakerSettings[0].applicationName = GetSystemeqAppliName;
            }

            string GetSystemEqSpeaNote;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.speaker.0.speakernote", out GetSystemEqSpeaNote))
            {
                nonVolatileParameters.speakerLayout.speakerSettings[0].speakerNote = GetSystemEqSpeaNote;
            }

            // The speaker type is read as an int and stored unchanged in speakerType.
            int GetSytemeqSpeakertype_;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.speaker.0.speakertype", out GetSytemeqSpeakertype_))
            {
                nonVolatileParameters.speakerLayout.speakerSettings[0].speakerType = GetSytemeqSpeakertype_;
            }

            int GetSystemeq_SysId;
            // presetType is filled from the key presettype; the local variable's name differs from
            // what it holds.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.speaker.0.presettype", out GetSystemeq_SysId))
            {
                nonVolatileParameters.speakerLayout.speakerSettings[0].presetType = GetSystemeq_SysId;
            }

            // isHiZActive is read as uint, not bool, so the flag is stored as a number.
            uint GetSystemEq_isHizon;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.speaker.0.ishizactive", out GetSystemEq_isHizon))
            {
                nonVolatileParameters.speakerLayout.speakerSettings[0].isHiZActive = GetSystemEq_isHizon;
            }

            // Way 0's settings are added before way 1's, so waysCommonSettings[0] is way 0.
            nonVolatileParameters.waysBlock.waysCommonSettings.Add(new WaysCommonSettings());

            // Way 0's common settings come from flexa.ways.0. That key tree is separate from
            // inputprocess.lines.0, which fed the user settings.
            float WaysGain;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.gain.gain", out WaysGain))
            {
                nonVolatileParameters.waysBlock.waysCommonSettings[0].gain = WaysGain;
            }

            // The way delay is a float stored as read, separate from the line delay in
            // userCommonSettings[0].
            float WaysDelay;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.delay.delay", out WaysDelay))
            {
                nonVolatileParameters.waysBlock.waysCommonSettings[0].delay = WaysDelay;
            }

            // Way polarity and mute are uint values, the same as the line polarity and mute.
            uint WaysPolarity;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.polarity.polarity", out WaysPolarity))
            {
                nonVolatileParameters.waysBlock.waysCommonSettings[0].polarity = WaysPolarity;
            }

            uint WaysMute;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.mute.mute", out WaysMute))
            {
                nonVolatileParameters.waysBlock.waysCommonSettings[0].mute = WaysMute;
            }

            // The way name is a string. It keeps its constructed value when the read fails.
            string WaysName;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.name", out WaysName))
            {
                nonVolatileParameters.waysBlock.waysCommonSettings[0].name = WaysName;
            }

            // Way EQ splits one filter bank into two lists. xover[0] takes filter 1 and xover[1]
            // takes filter 18. biquad[0] to biquad[4] take filters 2 to 6, so the biquad index is
            // the filter number minus 2.
            nonVolatileParameters.waysBlock.waysEq.Add(new WaysEq());
            // xover[0] has to be added before the first crossover write, which follows at once.
            nonVolatileParameters.waysBlock.waysEq[0].xover.Add(new XOver());

            // The crossover enable reuses the int EqEnable of the user EQ.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.1.enable", out EqEnable))
            {
                nonVolatileParameters.waysBlock.waysEq[0].xover[0].enable = EqEnable;
            }

            // Crossover alignment, slope and frequency are all read as uint. A crossover slope is
            // therefore a whole number, while a biquad slope is a float.
            uint XOverAlignment;
            // The crossover alignment is stored in the type field of XOver.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.1.alignment", out XOverAlignment))
            {
                nonVolatileParameters.waysBlock.waysEq[0].xover[0].type = XOverAlignment;
            }

            // The crossover slope has its own uint local, so it does not share EqSlope, which is a
            // float.
            uint XOverSlope;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.1.slope", out XOverSlope))
            {
                nonVolatileParameters.waysBlock.waysEq[0].xover[0].slope = XOverSlope;
            }

            // The crossover frequency is a uint, like the biquad frequency, and goes into the fc
            // field of XOver.
            uint XOverFreq;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.1.frequency", out XOverFreq))
            {
                nonVolatileParameters.waysBlock.waysEq[0].xover[0].fc = XOverFreq;
            }

            // The second XOver is appended only after xover[0] has been filled, which gives it
            // index 1.
            nonVolatileParameters.waysBlock.waysEq[0].xover.Add(new XOver());

            // Filter 18 is read as the second crossover; filters 7 to 17 are not read.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.18.enable", out EqEnable))
            {
                nonVolatileParameters.waysBlock.waysEq[0].xover[1].enable = EqEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.18.alignment", out XOverAlignment))
            {
                nonVolatileParameters.waysBlock.waysEq[0].xover[1].type = XOverAlignment;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.18.slope", out XOverSlope))
            {
                nonVolatileParameters.waysBlock.waysEq[0].xover[1].slope = XOverSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.18.frequency", out XOverFreq))
            {
                nonVolatileParameters.waysBlock.waysEq[0].xover[1].fc = XOverFreq;
            }

            // The biquad list for way 0 starts at filter 2, because filter 1 is the crossover
            // above.
            nonVolatileParameters.waysBlock.waysEq[0].biquad.Add(new Biquad());
            // Filter 2 maps to biquad[0]: 2 - 2 = 0.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.2.enable", out EqEnable))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[0].enable = EqEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.2.type", out EqType))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[0].type = EqType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.2.q", out EqQ))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[0].q = EqQ;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.2.slope", out EqSlope))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[0].slope = EqSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.2.frequency", out EqFreq))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[0].fc = EqFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.2.gain", out EqGain))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[0].gain = EqGain;
            }

            // Filter 3 maps to biquad[1]: 3 - 2 = 1.
            nonVolatileParameters.waysBlock.waysEq[0].biquad.Add(new Biquad());
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.3.enable", out EqEnable))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[1].enable = EqEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.3.type", out EqType))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[1].type = EqType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.3.q", out EqQ))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[1].q = EqQ;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.3.slope", out EqSlope))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[1].slope = EqSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.3.frequency", out EqFreq))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[1].fc = EqFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.3.gain", out EqGain))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[1].gain = EqGain;
            }

            // Filter 4 maps to biquad[2]: 4 - 2 = 2.
            nonVolatileParameters.waysBlock.waysEq[0].biquad.Add(new Biquad());
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.4.enable", out EqEnable))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[2].enable = EqEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.4.type", out EqType))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[2].type = EqType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.4.q", out EqQ))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[2].q = EqQ;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.4.slope", out EqSlope))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[2].slope = EqSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.4.frequency", out EqFreq))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[2].fc = EqFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.4.gain", out EqGain))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[2].gain = EqGain;
            }

            // Filter 5 maps to biquad[3]: 5 - 2 = 3.
            nonVolatileParameters.waysBlock.waysEq[0].biquad.Add(new Biquad());
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.5.enable", out EqEnable))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[3].enable = EqEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.5.type", out EqType))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[3].type = EqType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.5.q", out EqQ))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[3].q = EqQ;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.5.slope", out EqSlope))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[3].slope = EqSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.5.frequency", out EqFreq))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[3].fc = EqFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.5.gain", out EqGain))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[3].gain = EqGain;
            }

            // Filter 6 maps to biquad[4], the fifth and last way 0 biquad.
            nonVolatileParameters.waysBlock.waysEq[0].biquad.Add(new Biquad());
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.6.enable", out EqEnable))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[4].enable = EqEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.6.type", out EqType))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[4].type = EqType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.6.q", out EqQ))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[4].q = EqQ;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.6.slope", out EqSlope))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[4].slope = EqSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.6.frequency", out EqFreq))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[4].fc = EqFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.eq.layers.0.filters.6.gain", out EqGain))
            {
                nonVolatileParameters.waysBlock.waysEq[0].biquad[4].gain = EqGain;
            }


            // Each way has one Limiter with three channel limiters in fixed order: 0 peak, 1
            // voltage, 2 clip. The order of the Add calls sets those indexes.
            nonVolatileParameters.waysBlock.limiter.Add(new Limiter());
            // Way 0's Limiter entry is added first and then its first channel limiter, so
            // channelLimiters[0] exists before the peak reads.
            nonVolatileParameters.waysBlock.limiter[0].channelLimiters.Add(new ChannelLimiters());

            // Each limiter's enable is read as int, and its threshold, attack and release as
            // float. The same types apply to the peak, voltage and clip limiters.
            int Peak_Enable;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.peaklimiter.enable", out Peak_Enable))
            {
                nonVolatileParameters.waysBlock.limiter[0].channelLimiters[0].enable = Peak_Enable;
            }

            // The peak threshold is stored as read. The code does not compare it with the voltage
            // or clip thresholds.
            float Peak_Threshold;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.peaklimiter.threshold", out Peak_Threshold))
            {
                nonVolatileParameters.waysBlock.limiter[0].channelLimiters[0].threshold = Peak_Threshold;
            }

            // Attack and release go into fields named attack_time and release_time, with
            // underscores, unlike the attackTime and releaseTime of the dynamic EQ.
            float Peak_AttackTime;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.peaklimiter.attacktime", out Peak_AttackTime))
            {
                nonVolatileParameters.waysBlock.limiter[0].channelLimiters[0].attack_time = Peak_AttackTime;
            }

            float Peak_ReleaseTime;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.peaklimiter.releasetime", out Peak_ReleaseTime))
            {
                nonVolatileParameters.waysBlock.limiter[0].channelLimiters[0].release_time = Peak_ReleaseTime;
            }

            // The voltage limiter is held in the variables named Rms. It must be added second so
            // that it lands at index 1.
            nonVolatileParameters.waysBlock.limiter[0].channelLimiters.Add(new ChannelLimiters());
            // The voltage limiter's enable is read into an int local and lands at
            // channelLimiters[1].
            int Rms_enable;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.voltagelimiter.enable", out Rms_enable))
            {
                nonVolatileParameters.waysBlock.limiter[0].channelLimiters[1].enable = Rms_enable;
            }

            float Rms_threshold;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.voltagelimiter.threshold", out Rms_threshold))
            {
                nonVolatileParameters.waysBlock.limiter[0].channelLimiters[1].threshold = Rms_threshold;
            }

            float Rms_AttackTime;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.voltagelimiter.attacktime", out Rms_AttackTime))
            {
                nonVolatileParameters.waysBlock.limiter[0].channelLimiters[1].attack_time = Rms_AttackTime;
            }

            float Rms_ReleaseTime;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.voltagelimiter.releasetime", out Rms_ReleaseTime))
            {
                nonVolatileParameters.waysBlock.limiter[0].channelLimiters[1].release_time = Rms_ReleaseTime;
            }

            // The clip limiter is added third, at index 2.
            nonVolatileParameters.waysBlock.limiter[0].channelLimiters.Add(new ChannelLimiters());
            // The clip limiter reads go to channelLimiters[2]. They follow the peak and voltage
            // reads with the same four fields.
            int Clip_Enable;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.cliplimiter.enable", out Clip_Enable))
            {
                nonVolatileParameters.waysBlock.limiter[0].channelLimiters[2].enable = Clip_Enable;
            }

            float Clip_Threshold;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.cliplimiter.threshold", out Clip_Threshold))
            {
                nonVolatileParameters.waysBlock.limiter[0].channelLimiters[2].threshold = Clip_Threshold;
            }

            float Clip_AttackTime;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.cliplimiter.attacktime", out Clip_AttackTime))
            {
                nonVolatileParameters.waysBlock.limiter[0].channelLimiters[2].attack_time = Clip_AttackTime;
            }

            float Clip_ReleaseTime;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.cliplimiter.releasetime", out Clip_ReleaseTime))
            {
                nonVolatileParameters.waysBlock.limiter[0].channelLimiters[2].release_time = Clip_ReleaseTime;
            }

            // Dynamic EQ has three bands per way, from filters 0 to 2 of layer 0. These keys use
            // capitalised field names such as Enable and Gain, unlike the lower-case EQ keys.
            nonVolatileParameters.waysBlock.dynamicEq.Add(new DynamicEq());
            // The first band must be added before its reads. Bands 1 and 2 are added the same way
            // further down.
            nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi.Add(new DynamicEqApi());

            // The band enable is uint here, whereas the biquad enable is int.
            uint Enable;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.0.Enable", out Enable))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[0].enable = Enable;
            }

            // The band's Type key goes into filterType as an int.
            int FilterType;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.0.Type", out FilterType))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[0].filterType = FilterType;
            }

            // The band frequency is a float, unlike the uint biquad frequency, so fractional
            // values are kept in fc.
            float FilterFreq;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.0.Frequency", out FilterFreq))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[0].fc = FilterFreq;
            }

            // This local holds the band's q value and is reused for bands 1 and 2 of both ways.
            float Q;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.0.Q", out Q))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[0].q = Q;
            }

            // The band gain is stored as minGainDb and read into the shared Gain variable, which
            // overwrites the line 0 gain already copied out above.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.0.Gain", out Gain))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[0].minGainDb = Gain;
            }

            // The band slope is a float and has its own local, separate from EqSlope.
            float Slope;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.0.Slope", out Slope))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[0].slope = Slope;
            }

            // The ratio is a float stored unchanged.
            float Ratio;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.0.Ratio", out Ratio))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[0].ratio = Ratio;
            }

            // Behavior is stored in limiterType.
            int LimiterType;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.0.Behavior", out LimiterType))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[0].limiterType = LimiterType;
            }

            // The band threshold is separate from the limiter thresholds read above and uses a
            // different local.
            float Threshold;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.0.Threshold", out Threshold))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[0].threshold = Threshold;
            }

            // The band attack and release times are floats, stored in attackTime and releaseTime.
            float AttackTime;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.0.AttackTime", out AttackTime))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[0].attackTime = AttackTime;
            }

            // The release time of band 0. The same local is reused for bands 1 and 2.
            float ReleaseTime;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.0.ReleaseTime", out ReleaseTime))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[0].releaseTime = ReleaseTime;
            }

            // InsertPoint maps to position and Order maps to subPosition.
            int InsertPoint;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.0.InsertPoint", out InsertPoint))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[0].position = InsertPoint;
            }

            uint Order;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.0.Order", out Order))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[0].subPosition = Order;
            }

            // Band 1 is appended after band 0's last read, so it is index 1 and takes the
            // filters.1 keys.
            nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi.Add(new DynamicEqApi());
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.1.Enable", out Enable))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[1].enable = Enable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.1.Type", out FilterType))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[1].filterType = FilterType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.1.Frequency", out FilterFreq))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[1].fc = FilterFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.1.Q", out Q))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[1].q = Q;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.1.Gain", out Gain))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[1].minGainDb = Gain;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.1.Slope", out Slope))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[1].slope = Slope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.1.Ratio", out Ratio))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[1].ratio = Ratio;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.1.Behavior", out LimiterType))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[1].limiterType = LimiterType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.1.Threshold", out Threshold))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[1].threshold = Threshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.1.AttackTime", out AttackTime))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[1].attackTime = AttackTime;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.1.ReleaseTime", out ReleaseTime))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[1].releaseTime = ReleaseTime;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.1.InsertPoint", out InsertPoint))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[1].position = InsertPoint;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.1.Order", out Order))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[1].subPosition = Order;
            }

            // Band 2 is the third and last band of way 0 and takes the filters.2 keys.
            nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi.Add(new DynamicEqApi());
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.2.Enable", out Enable))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[2].enable = Enable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.2.Type", out FilterType))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[2].filterType = FilterType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.2.Frequency", out FilterFreq))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[2].fc = FilterFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.2.Q", out Q))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[2].q = Q;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.2.Gain", out Gain))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[2].minGainDb = Gain;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.2.Slope", out Slope))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[2].slope = Slope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.2.Ratio", out Ratio))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[2].ratio = Ratio;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.2.Behavior", out LimiterType))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[2].limiterType = LimiterType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.2.Threshold", out Threshold))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[2].threshold = Threshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.2.AttackTime", out AttackTime))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[2].attackTime = AttackTime;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.2.ReleaseTime", out ReleaseTime))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[2].releaseTime = ReleaseTime;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.2.InsertPoint", out InsertPoint))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[2].position = InsertPoint;
            }


            // The Order key for band 2 goes to subPosition as a uint. It is the last dynamic EQ
            // read for way 0.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.dynamiceq.layers.0.filters.2.Order", out Order))
            {
                nonVolatileParameters.waysBlock.dynamicEq[0].dynamicEqApi[2].subPosition = Order;
            }

            // Each way gets one pilot-tone entry. The generator and load monitor objects are
            // created before their reads, so they are never null even when every read fails.
            nonVolatileParameters.waysBlock.pilotTone.Add(new PilotToneWays());

            // The generator object is assigned before any of its fields. A write to
            // toneGenerator.enable before this line would dereference a field that has not been
            // set here.
            nonVolatileParameters.waysBlock.pilotTone[0].toneGenerator = new SineParams();
            // The generator enable is a byte, like the input backup flags, and is stored
            // unchanged.
            byte enableToneGen;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.pilottonegenerator.enable", out enableToneGen))
            {
                nonVolatileParameters.waysBlock.pilotTone[0].toneGenerator.enable = enableToneGen;
            }

            // The generator frequency is a float. It is separate from the load monitor frequency
            // read below.
            float FreqTone;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.pilottonegenerator.frequency", out FreqTone))
            {
                nonVolatileParameters.waysBlock.pilotTone[0].toneGenerator.frequency = FreqTone;
            }

            // The amplitude is a float, copied as read into toneGenerator.amplitude.
            float ampitude;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.pilottonegenerator.amplitude", out ampitude))
            {
                nonVolatileParameters.waysBlock.pilotTone[0].toneGenerator.amplitude = ampitude;
            }

            // Load monitor thresholds use the keys lowth and highth and go into lowThr and
            // highThr.
            nonVolatileParameters.waysBlock.pilotTone[0].loadMonitor = new LoadMonitorParams();
            // The load monitor enable is also a byte.
            byte enableLoad;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.loadmonitor.enable", out enableLoad))
            {
                nonVolatileParameters.waysBlock.pilotTone[0].loadMonitor.enable = enableLoad;
            }

            // The load monitor frequency is a float, copied into loadMonitor.frequency only when
            // its read succeeds.
            float FrequencyLoad;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.loadmonitor.frequency", out FrequencyLoad))
            {
                nonVolatileParameters.waysBlock.pilotTone[0].loadMonitor.frequency = FrequencyLoad;
            }

            // The low threshold is stored as read, with no check against the high threshold.
            float lowThr;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.loadmonitor.lowth", out lowThr))
            {
                nonVolatileParameters.waysBlock.pilotTone[0].loadMonitor.lowThr = lowThr;
            }

            float highth;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.0.loadmonitor.highth", out highth))
            {
                nonVolatileParameters.waysBlock.pilotTone[0].loadMonitor.highThr = highth;
            }

            // Zone settings come from the zone node of each input line and are added in line
            // order.
            nonVolatileParameters.zoneBlock.zoneCommonSettings.Add(new ZoneCommonSettings());
            // Zone enable is the only setting here read as bool.
            bool ZoneEnable;
            // Because ZoneEnable is a bool, only true or false can reach enable.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.enable", out ZoneEnable))
            {
                nonVolatileParameters.zoneBlock.zoneCommonSettings[0].enable = ZoneEnable;
            }

            // The zone mute is a uint from the nested mute.mute key.
            uint ZoneMute;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.mute.mute", out ZoneMute))
            {
                nonVolatileParameters.zoneBlock.zoneCommonSettings[0].mute = ZoneMute;
            }

            // The zone gain is a float from gain.gain under the zone node, separate from the line
            // gain.
            float ZoneGain;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.gain.gain", out ZoneGain))
            {
                nonVolatileParameters.zoneBlock.zoneCommonSettings[0].gain = ZoneGain;
            }

            // The active source id goes into srcGUID and the zone id into zoneGUID, both as uint.
            uint ActiveSourceId;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.activesourceid", out ActiveSourceId))
            {
                nonVolatileParameters.zoneBlock.zoneCommonSettings[0].srcGUID = ActiveSourceId;
            }

            // The zone id is read as uint and stored as read.
            uint ZoneID;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.zoneid", out ZoneID))
            {
                nonVolatileParameters.zoneBlock.zoneCommonSettings[0].zoneGUID = ZoneID;
            }

            // The sub-zone gain comes from the nested subzone.gain.gain key and goes to
            // subZoneGain.
            float SubzoneGain;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.subzone.gain.gain", out SubzoneGain))
            {
                nonVolatileParameters.zoneBlock.zoneCommonSettings[0].subZoneGain = SubzoneGain;
            }

            // Zone EQ keeps two lists per line: zoneBiquad, with four filters from zone.eq, and
            // sourceBiquad, with two filters from activesourceeq.
            nonVolatileParameters.zoneBlock.zoneEq.Add(new ZoneEq());
            // zoneBiquad index k follows filters.k of the zone EQ with no offset, unlike the way
            // EQ, where biquad k takes filter k + 2.
            nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad.Add(new Biquad());

            // The zone EQ uses its own locals rather than the shared EqEnable and the others. The
            // types are the same: int enable and type, float q, slope and gain, and uint
            // frequency.
            int ZoneEqenable;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.0.enable", out ZoneEqenable))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[0].enable = ZoneEqenable;
            }

            // The zone filter type is an int copied into type unchanged.
            int ZoneEq_type;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.0.type", out ZoneEq_type))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[0].type = ZoneEq_type;
            }

            float zone_Eq_q;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.0.q", out zone_Eq_q))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[0].q = zone_Eq_q;
            }

            float zone_Eq_slope;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.0.slope", out zone_Eq_slope))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[0].slope = zone_Eq_slope;
            }

            // The zone frequency is a uint, as in the user EQ.
            uint zone_Eq_freq;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.0.frequency", out zone_Eq_freq))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[0].fc = zone_Eq_freq;
            }

            float zone_Eq_gain;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.0.gain", out zone_Eq_gain))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[0].gain = zone_Eq_gain;
            }

            // The second zone biquad is index 1, for filters.1.
            nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad.Add(new Biquad());

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.1.enable", out ZoneEqenable))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[1].enable = ZoneEqenable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.1.type", out ZoneEq_type))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[1].type = ZoneEq_type;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.1.q", out zone_Eq_q))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[1].q = zone_Eq_q;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.1.slope", out zone_Eq_slope))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[1].slope = zone_Eq_slope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.1.frequency", out zone_Eq_freq))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[1].fc = zone_Eq_freq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.1.gain", out zone_Eq_gain))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[1].gain = zone_Eq_gain;
            }

            // The third zone biquad is index 2, for filters.2.
            nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad.Add(new Biquad());

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.2.enable", out ZoneEqenable))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[2].enable = ZoneEqenable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.2.type", out ZoneEq_type))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[2].type = ZoneEq_type;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.2.q", out zone_Eq_q))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[2].q = zone_Eq_q;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.2.slope", out zone_Eq_slope))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[2].slope = zone_Eq_slope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.2.frequency", out zone_Eq_freq))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[2].fc = zone_Eq_freq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.2.gain", out zone_Eq_gain))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[2].gain = zone_Eq_gain;
            }

            // The fourth zone biquad is index 3, the last one read from zone.eq.
            nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad.Add(new Biquad());

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.3.enable", out ZoneEqenable))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[3].enable = ZoneEqenable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.3.type", out ZoneEq_type))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[3].type = ZoneEq_type;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.3.q", out zone_Eq_q))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[3].q = zone_Eq_q;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.3.slope", out zone_Eq_slope))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[3].slope = zone_Eq_slope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.3.frequency", out zone_Eq_freq))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[3].fc = zone_Eq_freq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.eq.layers.0.filters.3.gain", out zone_Eq_gain))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].zoneBiquad[3].gain = zone_Eq_gain;
            }

            // The active-source EQ reads only filters 0 and 1, so sourceBiquad holds two entries.
            nonVolatileParameters.zoneBlock.zoneEq[0].sourceBiquad.Add(new Biquad());
            // The active-source EQ has its own locals as well, with the same types as the other
            // biquad reads.
            int SourceEqenable;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.activesourceeq.layers.0.filters.0.enable", out SourceEqenable))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].sourceBiquad[0].enable = SourceEqenable;
            }

            int SourceEqType;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.activesourceeq.layers.0.filters.0.type", out SourceEqType))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].sourceBiquad[0].type = SourceEqType;
            }

            float SourceEqq;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.activesourceeq.layers.0.filters.0.q", out SourceEqq))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].sourceBiquad[0].q = SourceEqq;
            }

            float SourceEqslope;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.activesourceeq.layers.0.filters.0.slope", out SourceEqslope))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].sourceBiquad[0].slope = SourceEqslope;
            }

            // The active-source frequency is read as uint into fc.
            uint SourceEqfreq;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.activesourceeq.layers.0.filters.0.frequency", out SourceEqfreq))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].sourceBiquad[0].fc = SourceEqfreq;
            }

            float SourceEqgain;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.activesourceeq.layers.0.filters.0.gain", out SourceEqgain))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].sourceBiquad[0].gain = SourceEqgain;
            }

            // The second and last source biquad is index 1, for filters.1.
            nonVolatileParameters.zoneBlock.zoneEq[0].sourceBiquad.Add(new Biquad());

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.activesourceeq.layers.0.filters.1.enable", out SourceEqenable))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].sourceBiquad[1].enable = SourceEqenable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.activesourceeq.layers.0.filters.1.type", out SourceEqType))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].sourceBiquad[1].type = SourceEqType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.activesourceeq.layers.0.filters.1.q", out SourceEqq))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].sourceBiquad[1].q = SourceEqq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.activesourceeq.layers.0.filters.1.slope", out SourceEqslope))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].sourceBiquad[1].slope = SourceEqslope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.activesourceeq.layers.0.filters.1.frequency", out SourceEqfreq))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].sourceBiquad[1].fc = SourceEqfreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.0.zone.activesourceeq.layers.0.filters.1.gain", out SourceEqgain))
            {
                nonVolatileParameters.zoneBlock.zoneEq[0].sourceBiquad[1].gain = SourceEqgain;
            }

            // Line 1 starts here. Its entries go to index 1 of each list, which needs line 0's Add
            // calls above to have run first.
            nonVolatileParameters.userBlock.userCommonSettings.Add(new UserCommonSettings());

            // Line 1 uses its own suffixed locals for the common settings, but still shares the
            // EQ, limiter and dynamic EQ variables.
            float Gain_1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.gain.gain", out Gain_1))
            {
                nonVolatileParameters.userBlock.userCommonSettings[1].gain = Gain_1;
            }

            float Delay_1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.delay.delay", out Delay_1))
            {
                nonVolatileParameters.userBlock.userCommonSettings[1].delay = Delay_1;
            }

            float Shading_1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.shading.shading", out Shading_1))
            {
                nonVolatileParameters.userBlock.userCommonSettings[1].shading = Shading_1;
            }

            uint Polarity_1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.polarity.polarity", out Polarity_1))
            {
                nonVolatileParameters.userBlock.userCommonSettings[1].polarity = Polarity_1;
            }

            uint Mute_1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.mute.mute", out Mute_1))
            {
                nonVolatileParameters.userBlock.userCommonSettings[1].mute = Mute_1;
            }

            // userEq[1] is added after userEq[0] and before its first biquad, so both index
            // expressions that follow resolve.
            nonVolatileParameters.userBlock.userEq.Add(new UserEq());
            nonVolatileParameters.userBlock.userEq[1].biquad.Add(new Biquad());


            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.0.enable", out EqEnable))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[0].enable = EqEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.0.type", out EqType))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[0].type = EqType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.0.q", out EqQ))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[0].q = EqQ;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.0.slope", out EqSlope))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[0].slope = EqSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.0.frequency", out EqFreq))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[0].fc = EqFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.0.gain", out EqGain))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[0].gain = EqGain;
            }

            nonVolatileParameters.userBlock.userEq[1].biquad.Add(new Biquad());

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.1.enable", out EqEnable))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[1].enable = EqEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.1.type", out EqType))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[1].type = EqType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.1.q", out EqQ))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[1].q = EqQ;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.1.slope", out EqSlope))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[1].slope = EqSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.1.frequency", out EqFreq))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[1].fc = EqFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.1.gain", out EqGain))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[1].gain = EqGain;
            }

            nonVolatileParameters.userBlock.userEq[1].biquad.Add(new Biquad());

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.2.enable", out EqEnable))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[2].enable = EqEnable;
            }
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.2.type", out EqType))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[2].type = EqType;
            }


            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.2.q", out EqQ))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[2].q = EqQ;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.2.slope", out EqSlope))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[2].slope = EqSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.2.frequency", out EqFreq))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[2].fc = EqFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.2.gain", out EqGain))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[2].gain = EqGain;
            }

            nonVolatileParameters.userBlock.userEq[1].biquad.Add(new Biquad());
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.3.enable", out EqEnable))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[3].enable = EqEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.3.type", out EqType))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[3].type = EqType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.3.q", out EqQ))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[3].q = EqQ;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.3.slope", out EqSlope))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[3].slope = EqSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.3.frequency", out EqFreq))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[3].fc = EqFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.usereq.layers.0.filters.3.gain", out EqGain))
            {
                nonVolatileParameters.userBlock.userEq[1].biquad[3].gain = EqGain;
            }


            // Speaker 1's settings are appended after speaker 0's so they land at index 1.
            nonVolatileParameters.speakerLayout.speakerSettings.Add(new SpeakerSettings());
            // Speaker 1's strings use their own _1 locals, and their values go to
            // speakerSettings[1].
            string GetsystemEqDescription_1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.speaker.1.speakerdescription", out GetsystemEqDescription_1))
            {
                nonVolatileParameters.speakerLayout.speakerSettings[1].speakerDescription = GetsystemEqDescription_1;
            }

            string GetSytemEqBrand_1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.speaker.1.brandname", out GetSytemEqBrand_1))
            {
                nonVolatileParameters.speakerLayout.speakerSettings[1].brandName = GetSytemEqBrand_1;
            }

            string GetSytemEqFamily_1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.speaker.1.familyname", out GetSytemEqFamily_1))
            {
                nonVolatileParameters.speakerLayout.speakerSettings[1].familyName = GetSytemEqFamily_1;
            }

            string GetSystemEqModel_1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.speaker.1.modelname", out GetSystemEqModel_1))
            {
                nonVolatileParameters.speakerLayout.speakerSettings[1].modelName = GetSystemEqModel_1;
            }

            string GetSystemeqAppliName_1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.speaker.1.applicationname", out GetSystemeqAppliName_1))
            {
                nonVolatileParameters.speakerLayout.speakerSettings[1].applicationName = GetSystemeqAppliName_1;
            }

            string GetSystemEqSpeaNote_1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.speaker.1.speakernote", out GetSystemEqSpeaNote_1))
            {
                nonVolatileParameters.speakerLayout.speakerSettings[1].speakerNote = GetSystemEqSpeaNote_1;
            }

            // The speaker type for speaker 1 is an int from the speaker.1 key.
            int GetSytemeqSpeakertype_1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.speaker.1.speakertype", out GetSytemeqSpeakertype_1))
            {
                nonVolatileParameters.speakerLayout.speakerSettings[1].speakerType = GetSytemeqSpeakertype_1;
            }

            int GetSystemeq_SysId_1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.speaker.1.presettype", out GetSystemeq_SysId_1))
            {
                nonVolatileParameters.speakerLayout.speakerSettings[1].presetType = GetSystemeq_SysId_1;
            }

            // isHiZActive for speaker 1 is read as uint.
            uint GetSystemEq_isHizon_1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.internalrouting.speaker.1.ishizactive", out GetSystemEq_isHizon_1))
            {
                nonVolatileParameters.speakerLayout.speakerSettings[1].isHiZActive = GetSystemEq_isHizon_1;
            }

            // Way 1 mirrors way 0, with the same crossover split of filters 1 and 18 and biquads
            // from filters 2 to 6.
            nonVolatileParameters.waysBlock.waysCommonSettings.Add(new WaysCommonSettings());

            // WaysGain1 and the other suffixed locals hold way 1's common settings. Way 0's locals
            // are left as they were.
            float WaysGain1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.gain.gain", out WaysGain1))
            {
                nonVolatileParameters.waysBlock.waysCommonSettings[1].gain = WaysGain1;
            }

            float WaysDelay1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.delay.delay", out WaysDelay1))
            {
                nonVolatileParameters.waysBlock.waysCommonSettings[1].delay = WaysDelay1;
            }

            uint WaysPolarity1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.polarity.polarity", out WaysPolarity1))
            {
                nonVolatileParameters.waysBlock.waysCommonSettings[1].polarity = WaysPolarity1;
            }

            uint WaysMute1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.mute.mute", out WaysMute1))
            {
                nonVolatileParameters.waysBlock.waysCommonSettings[1].mute = WaysMute1;
            }

            // The way 1 name is a string and is stored only when its read succeeds.
            string WaysName1;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.name", out WaysName1))
            {
                nonVolatileParameters.waysBlock.waysCommonSettings[1].name = WaysName1;
            }

            // waysEq[1] relies on waysEq[0] having been added in the way 0 section.
            nonVolatileParameters.waysBlock.waysEq.Add(new WaysEq());
            // The first XOver of way 1 is added straight after its WaysEq, in the same order as
            // for way 0.
            nonVolatileParameters.waysBlock.waysEq[1].xover.Add(new XOver());

            // The crossover enable for way 1 goes through the shared int EqEnable.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.1.enable", out EqEnable))
            {
                nonVolatileParameters.waysBlock.waysEq[1].xover[0].enable = EqEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.1.alignment", out XOverAlignment))
            {
                nonVolatileParameters.waysBlock.waysEq[1].xover[0].type = XOverAlignment;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.1.slope", out XOverSlope))
            {
                nonVolatileParameters.waysBlock.waysEq[1].xover[0].slope = XOverSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.1.frequency", out XOverFreq))
            {
                nonVolatileParameters.waysBlock.waysEq[1].xover[0].fc = XOverFreq;
            }

            // The second crossover of way 1, at index 1, takes filter 18.
            nonVolatileParameters.waysBlock.waysEq[1].xover.Add(new XOver());

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.18.enable", out EqEnable))
            {
                nonVolatileParameters.waysBlock.waysEq[1].xover[1].enable = EqEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.18.alignment", out XOverAlignment))
            {
                nonVolatileParameters.waysBlock.waysEq[1].xover[1].type = XOverAlignment;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.18.slope", out XOverSlope))
            {
                nonVolatileParameters.waysBlock.waysEq[1].xover[1].slope = XOverSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.18.frequency", out XOverFreq))
            {
                nonVolatileParameters.waysBlock.waysEq[1].xover[1].fc = XOverFreq;
            }

            // Filter 2 of way 1 maps to biquad[0] of waysEq[1].
            nonVolatileParameters.waysBlock.waysEq[1].biquad.Add(new Biquad());
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.2.enable", out EqEnable))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[0].enable = EqEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.2.type", out EqType))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[0].type = EqType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.2.q", out EqQ))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[0].q = EqQ;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.2.slope", out EqSlope))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[0].slope = EqSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.2.frequency", out EqFreq))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[0].fc = EqFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.2.gain", out EqGain))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[0].gain = EqGain;
            }

            // Filter 3 of way 1 maps to biquad[1].
            nonVolatileParameters.waysBlock.waysEq[1].biquad.Add(new Biquad());
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.3.enable", out EqEnable))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[1].enable = EqEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.3.type", out EqType))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[1].type = EqType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.3.q", out EqQ))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[1].q = EqQ;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.3.slope", out EqSlope))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[1].slope = EqSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.3.frequency", out EqFreq))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[1].fc = EqFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.3.gain", out EqGain))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[1].gain = EqGain;
            }

            // Filter 4 of way 1 maps to biquad[2].
            nonVolatileParameters.waysBlock.waysEq[1].biquad.Add(new Biquad());
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.4.enable", out EqEnable))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[2].enable = EqEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.4.type", out EqType))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[2].type = EqType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.4.q", out EqQ))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[2].q = EqQ;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.4.slope", out EqSlope))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[2].slope = EqSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.4.frequency", out EqFreq))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[2].fc = EqFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.4.gain", out EqGain))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[2].gain = EqGain;
            }

            // Filter 5 of way 1 maps to biquad[3].
            nonVolatileParameters.waysBlock.waysEq[1].biquad.Add(new Biquad());
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.5.enable", out EqEnable))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[3].enable = EqEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.5.type", out EqType))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[3].type = EqType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.5.q", out EqQ))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[3].q = EqQ;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.5.slope", out EqSlope))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[3].slope = EqSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.5.frequency", out EqFreq))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[3].fc = EqFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.5.gain", out EqGain))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[3].gain = EqGain;
            }

            // Filter 6 of way 1 maps to biquad[4], the last biquad read for way 1.
            nonVolatileParameters.waysBlock.waysEq[1].biquad.Add(new Biquad());
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.6.enable", out EqEnable))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[4].enable = EqEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.6.type", out EqType))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[4].type = EqType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.6.q", out EqQ))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[4].q = EqQ;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.6.slope", out EqSlope))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[4].slope = EqSlope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.6.frequency", out EqFreq))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[4].fc = EqFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.eq.layers.0.filters.6.gain", out EqGain))
            {
                nonVolatileParameters.waysBlock.waysEq[1].biquad[4].gain = EqGain;
            }

            // Way 1's limiters keep the same index order as way 0's: peak, voltage, clip.
            nonVolatileParameters.waysBlock.limiter.Add(new Limiter());
            // channelLimiters[0] of way 1 takes the peak limiter keys under ways.1.
            nonVolatileParameters.waysBlock.limiter[1].channelLimiters.Add(new ChannelLimiters());

            // The shared peak locals are overwritten by way 1's reads. Way 0's stored values stay
            // in limiter[0].
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.peaklimiter.enable", out Peak_Enable))
            {
                nonVolatileParameters.waysBlock.limiter[1].channelLimiters[0].enable = Peak_Enable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.peaklimiter.threshold", out Peak_Threshold))
            {
                nonVolatileParameters.waysBlock.limiter[1].channelLimiters[0].threshold = Peak_Threshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.peaklimiter.attacktime", out Peak_AttackTime))
            {
                nonVolatileParameters.waysBlock.limiter[1].channelLimiters[0].attack_time = Peak_AttackTime;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.peaklimiter.releasetime", out Peak_ReleaseTime))
            {
                nonVolatileParameters.waysBlock.limiter[1].channelLimiters[0].release_time = Peak_ReleaseTime;
            }

            // The voltage limiter for way 1 is added second, which gives it index 1.
            nonVolatileParameters.waysBlock.limiter[1].channelLimiters.Add(new ChannelLimiters());

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.voltagelimiter.enable", out Rms_enable))
            {
                nonVolatileParameters.waysBlock.limiter[1].channelLimiters[1].enable = Rms_enable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.voltagelimiter.threshold", out Rms_threshold))
            {
                nonVolatileParameters.waysBlock.limiter[1].channelLimiters[1].threshold = Rms_threshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.voltagelimiter.attacktime", out Rms_AttackTime))
            {
                nonVolatileParameters.waysBlock.limiter[1].channelLimiters[1].attack_time = Rms_AttackTime;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.voltagelimiter.releasetime", out Rms_ReleaseTime))
            {
                nonVolatileParameters.waysBlock.limiter[1].channelLimiters[1].release_time = Rms_ReleaseTime;
            }

            // The clip limiter for way 1 is added third, which gives it index 2.
            nonVolatileParameters.waysBlock.limiter[1].channelLimiters.Add(new ChannelLimiters());

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.cliplimiter.enable", out Clip_Enable))
            {
                nonVolatileParameters.waysBlock.limiter[1].channelLimiters[2].enable = Clip_Enable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.cliplimiter.threshold", out Clip_Threshold))
            {
                nonVolatileParameters.waysBlock.limiter[1].channelLimiters[2].threshold = Clip_Threshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.cliplimiter.attacktime", out Clip_AttackTime))
            {
                nonVolatileParameters.waysBlock.limiter[1].channelLimiters[2].attack_time = Clip_AttackTime;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.cliplimiter.releasetime", out Clip_ReleaseTime))
            {
                nonVolatileParameters.waysBlock.limiter[1].channelLimiters[2].release_time = Clip_ReleaseTime;
            }

            // The dynamic EQ for way 1 again writes its gain through the shared Gain variable into
            // minGainDb.
            nonVolatileParameters.waysBlock.dynamicEq.Add(new DynamicEq());
            // Band 0 of way 1 is added before its reads, as for way 0.
            nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi.Add(new DynamicEqApi());

            // The band enable for way 1 is read as uint into the shared Enable local.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.0.Enable", out Enable))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[0].enable = Enable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.0.Type", out FilterType))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[0].filterType = FilterType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.0.Frequency", out FilterFreq))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[0].fc = FilterFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.0.Q", out Q))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[0].q = Q;
            }

            // This Gain read replaces whatever the way 0 band reads last left in the local.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.0.Gain", out Gain))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[0].minGainDb = Gain;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.0.Slope", out Slope))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[0].slope = Slope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.0.Ratio", out Ratio))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[0].ratio = Ratio;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.0.Behavior", out LimiterType))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[0].limiterType = LimiterType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.0.Threshold", out Threshold))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[0].threshold = Threshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.0.AttackTime", out AttackTime))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[0].attackTime = AttackTime;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.0.ReleaseTime", out ReleaseTime))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[0].releaseTime = ReleaseTime;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.0.InsertPoint", out InsertPoint))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[0].position = InsertPoint;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.0.Order", out Order))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[0].subPosition = Order;
            }

            // Band 1 of way 1 takes the filters.1 keys.
            nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi.Add(new DynamicEqApi());
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.1.Enable", out Enable))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[1].enable = Enable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.1.Type", out FilterType))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[1].filterType = FilterType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.1.Frequency", out FilterFreq))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[1].fc = FilterFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.1.Q", out Q))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[1].q = Q;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.1.Gain", out Gain))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[1].minGainDb = Gain;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.1.Slope", out Slope))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[1].slope = Slope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.1.Ratio", out Ratio))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[1].ratio = Ratio;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.1.Behavior", out LimiterType))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[1].limiterType = LimiterType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.1.Threshold", out Threshold))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[1].threshold = Threshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.1.AttackTime", out AttackTime))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[1].attackTime = AttackTime;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.1.ReleaseTime", out ReleaseTime))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[1].releaseTime = ReleaseTime;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.1.InsertPoint", out InsertPoint))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[1].position = InsertPoint;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.1.Order", out Order))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[1].subPosition = Order;
            }

            // Band 2 of way 1 is the last dynamic EQ band read in this method.
            nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi.Add(new DynamicEqApi());
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.2.Enable", out Enable))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[2].enable = Enable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.2.Type", out FilterType))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[2].filterType = FilterType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.2.Frequency", out FilterFreq))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[2].fc = FilterFreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.2.Q", out Q))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[2].q = Q;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.2.Gain", out Gain))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[2].minGainDb = Gain;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.2.Slope", out Slope))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[2].slope = Slope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.2.Ratio", out Ratio))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[2].ratio = Ratio;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.2.Behavior", out LimiterType))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[2].limiterType = LimiterType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.2.Threshold", out Threshold))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[2].threshold = Threshold;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.2.AttackTime", out AttackTime))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[2].attackTime = AttackTime;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.2.ReleaseTime", out ReleaseTime))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[2].releaseTime = ReleaseTime;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.2.InsertPoint", out InsertPoint))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[2].position = InsertPoint;
            }


            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.dynamiceq.layers.0.filters.2.Order", out Order))
            {
                nonVolatileParameters.waysBlock.dynamicEq[1].dynamicEqApi[2].subPosition = Order;
            }

            // The pilot tone entry for way 1 is index 1 of waysBlock.pilotTone, which is separate
            // from the input pilot tone list in sourceSelection.
            nonVolatileParameters.waysBlock.pilotTone.Add(new PilotToneWays());

            // As for way 0, the generator is assigned before its fields are written.
            nonVolatileParameters.waysBlock.pilotTone[1].toneGenerator = new SineParams();

            // The byte enable local from way 0 is reused. Its value is copied into pilotTone[1]
            // only on success.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.pilottonegenerator.enable", out enableToneGen))
            {
                nonVolatileParameters.waysBlock.pilotTone[1].toneGenerator.enable = enableToneGen;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.pilottonegenerator.frequency", out FreqTone))
            {
                nonVolatileParameters.waysBlock.pilotTone[1].toneGenerator.frequency = FreqTone;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.pilottonegenerator.amplitude", out ampitude))
            {
                nonVolatileParameters.waysBlock.pilotTone[1].toneGenerator.amplitude = ampitude;
            }

            // The load monitor of way 1 is created before its four reads.
            nonVolatileParameters.waysBlock.pilotTone[1].loadMonitor = new LoadMonitorParams();

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.loadmonitor.enable", out enableLoad))
            {
                nonVolatileParameters.waysBlock.pilotTone[1].loadMonitor.enable = enableLoad;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.loadmonitor.frequency", out FrequencyLoad))
            {
                nonVolatileParameters.waysBlock.pilotTone[1].loadMonitor.frequency = FrequencyLoad;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.loadmonitor.lowth", out lowThr))
            {
                nonVolatileParameters.waysBlock.pilotTone[1].loadMonitor.lowThr = lowThr;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.ways.1.loadmonitor.highth", out highth))
            {
                nonVolatileParameters.waysBlock.pilotTone[1].loadMonitor.highThr = highth;
            }

            // Zone settings for line 1 take index 1.
            nonVolatileParameters.zoneBlock.zoneCommonSettings.Add(new ZoneCommonSettings());

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.enable", out ZoneEnable))
            {
                nonVolatileParameters.zoneBlock.zoneCommonSettings[1].enable = ZoneEnable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.mute.mute", out ZoneMute))
            {
                nonVolatileParameters.zoneBlock.zoneCommonSettings[1].mute = ZoneMute;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.gain.gain", out ZoneGain))
            {
                nonVolatileParameters.zoneBlock.zoneCommonSettings[1].gain = ZoneGain;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.activesourceid", out ActiveSourceId))
            {
                nonVolatileParameters.zoneBlock.zoneCommonSettings[1].srcGUID = ActiveSourceId;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.zoneid", out ZoneID))
            {
                nonVolatileParameters.zoneBlock.zoneCommonSettings[1].zoneGUID = ZoneID;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.subzone.gain.gain", out SubzoneGain))
            {
                nonVolatileParameters.zoneBlock.zoneCommonSettings[1].subZoneGain = SubzoneGain;
            }

            nonVolatileParameters.zoneBlock.zoneEq.Add(new ZoneEq());
            nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad.Add(new Biquad());

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.0.enable", out ZoneEqenable))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[0].enable = ZoneEqenable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.0.type", out ZoneEq_type))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[0].type = ZoneEq_type;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.0.q", out zone_Eq_q))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[0].q = zone_Eq_q;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.0.slope", out zone_Eq_slope))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[0].slope = zone_Eq_slope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.0.frequency", out zone_Eq_freq))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[0].fc = zone_Eq_freq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.0.gain", out zone_Eq_gain))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[0].gain = zone_Eq_gain;
            }

            nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad.Add(new Biquad());

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.1.enable", out ZoneEqenable))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[1].enable = ZoneEqenable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.1.type", out ZoneEq_type))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[1].type = ZoneEq_type;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.1.q", out zone_Eq_q))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[1].q = zone_Eq_q;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.1.slope", out zone_Eq_slope))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[1].slope = zone_Eq_slope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.1.frequency", out zone_Eq_freq))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[1].fc = zone_Eq_freq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.1.gain", out zone_Eq_gain))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[1].gain = zone_Eq_gain;
            }

            nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad.Add(new Biquad());

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.2.enable", out ZoneEqenable))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[2].enable = ZoneEqenable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.2.type", out ZoneEq_type))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[2].type = ZoneEq_type;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.2.q", out zone_Eq_q))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[2].q = zone_Eq_q;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.2.slope", out zone_Eq_slope))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[2].slope = zone_Eq_slope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.2.frequency", out zone_Eq_freq))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[2].fc = zone_Eq_freq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.2.gain", out zone_Eq_gain))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[2].gain = zone_Eq_gain;
            }

            nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad.Add(new Biquad());

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.3.enable", out ZoneEqenable))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[3].enable = ZoneEqenable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.3.type", out ZoneEq_type))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[3].type = ZoneEq_type;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.3.q", out zone_Eq_q))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[3].q = zone_Eq_q;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.3.slope", out zone_Eq_slope))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[3].slope = zone_Eq_slope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.3.frequency", out zone_Eq_freq))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[3].fc = zone_Eq_freq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.eq.layers.0.filters.3.gain", out zone_Eq_gain))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].zoneBiquad[3].gain = zone_Eq_gain;
            }

            nonVolatileParameters.zoneBlock.zoneEq[1].sourceBiquad.Add(new Biquad());

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.activesourceeq.layers.0.filters.0.enable", out SourceEqenable))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].sourceBiquad[0].enable = SourceEqenable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.activesourceeq.layers.0.filters.0.type", out SourceEqType))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].sourceBiquad[0].type = SourceEqType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.activesourceeq.layers.0.filters.0.q", out SourceEqq))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].sourceBiquad[0].q = SourceEqq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.activesourceeq.layers.0.filters.0.slope", out SourceEqslope))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].sourceBiquad[0].slope = SourceEqslope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.activesourceeq.layers.0.filters.0.frequency", out SourceEqfreq))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].sourceBiquad[0].fc = SourceEqfreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.activesourceeq.layers.0.filters.0.gain", out SourceEqgain))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].sourceBiquad[0].gain = SourceEqgain;
            }

            nonVolatileParameters.zoneBlock.zoneEq[1].sourceBiquad.Add(new Biquad());

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.activesourceeq.layers.0.filters.1.enable", out SourceEqenable))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].sourceBiquad[1].enable = SourceEqenable;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.activesourceeq.layers.0.filters.1.type", out SourceEqType))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].sourceBiquad[1].type = SourceEqType;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.activesourceeq.layers.0.filters.1.q", out SourceEqq))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].sourceBiquad[1].q = SourceEqq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.activesourceeq.layers.0.filters.1.slope", out SourceEqslope))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].sourceBiquad[1].slope = SourceEqslope;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.activesourceeq.layers.0.filters.1.frequency", out SourceEqfreq))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].sourceBiquad[1].fc = SourceEqfreq;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputprocess.lines.1.zone.activesourceeq.layers.0.filters.1.gain", out SourceEqgain))
            {
                nonVolatileParameters.zoneBlock.zoneEq[1].sourceBiquad[1].gain = SourceEqgain;
            }

            // Network audio routing has four routes. Gain and channel are fixed four-slot arrays,
            // zero when a read fails.
            nonVolatileParameters.danteRouting = new DanteRouting();
            // gain[n] takes route n's gain key. A route whose gain read fails keeps 0.0f in
            // gain[n].
            nonVolatileParameters.danteRouting.gain = new float[4];
            // channel[n] takes route n's channel key and keeps 0 when that read fails.
            nonVolatileParameters.danteRouting.channel = new uint[4];

            // One float local is reused for all four route gains.
            float gainGetDanteInput;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.danterouting.0.gain", out gainGetDanteInput))
            {
                nonVolatileParameters.danteRouting.gain[0] = gainGetDanteInput;
            }

            // The tap type is appended to dspType only when its read succeeds. The list therefore
            // holds one to four entries or none, and its positions match route numbers only when
            // every earlier tap read succeeded.
            DanteRoutingType getdanterouting;
            // For example, if route 0's tap read fails and routes 1 to 3 succeed, dspType holds
            // three entries, with route 1's tap at position 0.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.danterouting.0.dsptap", out getdanterouting))
            {
                nonVolatileParameters.danteRouting.dspType.Add(getdanterouting);
            }

            // The route channel is read as uint. One local serves all four routes.
            uint channelGetDanteInput;
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.danterouting.0.channel", out channelGetDanteInput))
            {
                nonVolatileParameters.danteRouting.channel[0] = channelGetDanteInput;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.danterouting.1.gain", out gainGetDanteInput))
            {
                nonVolatileParameters.danteRouting.gain[1] = gainGetDanteInput;
            }


            // Route 1's tap is appended after route 0's tap, if that one was appended at all.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.danterouting.1.dsptap", out getdanterouting))
            {
                nonVolatileParameters.danteRouting.dspType.Add(getdanterouting);
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.danterouting.1.channel", out channelGetDanteInput))
            {
                nonVolatileParameters.danteRouting.channel[1] = channelGetDanteInput;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.danterouting.2.gain", out gainGetDanteInput))
            {
                nonVolatileParameters.danteRouting.gain[2] = gainGetDanteInput;
            }

            // Route 2's tap is appended only on success, like the others.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.danterouting.2.dsptap", out getdanterouting))
            {
                nonVolatileParameters.danteRouting.dspType.Add(getdanterouting);
            }


            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.danterouting.2.channel", out channelGetDanteInput))
            {
                nonVolatileParameters.danteRouting.channel[2] = channelGetDanteInput;
            }

            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.danterouting.3.gain", out gainGetDanteInput))
            {
                nonVolatileParameters.danteRouting.gain[3] = gainGetDanteInput;
            }

            // Route 3's tap is the last possible dspType entry.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.danterouting.3.dsptap", out getdanterouting))
            {
                nonVolatileParameters.danteRouting.dspType.Add(getdanterouting);
            }

            // The last channel slot, index 3, of the four-slot array.
            if (ProtobufHelper.TryGetNotaValueForComponent(flexa, "flexa.inputsource.danterouting.3.channel", out channelGetDanteInput))
            {
                nonVolatileParameters.danteRouting.channel[3] = channelGetDanteInput;
            }

            // The client area is given a fixed 668-byte buffer before the spare-area call. That
            // call receives the whole preset object, so the buffer must already exist when it
            // runs.
            nonVolatileParameters.clientArea = new ClientArea();
            // The buffer's length is fixed here, not read from the model. Its bytes start at zero,
            // as in any new byte array.
            nonVolatileParameters.clientArea.data = new byte[668];

            // This runs last, after every other field is set, so it sees the finished preset.
            ProtobufHelper.GenerateClientSpareArea(flexa, nonVolatileParameters);

            // Returns the object built in this call, after GenerateClientSpareArea has run on it.
            return nonVolatileParameters;
        }
    }
}
