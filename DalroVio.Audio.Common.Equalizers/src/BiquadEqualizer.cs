/*
 * Loads an equalizer setup from an XML file into the first layer of this equalizer. The file is
 * deserialized into an OutputEq and checked against the layer's capacity and the crossover rules.
 * Then it writes gain, delay and polarity, resets every filter and fills the layer's fixed slots.
 * Slot 0 takes the custom FIR, slot 1 the low-pass crossover, and the next slots take the
 * parametric biquads. The slot right after the biquads takes the high-pass crossover.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.XMLImport;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization.Extensions;
using ParametricFilterType = DalroVio.Audio.Common.Filters.Enums.ParametricFilterType;

namespace DalroVio.Audio.Common.Equalizers
{
    public abstract class BiquadEqualizer : Equalizer
    {
        #region Constructors

        protected BiquadEqualizer(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) : base(blockId, components, parent)
        {
        }

        protected BiquadEqualizer(string blockId, IComponentContainer parent, IEditableComponent<double> gain, IEditableComponent<double> delay, IEditableComponent<bool> delayEnable, IEditableComponent<bool> polarity)
            : base(blockId, parent, gain, delay, delayEnable, polarity)
        {
        }

        #endregion

        #region Public Methods

        #region Protected Methods
        #pragma warning disable IDE0003
        /// <summary>
        /// Returns true only if every step succeeded. errorMessage is filled only when a capacity
        /// or crossover rule is broken. validFormat becomes false only when the file cannot be
        /// deserialized or yields null. Exceptions thrown while opening the file are not caught
        /// here and reach the caller.
        /// </summary>
        protected bool Import(string path, out bool validFormat, out string errorMessage)
        {
            validFormat = true;
            errorMessage = string.Empty;

            OutputEq result;
            try
            {
                // XmlSerializer reports malformed or mismatched XML as an
                // InvalidOperationException, which is caught below and treated as an invalid
                // format.
                XmlSerializer s = new XmlSerializer(typeof(OutputEq));
                using (var sr = new StreamReader(path))
                    result = (OutputEq)s.Deserialize(sr);
            }
            catch (InvalidOperationException)
            {
                validFormat = false;
                return false;
            }

            if (result == null)
            {
                validFormat = false;
                return false;
            }

            try
            {
                // The count of parametric filters in the layer is the capacity for imported
                // biquads. It also fixes where the high-pass crossover sits.
                int freeBiquads = this.Layers[0].Filters.OfType<ParametricFilter>().Count();

                // Example: with 10 parametric slots, a file holding 12 biquads is rejected with
                // both numbers in the message. A file holding 10 or fewer is accepted.
                if (result.Biquads != null && freeBiquads < result.Biquads.Length)
                {
                    errorMessage = string.Format(AudioCommonTextKeys.EqImportMaxBiquadExceededFormat.GetString(), result.Biquads.Length, freeBiquads);
                    return false;
                }

                if (result.XOver != null)
                {
                    if (result.XOver.Length > 2)
                    {
                        errorMessage = AudioCommonTextKeys.EqImportMaxXOver.GetString();
                        return false;
                    }

                    // At most one crossover of each pass band is allowed. Two Low entries are
                    // rejected even though two entries pass the length check.
                    if (result.XOver.Count(x => x.PassBand == XMLImport.CrossoverFilterPassBand.Low) > 1 ||
                        result.XOver.Count(x => x.PassBand == XMLImport.CrossoverFilterPassBand.High) > 1)
                    {
                        errorMessage = AudioCommonTextKeys.EqImportXOverOfSameType.GetString();
                        return false;
                    }
                }

                // From here on the equalizer is being changed. A later false result therefore
                // leaves gain, delay, polarity and the filter reset already applied.
                this.Gain.EditableState = result.Gain;
                // The file value is divided by 1000, so 2.5 in the file is stored as 0.0025.
                this.Delay.EditableState = result.Delay / 1000.0;
                if (this.Polarity != null)
                {
                    this.Polarity.EditableState = result.PolarityInversion;
                }

                this.Layers[0].ResetAllFilters();


                if (result.CustomFir != null)
                {
                    // The custom FIR is expected in slot 0. If that slot holds another type, the
                    // import stops with false.
                    var customFirFilter = this.Layers[0].Filters[0] as CustomFIRFilter;
                    if (customFirFilter == null)
                    {
                        return false;
                    }

                    customFirFilter.TapsNumber.EditableState = result.CustomFir.Taps.Length;
                    customFirFilter.Taps.EditableState = result.CustomFir.Taps;
                    customFirFilter.Enable.EditableState = result.CustomFir.Enable;
                }

                if (result.XOver != null)
                {
                    foreach (XOverFilter xOverFilter in result.XOver)
                    {
                        CrossoverFilter filter;
                        if (xOverFilter.PassBand == XMLImport.CrossoverFilterPassBand.Low)
                        {
                            filter = this.Layers[0].Filters[1] as CrossoverFilter;
                        }
                        else
                        {
                            // Any pass band other than Low goes to the slot after the last biquad.
                            // With 10 biquad slots that is index 12.
                            filter = this.Layers[0].Filters[freeBiquads + 2] as CrossoverFilter;
                        }

                        if (filter == null)
                        {
                            return false;
                        }

                        filter.Alignment.EditableState = xOverFilter.Type;
                        filter.Frequency.EditableState = xOverFilter.Frequency;
                        filter.Slope.EditableState = xOverFilter.Slope;
                        filter.Enable.EditableState = xOverFilter.Enable;
                    }
                }

                if (result.Biquads != null)
                {
                    // Every parametric slot is type-checked, even beyond the number of imported
                    // biquads. Example: with 10 slots and 3 biquads, slots 2 to 4 are filled and
                    // slots 5 to 11 keep their reset values.
                    for (int i = 0; i < freeBiquads; i++)
                    {
                        var filter = this.Layers[0].Filters[i + 2] as ParametricFilter;

                        if (filter == null)
                        {
                            return false;
                        }

                        if (i >= result.Biquads.Length)
                        {
                            continue;
                        }

                        ParametricFilterType filterType;
                        // Each imported type is mapped to the equalizer's own enum. Any value not
                        // listed falls back to Parametric.
                        switch (result.Biquads[i].Type)
                        {
                            case XMLImport.ParametricFilterType.TransitionFilter:
                                filterType = ParametricFilterType.TransitionFilter;
                                break;
                            case XMLImport.ParametricFilterType.BandPassFilter:
                                filterType = ParametricFilterType.BandPassFilter;
                                break;
                            case XMLImport.ParametricFilterType.AllPassFilter:
                                filterType = ParametricFilterType.AllPassFilter;
                                break;
                            case XMLImport.ParametricFilterType.PassiveFilter:
                                filterType = ParametricFilterType.PassiveFilter;
                                break;
                            case XMLImport.ParametricFilterType.HighShelfFilter:
                                filterType = ParametricFilterType.HighShelfFilter;
                                break;
                            case XMLImport.ParametricFilterType.Notch:
                                filterType = ParametricFilterType.Notch;
                                break;
                            case XMLImport.ParametricFilterType.LowShelfFilter:
                                filterType = ParametricFilterType.LowShelfFilter;
                                break;
                            default:
                                filterType = ParametricFilterType.Parametric;
                                break;
                        }

                        filter.Type.EditableState = filterType;
                        filter.Frequency.EditableState = result.Biquads[i].Frequency;
                        filter.Gain.EditableState = result.Biquads[i].Gain;
                        filter.Q.EditableState = result.Biquads[i].Q;

                        if (filterType == ParametricFilterType.LowShelfFilter || filterType == ParametricFilterType.HighShelfFilter)
                        {
                            // For shelf types the file's Q is also used as the slope.
                            filter.Slope.EditableState = result.Biquads[i].Q;                            
                        }
                        filter.Enable.EditableState = result.Biquads[i].Enable;
                    }
                }

                return true;
            }
            catch
            {
                // Any failure during validation or assignment returns false with validFormat still
                // true and errorMessage empty.
                return false;
            }
            #pragma warning restore IDE0003
        }

        #endregion

        #endregion
    }
}
