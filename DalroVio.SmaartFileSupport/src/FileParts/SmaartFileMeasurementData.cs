/*
 * Holds one measurement as parallel per-bin lists and moves them between curves and the binary
 * file. The curve constructor fills the lists bin by bin, taking the bin count and spacing from a
 * reference header that must already describe the curve. Writing and reading both jump to the
 * absolute byte offsets that header stores for each list, and an offset of zero means the list is
 * not in the file. On read, a missing frequency list is rebuilt from the sample rate and FFT size,
 * and missing coherence is filled with 1.0.
 */
using DalroVio.CurvesOperations;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Graphics;
using DalroVio.Mathematics;

namespace DalroVio.SmaartFileSupport.FileParts
{
    public class SmaartFileMeasurementData
    {
        /// <summary>
        /// Frequency is the only list kept as 4-byte floats; every other list is 8-byte doubles,
        /// matching their sizes on disk.
        /// </summary>
        public List<float> Frequency { get; set; }
        public List<double> Magnitude { get; set; }
        public List<double> Real { get; set; }
        public List<double> Immaginary { get; set; }
        public List<double> Coherence { get; set; }
        public List<double> PeakHold { get; set; }
        public List<double> LIR { get; set; }
        public List<double> ETC { get; set; }

        public SmaartFileMeasurementData()
        {
            this.PeakHold = new List<double>();
            this.LIR = new List<double>();
            this.ETC = new List<double>();

            this.Frequency = new List<float>();
            this.Magnitude = new List<double>();
            this.Real = new List<double>();
            this.Immaginary = new List<double>();
            this.Coherence = new List<double>();
        }

        /// <summary>
        /// For spectra only Frequency and Magnitude are filled; for other curves Real, Immaginary
        /// and Coherence are filled too, each with referenceHeader.Bins entries. The magnitude
        /// list, and for non-spectra the phase and coherence lists, must hold at least Bins points
        /// or indexing throws, and nothing here catches it.
        /// </summary>
        public SmaartFileMeasurementData(IBaseCurve curve, SmaartFileReferenceHeader referenceHeader) : this()
        {
            List<Point> magnitudePoints = curve.Magnitude.Points.ToList();
            List<Point> phasePoints = curve.Phase.Points.ToList();
            if (curve.IsSpectrum)
            {
                // Spectra go through CurvesMath.Uniform with step SR/FFT and Bins points; with SR
                // 48000 and FFT 16384 the step is about 2.93 Hz.
                magnitudePoints = CurvesMath.Uniform(referenceHeader.SR / (float)referenceHeader.FFT, magnitudePoints, referenceHeader.Bins, false);
            }
            List<Point> coherencePoints = curve.Coherence.Points.ToList();
            // These carry the last non-NaN value so gaps are filled forward; they start null so a
            // leading gap takes the first valid value in the whole list.
            double? previousFillingMagnitude = null;
            double? previousFillingPhase = null;
            for (int i = 0; i < referenceHeader.Bins; i++)
            {
                double magnitudeY = magnitudePoints[i].Y;
                if (double.IsNaN(magnitudeY))
                {
                    if (previousFillingMagnitude == null)
                    {
                        // Example: magnitudes NaN, NaN, -3, NaN, -5 become -3, -3, -3, -3, -5, as
                        // the leading gap borrows the first valid value and the later gap repeats
                        // the one before it.
                        previousFillingMagnitude = magnitudePoints.FirstOrDefault(x => !double.IsNaN(x.Y)).Y;
                    }
                    magnitudeY = previousFillingMagnitude.Value;
                }
                else
                {
                    previousFillingMagnitude = magnitudeY;
                }

                //Frequency
                this.Frequency.Add((float)magnitudePoints[i].X);

                //MagPwr
                if (curve.IsSpectrum)
                {
                    // Spectrum magnitude is stored as power; GetMagnitudePoints converts it back
                    // to dB for Spectrum and SpecAvg trace types.
                    this.Magnitude.Add(ConversionHelper.DbToPower(magnitudeY));
                }
                else
                {
                    // Non-spectrum magnitude is stored unchanged, and the same value feeds the
                    // conversion to real and imaginary parts below as a dB level.
                    this.Magnitude.Add(magnitudeY);

                    // Phase is filled forward like magnitude but with its own carried value, so a
                    // gap in one list never takes a value from the other.
                    double phaseY = phasePoints[i].Y;
                    if (double.IsNaN(phaseY))
                    {
                        if (previousFillingPhase == null)
                        {
                            previousFillingPhase = phasePoints.FirstOrDefault(x => !double.IsNaN(x.Y)).Y;
                        }
                        phaseY = previousFillingPhase.Value;
                    }
                    else
                    {
                        previousFillingPhase = phaseY;
                    }

                    //Real	Immaginary
                    this.Real.Add(SmaartHelper.PhaseMagnitudeToReal(phaseY, magnitudeY));
                    // Real and imaginary parts put this bin's magnitude and phase into rectangular
                    // form; GetPhasePoints later gets the phase back from this pair.
                    this.Immaginary.Add(SmaartHelper.PhaseMagnitudeToImmaginary(phaseY, magnitudeY));

                    //Coherence
                    this.Coherence.Add(coherencePoints[i].Y);
                }
            }
        }

