/*
 * Output equalizer for one output way, holding a single layer of biquad filters in fixed slots:
 * slot 0 a custom FIR, slot 1 a high-pass crossover, slots 2 upward parametric, and slot 18 a
 * low-pass crossover. GenerateFilter maps a slot number to its filter type, and the model's limits
 * decide which slots exist. Saving a Data status adds gain, delay, delay enable, polarity and the
 * parent way's mute. Loading first validates the incoming status against the defined filters and
 * reshapes its layer 0 to fit, throwing InvalidDataException when it cannot.
 */
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Equalizers.Filters;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalroVio.Entities.Components.Base;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities.Components.Generic;
using static DalroVio.Audio.Common.Equalizers.Equalizer;
using DalroVio.Collections.ObjectModel;
using DalroVio.Audio.Common;
using System.CodeDom;
using System.Xml.XPath;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using static DalroVio.Entities.Components.Base.LockableRemoteableComponent;

namespace DalroVio.Audio.Models.Flexa
{
    public partial class OutputEQ : BiquadEqualizer, ISupportLockProcessArea, ISupportCustomImport, IOutputEqualizer, ISupportBaseStatusValidation
    {
        /// <summary>
        /// Per-object state details checked before the base class; keys are compared as Enum
        /// values.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;


        public LockerComponent<string> LockingComponent { get; private set; }

        public FireableLockingComponent<string> LockingState { get; private set; }

        public Command InitCommand
        {
            get
            {
                // A new Get command is built on every read, addressed by this block's path.
                return new SetLockConfigCommand(LockingOperation.Get, GetBlockPath());
            }
        }

        public LockingType TempLocking { get; set; }

        protected override string GetEqualizerName()
        {
            return "Output Eq";
        }


        public override bool AddCustomFIRWrapperToLibrary(CustomFIRWrapper wrapper)
        {
            // Rounds each tap to 7 decimals in place before the base adds the wrapper, so the
            // caller's array is changed too; 0.123456789 becomes 0.1234568.
            for (int i = 0; i < wrapper.Taps.Length; i++)
            {
                wrapper.Taps[i] = System.Math.Round(wrapper.Taps[i], 7);
            }

            return base.AddCustomFIRWrapperToLibrary(wrapper);
        }

        public OutputEQ(string blockId, IComponentContainer parent, Gain gain, Delay delay, Enable delayEnable, Polarity polarity,
            int filterPerLayer)
            : base(blockId, parent, gain, delay, delayEnable, polarity)
        {
            ContextTag = "Output Equalizer";

            // Exactly one layer, id 0, is created here; the code below that casts Layers[0] relies
            // on it.
            Add(new outEqLayer("Layer ", "Layers.", 0, null, filterPerLayer, this));
        }

        private void InnerInitializeFilters()
        {
            var modelData = this.RootEntity;
            // 16 parametric filters and all special slots are the defaults when there is no root
            // entity or its model does not implement ILimitedOutEqFilters.
            var filterCount = 16;

            var supportsCustomFir = true;
            var supportsHpf = true;
            var supportsLpf = true;

            if (modelData != null)
            {
                var limitedOutEq = modelData.Model as ILimitedOutEqFilters;
                if (limitedOutEq != null)
                {
                    filterCount = limitedOutEq.OutputEqParametricFiltersCount;
                    supportsCustomFir = limitedOutEq.OutputEqSupportsCustomFir;
                    supportsHpf = limitedOutEq.OutputEqSupportsHPF;
                    supportsLpf = limitedOutEq.OutputEqSupportsLPF;
                }
            }

            if (supportsCustomFir)
            {
                createAndAddFilter(0);
            }

            if (supportsHpf)
            {
                createAndAddFilter(1);
            }

            // Parametric slots start at 2; with the default count of 16 this makes slots 2 to 17,
            // which leaves 18 for the low-pass.
            for (int id = 2; id < filterCount + 2; id++)
            {
                createAndAddFilter(id);
            }

            if (supportsLpf)
            {
                createAndAddFilter(18);
            }
        }

