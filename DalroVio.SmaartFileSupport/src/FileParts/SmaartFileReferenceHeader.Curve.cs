using System.Linq;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.SmaartFileSupport.Enumerators;

namespace DalroVio.SmaartFileSupport.FileParts
{
    public partial class SmaartFileReferenceHeader
    {
        /// <summary>
        /// Describes a curve to be written: a spectrum is stored as power on FFT/2 uniform bins of
        /// SR/FFT hertz, a transfer curve with one bin per point plus real, imaginary and
        /// coherence blocks. The blocks follow the header, which follows the 16-byte base header.
        /// </summary>
        public SmaartFileReferenceHeader(IBaseCurve curve) : this()
        {
            this.Type = curve.IsSpectrum ? TraceTypeEnum.Spectrum : TraceTypeEnum.Transfer;
            this.SR = 48000;
            this.FFT = 16384;
            this.Bins = curve.IsSpectrum ? this.FFT / 2 : curve.Magnitude.Points.Count();

            this.FreqOffset = 16 + SIZE;
            this.MagOffset = this.FreqOffset + this.Bins * sizeof(float);
            if (!curve.IsSpectrum)
            {
                this.RealDataOffset = this.MagOffset + this.Bins * sizeof(double);
                this.ImmagDataOffset = this.RealDataOffset + this.Bins * sizeof(double);
                this.CohOffset = this.ImmagDataOffset + this.Bins * sizeof(double);
            }
        }
    }
}
