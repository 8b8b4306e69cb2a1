/*
 * Loads an equalizer setup from an XML file into the first layer of a biquad-based equalizer. The
 * file is deserialized into an OutputEq and checked against what layer 0 can hold: its parametric
 * filter count, at most two crossovers, and one crossover per pass band. Only then is it applied.
 * Gain, delay and polarity are set first, then the layer's filters are reset, then the FIR,
 * crossover and parametric slots are written by fixed position.
 */
namespace DalroVio.Audio.Common.Equalizers
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;

    using Audio.Common.Components;
    using Audio.Common.Equalizers.Filters;
    using Audio.Common.Filters.Enums;
    using Audio.XMLImport;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using DalroVio.Entities.Components.Generic;
    using Localization;
    using Windows.Globalization;

    using ParametricFilterType = Audio.Common.Filters.Enums.ParametricFilterType;

    [DebuggerStepThrough]
    public abstract class BiquadEqualizer : Equalizer
    {
        protected BiquadEqualizer(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent) { }

        protected BiquadEqualizer(string blockId, IComponentContainer parent, Gain gain, Delay delay, Enable delayEnable, Polarity polarity)
            : base(blockId, parent, gain, delay, delayEnable, polarity) { }

        #region Public Methods

        /// <summary>
        /// Returns true only when the whole file was applied. validFormat turns false only when
        /// deserialization fails, and errorMessage is filled only for capacity violations. So a
        /// false return with validFormat still true and an empty message means an exception
        /// happened while applying.
        /// </summary>
        protected bool Import(string path, out bool validFormat, out string errorMessage)
        {
            validFormat = true;
            errorMessage = string.Empty;

            OutputEq outputEq;
            XmlSerializer xmlSerializer;
            StreamReader reader;
            // Only InvalidOperationException, which XmlSerializer raises for content it cannot
            // read, is handled here; other exceptions from opening the file reach the caller.
            try
            {
                xmlSerializer = new XmlSerializer(typeof(OutputEq));
                using (reader = new StreamReader(path))
                {
                    outputEq = (OutputEq)xmlSerializer.Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                validFormat = false;

                return false;
            }

            int filtersAvailable;
            try
            {
                // The number of ParametricFilter slots in layer 0 is the biquad capacity, and it
                // also locates the high-pass crossover slot further down the list.
                filtersAvailable = Layers[0].Filters.OfType<ParametricFilter>().Count();
                // A missing Biquads element is accepted; for example, 12 biquads against 10 slots
                // is rejected, with 12 and 10 placed in the message.
                if (outputEq.Biquads != null && filtersAvailable < outputEq.Biquads.Length)
                {
                    errorMessage = string.Format(
                        LocalizationManager.GetResource<string>(
                            TextKeys.Instance.EqImportMaxBiquadExceededFormat.LocalizationSource,
                            TextKeys.Instance.EqImportMaxBiquadExceededFormat.Key),
                        outputEq.Biquads.Length,
                        filtersAvailable);
                    return false;
                }

                if (outputEq.XOver != null)
                {
                    if (outputEq.XOver.Length > 2)
                    {
                        errorMessage = LocalizationManager.GetResource<string>(
                            TextKeys.Instance.EqImportMaxXOver.LocalizationSource,
                            TextKeys.Instance.EqImportMaxXOver.Key);
                        return false;
                    }

                    // Together with the length check, this allows at most one Low and one High
                    // crossover, so the two never target the same slot.
                    if (outputEq.XOver.Count(x => x.PassBand == CrossoverFilterPassBand.High) > 1 || outputEq.XOver.Count(x => x.PassBand == CrossoverFilterPassBand.Low) > 1)
                    {
                        errorMessage = LocalizationManager.GetResource<string>(
                            TextKeys.Instance.EqImportXOverOfSameType.LocalizationSource,
                            TextKeys.Instance.EqImportXOverOfSameType.Key);
                        return false;
                    }
                }

                // Every check above runs before this first change, so a rejected file leaves the
                // equalizer untouched.
                Gain.EditableState = outputEq.Gain;
                // The file value is divided by 1000; for example, 2500 becomes 2.5.
                Delay.EditableState = outputEq.Delay / 1000d;
                Polarity.EditableState = outputEq.PolarityInversion;

                {
                    Layers[0].ResetAllFilters();

                    if (outputEq.CustomFir != null)
                    {
                        // Slot layout of layer 0 assumed here and below: index 0 holds the custom
                        // FIR filter, index 1 the Low crossover, indexes 2 to filtersAvailable + 1
                        // the parametric filters, and index filtersAvailable + 2 the High
                        // crossover.
                        var firComponent = Layers[0].Filters[0] as CustomFIRFilter;

                        firComponent.TapsNumber.EditableState = outputEq.CustomFir.Taps.Length;
                        firComponent.Taps.EditableState = outputEq.CustomFir.Taps;
                        firComponent.Enable.EditableState = outputEq.CustomFir.Enable;
                    }

                    if (outputEq.XOver != null)
                    {
                        foreach (var xover in outputEq.XOver)
                        {
                            CrossoverFilter crossover;
                            // Any pass band other than Low is written to the slot after the last
                            // parametric filter; with 10 parametric filters that is index 12.
                            if (xover.PassBand == CrossoverFilterPassBand.Low)
                            {
                                crossover = Layers[0].Filters[1] as CrossoverFilter;
                            }
                            else
                            {
                                crossover = Layers[0].Filters[filtersAvailable + 2] as CrossoverFilter;
                            }

                            crossover.Frequency.EditableState = xover.Frequency;
                            crossover.Slope.EditableState = xover.Slope;
                            crossover.Alignment.EditableState = xover.Type;
                            crossover.Enable.EditableState = xover.Enable;
                        }
                    }

                    if (outputEq.Biquads != null)
                    {
                        // The loop walks every parametric slot but writes only the first
                        // Biquads.Length of them; for example, 4 biquads into 10 slots fills
                        // indexes 2 to 5 and leaves the rest as the reset left them.
                        for (var i = 0; i < filtersAvailable; i++)
                        {
                            var biquad = Layers[0].Filters[i + 2] as ParametricFilter;

                            if (i < outputEq.Biquads.Length)
                            {
                                biquad.Frequency.EditableState = outputEq.Biquads[i].Frequency;
                                biquad.Gain.EditableState = outputEq.Biquads[i].Gain;
                                biquad.Q.EditableState = outputEq.Biquads[i].Q;

                                // Peaking is the fallback for any imported type that the switch
                                // below does not map.
                                ParametricFilterType type = ParametricFilterType.Peaking;
                                switch (outputEq.Biquads[i].Type)
                                {
                                    case Audio.XMLImport.ParametricFilterType.AllPass:
                                        type = ParametricFilterType.AllPass;
                                        break;

                                    case Audio.XMLImport.ParametricFilterType.BandPass:
                                        type = ParametricFilterType.BandPass;
                                        break;

                                    case Audio.XMLImport.ParametricFilterType.BandStop:
                                        type = ParametricFilterType.BandStop;
                                        break;

                                    case Audio.XMLImport.ParametricFilterType.HighPass:
                                        type = ParametricFilterType.HighPass;
                                        break;

                                    case Audio.XMLImport.ParametricFilterType.HighShelving:
                                        type = ParametricFilterType.HighShelving;
                                        break;

                                    case Audio.XMLImport.ParametricFilterType.LowPass:
                                        type = ParametricFilterType.LowPass;
                                        break;

                                    case Audio.XMLImport.ParametricFilterType.LowShelving:
                                        type = ParametricFilterType.LowShelving;
                                        break;

                                    case Audio.XMLImport.ParametricFilterType.Peaking:
                                        type = ParametricFilterType.Peaking;
                                        break;
                                }

                                biquad.Type.EditableState = type;
                                biquad.Enable.EditableState = outputEq.Biquads[i].Enable;
                            }
                        }
                    }
                }

                return true;
            }
            catch
            {
                // An exception while applying, such as a slot cast that yields null, ends here.
                // Settings already written are not rolled back, and errorMessage stays empty.
                return false;
            }
        }

        #endregion
    }
}