        private void createAndAddFilter(int index)
        {
            // The slot number in "Filters.N" decides the filter type inside GenerateFilter, so the
            // id string and the slot must agree.
            var filter = GenerateFilter("Filters." + index, (Layer)Layers[0]);
            ((Layer)Layers[0]).AddBlock(filter);
        }

        public override ICapabilityBag GetCapabilityInfo(Enum capabilityType)
        {
            ICapabilityBag returnValue = null;

            // ADMemory is reported available with no extra parameters.
            if (capabilityType is CapabilitiesEnum && (CapabilitiesEnum)capabilityType == CapabilitiesEnum.ADMemory)
            {
                returnValue = new CapabilityBag
                {
                    Type = capabilityType,
                    Available = true
                };
            }

            if (capabilityType is CapabilitiesEnum && (CapabilitiesEnum)capabilityType == CapabilitiesEnum.DspMemory)
            {
                returnValue = new CapabilityBag
                {
                    Type = capabilityType,
                    Available = true
                };
                var filters = new List<Filter>();

                // DspMemory also carries ten initialized dual raised-cosine shelf filters, ids "0"
                // to "9", under the "filters" parameter.
                for (var i = 0; i < 10; i++)
                {
                    var filter = new DualRaisedCosineShelfFilter(i.ToString(), null, (Layer)Layers[0]);
                    filter.Initialize();
                    filters.Add(filter);
                }

                returnValue.Parameters.Add("filters", filters);
            }

            // Any other capability type, or any non-CapabilitiesEnum value, goes to the base
            // implementation.
            return returnValue ?? base.GetCapabilityInfo(capabilityType);
        }

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> returnValue;

            if (m_StateDetailsRegister.ContainsKey(objectId))
            {
                // If the registered details are not an IStateDetails<T>, the as cast gives null
                // and the base is not consulted.
                returnValue = m_StateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                returnValue = base.GetStateDetailsInternal<T>(objectId);
            }

            return returnValue;
        }

        public override Filter GenerateFilter(string filterId, Layer layer)
        {
            Filter returnValue;
            // The id is the text after the last dot, so "Filters.18" gives 18; a non-numeric
            // suffix makes Convert.ToInt32 throw.
            int id = Convert.ToInt32(filterId.Substring(filterId.LastIndexOf('.') + 1));

            if (id == 0)
            {
                returnValue = new CustomFIRFilter(filterId, null, layer);
                ((CustomFIRFilter)returnValue).DiscardExtraTapsOverMaximum = true;
            }
            else if (id == 1)
            {
                returnValue = new CrossoverFilter(filterId, null, layer, CrossoverFilter.StateDetailsEnum.HighPass);
            }
            else if (id == 18)
            {
                returnValue = new CrossoverFilter(filterId, null, layer, CrossoverFilter.StateDetailsEnum.LowPass);
            }
            else
            {
                // Every slot other than 0, 1 and 18 becomes a parametric filter.
                returnValue = new ParametricFilter(filterId, null, layer);
            }
            // Each filter is initialized before being returned, so callers receive it ready to add
            // to a layer.
            returnValue.Initialize();
            return returnValue;

        }