        /// <summary>
        /// Each list goes to the absolute offset named in the reference header, so the order of
        /// these blocks does not matter, and a list whose offset is zero or negative is skipped.
        /// Each list is written with as many values as it holds, not with Bins values. Any
        /// exception returns false, and by then the stream may already hold some of the lists.
        /// </summary>
        public bool WriteMeasurementData(BinaryWriter binaryWriter, SmaartFileReferenceHeader referenceHeader)
        {
            try
            {
                // Frequency
                if (referenceHeader.FreqOffset > 0)
                {
                    writeFloats(binaryWriter, referenceHeader.FreqOffset, this.Frequency);
                }

                // Magnitude
                if (referenceHeader.MagOffset > 0)
                {
                    writeDoubles(binaryWriter, referenceHeader.MagOffset, this.Magnitude);
                }

                // Real
                if (referenceHeader.RealDataOffset > 0)
                {
                    writeDoubles(binaryWriter, referenceHeader.RealDataOffset, this.Real);
                }

                // Immaginary
                if (referenceHeader.ImmagDataOffset > 0)
                {
                    writeDoubles(binaryWriter, referenceHeader.ImmagDataOffset, this.Immaginary);
                }

                // Coherence
                if (referenceHeader.CohOffset > 0)
                {
                    writeDoubles(binaryWriter, referenceHeader.CohOffset, this.Coherence);
                }

                // Peak Hold
                if (referenceHeader.PeakHoldOffset > 0)
                {
                    writeDoubles(binaryWriter, referenceHeader.PeakHoldOffset, this.PeakHold);
                }

                // LIR
                if (referenceHeader.LIROffset > 0)
                {
                    writeDoubles(binaryWriter, referenceHeader.LIROffset, this.LIR);
                }

                // ETC
                if (referenceHeader.ETCOffeset > 0)
                {
                    writeDoubles(binaryWriter, referenceHeader.ETCOffeset, this.ETC);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region Private Functions
        /// <summary>
        /// Pads the stream with zeros up to offset when it is shorter, then writes each value as 4
        /// bytes starting exactly at offset, overwriting any bytes already there.
        /// </summary>
        static void writeFloats(BinaryWriter binaryWriter, int offset, IEnumerable<float> floats)
        {
            //Enlarge with null data the file if it's mandatory.
            if (binaryWriter.BaseStream.Length < offset)
            {
                binaryWriter.BaseStream.Position = binaryWriter.BaseStream.Length;
                while (binaryWriter.BaseStream.Position < offset)
                {
                    // Write(0) takes an int, so padding grows in 4-byte steps and can pass offset:
                    // a length of 100 and an offset of 106 pad to 108, and the position is then
                    // moved back to 106 so the data covers the surplus.
                    binaryWriter.Write(0);
                }
            }

            //Set the correct offset
            binaryWriter.BaseStream.Position = offset;

            //Write the float array
            foreach (float x in floats)
            {
                binaryWriter.Write(BitConverter.GetBytes(x), 0, 4);
            }
        }

        /// <summary>
        /// Same layout and padding as writeFloats, with padding still in 4-byte int steps, but each
        /// value takes 8 bytes.
        /// </summary>
        static void writeDoubles(BinaryWriter binaryWriter, int offset, IEnumerable<double> doubles)
        {
            //Enlarge with null data the file if it's mandatory.
            if (binaryWriter.BaseStream.Length < offset)
            {
                binaryWriter.BaseStream.Position = binaryWriter.BaseStream.Length;
                while (binaryWriter.BaseStream.Position < offset)
                {
                    binaryWriter.Write(0);
                }
            }

            //Set the correct offset
            binaryWriter.BaseStream.Position = offset;

            //Write the double array
            foreach (double x in doubles)
            {
                binaryWriter.Write(BitConverter.GetBytes(x), 0, 8);
            }
        }
        #endregion

        /// <summary>
        /// Reads only the lists whose offset is positive, each with Bins values except LIR and ETC,
        /// which use LIRFFT. A list absent from the file keeps its current contents, except
        /// Frequency and Coherence, which may be rebuilt. Any exception, such as the stream ending
        /// inside a list, returns false with the lists read before it already replaced.
        /// </summary>
        public bool ReadMeasurementData(BinaryReader binaryReader, SmaartFileReferenceHeader referenceHeader)
        {
            try
            {
                //Frequency
                if (referenceHeader.FreqOffset > 0)
                {
                    this.Frequency = readFloats(binaryReader, referenceHeader.FreqOffset, referenceHeader.Bins);
                }
                else if (referenceHeader.FFT > 1)
                {
                    this.Frequency = new List<float>();

                    // Bins are spaced evenly at SR/FFT from 0 Hz: with SR 48000 and FFT 1024, df
                    // is 46.875 and bin 2 sits at 93.75 Hz. If FreqOffset is 0 and FFT is 1 or
                    // less, Frequency keeps what it held before.
                    float df = referenceHeader.SR / (float)referenceHeader.FFT;

                    for (int i = 0; i < referenceHeader.Bins; i++)
                    {
                        this.Frequency.Add(df * i);
                    }
                }

                //Magnitude
                if (referenceHeader.MagOffset > 0)
                {
                    this.Magnitude = readDoubles(binaryReader, referenceHeader.MagOffset, referenceHeader.Bins);
                }

                //Real
                if (referenceHeader.RealDataOffset > 0)
                {
                    this.Real = readDoubles(binaryReader, referenceHeader.RealDataOffset, referenceHeader.Bins);
                }

                //Immaginary
                if (referenceHeader.ImmagDataOffset > 0)
                {
                    this.Immaginary = readDoubles(binaryReader, referenceHeader.ImmagDataOffset, referenceHeader.Bins);
                }

                //Coherence
                if(referenceHeader.CohOffset > 0)
                {
                    this.Coherence = readDoubles(binaryReader, referenceHeader.CohOffset, referenceHeader.Bins);
                }
                else
                {
                    // With no stored coherence every bin gets 1.0, one entry per Magnitude value,
                    // so this step must come after Magnitude is read.
                    this.Coherence = new List<double>();

                    for(int i = 0; i < this.Magnitude.Count; i++)
                    {
                        this.Coherence.Add(1.0);
                    }
                }

                //Peak Hold
                if (referenceHeader.PeakHoldOffset > 0)
                {
                    this.PeakHold = readDoubles(binaryReader, referenceHeader.PeakHoldOffset, referenceHeader.Bins);
                }

                //LIR
                if (referenceHeader.LIROffset > 0)
                {
                    // LIR and ETC are sized by LIRFFT rather than Bins, so their lengths can
                    // differ from the per-frequency lists.
                    this.LIR = readDoubles(binaryReader, referenceHeader.LIROffset, referenceHeader.LIRFFT);
                }

                //ETC
                if (referenceHeader.ETCOffeset > 0)
                {
                    this.ETC = readDoubles(binaryReader, referenceHeader.ETCOffeset, referenceHeader.LIRFFT);
                }

                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        #region Private Functions
        static List<float> readFloats(BinaryReader binaryReader, int offset, int binsSize)
        {
            List<float> floats = new List<float>();

            binaryReader.BaseStream.Position = offset;

            for (int i = 0; i < binsSize; i++)
            {
                // ReadBytes returns fewer than 4 bytes at the end of the stream, and
                // BitConverter.ToSingle then throws, which the caller's catch turns into false.
                floats.Add(BitConverter.ToSingle(binaryReader.ReadBytes(4), 0));
            }

            return floats;
        }

        static List<double> readDoubles(BinaryReader binaryReader, int offset, int binsSize)
        {
            List<double> doubles = new List<double>();

            binaryReader.BaseStream.Position = offset;

            for (int i = 0; i < binsSize; i++)
            {
                doubles.Add(BitConverter.ToDouble(binaryReader.ReadBytes(8), 0));
            }

            return doubles;
        }
        #endregion

        /// <summary>
        /// Reads the reference header with SmaartFileReferenceHeader.GetReferenceHeader on the same
        /// reader, and returns null when either that header or the data cannot be read.
        /// </summary>
        public static SmaartFileMeasurementData? GetMeasurementData(BinaryReader binaryReader)
        {
            SmaartFileMeasurementData measurementData = new SmaartFileMeasurementData();
            SmaartFileReferenceHeader? referenceHeader = SmaartFileReferenceHeader.GetReferenceHeader(binaryReader);

            if(referenceHeader == null)
            {
                return null;
            }

            if(measurementData.ReadMeasurementData(binaryReader, referenceHeader))
            {
                return measurementData;
            }

            return null;
        }

        /// <summary>
        /// Returns null for a missing path, while errors from opening the file are not caught and
        /// reach the caller.
        /// </summary>
        public static SmaartFileMeasurementData? GetMeasurementData(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            using (var binaryReader = new BinaryReader(fileStream))
            {
                return GetMeasurementData(binaryReader);
            }
        }
    }
}
