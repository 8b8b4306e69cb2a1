using DalroVio.Audio.Extensions.EQCurves.Curves;
using DalroVio.BaseImplementations;
using DalroVio.CurvesAnalyzer.Interfaces;

namespace DalroVio.Audio.Extensions.EQCurves.ViewModels
{
    /// <summary>
    /// The find-delay window of a live Smaart curve: asks the analyzer for the measurement's delay
    /// and applies the delay found as the curve's delay compensation.
    /// </summary>
    public class DelayFindViewModel : DisposablePropertyChangedBase
    {
        private readonly SmaartLiveCurve m_curve;
        private readonly ICurvesAnalyzer m_analyzer;
        private double? m_foundDelay;

        public DelayFindViewModel(SmaartLiveCurve curve, ICurvesAnalyzer analyzer)
        {
            m_curve = curve;
            m_analyzer = analyzer;
        }

        /// <summary>
        /// The delay the analyzer found; null before a search or when the search failed.
        /// </summary>
        public double? FoundDelay
        {
            get { return m_foundDelay; }
            private set
            {
                m_foundDelay = value;
                OnPropertyChanged(nameof(FoundDelay));
                OnPropertyChanged(nameof(CanApplyDelay));
            }
        }

        public bool CanApplyDelay => FoundDelay.HasValue;

        public void FindDelay()
        {
            FoundDelay = m_analyzer.ExecuteFindDelay(m_curve.CurveInfos);
        }

        public void ApplyDelay()
        {
            if (FoundDelay.HasValue)
            {
                m_curve.DelayCompensation = FoundDelay.Value;
            }
        }
    }
}