        public override SimpleObservableCollection<EqualizerWrapper> GetOthersEq()
        {
            var others = new SimpleObservableCollection<EqualizerWrapper>();
            // With no root entity the null-conditional yields null and an empty collection is
            // returned.
            var ways = ((Flexa)RootEntity)?.Ways;
            if (ways == null)
                return others;


            foreach (var way in ways)
            {
                foreach (var wayEq in way.Blocks.OfType<OutputEQ>())
                {
                    // Reference comparison keeps this equalizer out of its own list of other
                    // output equalizers.
                    if (wayEq != this)
                        others.Add(new EqualizerWrapper(wayEq, false, false, true));
                }
            }
            return others;
        }

        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.All)
        {
            var status = base.GetStatus(operation);

            // Only a Data status gets the extra component entries; other operations return the
            // base status unchanged.
            if (operation != StatusOperation.Data)
                return status;

            // Each entry is keyed by the component name in lower case, which
            // readComponentFromStatus looks up first.
            addComponentToStatus(status, Gain);
            addComponentToStatus(status, Delay);
            addComponentToStatus(status, DelayEnable);
            addComponentToStatus(status, Polarity);

            if (this.Parent is Way way)
            {
                // Mute is only saved when the direct parent is a Way.
                addComponentToStatus(status, way.Mute.Mute);
            }
            return status;
        }

        private static void addComponentToStatus<T>(BaseStatus status, IEditableComponent<T> component)
        {
            status.Registry.Add(component.Name.ToLower(), component.EditableState);
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.All)
        {
            // Validation and reshaping run before the base sees the status and for every
            // operation, so an incompatible status throws before anything is applied.
            status = purgeStatus(status);
            base.SetStatus(status, operation);
            if (operation != StatusOperation.Data)
                return;

            readComponentFromStatus(status, Gain);
            readComponentFromStatus(status, Delay);
            readComponentFromStatus(status, DelayEnable);
            readComponentFromStatus(status, Polarity);
            // Mute is only restored when the direct parent is a Way, mirroring GetStatus.
            if (!(this.Parent is Way way))
                return;

            readComponentFromStatus(status, way.Mute.Mute);
        }

        private static void readComponentFromStatus<T>(BaseStatus status, IEditableComponent<T> component)
        {
            var key = component.Name.ToLower();
            if (status.Registry.ContainsKey(key))
            {
                // The stored value is cast straight to T, so a boxed value of another type throws
                // instead of being converted.
                component.EditableState = (T)status.Registry[key];
            }
            else
            {
                // Falls back to the exact-case name for statuses written with the original casing;
                // if neither key exists the component keeps its current value.
                key = component.Name;
                if (status.Registry.ContainsKey(key))
                {
                    component.EditableState = (T)status.Registry[key];
                }
            }
        }


        public bool CustomImport(string path, out bool validFormat, out string errorMessage)
        {
            // Delegates to the equalizer's own Import; failures come back through the out
            // parameters.
            return Import(path, out validFormat, out errorMessage);
        }

        public string CustomImportDialogFilter
        {
            // Builds the file-dialog filter "xml import file (*.xml)|*.xml".
            get => string.Format("{0} (*{1})|*{1}", "xml import file", ".xml");
        }

        /// <summary>
        /// Layer whose Title follows the enclosing way's name, listening to that name from
        /// construction until disposal.
        /// </summary>
        private class outEqLayer : Layer
        {
            public outEqLayer(string blockDesc, string blockId, int? id, IEnumerable<IComponent> components,
                int filterPerLayer, IComponentContainer parent)
                : base(blockDesc, blockId, id, components, filterPerLayer, parent)
            {
                // The handler is attached only if a Way ancestor with a name is found at
                // construction time.
                var wayName = this.ParentOrDefault<Way>()?.Name;
                if (wayName != null)
                    wayName.PropertyChanged += wayName_PropertyChanged;
            }


            private void wayName_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Only EditableState changes on the name raise a Title change; other property
                // changes are ignored.
                if (e.PropertyName == nameof(StringComponent.EditableState))
                    OnPropertyChanged(nameof(Title));
            }

            protected override void DisposeComponents()
            {
                // Detaches the same handler; this depends on finding the same Way name component
                // as at construction.
                var wayName = this.ParentOrDefault<Way>()?.Name;
                if (wayName != null)
                    wayName.PropertyChanged -= wayName_PropertyChanged;

                base.DisposeComponents();
            }
            
            /// <summary>
            /// Dashes are trimmed from both ends, so "--Left--" shows as "Left"; null when there is
            /// no Way ancestor or its name state is null.
            /// </summary>
            public override string Title => this.ParentOrDefault<Way>()?.Name.EditableState?.Trim('-');

        }

        /// <summary>
        /// Checks the status for compatibility, then changes its layer 0 in place so the special
        /// slots match this model and the parametric entries fit the defined parametric filters.
        /// </summary>
        private DalroVio.Entities.BaseStatus purgeStatus(DalroVio.Entities.BaseStatus status)
        {
            var validStatus = false;
            try
            {
                validStatus = CheckBaseStatusData(status) != BaseStatusData.Invalid;
            }
            catch (Exception e) { }

            //Status have invalid filter for this model, so update it with default,
            //before load the current status to equalizer. 
            if (!validStatus)
            {
                // Any failure inside the check also counts as invalid, so a malformed status ends
                // here too.
                throw new InvalidDataException("Layers has invalid filters");
            }
            // The check has already read "layers.0", so this key is present once validation
            // passes.
            var layerstatus = (DalroVio.Entities.BaseStatus)status.Registry["layers.0"];
            var filterKeys = layerstatus.Registry.Keys.Where(key => key.StartsWith("filters.")).ToList();

            //Pick parametric filters from status
            var paramsFromStatus = filterKeys
                .Where(key =>
                {
                    // The id is the first run of digits in the key; "filters.7" is kept, while
                    // "filters.0", "filters.1" and "filters.18" are excluded.
                    var id = int.Parse(Regex.Match(key, @"\d+").Value);
                    //Exclude Filter 0. Leave only parametric filters.
                    return id > 1 && id < 18;
                })
                .ToList();

            //Get the equalizer defined parametric filters.
            var definedFilters = Layers.SelectMany(l => l.Filters).ToList();
            var crossovers = definedFilters.OfType<CrossoverFilter>().ToList();
            var customFirs = definedFilters.OfType<CustomFIRFilter>().ToList();
            var paramDefined = definedFilters.OfType<ParametricFilter>().ToList<Filter>();

            //Assertain 0th and 18 correct equalizer-only filters in the status
            if (layerstatus.Registry.ContainsKey("filters.0")) //The status contains a CustomFIRfilter
            {
                // A FIR entry is dropped when this model defines no custom FIR filter.
                if (customFirs.Count == 0) //This equalizer doesn't support CustomFIRs
                {
                    layerstatus.Registry.Remove("filters.0");
                }
            }
            else //The status doesn't contain a CustomFIRfilter
            {
                // When the model has a FIR slot but the status lacks one, a default FIR entry is
                // built from the live filter's status.
                if (customFirs.Count == 1)
                {
                    //Create an array of all components (eg: modeChange/modeChangeAlt, UIFilterControlAlt/filterName, etc)
                    var customFirComponents = customFirs[0].GetComponents().ToList();
                    var customFirStatus = customFirs[0].GetStatus();
                    //Since this status has been generated from another id/ location, we need to add this here to avoid
                    //errors later
                    customFirStatus.Id = "filters.0";
                    customFirStatus.Registry["id"] = "filters.0";
                    //Go through all keys
                    foreach (var key in customFirStatus.Registry.Keys.ToList())
                    {
                        //Find the component and assign its value.
                        var component = customFirComponents.FirstOrDefault(c =>
                            string.Equals(c.Name, key, StringComparison.CurrentCultureIgnoreCase));
                        // Keys matching a component name, ignoring case, are reset to that
                        // component's default; keys with no such component keep the live value.
                        if (component != null)
                            customFirStatus.Registry[key] = component.StateDetails.Default;
                    }
                    layerstatus.Registry["filters.0"] = customFirStatus;
                }
            }

            //Assertain parametric equalizer-only filters in the status

            SpeakerPresetHelper.PrioritizeEnabledFiltersOrAddDefaultIfMissing(
                                            layerstatus,
                                            paramDefined,
                                            paramsFromStatus,
                                            firstParamFilterId: 2
                                            );

            //Return the new status
            status.Registry["layers.0"] = layerstatus;
            // The same status object is returned after being changed in place.
            return status;
        }

        /// <summary>
        /// Walks the filter entries of layer 0 and returns Invalid on the first entry this model
        /// cannot hold, or when there are more enabled parametric entries than parametric filters;
        /// any exception, such as a missing key or wrong cast, also gives Invalid.
        /// </summary>
        public BaseStatusData CheckBaseStatusData(DalroVio.Entities.BaseStatus status)
        {
            try
            {
                var layerstatus = (DalroVio.Entities.BaseStatus)status.Registry["layers.0"];
                var filterKeys = layerstatus.Registry.Keys.Where(key => key.StartsWith("filters.")).ToList();

                //Get the equalizer defined parametric filters.
                var definedFilters = Layers.SelectMany(l => l.Filters).ToList();


                //The number of non parametric filters in the status (imported from xml), this counts, for example the number of active PEQ filters in the imported curve
                var dsp_numOfNonParamFilters = 0;
                foreach (var filterKey in filterKeys)
                {
                    // Entry kinds are told apart by the keys they contain, not by their id.
                    var filter = (DalroVio.Entities.BaseStatus)layerstatus.Registry[filterKey];
                    //Only the customFIRFilter has this parameter...
                    if (filter.Registry.ContainsKey("samplingrate"))
                    {
                        //Count only the enable=true filters
                        if ((bool)filter.Registry["enable"])
                        {
                            // An enabled FIR entry is accepted only if a custom FIR filter is
                            // defined; disabled ones are skipped.
                            if (definedFilters.OfType<CustomFIRFilter>().Any())
                                continue; //Compatible

                            return BaseStatusData.Invalid; // Incompatible
                        }
                    }
                    else
                    {
                        //Only the crossover filter has this parameter...
                        if (filter.Registry.ContainsKey("alignment"))
                        {
                            var isEnable = (bool)filter.Registry["enable"];
                            var alignment = (CrossoverFilterAlignment)filter.Registry["alignment"];
                            if (isEnable)
                            {
                                // First throws when no crossover is defined, and the catch turns
                                // that into Invalid.
                                var crossovers = definedFilters.OfType<CrossoverFilter>().First();
                                // The alignment is supported when the model's coercer returns it
                                // unchanged; a coerced different value means this model cannot use
                                // it.
                                if (crossovers.Alignment.StateDetails.Coercer.Coerce(alignment, null) == alignment)
                                    continue; //Compatible 
                                return BaseStatusData.Invalid; // Incompatible
                            }
                        }

                        //Store if filter has the parametric parameter...
                        if (filter.Registry.ContainsKey("type"))
                        {

                            //Count only the enable=true filters
                            if ((bool)filter.Registry["enable"])
                            {
                                // Enabled crossover entries never reach this count, because the
                                // branch above either continues or returns for them.
                                dsp_numOfNonParamFilters++;
                            }
                        }
                    }
                }
                //Count the number of PEQF filters in the equalizer
                var numberOfParametricFilters = definedFilters.OfType<ParametricFilter>().Count();

                //If the number of PEQF filters in the status is greater than the equalizer PEQF, then the status shall be ignored, as it is incompatible
                if (dsp_numOfNonParamFilters > numberOfParametricFilters)
                    return BaseStatusData.Invalid;

                return BaseStatusData.Valid;

            }
            catch (Exception e)
            {
                return BaseStatusData.Invalid;
            }
        }


        #region IOutputEqualizer implementation

        /// <summary>
        /// Explicit interface member exposing the inherited Gain component.
        /// </summary>
        IEditableComponent<double> IOutputEqualizer.Gain => Gain;

        #endregion


        void SendLockConfig(bool value)
        {
            // Sends a Set lock command with the current locking value, this block's path and the
            // code from GetValidCode.
            InvokeCommand(new SetLockConfigCommand(LockingOperation.Set, GetBlockPath(), LockingState.EditableLocking, this.GetValidCode(), null, null));
        }
    }
}
